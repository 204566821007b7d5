<%@ Page language="c#" Codebehind="index.aspx.cs" AutoEventWireup="false" Inherits="vote.index" %>
<html>
<head><meta charset="utf-8" /><title>投票</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<asp:PlaceHolder id="PlaceHolder1" runat="server"></asp:PlaceHolder>
	<p>总票数: <asp:Label id="label1" runat="server"></asp:Label></p>
	<asp:Button id="Button1" runat="server" Text="投票"></asp:Button>
	<asp:Button id="Button2" runat="server" Text="查看结果"></asp:Button>
	<asp:PlaceHolder id="PlaceHolder2" runat="server"></asp:PlaceHolder>
</form>
</body>
</html>
