namespace Priveren.Web.Client
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Security.Principal;
	using System.Text;
	using Priveren.Web.Resources;
	using Priveren.Web.Common;
	using Priveren.Web.Mail;
	using IMAILAPILib;

	/// <summary>
	/// Summary description for Toolbar.
	/// </summary>
	[Localize(ResourceBaseName="Priveren.Web.Resources.Strings", Mode=LocalizeAttribute.LocalizeMode.SingleTag)]
	public class Toolbar1 : System.Web.UI.Page
	{
		[Localize(Mode=LocalizeAttribute.LocalizeMode.SingleTag)]
		protected Toolbar ucToolbar;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			IMailSource imailSource = (IMailSource)Session["mailSource"];
			IUser user;
			// The mail source is built once from the session user and cached in session for later
			// requests.
			if(imailSource == null)
			{
				user = (IUser)Session["User"];
				if(user != null)
				{
					imailSource = new Imap4MailSource(user);
					Session["mailSource"] = imailSource;
				}
			}
			if(imailSource != null)
			{
				// Server admins get a link after their name that opens the admin navigation in a
				// new window.
				if(imailSource.User.Session.ServerAdmin)
				{
					string adminLink = String.Format("{0} | <a href='javascript:void(0)' onclick=\"window.open('AdminNav.aspx')\">{1}</a>", imailSource.User.Username, ResourceText.GetString("WebAdmin"));
					// The label renders this markup as given, so the link is live.
					ucToolbar.LoggedInUser = adminLink;
				}
				else
				{
					ucToolbar.LoggedInUser = imailSource.User.Username;
				}
			}	
			else
			{
				// With no mail source there is no session user, so the name comes from the
				// request's identity.
				IPrincipal genericUser = System.Web.HttpContext.Current.User;
				ucToolbar.LoggedInUser = genericUser.Identity.Name;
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
