<%@ Control Language="C#" %>
<asp:Panel ID="ChartProperties" runat="server">
<table class="ds_pp"><tr><td runat="server" id="Td2">
<asp:Label ID="Localize2" runat="server" Text="General" />
<table><tr><td><input type="checkbox" runat="server" id="Enable3D" /></td><td><asp:Label ID="Enable3DLabel" runat="server" Text="Enable 3D" /></td></tr></table>
<table runat="server" id="ChartPropertiesEx">
<tr runat="server"><td runat="server"><input type="checkbox" runat="server" id="RightAngle" /></td><td runat="server"><asp:Label ID="RightAngleLabel" runat="server" Text="Right angle axes" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="PerspectiveLabel" runat="server" Text="Perspective:" /></td><td runat="server"><chart:DundasNumericEditor ID="Pespective" runat="server" MinValue="0" MaxValue="100" /></td></tr>
<tr runat="server"><td runat="server"><input type="checkbox" runat="server" id="Clustered" /></td><td runat="server"><asp:Label ID="ClusteredLabel" runat="server" Text="Clustered" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="DepthLabel" runat="server" Text="Point depth:" /></td><td runat="server"><chart:DundasNumericEditor ID="Depth" runat="server" MinValue="0" MaxValue="1000" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="GapDepthLabel" runat="server" Text="Point gap depth:" /></td><td runat="server"><chart:DundasNumericEditor ID="GapDepth" runat="server" MinValue="0" MaxValue="1000" /></td></tr>
</table>
</td><td>
<asp:Label ID="Localize1" runat="server" Text="Rotation" />
<table runat="server" id="ChartPropertiesEx2">
<tr runat="server"><td runat="server" colspan="2"><asp:Label ID="Rotation" runat="server" Text="Angles" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="HorizontalRotationLabel" runat="server" Text="Horizontal:" /></td><td runat="server"><chart:DundasNumericEditor ID="Horizontal" runat="server" MinValue="-180" MaxValue="180" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="VerticalRotationLabel" runat="server" Text="Vertical:" /></td><td runat="server"><chart:DundasNumericEditor ID="Vertical" runat="server" MinValue="-90" MaxValue="90" /></td></tr>
</table>
</td></tr></table>
</asp:Panel>
