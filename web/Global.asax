<%@ Application Language="C#" %>
<%@ Import Namespace="Priveren.Web.Common" %>
<script runat="server">
	/// <summary>
	/// Names the response's charset (Web.config's responseEncoding), which Mono leaves out of the
	/// Content-Type unless it is set, so that the browser reads and posts the pages as UTF-8.
	/// </summary>
	protected void Application_BeginRequest(object sender, EventArgs e)
	{
		Response.Charset = Response.ContentEncoding.WebName;
	}

	/// <summary>
	/// Keeps the last unhandled exception in the session for Error.aspx, which shows its
	/// DisplayMessage, and shows Error.aspx. A missing page is left to customErrors (FileNotFound.aspx).
	/// </summary>
	protected void Application_Error(object sender, EventArgs e)
	{
		Exception ex = Server.GetLastError();
		if (ex is HttpUnhandledException && ex.InnerException != null)
			ex = ex.InnerException;
		if (ex is HttpException && ((HttpException)ex).GetHttpCode() == 404)
			return;
		if (Context.Session == null)
			return;
		CustomException objCE = ex as CustomException;
		if (objCE == null)
			objCE = new CustomException(ex.Message);
		Session["LastException"] = objCE;
		Server.ClearError();
		Response.Redirect("Error.aspx", false);
	}
</script>
