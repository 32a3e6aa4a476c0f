using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Priveren.Web.Mail;

namespace Priveren.Web.Client
{
	/// <summary>
	/// Summary description for ConfirmDelete.
	/// </summary>
	public class ConfirmDelete : Page
	{
		protected System.Web.UI.WebControls.Button btnYes;
		protected System.Web.UI.WebControls.Button btnNo;
		protected System.Web.UI.WebControls.Label lblItems;
		protected IContact contact;
 
		/// <summary>
		/// Page_Load runs on every request, including the Yes postback, so contact is found again
		/// before btnYes_Click uses it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			IContactSource contacts = (IContactSource)Session["contactSource"];
			ArrayList cont = (ArrayList)Session["contacts"];

			for(int i=0; i < cont.Count; i++)
			{
				// Request["id"] must parse as an int or this throws; if several contacts share the
				// id, the last one wins.
				if(((IContact)cont[i]).Id == int.Parse(Request["id"]))
				{
					contact = (IContact)cont[i];
				}
			}

			// Decoding comes before HTML encoding, so decoded characters are shown as text rather
			// than taken as markup.
			lblItems.Text = HttpUtility.HtmlEncode(contacts.decodeQuotedPrintable(contact.DisplayName));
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
      this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
      this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
      this.Load += new System.EventHandler(this.Page_Load);
    }
		#endregion

		private void btnNo_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Contacts.aspx?cf=" + Session["folderId"]);
		}

		private void btnYes_Click(object sender, System.EventArgs e)
		{
			// remove the current contact
			try
			{
				IContactSource contacts = (IContactSource)Session["contactSource"];
        
				contacts.deleteContact(contact);	
        Response.Redirect("Contacts.aspx?cf=" + Session["folderId"]);
     
			}
			catch(Exception ex)
			{
				Response.Write("Could not Delete the Contact" + ex);
			}
		}

	}
}
