<%@ Page language="c#" %>
<%@ Register TagPrefix="igbtn" Namespace="Infragistics.WebUI.WebControls.Buttons" Assembly="Infragistics" %>
<html>
<head><title>WebButton example</title></head>
<body>
	<form id="frmButton" runat="server">
		<igbtn:WebButtonBase id="btnSend" runat="server" Text="Send">
			<Appearance>
				<Style BackColor="Navy" ForeColor="White" Width="120px" Height="28px" />
			</Appearance>
			<Alignments HorizontalAll="Left" />
		</igbtn:WebButtonBase>
	</form>
</body>
</html>
