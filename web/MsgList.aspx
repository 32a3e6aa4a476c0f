<%@ Page language="c#" Inherits="Priveren.Web.Client.MsgList" AutoEventWireup="false" %>
<%@ Register TagPrefix="igtbl" Namespace="Infragistics.WebUI.UltraWebGrid" Assembly="Infragistics" %>
<%@ Register TagPrefix="pw" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<%@ Register TagPrefix="pc" Namespace="Priveren.Web.Controls" Assembly="Priveren.Web.Client" %>
<%@ Register TagPrefix="uc" TagName="Search1" Src="Search1.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Messages</title>
	<style type="text/css">
		.NewMessageRow { font-weight: bold; }
		.toolbar a { margin-right: 8px; }
	</style>
	<script language="javascript">
	// the number of rows selected in the message grid
	function CountSelectedRows()
	{
		var grid = igtbl_getGridById('uwgMsgList');
		var n = 0;
		if (grid == null) return 0;
		for (var id in grid.SelectedRows)
			if (grid.SelectedRows[id]) n++;
		return n;
	}
	</script>
	<asp:Literal id="litRefresh" runat="server" />
</head>
<body onload="AutoRefresh()" style="margin:0">
<form id="Form1" method="post" runat="server">
	<input type="hidden" id="hdnSearchStatus" runat="server">
	<input type="hidden" id="hdnDelete" runat="server">
	<input type="hidden" id="hdnMoveStatus" runat="server">
	<input type="hidden" id="hdnViewedItems" runat="server">
	<input type="hidden" id="hdnTotalCount" runat="server">
	<input type="hidden" id="hdnUnreadCount" runat="server">
	<input type="hidden" id="hdnSearchResults" runat="server">
	<div class="toolbar">
		<pw:ImageLinkButton id="lnkCompose" runat="server">Compose</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkCheckMail" runat="server">Check Mail</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkDelete" runat="server">Delete</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkReply" runat="server">Reply</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkReplyAll" runat="server">Reply All</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkForward" runat="server">Forward</pw:ImageLinkButton>
		<pw:ImageLinkButton id="lnkMoveMsg" runat="server">Move/Copy</pw:ImageLinkButton>
	</div>
	<div id="divMove" style="display:none">
		<asp:Label id="lblMoveMsgText" runat="server">Move or copy the selected messages to:</asp:Label>
		<asp:DropDownList id="drpMoveToFolder" runat="server" />
		<asp:Button id="btnMoveMsgMove" runat="server" Text="Move" />
		<asp:Button id="btnMoveMsgCopy" runat="server" Text="Copy" />
		<asp:Button id="btnMoveMsgCancel" runat="server" Text="Cancel" />
	</div>
	<table width="100%" cellspacing="0" cellpadding="2">
		<tr>
			<td><b><asp:Label id="lblHeader" runat="server" /></b>&nbsp;<span id="divMessageCount"></span></td>
			<td align="right">
				<div id="divSearchHeader" style="display:inline">Search:&nbsp;</div>
				<div id="divSimpleSearch1" style="display:inline"><asp:Label id="lblSearchForetext" runat="server">Search:</asp:Label></div>
				<div id="divSimpleSearch2" style="display:inline"><asp:TextBox id="txtSearchKey" runat="server" Columns="20" /></div>
				<div id="divSimpleSearch3" style="display:inline"><pw:ImageLinkButton id="lnkGo" runat="server">Go</pw:ImageLinkButton></div>
				<asp:LinkButton id="lnkASearch" runat="server">Advanced</asp:LinkButton>
			</td>
		</tr>
	</table>
	<div id="divSearch" style="display:none">
		<uc:Search1 id="ucSearch" runat="server" />
	</div>
	<igtbl:UltraWebGrid id="uwgMsgList" runat="server" Width="100%" OnInitializeRow="RowInitEventHandler">
		<DisplayLayout AllowSortingDefault="Yes" HeaderClickActionDefault="SortSingle" RowSelectorsDefault="No">
			<ClientSideEvents AfterSelectChangeHandler="AfterSelectChange" DblClickHandler="DblClick" />
		</DisplayLayout>
	</igtbl:UltraWebGrid>
	<pc:Pager id="PagerGrid" runat="server" BindToControl="uwgMsgList" />
</form>
</body>
</html>
