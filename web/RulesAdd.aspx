<%@ Page language="c#" Inherits="Priveren.Web.Client.RulesAdd" AutoEventWireup="false" %>
<%@ Register TagPrefix="pwc" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<%@ Register TagPrefix="igtbl" Namespace="Infragistics.WebUI.UltraWebGrid" Assembly="Infragistics" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>New Rule</title>
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<asp:Label id="lblHeader" runat="server" Font-Bold="True">New Rule</asp:Label><br>
		<pwc:ImageLinkButton id="lnkSave" runat="server" ImageLinkButtonMode="Text" Text="Save" /> | <pwc:ImageLinkButton id="lnkCancel" runat="server" ImageLinkButtonMode="Text" Text="Cancel" /><br>
		<asp:Label id="lblError2" runat="server" ForeColor="Red" />
		<table cellpadding="2" cellspacing="0">
			<tr><td>Rule name:</td><td><asp:TextBox id="txtRuleName" runat="server" Columns="40" /></td></tr>
			<tr><td>Action:</td><td><select id="ddlAction" runat="server">
					<option value="0">Move To Mailbox</option>
					<option value="1">Forward</option>
					<option value="2">Delete</option>
					<option value="3">Copy</option>
					<option value="4">Bounce</option>
				</select></td></tr>
			<tr><td>Mailbox or address:</td><td><input type="text" id="txtTarget" runat="server" size="40"></td></tr>
		</table>
		<b>Conditions</b> <asp:Button id="btnAdd" runat="server" Text="Add Condition" /><br>
		<igtbl:UltraWebGrid id="uwgRulesAdd" runat="server" Width="100%" />
	</form>
</body>
</html>
