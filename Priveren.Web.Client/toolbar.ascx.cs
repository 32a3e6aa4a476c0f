/*
 * A user control that shows the logged-in user beside help and logout links. The help link writes
 * a popup-opening script into the response, and logout redirects to Logout.aspx. FramesEnabled and
 * TargetFrame only store values, which default to true and main, for the host page to set.
 */
namespace Priveren.Web.Client
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Text;
	using Priveren.Web.Resources;

	/// <summary>
	/// Summary description for Toolbar.
	/// </summary>
	[Localize(ResourceBaseName="Priveren.Web.Resources.Strings", Mode=LocalizeAttribute.LocalizeMode.SingleTag)]
	public class Toolbar: System.Web.UI.UserControl
	{
		[Localize]
		protected ImageLinkButton lnkHelp;
		[Localize]
		protected System.Web.UI.WebControls.LinkButton lnkLogOut;
		[Localize]
		protected System.Web.UI.WebControls.Label lblLoggedIn;
		protected System.Web.UI.WebControls.Label lblUserInfo;

		private bool _FramesEnabled=true;

		private string _TargetFrame = "main";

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
			this.lnkLogOut.Click += new System.EventHandler(this.OnLogOut_Click);
			this.lnkHelp.Click += new System.EventHandler(this.OnHelpClick);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		public bool FramesEnabled
		{
			get {return _FramesEnabled;}
			set {_FramesEnabled = value;}
		}

		public string TargetFrame
		{
			get {return _TargetFrame;}
			set {_TargetFrame = value;} 
		}


		/// <summary>
		/// Returns an empty string, as do the reply, reply-all and forward builders below.
		/// </summary>
		private string ClientSideCompose()
		{
			StringBuilder sb = new StringBuilder("");	
			return sb.ToString();
		}

		private string ClientSideReply()
		{
			StringBuilder sb = new StringBuilder("");	
			return sb.ToString();
		}
		private string ClientSideReplyAll()
		{
			StringBuilder sb = new StringBuilder("");	
			return sb.ToString();
		}
		private string ClientSideForward()
		{
			StringBuilder sb = new StringBuilder("");	
			return sb.ToString();

		}

		/// <summary>
		/// Response.Redirect ends the current response by default, so nothing after this call runs.
		/// </summary>
		private void OnLogOut_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Logout.aspx");
		}

		private void OnHelpClick(object sender, System.EventArgs e)
		{
			// The script is written straight into the response during the postback, ahead of the
			// rendered page. It opens help/iclient.htm in an 800 by 600 window named Help_Window
			// and reuses that window if it is already open.
			Response.Write("<script>var w=window.open('help/iclient.htm', 'Help_Window', 'width=800,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=yes,copyhistory=yes,resizable=yes'); w.focus();</script>");
		}

		/// <summary>
		/// Reads and writes the label's Text directly; Label does not HTML-encode it, so callers
		/// may pass markup such as a link.
		/// </summary>
		public string LoggedInUser
		{
			get {return lblUserInfo.Text;}
			set {lblUserInfo.Text = value;} 
		}
	}
}
