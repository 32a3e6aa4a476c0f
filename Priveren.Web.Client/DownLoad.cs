/*
 * Streams one message body part, fetched through Imap4Helper for the session's user, to the
 * browser as a file download. Unauthenticated requests are sent to the login page, and nothing is
 * written unless the mailbox, sequence number, part reference and encoding parameters are all
 * present.
 */
namespace Priveren.Web.Client
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Priveren.Web.Common;
	using Priveren.Web.Mail;
	using System.Text;
	using System.Security.Permissions;
	using System.Security.Principal;

	public class DownLoad :  System.Web.UI.Page
	{		
		private void Page_Load(object sender, System.EventArgs e)
		{	
			IPrincipal user = HttpContext.Current.User;
			if (!user.Identity.IsAuthenticated)
				Response.Redirect("Login.aspx");

			string sMailboxName = Request.QueryString["MailboxName"];
			string sSequenceNumber = Request.QueryString["SequenceNumber"];
			string sFileName = Request.QueryString["FileName"];
			string sPartReference = Request.QueryString["PartReference"];
			string sEncoding = Request.QueryString["Encoding"];
			IUser wg_user = (IUser)Session["User"];

			if (sMailboxName != null && sSequenceNumber != null && sPartReference != null && sPartReference != null && sEncoding != null)
			{
				// A non-numeric SequenceNumber makes int.Parse throw before any bytes are written.
				byte[] byteData = Imap4Helper.GetMessageBodyPart((IUser)Session["User"], sMailboxName, int.Parse(sSequenceNumber), sPartReference, sEncoding);
				// Carriage returns, line feeds and double quotes are stripped so the name cannot
				// end this header or start another; a missing FileName gives an empty name.
				Response.AddHeader("Content-disposition", "attachment; filename=" + (sFileName == null ? "" : sFileName).Replace("\r", "").Replace("\n", "").Replace("\"", ""));
                Response.ContentType = "application/octet-stream";
                Response.OutputStream.Write(byteData, 0, byteData.Length);

                Response.Flush();
				// End stops the rest of the page from running, so no page markup follows the file
				// bytes.
				Response.End();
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
