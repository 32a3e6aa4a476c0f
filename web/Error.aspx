<%@ Page language="c#" Inherits="Priveren.Web.Client.Error" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Error</title>
</head>
<body>
	<form id="frmError" method="post" runat="server">
		<table cellpadding="4" cellspacing="0">
			<tr>
				<td valign="top"><asp:Image id="imgError" runat="server" ImageUrl="images/error.gif" AlternateText="Error" /></td>
				<td>
					<asp:Label id="Label1" runat="server" Font-Bold="True">An error occurred.</asp:Label><br>
					<asp:Label id="lblError" runat="server" /><br><br>
					<asp:HyperLink id="hlPreviousPage" runat="server" NavigateUrl="javascript:history.back()">Back to the previous page</asp:HyperLink>
				</td>
			</tr>
		</table>
	</form>
</body>
</html>
