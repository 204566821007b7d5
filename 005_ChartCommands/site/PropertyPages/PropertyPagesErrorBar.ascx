<%@ Control Language="C#" %>
<asp:Panel ID="ChartProperties" runat="server">
<asp:Label ID="ErrorBarStyleLabel" runat="server" Text="Error bar style" />
<table runat="server" id="GeneralCont">
<tr runat="server"><td runat="server"><img runat="server" id="ImageBarNone" alt="" /></td><td runat="server"><input type="radio" runat="server" id="ErrorNone" name="ErrorBarType" value="None" /></td><td runat="server"><asp:Label ID="ErrorNoneLabel" runat="server" Text="None" /></td>
<td runat="server"><img runat="server" id="ImageBarBoth" alt="" /></td><td runat="server"><input type="radio" runat="server" id="ErrorBoth" name="ErrorBarType" value="Both" /></td><td runat="server"><asp:Label ID="ErrorBothLabel" runat="server" Text="Both" /></td></tr>
<tr runat="server"><td runat="server"><img runat="server" id="ImageBarUpper" alt="" /></td><td runat="server"><input type="radio" runat="server" id="ErrorUpper" name="ErrorBarType" value="Upper" /></td><td runat="server"><asp:Label ID="ErrorUpperLabel" runat="server" Text="Upper" /></td>
<td runat="server"><img runat="server" id="ImageBarLower" alt="" /></td><td runat="server"><input type="radio" runat="server" id="ErrorLower" name="ErrorBarType" value="Lower" /></td><td runat="server"><asp:Label ID="ErrorLowerLabel" runat="server" Text="Lower" /></td></tr>
</table>
<asp:Label ID="CalculationCaption" runat="server" Text="Calculation" />
<table runat="server" id="PositionCont">
<tr runat="server"><td runat="server"><input type="radio" runat="server" id="StandardError" name="ErrorCalcType" value="Standard" /></td><td runat="server"><asp:Label ID="StandardLabel" runat="server" Text="Standard error" /></td><td runat="server"><chart:DundasNumericEditor ID="StandardCalc" runat="server" MinValue="1" MaxValue="100" /></td></tr>
<tr runat="server"><td runat="server"><input type="radio" runat="server" id="DeviationError" name="ErrorCalcType" value="Deviation" /></td><td runat="server"><asp:Label ID="DeviationLabel" runat="server" Text="Standard deviation" /></td><td runat="server"><chart:DundasNumericEditor ID="DeviationCalc" runat="server" MinValue="1" MaxValue="100" /></td></tr>
<tr runat="server"><td runat="server"><input type="radio" runat="server" id="PercentageError" name="ErrorCalcType" value="Percentage" /></td><td runat="server"><asp:Label ID="PercentageLabel" runat="server" Text="Percentage" /></td><td runat="server"><chart:DundasNumericEditor ID="PercentageCalc" runat="server" MinValue="0" MaxValue="100" /></td></tr>
<tr runat="server"><td runat="server"><input type="radio" runat="server" id="FixedError" name="ErrorCalcType" value="Fixed" /></td><td runat="server"><asp:Label ID="FixedLabel" runat="server" Text="Fixed value" /></td><td runat="server"><chart:DundasNumericEditor ID="FixedCalc" runat="server" /></td></tr>
</table>
</asp:Panel>
