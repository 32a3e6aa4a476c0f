<%@ Page language="c#" Inherits="Priveren.Web.Client.RulesEdit" AutoEventWireup="false" %>
<%@ Register TagPrefix="pwc" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<%@ Register TagPrefix="igtbl" Namespace="Infragistics.WebUI.UltraWebGrid" Assembly="Infragistics" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Edit Rule</title>
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<asp:Label id="lblHeader" runat="server" Font-Bold="True">Edit Rule</asp:Label>
		<asp:Label id="lblRuleName" runat="server" /><br>
		<pwc:ImageLinkButton id="lnkSave" runat="server" ImageLinkButtonMode="Text" Text="Save" /> | <pwc:ImageLinkButton id="lnkCancel" runat="server" ImageLinkButtonMode="Text" Text="Cancel" /><br>
		<asp:Label id="lblError" runat="server" ForeColor="Red" />
		<asp:Label id="lblError2" runat="server" ForeColor="Red" />
		<asp:Label id="lblError3" runat="server" ForeColor="Red" />
		<input type="hidden" id="hdnDelete" runat="server">
		<table cellpadding="2" cellspacing="0">
			<tr><td>Rule name:</td><td><asp:TextBox id="txtRuleName" runat="server" Columns="40" />
				<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="txtRuleName" EnableClientScript="False" ErrorMessage="You must enter a name for the Rule" /></td></tr>
			<tr><td>Action:</td><td><select id="ddlAction" runat="server">
					<option value="0">Move To Mailbox</option>
					<option value="1">Forward</option>
					<option value="2">Delete</option>
					<option value="3">Copy</option>
					<option value="4">Bounce</option>
				</select></td></tr>
			<tr><td><asp:Label id="lblTarget" runat="server">Mailbox or address:</asp:Label></td><td><input type="text" id="txtTarget" runat="server" size="40"></td></tr>
		</table>
		<b>Conditions</b><br>
		<asp:Button id="btnAdd" runat="server" Text="Add" CausesValidation="False" />
		<asp:Button id="btnEdit" runat="server" Text="Edit" CausesValidation="False" />
		<asp:Button id="btnDelete" runat="server" Text="Delete" CausesValidation="False" />
		<asp:Button id="btnInsertAnd" runat="server" Text="Insert AND" CausesValidation="False" />
		<asp:Button id="btnInsertOr" runat="server" Text="Insert OR" CausesValidation="False" />
		<asp:Button id="btnMoveUp" runat="server" Text="Move Up" CausesValidation="False" />
		<asp:Button id="btnMoveDown" runat="server" Text="Move Down" CausesValidation="False" />
		<igtbl:UltraWebGrid id="uwgRulesEdit" runat="server" Width="100%" />
	</form>
</body>
</html>
