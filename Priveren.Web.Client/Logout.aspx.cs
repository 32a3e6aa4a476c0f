using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using System.Web.Security;

namespace Priveren.Web.Client
{
	/// <summary>
	/// Summary description for Logout.
	/// </summary>
	public class Logout : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		
			// Dispose disposable session items before clearing, since RemoveAll only drops
			// references; a throwing Dispose is swallowed so the loop continues.
			for (int i = 0; i < Session.Count; i++)
			{
				try
				{
					Object item = Session[i];
					if (item is IDisposable)
					{
						IDisposable disposable = (IDisposable) item;
						disposable.Dispose();
					}
				}
				catch{}
				Session[i] = null;
			}
			Session.RemoveAll();
			Session.Abandon();
			// Abandon ends the session; SignOut separately removes the forms authentication
			// ticket.
			FormsAuthentication.SignOut();
		}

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
	}
}
