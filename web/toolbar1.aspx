<%@ Page language="c#" Inherits="Priveren.Web.Client.Toolbar1" AutoEventWireup="false" %>
<%@ Register TagPrefix="uc" TagName="Toolbar" Src="toolbar.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Toolbar</title>
</head>
<body style="margin:4px">
	<form id="frmToolbar" method="post" runat="server">
		<uc:Toolbar id="ucToolbar" runat="server" />
	</form>
</body>
</html>
