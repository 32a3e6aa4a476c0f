<%@ Page language="c#" Inherits="Priveren.Web.Client.DateChooser" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
<head>
	<title>Choose a date</title>
</head>
<body style="margin:4px">
<form id="Form1" method="post" runat="server">
	<asp:Calendar id="calDate" runat="server" OnDayRender="calDate_DayRender" OnSelectionChanged="calDate_SelectionChanged" />
	<% if (litJScript.Text.Length > 0) { %>
	<script language="javascript">
	// the chosen date goes back into the date box of the page that opened this one (?field=its id)
	if (window.opener && !window.opener.closed)
		window.opener.document.getElementById('<%= System.Text.RegularExpressions.Regex.Replace(Request.QueryString["field"] + "", "[^\\w$]", "") %>').value = '<%= calDate.SelectedDate.ToString("M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) %>';
	</script>
	<% } %>
	<asp:Literal id="litJScript" runat="server" />
</form>
</body>
</html>
