namespace Priveren.Web.Client
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Priveren.Web.Common;
	using System.Security.Permissions;
	using System.Security.Principal;

	public class Error : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.HyperLink hlPreviousPage;
		protected System.Web.UI.WebControls.Image imgError;
		protected System.Web.UI.WebControls.Label lblError;

		private void Page_Load(object sender, System.EventArgs e)
		{
			IPrincipal user = HttpContext.Current.User;
			// Response.Redirect(string) ends the response, so unauthenticated users never reach
			// the code below.
			if (!user.Identity.IsAuthenticated)
				Response.Redirect("Login.aspx");

			try
			{
				// A missing or wrongly typed session entry throws here. The catch then shows that
				// exception's own message.
				CustomException objCE = (CustomException)Session["LastException"];

				lblError.Text = objCE.DisplayMessage;
			}
			catch(Exception ex)
			{
				lblError.Text = ex.Message;
			}
			finally
			{
				// This clears the pending server error so it is not raised again for this request.
				Server.ClearError();

				Response.Flush();
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
