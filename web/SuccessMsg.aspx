<%@ Page language="c#" Inherits="Priveren.Web.Client.SuccessMsg" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Message sent</title>
</head>
<body style="margin:10px" onload="setTimeout('viewMessageList(\' \')', 10000)">
<form id="Form1" method="post" runat="server">
	<input type="hidden" id="hdnCloseWindow" runat="server">
	<h3 id="sentHeader">Your message has been sent.</h3>
	<p><asp:HyperLink id="hypReturn" runat="server" NavigateUrl="javascript:void(0)" /></p>
	<p><asp:HyperLink id="hypViewSent" runat="server" NavigateUrl="javascript:void(0)" /></p>
	<p><asp:Label id="lblNoClickMsg" runat="server" /></p>
</form>
</body>
</html>
