<%@ Control Language="C#" %>
<asp:Panel ID="Panel1" runat="server" CssClass="pagedDialog">
<asp:Table ID="Buttons" runat="server" CssClass="pagedTabButtons" CellPadding="0" CellSpacing="0"><asp:TableRow runat="server" /></asp:Table>
<asp:Panel ID="Container" runat="server" CssClass="pagedTabContainer" />
<asp:Table ID="Table1" runat="server" CssClass="pagedDialogButtons" Width="100%">
<asp:TableRow runat="server"><asp:TableCell runat="server" HorizontalAlign="Right">
<asp:Button ID="Button_Ok" runat="server" Text="OK" UseSubmitBehavior="false" />
<asp:Button ID="Button_Cancel" runat="server" Text="Cancel" UseSubmitBehavior="false" />
<asp:Button ID="Button_Apply" runat="server" Text="Apply" UseSubmitBehavior="false" />
</asp:TableCell></asp:TableRow>
</asp:Table>
</asp:Panel>
