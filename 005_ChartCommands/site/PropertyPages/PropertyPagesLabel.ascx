<%@ Control Language="C#" %>
<asp:Panel ID="ChartProperties" runat="server">
<table class="ds_pp">
<tr><td><asp:CheckBox ID="ShowLabels" runat="server" /></td><td><asp:Label ID="ShowLabelsLabel" runat="server" Text="Show labels" /></td></tr>
<tr><td><asp:CheckBox ID="SmartLabels" runat="server" /></td><td><asp:Label ID="SmartLabelsLabel" runat="server" Text="Smart labels" /></td></tr>
<tr><td><asp:Label ID="AngleLabel" runat="server" Text="Angle:" /></td><td><chart:DundasNumericEditor ID="Angle" runat="server" MinValue="-90" MaxValue="90" /></td></tr>
<tr><td><asp:Label ID="ColorLabel" runat="server" Text="Color:" /></td><td><chart:DundasColorEditor ID="Color" runat="server" /></td></tr>
<tr><td><asp:Label ID="FontLabel" runat="server" Text="Font:" /></td><td><chart:DundasFontEditor ID="Font" runat="server" Width="150px" /></td></tr>
<tr><td><asp:Label ID="FormatLabel" runat="server" Text="Format:" /></td><td><asp:DropDownList ID="Format" runat="server" /> <chart:DundasNumericEditor ID="Precision" runat="server" MinValue="0" MaxValue="10" /></td></tr>
<tr><td><asp:Label ID="PositionLabel" runat="server" Text="Position:" /></td><td>
<table runat="server" id="LabelStylePos">
<tr runat="server"><td runat="server"><input type="radio" runat="server" id="LP_TopLeft" name="LP_Placement" value="TopLeft" /></td><td runat="server"><input type="radio" runat="server" id="LP_Top" name="LP_Placement" value="Top" /></td><td runat="server"><input type="radio" runat="server" id="LP_TopRight" name="LP_Placement" value="TopRight" /></td></tr>
<tr runat="server"><td runat="server"><input type="radio" runat="server" id="LP_Left" name="LP_Placement" value="Left" /></td><td runat="server"><input type="radio" runat="server" id="LP_Center" name="LP_Placement" value="Center" /></td><td runat="server"><input type="radio" runat="server" id="LP_Right" name="LP_Placement" value="Right" /></td></tr>
<tr runat="server"><td runat="server"><input type="radio" runat="server" id="LP_BottomLeft" name="LP_Placement" value="BottomLeft" /></td><td runat="server"><input type="radio" runat="server" id="LP_Bottom" name="LP_Placement" value="Bottom" /></td><td runat="server"><input type="radio" runat="server" id="LP_BottomRight" name="LP_Placement" value="BottomRight" /></td></tr>
<tr runat="server"><td runat="server" colspan="3"><input type="radio" runat="server" id="LP_Auto" name="LP_Placement" value="Auto" /></td></tr>
</table>
<table runat="server" id="LabelStyleOtherPos"><tr runat="server"><td runat="server"><asp:DropDownList ID="LabelStyleOtherList" runat="server" /></td></tr></table>
</td></tr>
</table>
</asp:Panel>
