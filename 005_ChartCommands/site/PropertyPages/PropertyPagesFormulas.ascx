<%@ Control Language="C#" %>
<asp:Panel ID="ChartProperties" runat="server">
<asp:Label ID="FormulaLabel" runat="server" Text="Formula" />
<table runat="server" id="GeneralCont"><tr runat="server"><td runat="server">
<table><tr><td><input type="radio" runat="server" id="FormulaNone" name="Formula" value="None" /></td><td><asp:Label ID="FormulaNoneLabel" runat="server" Text="None" /></td></tr></table>
<table runat="server" id="FormulaTable"></table>
</td></tr></table>
<asp:Label ID="ParametersCaption" runat="server" Text="Parameters" />
<table runat="server" id="ParametersCont">
<tr runat="server"><td runat="server"><asp:Label ID="PeriodLabel" runat="server" Text="Period:" /></td><td runat="server"><chart:DundasNumericEditor ID="Period" runat="server" MinValue="1" MaxValue="1000" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="PolynomLabel" runat="server" Text="Polynomial degree:" /></td><td runat="server"><chart:DundasNumericEditor ID="Polynom" runat="server" MinValue="1" MaxValue="5" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="PercentMALabel" runat="server" Text="Percent:" /></td><td runat="server"><chart:DundasNumericEditor ID="PercentMA" runat="server" MinValue="0" MaxValue="100" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="NumberDSLabel" runat="server" Text="Deviations:" /></td><td runat="server"><chart:DundasNumericEditor ID="NumberDS" runat="server" MinValue="1" MaxValue="10" /></td></tr>
</table>
<asp:Label ID="LegendTextCaption" runat="server" Text="Legend text" />
<table runat="server" id="LegendTextCont"><tr runat="server"><td runat="server"><asp:CheckBox ID="LegendTextAutomatic" runat="server" Text="Automatic" /></td><td runat="server"><asp:TextBox ID="LegendText" runat="server" /></td></tr></table>
</asp:Panel>
