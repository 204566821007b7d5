<%@ Control Language="C#" %>
<asp:Panel ID="ChartProperties" runat="server">
<table class="ds_pp"><tr><td>
<asp:Label ID="GeneralLabel" runat="server" Text="General" />
<table runat="server" id="GeneralCont">
<tr runat="server"><td runat="server"><asp:CheckBox ID="CbAxisVisible" runat="server" /></td><td runat="server"><asp:Label ID="ShowAxisLabel" runat="server" Text="Show axis" /></td></tr>
<tr runat="server"><td runat="server"><asp:CheckBox ID="CbMajorGrids" runat="server" /></td><td runat="server"><asp:Label ID="MajorGridsLabel" runat="server" Text="Major grid lines" /></td></tr>
<tr runat="server"><td runat="server"><asp:CheckBox ID="CbMinorGrids" runat="server" /></td><td runat="server"><asp:Label ID="MinorGridsLabel" runat="server" Text="Minor grid lines" /></td></tr>
<tr runat="server"><td runat="server"><asp:CheckBox ID="CbInterlacedGrids" runat="server" /></td><td runat="server"><asp:Label ID="InterlacedLabel" runat="server" Text="Interlaced" /></td></tr>
<tr runat="server"><td runat="server"><asp:CheckBox ID="CbReversedGrids" runat="server" /></td><td runat="server"><asp:Label ID="ReversedLabel" runat="server" Text="Reversed" /></td></tr>
<tr runat="server"><td runat="server"><asp:CheckBox ID="CbMarginGrids" runat="server" /></td><td runat="server"><asp:Label ID="MarginLabel" runat="server" Text="Margin" /></td></tr>
</table>
<asp:Label ID="FormatLabel" runat="server" Text="Label format" />
<table runat="server" id="FormatCont"><tr runat="server"><td runat="server"><asp:DropDownList ID="Format" runat="server">
<asp:ListItem Value="">NotSet</asp:ListItem><asp:ListItem Value="C">Currency</asp:ListItem><asp:ListItem Value="E">Scientific</asp:ListItem><asp:ListItem Value="F">Fixed-point</asp:ListItem><asp:ListItem Value="G">General</asp:ListItem><asp:ListItem Value="N">Number</asp:ListItem><asp:ListItem Value="P">Percent</asp:ListItem>
</asp:DropDownList></td><td runat="server"><chart:DundasNumericEditor ID="Precision" runat="server" MinValue="0" MaxValue="10" /></td></tr></table>
</td><td>
<asp:Label ID="AxisTitleLabel" runat="server" Text="Title" />
<table>
<tr><td><asp:Label ID="TitleLabel" runat="server" Text="Text:" /></td><td><asp:TextBox ID="AxisTitle" runat="server" /></td></tr>
<tr><td><asp:Label ID="FontLabel" runat="server" Text="Font" /></td><td></td></tr>
<tr><td><asp:Label ID="FontColorLabel" runat="server" Text="Color:" /></td><td><chart:DundasColorEditor ID="FontColor" runat="server" /></td></tr>
<tr><td><asp:Label ID="FontTypeLabel" runat="server" Text="Font:" /></td><td><chart:DundasFontEditor ID="FontType" runat="server" Width="150px" /></td></tr>
</table>
</td></tr></table>
</asp:Panel>
