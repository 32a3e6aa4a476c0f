<%@ Page language="c#" Inherits="Priveren.Web.Client.Logout" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Priveren Web Client - Log out</title>
	<script language="javascript">
	// leave the frames of the main window for the login page
	top.location.replace('Login.aspx');
	</script>
</head>
<body>
	<p>You have logged out. <a href="Login.aspx" target="_top">Log in again</a></p>
</body>
</html>
