<%@ Page language="c#" %>
<%@ Register TagPrefix="igtbar" Namespace="Infragistics.WebUI.UltraWebToolbar" Assembly="Infragistics" %>
<script runat="server">
	// Says which button of the toolbar was clicked.
	void tb1_ButtonClicked(object sender, ButtonEvent be)
	{
		lblClicked.Text = "Clicked: " + be.Button.Text;
	}
</script>
<html>
<head><title>UltraWebToolbar example</title></head>
<body>
	<form id="frmToolbar" runat="server">
		<igtbar:UltraWebToolbar id="tb1" runat="server" OnButtonClicked="tb1_ButtonClicked">
			<Items>
				<igtbar:TBarButton Text="Reply" />
				<igtbar:TBarButton Text="Forward" />
			</Items>
		</igtbar:UltraWebToolbar>
		<p><asp:Label id="lblClicked" runat="server" /></p>
	</form>
</body>
</html>
