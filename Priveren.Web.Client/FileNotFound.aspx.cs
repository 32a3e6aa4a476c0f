/*
 * Code-behind for a page holding two hyperlink fields and an empty Load handler, which OnInit
 * attaches through InitializeComponent.
 */
using System; 
using System.ComponentModel; 
using System.Web; 
using System.Web.SessionState; 
using System.Web.UI; 
using System.Web.UI.WebControls; 
using System.Web.UI.HtmlControls; 

namespace Priveren.Web.Client { 
	/// <summary> 
	/// Summary description for FileNotFound. 
	/// </summary> 
	public class FileNotFound : System.Web.UI.Page { 
	
		/// <summary>
		/// Protected so the page built from the markup can assign the control with the matching ID.
		/// </summary>
		protected System.Web.UI.WebControls.HyperLink hlPreviousPage; 
		protected System.Web.UI.WebControls.HyperLink hlHomePage; 
		
		#region Web Form Designer generated code 

		private void Page_Load(object sender, System.EventArgs e) { 
		} 

		override protected void OnInit(EventArgs e) { 
			InitializeComponent(); 
			base.OnInit(e); 
		} 

		private void InitializeComponent() { 
			this.Load += new System.EventHandler(this.Page_Load); 
		} 

		#endregion 

	} 
}
