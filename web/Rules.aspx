<%@ Page language="c#" Inherits="Priveren.Web.Client.Rules" AutoEventWireup="false" %>
<%@ Register TagPrefix="pwc" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<%@ Register TagPrefix="igtbl" Namespace="Infragistics.WebUI.UltraWebGrid" Assembly="Infragistics" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Rules</title>
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<b>Rules</b><br>
		<pwc:ImageLinkButton id="lnkNew" runat="server" ImageLinkButtonMode="Text" Text="New" /> | <pwc:ImageLinkButton id="lnkEdit" runat="server" ImageLinkButtonMode="Text" Text="Edit" /> | <pwc:ImageLinkButton id="lnkDelete" runat="server" ImageLinkButtonMode="Text" Text="Delete" /> | <pwc:ImageLinkButton id="lnkMoveUp" runat="server" ImageLinkButtonMode="Text" Text="Move Up" /> | <pwc:ImageLinkButton id="lnkMoveDown" runat="server" ImageLinkButtonMode="Text" Text="Move Down" /><br>
		<asp:Label id="lblError" runat="server" ForeColor="Red" />
		<igtbl:UltraWebGrid id="uwgRules" runat="server" Width="100%" />
	</form>
</body>
</html>
