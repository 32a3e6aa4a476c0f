<%@ Control language="c#" Inherits="Priveren.Web.Client.PreviewMsg" AutoEventWireup="false" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<script language="javascript">
// shows the full envelope or the one-line header, and keeps the choice across postbacks
function toggleEnvelope()
{
	var open = document.getElementById('divEnvelope').style.display != 'none';
	document.getElementById('divEnvelope').style.display = open ? 'none' : 'block';
	document.getElementById('divOneLineHeader').style.display = open ? 'block' : 'none';
	document.getElementById('<%= hdnEnvelopeStatus.ClientID %>').value = open ? 'none' : 'block';
	return false;
}
</script>
<input type="hidden" id="hdnEnvelopeStatus" runat="server">
<asp:Panel id="pnlMessage" runat="server">
	<div id="divOneLineHeader" style="display:none">
		<asp:Label id="lblMainHeaderData" runat="server" />&nbsp;<asp:Label id="lblHeaderDateTime" runat="server" />
		<a href="javascript:void(0)" onclick="return toggleEnvelope()"><asp:Label id="lblShowHideEnvText" runat="server">Show/Hide</asp:Label></a>
	</div>
	<div id="divEnvelope">
		<table cellspacing="0" cellpadding="2">
			<tr><td><asp:Label id="lblFromLabel" runat="server">From:</asp:Label></td><td><asp:Label id="lblFrom" runat="server" /></td></tr>
			<tr><td><asp:Label id="lblToLabel" runat="server">To:</asp:Label></td><td><asp:Label id="lblTo" runat="server" /></td></tr>
			<tr><td><div id="divCCLable"><asp:Label id="lblCcLabel" runat="server">Cc:</asp:Label></div></td><td><div id="divlblCC"><asp:Label id="lblCc" runat="server" /></div></td></tr>
			<tr><td><asp:Label id="lblSubjectLabel" runat="server">Subject:</asp:Label></td><td><asp:Label id="lblSubject" runat="server" /></td></tr>
			<tr><td><asp:Label id="lblDateLabel" runat="server">Date:</asp:Label></td><td><asp:Label id="lblDate" runat="server" /></td></tr>
			<tr><td></td><td><asp:Label id="lblAttachments" runat="server" /></td></tr>
		</table>
		<a id="hrefHeader" href="javascript:void(0)" onclick="showHideHeaderDiv(); return false;"><asp:Label id="lblShowHeader" runat="server">Show Header</asp:Label></a>
		<a href="javascript:void(0)" onclick="return toggleEnvelope()"><asp:Label id="lblHideEnvelope" runat="server">Hide</asp:Label></a>
	</div>
	<div id="divHeader" style="display:none"><asp:Label id="lblHeader" runat="server" /></div>
	<hr>
	<div id="divMessage"><asp:Label id="lblMessage" runat="server" /></div>
	<FTB:FreeTextBox id="txtMessage" runat="server" Visible="false" />
</asp:Panel>
<asp:Panel id="pnlNothingToPreview" runat="server" Visible="false">
	<asp:Label id="lblNothingToPreview" runat="server" />
</asp:Panel>
<asp:Literal id="litJScript" runat="server" />
