<%@ Page language="c#" Inherits="Priveren.Web.Client.UserOptions" AutoEventWireup="false" %>
<%@ Register TagPrefix="pwc" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Options</title>
	<script language="javascript">
	// the auto-responder's fields are editable while it is enabled
	function AutoResponderClick()
	{
		var off = !document.getElementById('ckAutoRespondEnable').checked;
		document.getElementById('txtAutoRespondForwardTo').disabled = off;
		document.getElementById('txtAutoResponderMessage').disabled = off;
	}
	// the vacation message is editable while it is enabled
	function VacationMessageClick()
	{
		document.getElementById('txtVacationMessage').disabled = !document.getElementById('ckVacationMessageEnable').checked;
	}
	</script>
	<asp:Literal id="litJavascript" runat="server" />
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<pwc:RetainScrollPos id="RetainScrollPos1" runat="server" />
		<asp:Label id="lblUserOptsHeader" runat="server" Font-Bold="True">Options</asp:Label>
		&nbsp;&nbsp;<asp:LinkButton id="lnkSave" runat="server" Text="Save" /><br>

		<h4><asp:Label id="lblUserOptsGeneral" runat="server">General</asp:Label></h4>
		<asp:Label id="lblFullName" runat="server">Full Name:</asp:Label>
		<asp:TextBox id="txtFullName" runat="server" Columns="40" /><br>
		<asp:Label id="lblEmailAddr" runat="server">E-mail Address:</asp:Label>
		<asp:TextBox id="txtEmailAddr" runat="server" Columns="40" />
		<asp:RegularExpressionValidator id="revEmailAddress" runat="server" ControlToValidate="txtEmailAddr" Display="Dynamic" ForeColor="Red"
			ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Invalid e-mail address." /><br>
		<asp:CheckBox id="ckShowMessagePreview" runat="server" Checked="True" Text="Show the preview pane" /><br>
		<asp:Label id="lblMessagesPerPage" runat="server">Messages per page:</asp:Label>
		<asp:DropDownList id="drpMessagesPerPage" runat="server">
			<asp:ListItem Value="10">10</asp:ListItem>
			<asp:ListItem Value="15">15</asp:ListItem>
			<asp:ListItem Value="20">20</asp:ListItem>
			<asp:ListItem Value="25">25</asp:ListItem>
			<asp:ListItem Value="50">50</asp:ListItem>
			<asp:ListItem Value="100">100</asp:ListItem>
		</asp:DropDownList><br>
		<asp:Label id="lblUserOptsOpenComposeIn" runat="server">Open compose in:</asp:Label>
		<asp:DropDownList id="drpComposeIn" runat="server">
			<asp:ListItem Value="1">The main window</asp:ListItem>
			<asp:ListItem Value="0">A new window</asp:ListItem>
		</asp:DropDownList>

		<h4><asp:Label id="lblUserOptsForwardingText" runat="server">Forwarding</asp:Label></h4>
		<asp:CheckBox id="ckFwdIncludeOriginal" runat="server" Checked="True" Text="Include the original message when forwarding" /><br>
		<asp:CheckBox id="ckIncludeAttachments" runat="server" Checked="True" Text="Include attachments" /><br>
		<asp:Label id="lblUserOptsAddToForwardTo" runat="server">Forward to:</asp:Label>
		<asp:TextBox id="txtForwardAddress" runat="server" Columns="40" />

		<h4><asp:Label id="lblUserOptsReplyingText" runat="server">Replying</asp:Label></h4>
		<asp:CheckBox id="ckReplyIncludeOriginal" runat="server" Checked="True" Text="Include the original message when replying" />

		<h4><asp:Label id="lblUserSaveOutgoingText" runat="server">Outgoing messages</asp:Label></h4>
		<asp:CheckBox id="ckSaveCopyToSent" runat="server" Checked="True" Text="Save a copy in Sent Items" />

		<h4><asp:Label id="lblUserDeleteOptionsText" runat="server">When deleting messages:</asp:Label></h4>
		<asp:RadioButton id="rdoMoveToDeleted" runat="server" GroupName="DeleteOptions" Checked="True" Text="Move to Deleted Items" /><br>
		<asp:RadioButton id="rdoPurgeMessage" runat="server" GroupName="DeleteOptions" Text="Purge immediately" /><br>
		<asp:CheckBox id="ckConfirmBeforeDelete" runat="server" Checked="True" Text="Confirm before deleting" />

		<h4><asp:Label id="lblUserOptsChangePwdText" runat="server">Change Password</asp:Label></h4>
		<asp:Label id="lblPwdMsg" runat="server" /><br>
		<asp:Label id="lblUserOptsNewPwdText" runat="server">New password:</asp:Label>
		<asp:TextBox id="txtNewPwd" runat="server" TextMode="Password" />
		<asp:CustomValidator id="PasswordCustVal" runat="server" ControlToValidate="txtNewPwd" OnServerValidate="InvalidPasswordCheck" Display="Dynamic" ForeColor="Red" />
		<asp:RegularExpressionValidator id="PwdRegExp" runat="server" ControlToValidate="txtNewPwd" ValidationExpression="\S+" Display="Dynamic" ForeColor="Red"
			ErrorMessage="The password cannot contain spaces." /><br>
		<asp:Label id="lblUserOptsRetypePwdText" runat="server">Retype password:</asp:Label>
		<asp:TextBox id="txtPwdRetype" runat="server" TextMode="Password" />
		<asp:CustomValidator id="RetypePwdCustVal" runat="server" ControlToValidate="txtPwdRetype" OnServerValidate="InvalidPasswordRetypeCheck" Display="Dynamic" ForeColor="Red" />

		<h4><asp:Label id="lblUserAutoResponderText" runat="server">Auto-Responder</asp:Label></h4>
		<asp:Label id="lblUserFolderText" runat="server">Folder:</asp:Label>
		<asp:DropDownList id="drpAutoRespondFolder" runat="server" AutoPostBack="True" />
		<asp:CheckBox id="ckAutoRespondEnable" runat="server" Text="Enable auto-responder" /><br>
		<asp:Label id="lblUserAfterRespondingText" runat="server">After responding:</asp:Label>
		<input type="text" id="txtAutoRespondForwardTo" runat="server" size="40"><br>
		<asp:Label id="lblUserMessageText" runat="server">Message:</asp:Label><br>
		<textarea id="txtAutoResponderMessage" runat="server" rows="4" cols="60"></textarea>

		<h4><asp:Label id="lblUserVacationMsgText" runat="server">Vacation Message</asp:Label></h4>
		<asp:CheckBox id="ckVacationMessageEnable" runat="server" Text="Enable" /><br>
		<textarea id="txtVacationMessage" runat="server" rows="4" cols="60"></textarea>

		<h4><asp:Label id="lblUserSignatureText" runat="server">Signature</asp:Label></h4>
		<textarea id="txtSignature" runat="server" rows="4" cols="60"></textarea>
	</form>
</body>
</html>
