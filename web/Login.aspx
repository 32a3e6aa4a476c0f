<%@ Page language="c#" Inherits="Priveren.Web.Client.Login" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Priveren Web Client - Log in</title>
	<script language="javascript">
	// the login page always fills the whole window, never a frame
	if (top != self) top.location.replace('Login.aspx');
	</script>
</head>
<body>
	<form id="frmLogin" method="post" runat="server">
		<table align="center" cellpadding="4" cellspacing="0">
			<tr><th colspan="2">Priveren Web Client</th></tr>
			<tr>
				<td><asp:Label id="lblUsername" runat="server" AssociatedControlID="txtUsername">Username:</asp:Label></td>
				<td><asp:TextBox id="txtUsername" runat="server" Columns="30" /></td>
			</tr>
			<tr>
				<td><asp:Label id="lblPassword" runat="server" AssociatedControlID="txtPassword">Password:</asp:Label></td>
				<td><asp:TextBox id="txtPassword" runat="server" TextMode="Password" Columns="30" /></td>
			</tr>
			<tr>
				<td><asp:Label id="lblLanguage" runat="server" AssociatedControlID="ddlLanguage">Language:</asp:Label></td>
				<td><asp:DropDownList id="ddlLanguage" runat="server" AutoPostBack="True" /></td>
			</tr>
			<tr>
				<td><asp:Label id="lblServer" runat="server" Visible="False">Server:</asp:Label></td>
				<td><asp:TextBox id="txtServer" runat="server" Visible="False" /></td>
			</tr>
			<tr>
				<td><asp:Label id="lblPort" runat="server" Visible="False">Port:</asp:Label></td>
				<td><asp:TextBox id="txtPort" runat="server" Visible="False" /></td>
			</tr>
			<tr>
				<td></td>
				<td><asp:CheckBox id="chkPersistCookie" runat="server" Text="Remember me" /></td>
			</tr>
			<tr>
				<td></td>
				<td><asp:Button id="btnLogin" runat="server" Text="Log In" /></td>
			</tr>
			<tr>
				<td colspan="2"><asp:Label id="lblStatus" runat="server" ForeColor="Red" /></td>
			</tr>
		</table>
		<asp:Label id="lblVersion" runat="server" />
	</form>
</body>
</html>
