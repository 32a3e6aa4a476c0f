<%@ Page language="c#" Inherits="Priveren.Web.Client.FileNotFound" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Page not found</title>
</head>
<body>
	<form id="frmFileNotFound" method="post" runat="server">
		<p><b>The page you asked for was not found.</b></p>
		<p>
			<asp:HyperLink id="hlPreviousPage" runat="server" NavigateUrl="javascript:history.back()">Back to the previous page</asp:HyperLink>
			|
			<asp:HyperLink id="hlHomePage" runat="server" NavigateUrl="default.aspx" Target="_top">Home page</asp:HyperLink>
		</p>
	</form>
</body>
</html>
