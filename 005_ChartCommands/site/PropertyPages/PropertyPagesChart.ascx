<%@ Control Language="C#" %>
<asp:Panel ID="ChartProperties" runat="server">
<table class="ds_pp"><tr><td colspan="2"><asp:Label ID="GeneralLabel" runat="server" Text="General" /></td></tr>
<tr><td><asp:Label ID="StyleLabel" runat="server" Text="Palette:" /></td><td><chart:SelectListControl ID="Palette" runat="server" /></td></tr>
<tr><td><asp:Label ID="ChartTypeLabel" runat="server" Text="Chart Type:" /></td><td><chart:SelectListControl ID="ChartType" runat="server" /></td></tr>
<tr><td><asp:Label ID="ChartTitleLabel" runat="server" Text="Title" /></td><td></td></tr>
<tr><td><asp:Label ID="TitleLabel" runat="server" Text="Text:" /></td><td><asp:TextBox ID="ChartTitle" runat="server" Width="200px" /></td></tr>
<tr><td><asp:Label ID="PositionLabel" runat="server" Text="Position:" /></td><td>
<table><tr><td></td>
<td><input type="radio" runat="server" id="TP_Top_Near" name="_placement_" /><input type="radio" runat="server" id="TP_Top_Center" name="_placement_" /><input type="radio" runat="server" id="TP_Top_Far" name="_placement_" /></td><td></td></tr>
<tr><td><input type="radio" runat="server" id="TP_Left_Near" name="_placement_" /><br /><input type="radio" runat="server" id="TP_Left_Center" name="_placement_" /><br /><input type="radio" runat="server" id="TP_Left_Far" name="_placement_" /></td><td></td>
<td><input type="radio" runat="server" id="TP_Right_Near" name="_placement_" /><br /><input type="radio" runat="server" id="TP_Right_Center" name="_placement_" /><br /><input type="radio" runat="server" id="TP_Right_Far" name="_placement_" /></td></tr>
<tr><td></td><td><input type="radio" runat="server" id="TP_Bottom_Near" name="_placement_" /><input type="radio" runat="server" id="TP_Bottom_Center" name="_placement_" /><input type="radio" runat="server" id="TP_Bottom_Far" name="_placement_" /></td><td></td></tr></table>
</td></tr>
<tr><td colspan="2"><asp:Label ID="FontLabel" runat="server" Text="Font" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="FontColorLabel" runat="server" Text="Color:" /></td><td runat="server"><chart:DundasColorEditor ID="FontColor" runat="server" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="FontTypeLabel" runat="server" Text="Font:" /></td><td runat="server"><chart:DundasFontEditor ID="FontType" runat="server" Width="150px" /></td></tr>
</table>
<asp:HiddenField ID="Appearnce" runat="server" />
</asp:Panel>
