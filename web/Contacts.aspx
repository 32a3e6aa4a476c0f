<%@ Page language="c#" Inherits="Priveren.Web.Client.Contacts" AutoEventWireup="false" %>
<%@ Register TagPrefix="pwc" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<%@ Register TagPrefix="uc" TagName="ContactTree" Src="ContactTree.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Contacts</title>
</head>
<body>
	<form id="frmContacts" method="post" runat="server">
		<table width="100%" cellpadding="4" cellspacing="0">
			<tr>
				<td valign="top" width="20%"><uc:ContactTree id="ucContactTree" runat="server" /></td>
				<td valign="top">
					<asp:Label id="lblContacts" runat="server" Font-Bold="True">Contacts</asp:Label>
					&nbsp;&nbsp;<pwc:ImageLinkButton id="lnkNew" runat="server" ImageLinkButtonMode="Text" Text="New" />
					<hr>
					<asp:Literal id="litTable" runat="server" />
				</td>
			</tr>
		</table>
	</form>
</body>
</html>
