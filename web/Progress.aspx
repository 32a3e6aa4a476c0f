<%@ Page language="c#" Inherits="Priveren.Web.Client.Progress" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Please wait</title>
</head>
<body style="margin:20px; font-family:sans-serif">
	<p id="progressText">Please wait while your request is processed...</p>
</body>
</html>
