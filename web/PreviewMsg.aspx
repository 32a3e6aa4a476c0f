<%@ Page language="c#" Inherits="Priveren.Web.Client.PreviewMessage" AutoEventWireup="false" %>
<%@ Register TagPrefix="pw" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<%@ Register TagPrefix="uc" TagName="PreviewMsg" Src="PreviewMsg.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title><asp:Literal id="litTitle" runat="server" /></title>
	<style type="text/css">
		.toolbar a { margin-right: 8px; }
	</style>
</head>
<body style="margin:0">
<form id="Form1" method="post" runat="server">
	<input type="hidden" id="folder" runat="server">
	<input type="hidden" id="seqnum" runat="server">
	<input type="hidden" id="hdnMoveStatus" runat="server">
	<div class="toolbar">
		<pw:ImageLinkButton id="lnkReply" runat="server">Reply</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkReplyAll" runat="server">Reply All</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkForward" runat="server">Forward</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkDelete" runat="server">Delete</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkMoveMsg" runat="server">Move/Copy</pw:ImageLinkButton>
		<b><asp:Label id="lblHeader" runat="server" /></b>
	</div>
	<div id="divMove" style="display:none">
		<asp:Label id="lblMoveMsgText" runat="server">Move or copy the selected messages to:</asp:Label>
		<asp:DropDownList id="drpMoveToFolder" runat="server" />
		<asp:Button id="btnMoveMsgMove" runat="server" Text="Move" />
		<asp:Button id="btnMoveMsgCopy" runat="server" Text="Copy" />
		<asp:Button id="btnMoveMsgCancel" runat="server" Text="Cancel" />
	</div>
	<uc:PreviewMsg id="ucPreviewMsg" runat="server" />
	<asp:Literal id="litJScript" runat="server" />
</form>
</body>
</html>
