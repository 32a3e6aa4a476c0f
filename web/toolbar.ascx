<%@ Control language="c#" Inherits="Priveren.Web.Client.Toolbar" AutoEventWireup="false" %>
<%@ Register TagPrefix="pwc" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<table width="100%" cellpadding="0" cellspacing="0">
	<tr>
		<td><b>Priveren Web Client</b>&nbsp;&nbsp;
			<asp:Label id="lblLoggedIn" runat="server">Logged in as:</asp:Label>
			<asp:Label id="lblUserInfo" runat="server" /></td>
		<td align="right">
			<pwc:ImageLinkButton id="lnkHelp" runat="server" ImageLinkButtonMode="Text" Text="Help" />
			|
			<asp:LinkButton id="lnkLogOut" runat="server" Text="Log Out" /></td>
	</tr>
</table>
