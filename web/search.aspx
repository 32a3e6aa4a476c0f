<%@ Page language="c#" Inherits="Priveren.Web.Client.Search" AutoEventWireup="false" %>
<%@ Register TagPrefix="igtbl" Namespace="Infragistics.WebUI.UltraWebGrid" Assembly="Infragistics" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Search</title>
	<script language="javascript">
	// hides row i of the file pickers
	function HideBrowserRow(i)
	{
		document.getElementById('tblFileBrowsers').rows[i].style.display = 'none';
	}
	</script>
</head>
<body>
<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
	<table>
		<tr><td><asp:Label id="Label7" runat="server">Folder:</asp:Label></td>
			<td><asp:DropDownList id="ddlFolder" runat="server"><asp:ListItem>INBOX</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td><asp:Label id="Label1" runat="server">From:</asp:Label></td>
			<td><asp:DropDownList id="ddlFrom" runat="server"><asp:ListItem Value="1">contains</asp:ListItem><asp:ListItem Value="0">does not contain</asp:ListItem></asp:DropDownList>
			<asp:TextBox id="txtFrom" runat="server" /></td></tr>
		<tr><td><asp:Label id="Label2" runat="server">To:</asp:Label></td>
			<td><asp:DropDownList id="ddlTo" runat="server"><asp:ListItem Value="1">contains</asp:ListItem><asp:ListItem Value="0">does not contain</asp:ListItem></asp:DropDownList>
			<asp:TextBox id="txtTo" runat="server" /></td></tr>
		<tr><td><asp:Label id="Label3" runat="server">Cc:</asp:Label></td>
			<td><asp:DropDownList id="ddlCc" runat="server"><asp:ListItem Value="1">contains</asp:ListItem><asp:ListItem Value="0">does not contain</asp:ListItem></asp:DropDownList>
			<asp:TextBox id="txtCc" runat="server" /></td></tr>
		<tr><td><asp:Label id="Label4" runat="server">Bcc:</asp:Label></td>
			<td><asp:DropDownList id="ddlBcc" runat="server"><asp:ListItem Value="1">contains</asp:ListItem><asp:ListItem Value="0">does not contain</asp:ListItem></asp:DropDownList>
			<asp:TextBox id="TxtBcc" runat="server" /></td></tr>
		<tr><td><asp:Label id="Label5" runat="server">Subject:</asp:Label></td>
			<td><asp:DropDownList id="ddlSubject" runat="server"><asp:ListItem Value="1">contains</asp:ListItem><asp:ListItem Value="0">does not contain</asp:ListItem></asp:DropDownList>
			<asp:TextBox id="txtSubject" runat="server" /></td></tr>
		<tr><td><asp:Label id="Label6" runat="server">Body:</asp:Label></td>
			<td><asp:DropDownList id="ddlBody" runat="server"><asp:ListItem Value="1">contains</asp:ListItem><asp:ListItem Value="0">does not contain</asp:ListItem></asp:DropDownList>
			<asp:TextBox id="txtBody" runat="server" /></td></tr>
		<tr><td><asp:Label id="Label8" runat="server">Header or body:</asp:Label></td>
			<td><asp:DropDownList id="ddlHeaderOrBody" runat="server"><asp:ListItem Value="1">contains</asp:ListItem><asp:ListItem Value="0">does not contain</asp:ListItem></asp:DropDownList>
			<asp:TextBox id="txtHeaderOrBody" runat="server" /></td></tr>
		<tr><td><asp:Label id="Label9" runat="server">Flag:</asp:Label></td>
			<td><asp:DropDownList id="ddlFlage" runat="server"><asp:ListItem Value="">any</asp:ListItem><asp:ListItem Value="Seen">read</asp:ListItem><asp:ListItem Value="Unseen">unread</asp:ListItem><asp:ListItem Value="Answered">answered</asp:ListItem><asp:ListItem Value="Flagged">flagged</asp:ListItem><asp:ListItem Value="Deleted">deleted</asp:ListItem><asp:ListItem Value="Draft">draft</asp:ListItem></asp:DropDownList></td></tr>
		<tr><td><asp:Label id="Label10" runat="server">Sent:</asp:Label></td>
			<td><asp:DropDownList id="ddlSentDate" runat="server"><asp:ListItem Value="SentOn">on</asp:ListItem><asp:ListItem Value="SentBefore">before</asp:ListItem><asp:ListItem Value="SentSince">since</asp:ListItem></asp:DropDownList>
			<asp:TextBox id="txtSentDate" runat="server" /></td></tr>
		<tr><td><asp:Label id="Label11" runat="server">Received:</asp:Label></td>
			<td><asp:DropDownList id="ddlRecievedDate" runat="server"><asp:ListItem Value="On">on</asp:ListItem><asp:ListItem Value="Before">before</asp:ListItem><asp:ListItem Value="Since">since</asp:ListItem></asp:DropDownList>
			<asp:TextBox id="txtRecievedDate" runat="server" /></td></tr>
		<tr><td><asp:Label id="Label12" runat="server">Attachments:</asp:Label></td>
			<td><asp:CheckBox id="chkHasAttachment" runat="server" Text="has attachments" /></td></tr>
	</table>
	<table id="tblFileBrowsers" runat="server"></table>
	<table id="tblSample" runat="server"><tr><td><input type="file" id="fileSample" runat="server"></td></tr></table>
	<asp:Button id="btnSearch" runat="server" Text="Search" />
	<igtbl:UltraWebGrid id="uwgMsgList" runat="server" Width="100%" />
</form>
</body>
</html>
