<%@ Page language="c#" Inherits="CustomStyleBar.CustomStyleBar" AutoEventWireup="false" %>
<%@ Register TagPrefix="iglb" Namespace="Infragistics.WebUI.UltraWebListbar" Assembly="Infragistics.Stubs" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Style bar</title>
</head>
<body>
	<iglb:UltraWebListbar id="UltraWebListbar1" runat="server">
		<asp:Label id="Label1" runat="server">Style</asp:Label>
	</iglb:UltraWebListbar>
</body>
</html>
