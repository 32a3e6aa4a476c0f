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
	var selectedFolder = 1;
	// marks folder n (1 = INBOX) as the selected one
	function SelectMailFolder(n)
	{
		selectedFolder = n;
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
	// adds the changes to the unread and total counts of a folder ('' the selected one), bold while it has unread messages
	function updateFolderCount(folder, unread, total)
	{
		var n = (folder == '') ? selectedFolder : findFolder(folder);
		if (n == 0) return;
		var c = document.getElementById('c' + n);
		var counts = c.innerHTML.match(/-?\d+/g);
		unread = Number(counts[0]) + Number(unread);
		total = Number(counts[1]) + Number(total);
		c.innerHTML = '(' + unread + '/' + total + ')';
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
	<div><asp:Label id="lblContacts" runat="server">Contacts</asp:Label>
		<uc:ContactTree id="ucContactTree" runat="server" /></div>
	<div><asp:HyperLink id="lnkRules" runat="server" Target="rightframe">Rules</asp:HyperLink></div>
	<div><asp:HyperLink id="lnkOptions" runat="server" Target="rightframe">Options</asp:HyperLink></div>
</body>
</html>
