<%@ Page language="c#" Inherits="Priveren.Web.Client.RuleConditionAndOrEdit" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Edit AND/OR</title>
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<asp:Label id="lblHeader" runat="server" Font-Bold="True">Edit AND/OR</asp:Label><br>
		<asp:LinkButton id="lnkSave" runat="server" Text="Save" /><br>
		<select id="nAndOr" runat="server">
			<option value="AND">AND</option>
			<option value="OR">OR</option>
		</select>
	</form>
</body>
</html>
