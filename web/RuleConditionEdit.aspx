<%@ Page language="c#" Inherits="Priveren.Web.Client.RuleConditionEdit" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Edit Condition</title>
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<asp:Label id="lblHeader" runat="server" Font-Bold="True">Edit Condition</asp:Label><br>
		<asp:LinkButton id="lnkSave" runat="server" Text="Save" /> | <asp:LinkButton id="lnkCancel" runat="server" Text="Cancel" /><br>
		<asp:Label id="lblError" runat="server" ForeColor="Red" />
		<table cellpadding="2" cellspacing="0">
			<tr><td>Field:</td><td><select id="nSearchLocation" runat="server">
					<option value="0">From Address</option>
					<option value="1">Subject Text</option>
					<option value="2">Sender</option>
					<option value="3">To Address</option>
					<option value="4">Body</option>
					<option value="5">Header Text</option>
				</select></td></tr>
			<tr><td>Comparison:</td><td><asp:RadioButtonList id="bContains" runat="server" RepeatDirection="Horizontal">
					<asp:ListItem Value="0" Selected="True">Contains</asp:ListItem>
					<asp:ListItem Value="1">Does NOT Contain</asp:ListItem>
				</asp:RadioButtonList><asp:RadioButtonList id="radComparison" runat="server" Visible="False" /></td></tr>
			<tr><td>Search text:</td><td><input type="text" id="sSearchString" runat="server" size="40"></td></tr>
			<tr><td></td><td><asp:CheckBox id="bMatchCase" runat="server" Text="Match case" /></td></tr>
		</table>
	</form>
</body>
</html>
