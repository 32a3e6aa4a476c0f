<%@ Page language="c#" Inherits="Priveren.Web.Client.ConfirmDelete" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Delete Contact</title>
</head>
<body>
	<form id="frmConfirmDelete" method="post" runat="server">
		<p>Delete this contact? <b><asp:Label id="lblItems" runat="server" /></b></p>
		<asp:Button id="btnYes" runat="server" Text="Yes" />
		<asp:Button id="btnNo" runat="server" Text="No" />
	</form>
</body>
</html>
