<%@ Page language="c#" AutoEventWireup="false" %>
<%@ Register TagPrefix="uc" TagName="RssTree" Src="RssTree.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>RSS</title>
</head>
<body>
	<uc:RssTree id="ucRssTree" runat="server" />
</body>
</html>
