<%@ Page language="c#" Codebehind="savevote.aspx.cs" AutoEventWireup="false" Inherits="vote.savevote" %>
<html>
<head><meta charset="utf-8" /><title>新建投票</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<p><asp:Label id="Label2" runat="server">投票选项 (每行一个):</asp:Label></p>
	<asp:TextBox id="vote" runat="server" TextMode="MultiLine" Rows="11" Columns="40"></asp:TextBox>
	<asp:RequiredFieldValidator id="IsnullTextbox" runat="server" ControlToValidate="vote" ErrorMessage="请输入投票选项"></asp:RequiredFieldValidator>
	<asp:RadioButtonList id="votetype" runat="server" RepeatDirection="Horizontal">
		<asp:ListItem Value="0" Selected="True">单选</asp:ListItem>
		<asp:ListItem Value="1">多选</asp:ListItem>
	</asp:RadioButtonList>
	<asp:Button id="Button1" runat="server" Text="保存"></asp:Button>
	<p><asp:Label id="Label1" runat="server" Visible="False">投票已保存。</asp:Label>
	<asp:Button id="Button2" runat="server" Text="去投票" Visible="False"></asp:Button></p>
</form>
</body>
</html>
