<%@ Control Language="C#" %>
<asp:Panel ID="ChartProperties" runat="server">
<table class="ds_pp"><tr><td runat="server" id="Td1">
<table><tr><td colspan="2"><asp:Label ID="LeftHeader" runat="server" Text="General" /></td></tr>
<tr runat="server" id="Tr1"><td runat="server"><input type="checkbox" runat="server" id="LegendEnalbeld" /></td><td runat="server"><asp:Label ID="EnabledLabel" runat="server" Text="Show legend" /></td></tr>
<tr><td><input type="checkbox" runat="server" id="LegendIside" /></td><td><asp:Label ID="InsideLabel" runat="server" Text="Dock inside chart area" /></td></tr>
<tr><td><asp:Label ID="StyleLabel" runat="server" Text="Style:" /></td><td><asp:DropDownList ID="LegendStyle" runat="server" /></td></tr></table>
</td><td runat="server" id="Td2">
<asp:Label ID="RightHeader" runat="server" Text="Position" /> <asp:Label ID="PositionLabel" runat="server" Text="Docking:" />
<table runat="server" id="Table1">
<tr runat="server"><td runat="server"></td><td runat="server"><input type="radio" runat="server" id="TP_Top_Near" name="_placement_" /><input type="radio" runat="server" id="TP_Top_Center" name="_placement_" /><input type="radio" runat="server" id="TP_Top_Far" name="_placement_" /></td><td runat="server"></td></tr>
<tr runat="server" id="Tr6"><td runat="server"><input type="radio" runat="server" id="TP_Left_Near" name="_placement_" /><input type="radio" runat="server" id="TP_Left_Center" name="_placement_" /><input type="radio" runat="server" id="TP_Left_Far" name="_placement_" /></td><td runat="server"></td>
<td runat="server"><input type="radio" runat="server" id="TP_Right_Near" name="_placement_" /><input type="radio" runat="server" id="TP_Right_Center" name="_placement_" /><input type="radio" runat="server" id="TP_Right_Far" name="_placement_" /></td></tr>
<tr runat="server"><td runat="server"></td><td runat="server"><input type="radio" runat="server" id="TP_Bottom_Near" name="_placement_" /><input type="radio" runat="server" id="TP_Bottom_Center" name="_placement_" /><input type="radio" runat="server" id="TP_Bottom_Far" name="_placement_" /></td><td runat="server"></td></tr>
</table>
</td></tr></table>
</asp:Panel>
