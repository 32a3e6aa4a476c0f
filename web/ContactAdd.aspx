<%@ Page language="c#" Inherits="Priveren.Web.Client.ContactAdd" AutoEventWireup="false" %>
<%@ Register TagPrefix="pwc" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>New Contact</title>
</head>
<body>
	<!-- the text boxes sit directly in the form (no naming container): the code reads them by id from Request.Form -->
	<form id="frmContact" method="post" runat="server">
		<asp:Label id="lblHeader" runat="server" Font-Bold="True">New Contact</asp:Label><br>
		<pwc:ImageLinkButton id="lnkSave" runat="server" ImageLinkButtonMode="Text" Text="Save" />
		| <pwc:ImageLinkButton id="lnkCancel" runat="server" ImageLinkButtonMode="Text" Text="Cancel" />
		<asp:LinkButton id="lnkDelete" runat="server" Visible="False" />
		<table cellpadding="2" cellspacing="0">
			<tr><td>First name:</td><td><asp:TextBox id="txtFirstName" runat="server" Columns="40" /></td></tr>
			<tr><td>Last name:</td><td><asp:TextBox id="txtLastName" runat="server" Columns="40" /></td></tr>
			<tr><td>E-mail address:</td><td><asp:TextBox id="txtEmailAddress" runat="server" Columns="40" /></td></tr>
			<tr><td>Home phone:</td><td><asp:TextBox id="txtHomePhone" runat="server" Columns="40" /></td></tr>
			<tr><td>Mobile phone:</td><td><asp:TextBox id="txtMobilePhone" runat="server" Columns="40" /></td></tr>
			<tr><td>Business phone:</td><td><asp:TextBox id="txtBusPhone" runat="server" Columns="40" /></td></tr>
			<tr><td>Business fax:</td><td><asp:TextBox id="txtBusFax" runat="server" Columns="40" /></td></tr>
			<tr><td>Company:</td><td><asp:TextBox id="txtCompName" runat="server" Columns="40" /></td></tr>
			<tr><td>Job title:</td><td><asp:TextBox id="txtJobTitle" runat="server" Columns="40" /></td></tr>
			<tr><td>Department:</td><td><asp:TextBox id="txtDepartment" runat="server" Columns="40" /></td></tr>
			<tr><td>Business street:</td><td><asp:TextBox id="txtBusStreet" runat="server" Columns="40" /></td></tr>
			<tr><td>Business city:</td><td><asp:TextBox id="txtBusCity" runat="server" Columns="40" /></td></tr>
			<tr><td>Business state:</td><td><asp:TextBox id="txtBusState" runat="server" Columns="40" /></td></tr>
			<tr><td>Business postal code:</td><td><asp:TextBox id="txtBusPostalCode" runat="server" Columns="40" /></td></tr>
			<tr><td>Business country:</td><td><asp:TextBox id="txtBusCountry" runat="server" Columns="40" /></td></tr>
			<tr><td>Home street:</td><td><asp:TextBox id="txtHomeStreet" runat="server" Columns="40" /></td></tr>
			<tr><td>Home city:</td><td><asp:TextBox id="txtHomeCity" runat="server" Columns="40" /></td></tr>
			<tr><td>Home state:</td><td><asp:TextBox id="txtHomeState" runat="server" Columns="40" /></td></tr>
			<tr><td>Home postal code:</td><td><asp:TextBox id="txtHomePostalCode" runat="server" Columns="40" /></td></tr>
			<tr><td>Home country:</td><td><asp:TextBox id="txtHomeCountry" runat="server" Columns="40" /></td></tr>
		</table>
	</form>
</body>
</html>
