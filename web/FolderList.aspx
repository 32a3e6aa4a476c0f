<%@ Page language="c#" Inherits="Priveren.Web.Client.FolderList" AutoEventWireup="false" %>
<%@ Register TagPrefix="uc" TagName="ContactTree" Src="ContactTree.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Folders</title>
	<base target="rightframe">
	<asp:Literal id="litScript" runat="server" />
	<script language="javascript">
	// the number of the folder called name (case-insensitive), 0 if none
	function findFolder(name)
	{
		for (var i = 1; i < folderNames.length; i++)
			if (folderNames[i].toLowerCase() == String(name).toLowerCase()) return i;
		return 0;
	}
	// marks folder n (1 = INBOX) as the selected one
	function SelectMailFolder(n)
	{
		for (var i = 1; i < folderNames.length; i++)
		{
			var d = document.getElementById('f' + i);
			if (d) d.style.backgroundColor = (i == n) ? '#cce0ff' : '';
		}
		return true;
	}
	// selects the folder called name and opens its list in rightframe, unless noload
	function SelectMailFolderByName(name, noload)
	{
		var n = findFolder(name);
		if (n == 0) return;
		SelectMailFolder(n);
		if (!noload) top.frames['rightframe'].location.href = listPage + '?folder=' + encodeURIComponent(folderNames[n]);
	}
	// shows the new unread and total counts of a folder, bold while it has unread messages
	function updateFolderCount(folder, unread, total)
	{
		var n = findFolder(folder);
		if (n == 0) return;
		document.getElementById('c' + n).innerHTML = '(' + unread + '/' + total + ')';
		document.getElementById('f' + n).style.fontWeight = (unread > 0) ? 'bold' : 'normal';
	}
	</script>
</head>
<body onload="selectStartFolder()" style="margin:4px">
	<div id="folders">
		<asp:Literal id="litFolders" runat="server" />
	</div>
	<hr>
	<div><asp:HyperLink id="lnkCompose" runat="server" Target="rightframe">Compose</asp:HyperLink></div>
	<div><asp:Label id="lblContacts" runat="server" />
		<uc:ContactTree id="ucContactTree" runat="server" /></div>
	<div><asp:HyperLink id="lnkRules" runat="server" Target="rightframe">Rules</asp:HyperLink></div>
	<div><asp:HyperLink id="lnkOptions" runat="server" Target="rightframe">Options</asp:HyperLink></div>
</body>
</html>
