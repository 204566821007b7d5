<%@ Control Language="C#" %>
<asp:Panel ID="ChartProperties" runat="server">
<table class="ds_pp"><tr><td runat="server" id="Td3">
<asp:Label ID="BackgroundLabel" runat="server" Text="Background" />
<table runat="server" id="BackgroundContainer">
<tr runat="server"><td runat="server"><asp:Label ID="BackColorLabel" runat="server" Text="Color:" /></td><td runat="server"><chart:DundasColorEditor ID="BackColor" runat="server" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="BackColor2Label" runat="server" Text="Secondary color:" /></td><td runat="server"><chart:DundasColorEditor ID="BackColor2" runat="server" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="BackGradientLabel" runat="server" Text="Gradient:" /></td><td runat="server"><chart:ChartElementEditor ID="BackGradient" runat="server" Width="130px" Is3D="true" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="BackHatchLabel" runat="server" Text="Hatching:" /></td><td runat="server"><chart:ChartElementEditor ID="BackHatch" runat="server" Width="130px" Is3D="false" /></td></tr>
</table>
</td><td>
<asp:Label ID="BorderLabel" runat="server" Text="Border" />
<table runat="server" id="BorderContainer">
<tr runat="server"><td runat="server"><asp:Label ID="BorderStyleLabel" runat="server" Text="Style:" /></td><td runat="server"><asp:DropDownList ID="BorderStyle" runat="server" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="BorderWidthLabel" runat="server" Text="Width:" /></td><td runat="server"><chart:DundasNumericEditor ID="BorderWidth" runat="server" MinValue="0" MaxValue="100" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="BorderColorLabel" runat="server" Text="Color:" /></td><td runat="server"><chart:DundasColorEditor ID="BorderColor" runat="server" /></td></tr>
</table>
<asp:Label ID="FontLabel" runat="server" Text="Font" />
<table runat="server" id="FontContainer">
<tr runat="server"><td runat="server"><asp:Label ID="FontColorLabel" runat="server" Text="Color:" /></td><td runat="server"><chart:DundasColorEditor ID="FontColor" runat="server" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="FontTypeLabel" runat="server" Text="Font:" /></td><td runat="server"><chart:DundasFontEditor ID="FontType" runat="server" Width="150px" /></td></tr>
<tr runat="server"><td runat="server"><asp:Label ID="FontAutoSizeLabel" runat="server" Text="Auto size:" /></td><td runat="server"><asp:CheckBox ID="FontAutoSize" runat="server" /></td></tr>
</table>
</td></tr></table>
</asp:Panel>
