<%@ Page language="c#" Inherits="Priveren.Web.Client.ComposeMessage" AutoEventWireup="false" ValidateRequest="false" EnableEventValidation="false" %>
<%@ Register TagPrefix="pw" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<%@ Register TagPrefix="igmisc" Namespace="Infragistics.WebUI.Misc" Assembly="Infragistics.Stubs" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Compose</title>
	<style type="text/css">
		.toolbar a { margin-right: 8px; }
		.attachmentText { font-style: normal; }
	</style>
	<script language="javascript">
	// shows or hides the div with the given id (the Cc and Bcc rows)
	function showDiv(id)
	{
		var d = document.getElementById(id);
		d.style.display = (d.style.display == 'none') ? 'block' : 'none';
	}
	// shows the rich-text editor or the plain-text box, as "Plain text" is ticked, carrying the text over
	function switchEditMode(keepText)
	{
		var f = document.Form1;
		var plain = document.getElementById('ucWebPanel_chkPlainText').checked;
		if (!document.getElementById('richText') || !document.getElementById('plainText')) return;
		if (keepText) {}
		else if (plain && document.getElementById('richText').style.display != 'none')
			f.txtPlainText.value = f.txtMessage.value.replace(/<br\s*\/?>|<\/p>/gi, '\n').replace(/<[^>]*>/g, '').replace(/&nbsp;/g, ' ').replace(/&lt;/g, '<').replace(/&gt;/g, '>').replace(/&amp;/g, '&');
		else if (!plain && document.getElementById('plainText').style.display != 'none')
			f.txtMessage.value = f.txtPlainText.value.replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/\r?\n/g, '<br>');
		document.getElementById('richText').style.display = plain ? 'none' : 'block';
		document.getElementById('plainText').style.display = plain ? 'block' : 'none';
	}
	// opens or closes the file picker
	function ShowAttachControlDiv()
	{
		showDiv('attachControlDiv');
		return false;
	}
	// Insert File only with a file chosen
	function CheckForFileSelection()
	{
		if (document.Form1.htmlInputFile.value == '')
		{
			alert('Browse for a file first, then click Insert File.');
			return false;
		}
		return true;
	}
	// Send only with a recipient
	function ValidateData()
	{
		var f = document.Form1;
		if (f.txtTo.value + f.txtCC.value + f.txtBCC.value == '')
		{
			alert('Enter at least one recipient.');
			return false;
		}
		return true;
	}
	// reloads the folder list (new Drafts folder)
	function refreshFileTree()
	{
		if (parent.frames['folderlist']) parent.frames['folderlist'].location.reload();
		return true;
	}
	// the server keeps the fields in hidden inputs across postbacks: show them again
	function initCompose()
	{
		var f = document.Form1;
		f.txtTo.value = f.hdnTo.value;
		f.txtCC.value = f.hdnCc.value;
		f.txtBCC.value = f.hdnBcc.value;
		f.txtSubject.value = f.hdnSubject.value;
		document.getElementById('attachLabel').innerHTML = f.hdnAttachLabel.value;
		document.getElementById('divCc').style.display = document.getElementById('ucWebPanel_chkShowCc').checked ? 'block' : 'none';
		document.getElementById('divBcc').style.display = document.getElementById('ucWebPanel_chkShowBcc').checked ? 'block' : 'none';
		switchEditMode(true);
	}
	</script>
</head>
<body style="margin:0">
<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
	<input type="hidden" id="hdnAttachmentClicked" runat="server">
	<input type="hidden" id="hdnPlainTextEdit" runat="server">
	<input type="hidden" id="folder" runat="server">
	<input type="hidden" id="seqnum" runat="server">
	<input type="hidden" id="hdnAnswered" runat="server">
	<input type="hidden" id="hdnTo" runat="server">
	<input type="hidden" id="hdnCc" runat="server">
	<input type="hidden" id="hdnBcc" runat="server">
	<input type="hidden" id="hdnSubject" runat="server">
	<input type="hidden" id="hdnAttachLabel" runat="server">
	<input type="hidden" id="hdnCloseWindow" runat="server">
	<asp:Label id="hdnHomme" runat="server" Visible="false" />
	<div class="toolbar">
		<pw:ImageLinkButton id="lnkSend" runat="server">Send</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkSaveDraft" runat="server">Save Draft</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkAddAttachment" runat="server">Attach</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkCancel" runat="server">Cancel</pw:ImageLinkButton>
	</div>
	<asp:Label id="lblError1" runat="server" ForeColor="Red" />
	<igmisc:WebPanel id="ucWebPanel" runat="server">
		<asp:CheckBox id="chkPlainText" runat="server" Text="Plain text" />
		<asp:CheckBox id="chkShowCc" runat="server" Text="Show Cc" />
		<asp:CheckBox id="chkShowBcc" runat="server" Text="Show Bcc" />
		<asp:CheckBox id="chkSaveSent" runat="server" Text="Save a copy in Sent" />
	</igmisc:WebPanel>
	<table width="100%" cellspacing="0" cellpadding="2">
		<tr><td width="60"><a href="ContactsAddCompose.aspx" title="Select names from the contacts" onclick="window.open(this.href, 'contacts', 'width=620,height=520,resizable=yes'); return false;">To:</a></td><td><asp:TextBox id="txtTo" runat="server" Width="95%" /></td></tr>
	</table>
	<div id="divCc">
		<table width="100%" cellspacing="0" cellpadding="2">
			<tr><td width="60">Cc:</td><td><asp:TextBox id="txtCC" runat="server" Width="95%" /></td></tr>
		</table>
	</div>
	<div id="divBcc" style="display:none">
		<table width="100%" cellspacing="0" cellpadding="2">
			<tr><td width="60">Bcc:</td><td><asp:TextBox id="txtBCC" runat="server" Width="95%" /></td></tr>
		</table>
	</div>
	<table width="100%" cellspacing="0" cellpadding="2">
		<tr><td width="60">Subject:</td><td><asp:TextBox id="txtSubject" runat="server" Width="95%" /></td></tr>
		<tr><td>Attached:</td><td><span id="attachLabel"></span></td></tr>
	</table>
	<div id="attachControlDiv" runat="server" style="display:none">
		<table id="tblFileBrowsers" runat="server">
			<tr>
				<td><input type="file" id="htmlInputFile" runat="server"></td>
				<td><asp:Button id="lbAddFile" runat="server" Text="Insert File" /></td>
				<td><asp:LinkButton id="lbRemoveAllFiles" runat="server" Visible="false">Remove all</asp:LinkButton></td>
			</tr>
		</table>
	</div>
	<asp:LinkButton id="lbRemoveFile" runat="server" style="display:none" />
	<div id="richText" runat="server">
		<FTB:FreeTextBox id="txtMessage" runat="server" Width="100%" Height="300px" />
	</div>
	<div id="plainText" runat="server" style="display:none">
		<asp:TextBox id="txtPlainText" runat="server" TextMode="MultiLine" Width="100%" Rows="18" />
	</div>
	<script language="javascript">initCompose();</script>
</form>
</body>
</html>
