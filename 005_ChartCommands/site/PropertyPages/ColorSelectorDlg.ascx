<%@ Control Language="C#" %>
<div runat="server" id="containerElement" class="ds_clr_dlg">
<table><tr><td valign="top">
<asp:Panel ID="colorsPanel" runat="server" CssClass="ds_clr_list"><asp:Table ID="colorTable" runat="server" /></asp:Panel>
</td><td valign="top">
<table>
<tr><td>Red:</td><td><chart:DundasNumericEditor ID="redEditor" runat="server" MinValue="0" MaxValue="255" /></td></tr>
<tr><td>Green:</td><td><chart:DundasNumericEditor ID="greenEditor" runat="server" MinValue="0" MaxValue="255" /></td></tr>
<tr><td>Blue:</td><td><chart:DundasNumericEditor ID="blueEditor" runat="server" MinValue="0" MaxValue="255" /></td></tr>
<tr><td>Alpha:</td><td><chart:DundasNumericEditor ID="alphaEditor" runat="server" MinValue="0" MaxValue="255" /></td></tr>
<tr><td runat="server" id="previewCell" colspan="2"><asp:Panel ID="previewPanel" runat="server" CssClass="ds_clr_preview" /></td></tr>
</table>
</td></tr>
<tr><td colspan="2" align="right"><input type="button" runat="server" id="primaryButton" value="OK" /> <input type="button" runat="server" id="secondaryButton" value="Cancel" /></td></tr>
</table>
</div>
