#region Using directives

using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

#endregion

namespace Priveren.Web.Client
{
	/// <summary>
	/// This displays a popup window that shows the progress of search, convert etc..
	/// </summary>
	public class Progress : System.Web.UI.Page
	{
		/// <summary>
		/// Progress  object for the popup window
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">the event arguement</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
		{
			// Hooks Page_Load onto Load before base.OnInit raises Init, so the handler is already
			// attached when the page later reaches its Load stage.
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
