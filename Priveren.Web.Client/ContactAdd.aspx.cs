/*
 * Creates a new contact from a posted form and saves it into the folder the contacts list page
 * last showed. A request with an empty session is handed to Logout.aspx before anything else runs.
 * On Save, a fresh contact from the session's contact source is filled from the raw posted values.
 * It is saved under the folder id held in session, and the browser goes back to that folder's
 * list. Cancel returns there without saving.
 */
using System;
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
	/// Summary description for ContactAdd.
	/// </summary>
	public class ContactAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtFirstName;
		protected System.Web.UI.WebControls.TextBox txtLastName;
		protected System.Web.UI.WebControls.TextBox txtEmailAddress;
		protected System.Web.UI.WebControls.TextBox txtHomePhone;
		protected System.Web.UI.WebControls.TextBox txtBusPhone;
		protected System.Web.UI.WebControls.TextBox txtJobTitle;
		protected System.Web.UI.WebControls.TextBox txtDepartment;
		protected System.Web.UI.WebControls.TextBox txtCompName;
		protected System.Web.UI.WebControls.TextBox txtMobilePhone;
		protected System.Web.UI.WebControls.TextBox txtBusStreet;
		protected System.Web.UI.WebControls.TextBox txtBusCity;
		protected System.Web.UI.WebControls.TextBox txtBusState;
		protected System.Web.UI.WebControls.TextBox txtBusPostalCode;
		protected System.Web.UI.WebControls.TextBox txtBusCountry;
		protected System.Web.UI.WebControls.TextBox txtHomeStreet;
		protected System.Web.UI.WebControls.TextBox txtHomeCity;
		protected System.Web.UI.WebControls.TextBox txtHomeState;
		protected System.Web.UI.WebControls.TextBox txtHomePostalCode;
		protected System.Web.UI.WebControls.TextBox txtHomeCountry;
		protected System.Web.UI.WebControls.TextBox txtBusFax;
		protected System.Web.UI.WebControls.Label lblHeader;
    protected System.Web.UI.WebControls.LinkButton lnkDelete;
		protected ImageLinkButton lnkSave;
		protected ImageLinkButton lnkCancel;

		/// <summary>
		/// Server.Transfer ends the current request, so a request with an empty session never
		/// reaches the save or cancel handlers.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(Session.Count == 0)
			{
				Server.Transfer("Logout.aspx");		
			}
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Handlers are attached before base.OnInit runs, so the Load and Click events that follow
		/// reach Page_Load and the link handlers.
		/// </summary>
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
      this.lnkSave.Click += new System.EventHandler(this.lnkSave_Click);
      this.lnkCancel.Click += new System.EventHandler(this.lnkCancel_Click);
      this.Load += new System.EventHandler(this.Page_Load);
    }
		#endregion

		/// <summary>
		/// Values are read straight from Request.Form by control name rather than from the TextBox
		/// properties, and a field absent from the post yields null.
		/// </summary>
		private void lnkSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				IContactSource contacts = (IContactSource)Session["contactSource"];
        IContact contact = contacts.createNewContact();
 
				contact.FirstName = (string) Request.Form["txtFirstName"];
				contact.LastName = (string) Request.Form["txtLastName"];
				contact.EmailAddress = (string) Request.Form["txtEmailAddress"];
				contact.JobTitle = (string) Request.Form["txtJobTitle"];
				contact.Department = (string) Request.Form["txtDepartment"];
				contact.CompanyName = (string) Request.Form["txtCompName"];
				// setAddress takes the prefix, then street, city, state, country and postal code,
				// so country comes before postal code in this call.
				contact.setAddress("Home-",(string) Request.Form["txtHomeStreet"],(string) Request.Form["txtHomeCity"],
					(string) Request.Form["txtHomeState"],
					(string) Request.Form["txtHomeCountry"],
					(string) Request.Form["txtHomePostalCode"]);
				contact.setAddress("Business-",(string) Request.Form["txtBusStreet"],(string) Request.Form["txtBusCity"],
					(string) Request.Form["txtBusState"],
					(string) Request.Form["txtBusCountry"],
					(string) Request.Form["txtBusPostalCode"]);
				// Phone numbers are keyed by the same type strings that ContactEdit and Contacts
				// read back, such as Home-Phone.
				contact.setPhoneNumber("Home-Phone",(string) Request.Form["txtHomePhone"]);
				contact.setPhoneNumber("Business-Phone",(string) Request.Form["txtBusPhone"]);
				contact.setPhoneNumber("Business-Fax",(string) Request.Form["txtBusFax"]);
				contact.setPhoneNumber("Mobile-Phone",(string)Request.Form["txtMobilePhone"]);
				// Session folderId is the cf value the Contacts page stored; a missing or
				// non-numeric value makes int.Parse throw, which lands in the catch below.
				contacts.saveContact(contact, int.Parse((string)Session["folderId"]));
				// Passing false stops Redirect from aborting the thread; the one-argument form
				// would raise ThreadAbortException inside this try, and the catch would then print
				// the failure message after a good save.
				Response.Redirect("Contacts.aspx?cf=" + Session["folderId"], false);
			}
			catch(Exception)
			{
				// Any failure, from a missing contact source in session to the save itself, shows
				// only this generic message and leaves the user on the page.
				Response.Write("The contact could not be saved.");
			}
		}

		private void lnkCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Contacts.aspx?cf=" + Session["folderId"]);
		}

	 
  }
}
