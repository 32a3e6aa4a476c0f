<%@ Page language="c#" Inherits="Priveren.Web.Client.ContactsAddCompose" AutoEventWireup="false" %>
<%@ Register TagPrefix="pwc" Namespace="Priveren.Web.Client" Assembly="Priveren.Web.Client" %>
<%@ Register TagPrefix="igtbl" Namespace="Infragistics.WebUI.UltraWebGrid" Assembly="Infragistics" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Select Names</title>
	<script language="javascript">
	// appends the names picked here to the compose window's To, Cc and Bcc fields, then closes
	function addContacts()
	{
		var d = window.opener ? window.opener.document : null;
		if (d)
		{
			var pairs = [['txtTo', 'txtTo'], ['txtCc', 'txtCC'], ['txtBcc', 'txtBCC']];
			for (var i = 0; i < pairs.length; i++)
			{
				var v = document.getElementById(pairs[i][0]).value;
				var f = d.getElementById(pairs[i][1]);
				if (f && v != '')
					f.value = (f.value == '' || /;\s*$/.test(f.value)) ? f.value + v : f.value + ';' + v;
			}
		}
		closeWindow();
	}
	function closeWindow()
	{
		window.close();
	}
	</script>
</head>
<body>
	<form id="frmContactsAddCompose" method="post" runat="server">
		<asp:Label id="lblSelectContactFolder" runat="server" /><br>
		<asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="True" /><br>
		<asp:Label id="lblSelectNames" runat="server" /><br>
		<igtbl:UltraWebGrid id="uwgContactsList" runat="server" Width="570px" Height="200px">
			<DisplayLayout><ClientSideEvents DblClickHandler="DblClick" /></DisplayLayout>
		</igtbl:UltraWebGrid>
		<br>
		<asp:Label id="lblMessageRecipients" runat="server" />
		<table cellpadding="2" cellspacing="0">
			<tr><td><asp:Button id="btnTo" runat="server" Text="To -&gt;" Width="60px" /></td><td><asp:TextBox id="txtTo" runat="server" Columns="60" /></td></tr>
			<tr><td><asp:Button id="btnCc" runat="server" Text="Cc -&gt;" Width="60px" /></td><td><asp:TextBox id="txtCc" runat="server" Columns="60" /></td></tr>
			<tr><td><asp:Button id="btnBcc" runat="server" Text="Bcc -&gt;" Width="60px" /></td><td><asp:TextBox id="txtBcc" runat="server" Columns="60" /></td></tr>
		</table>
		<pwc:ImageLinkButton id="lnkOK" runat="server" ImageLinkButtonMode="Text" Text="OK" />
		| <pwc:ImageLinkButton id="lnkClose" runat="server" ImageLinkButtonMode="Text" Text="Close" />
	</form>
</body>
</html>
