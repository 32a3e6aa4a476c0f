/*
 * Shows one contact from the list the Contacts page cached in session, picked by the id in the
 * query string, and writes the edited values back. Every request, postbacks included, looks up the
 * contact, stores it in session as currContact and refills the text boxes with decoded values.
 * Save reads the posted form fields rather than the boxes and updates the session contact in
 * place. It then saves that contact to the session folder id and returns to that folder's list.
 */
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
	/// Summary description for ContactEdit.
	/// </summary>
	public class ContactEdit : System.Web.UI.Page
	{
		protected ImageLinkButton lnkSave;
 
		
		protected System.Web.UI.WebControls.LinkButton lnkHelp;
		protected System.Web.UI.WebControls.TextBox txtFirstName;
		protected System.Web.UI.WebControls.TextBox txtLastName;
		protected System.Web.UI.WebControls.TextBox txtEmailAddress;
		protected System.Web.UI.WebControls.TextBox txtHomePhone;
		protected System.Web.UI.WebControls.TextBox txtMobilePhone;
		protected System.Web.UI.WebControls.TextBox txtBusPhone;
		protected System.Web.UI.WebControls.TextBox txtBusFax;
		protected System.Web.UI.WebControls.TextBox txtCompName;
		protected System.Web.UI.WebControls.TextBox txtJobTitle;
		protected System.Web.UI.WebControls.TextBox txtDepartment;
		protected System.Web.UI.WebControls.TextBox txtBusStreet;
		protected System.Web.UI.WebControls.TextBox txtBusCity;
		protected System.Web.UI.WebControls.TextBox txtBusState;
		protected System.Web.UI.WebControls.TextBox txtBusCountry;
		protected System.Web.UI.WebControls.TextBox txtBusPostalCode;
		protected System.Web.UI.WebControls.TextBox txtHomeStreet;
		protected System.Web.UI.WebControls.TextBox txtHomeCity;
		protected System.Web.UI.WebControls.TextBox txtHomeState;
		protected System.Web.UI.WebControls.TextBox txtHomePostalCode;
		protected System.Web.UI.WebControls.TextBox txtHomeCountry;
		protected ImageLinkButton lnkCancel;
		/// <summary>
		/// Set by Page_Load to the cached contact whose Id matches the id query value; it stays
		/// null when nothing matches, and the form is then left empty.
		/// </summary>
		protected IContact contact;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(Session.Count == 0)
			{
				// Transfer ends the request, so the lookup below only runs with a live session.
				Server.Transfer("Logout.aspx");		
			}

			IContactSource contacts = (IContactSource)Session["contactSource"];
			// Session contacts is the ArrayList the Contacts page fetched for the current folder,
			// so that page must have loaded earlier in the session.
			ArrayList cont = (ArrayList)Session["contacts"];

			// currContact is rewritten on every pass with whatever contact holds so far, and a
			// later miss never clears the field, so the last write is the match: an id found at
			// index 1 of 3 leaves that contact stored. An empty list writes nothing and keeps any
			// earlier entry.
			for(int i=0; i < cont.Count; i++)
			{
				// int.Parse runs once per item and throws if id is missing or not a number.
				if(((IContact)cont[i]).Id == int.Parse(Request["id"]))
				{
					contact = (IContact)cont[i];
				}
				Session["currContact"] = contact;
			}

			if(contact != null)
			{
				try
				{
					// Fields equal to the empty string leave their box blank; other values pass
					// through decodeQuotedPrintable before display.
					if(contact.FirstName != "")
					{
						txtFirstName.Text = contacts.decodeQuotedPrintable(contact.FirstName);
					}
					if(contact.LastName != "")
					{
						txtLastName.Text = contacts.decodeQuotedPrintable(contact.LastName);
					}
					if(contact.EmailAddress != "")
					{
						// The email is decoded first and then passed to RefineEmailAddress for
						// display.
						txtEmailAddress.Text = Priveren.Web.Common.Utility.RefineEmailAddress(contacts.decodeQuotedPrintable(contact.EmailAddress));
					}
					
					// When getPhoneNumber returns null for a type, that box is left unfilled.
					IPhoneNumber homePhone = contact.getPhoneNumber("Home-Phone");
					if(homePhone != null)
					{
						txtHomePhone.Text = contacts.decodeQuotedPrintable(homePhone.Number);
					}
					
					IPhoneNumber busPhone = contact.getPhoneNumber("Business-Phone");
					if(busPhone != null)
					{
						txtBusPhone.Text = contacts.decodeQuotedPrintable(busPhone.Number);
					}
					
					IPhoneNumber mobilePhone = contact.getPhoneNumber("Mobile-Phone");
					if(mobilePhone != null)
					{
						txtMobilePhone.Text =contacts.decodeQuotedPrintable(mobilePhone.Number);
					}
					
					IPhoneNumber busFax = contact.getPhoneNumber("Business-Fax");
					if(busFax != null)
					{
						txtBusFax.Text =busFax.Number;
					}
					
					if(contact.CompanyName != "")
					{
						txtCompName.Text = contacts.decodeQuotedPrintable(contact.CompanyName);
					}
					if(contact.JobTitle != "")
					{
						txtJobTitle.Text = contacts.decodeQuotedPrintable(contact.JobTitle);
					}
					if(contact.Department != "")
					{
						txtDepartment.Text = contacts.decodeQuotedPrintable(contact.Department);
					}
					// The address prefixes are the same ones ContactAdd and the save handler below
					// pass to setAddress.
					IPostalAddress businessPostalAddress = contact.getAddress("Business-");
					if (businessPostalAddress != null)
					{
						txtBusStreet.Text = contacts.decodeQuotedPrintable(businessPostalAddress.Street);
						txtBusCity.Text = contacts.decodeQuotedPrintable(businessPostalAddress.City);
						txtBusState.Text = contacts.decodeQuotedPrintable(businessPostalAddress.State);
						txtBusPostalCode.Text = contacts.decodeQuotedPrintable(businessPostalAddress.PostalCode);
						txtBusCountry.Text = contacts.decodeQuotedPrintable(businessPostalAddress.Country);
					}
					
					IPostalAddress homePostalAddress = contact.getAddress("Home-");
					if(homePostalAddress != null)
					{
						txtHomeStreet.Text = contacts.decodeQuotedPrintable(homePostalAddress.Street);
						txtHomeCity.Text = contacts.decodeQuotedPrintable(homePostalAddress.City);
						txtHomeState.Text = contacts.decodeQuotedPrintable(homePostalAddress.State);
						txtHomePostalCode.Text = contacts.decodeQuotedPrintable(homePostalAddress.PostalCode);
						txtHomeCountry.Text = contacts.decodeQuotedPrintable(homePostalAddress.Country);
					}
				}
				catch(Exception ex)
				{
					// Any exception while filling the form is written into the response, and boxes
					// filled before it keep their values.
					Response.Write(ex);
				}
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
      this.lnkSave.Click += new System.EventHandler(this.lnkSave_Click);
      this.lnkCancel.Click += new System.EventHandler(this.lnkCancel_Click);
      this.Load += new System.EventHandler(this.Page_Load);
    }
		#endregion

		/// <summary>
		/// Page_Load has already run for this postback and reset the boxes from the stored contact,
		/// so the user's edits are taken from Request.Form, which still holds what the browser
		/// posted.
		/// </summary>
		private void lnkSave_Click(object sender, System.EventArgs e)
		{

      IContactSource contacts = (IContactSource)Session["contactSource"];
			WgsContact newContact = null;
			// The cast requires the stored contact to be a WgsContact, and a null entry makes the
			// first property set below throw.
			newContact = (WgsContact) Session["currContact"];
			
			// User editable fields
			string firstName = (string) Request.Form["txtFirstName"];
			string lastName = (string) Request.Form["txtLastName"];

			// The display name is the last name, a comma and the first name with no space: Smith
			// and Ann give Smith,Ann, and an empty first name leaves a trailing comma.
			string lfName = lastName + "," + firstName;

			newContact.DisplayName = lfName;
			newContact.FirstName = (string) Request.Form["txtFirstName"];
			newContact.LastName = (string) Request.Form["txtLastName"];
			newContact.CompanyName = (string) Request.Form["txtCompName"];
			newContact.Department = (string) Request.Form["txtDepartment"];
			newContact.EmailAddress = (string) Request.Form["txtEmailAddress"];
			newContact.JobTitle = (string) Request.Form["txtJobTitle"];
			newContact.setPhoneNumber("Home-Phone",(string) Request.Form["txtHomePhone"]);
			newContact.setPhoneNumber("Mobile-Phone",(string)Request.Form["txtMobilePhone"]);
			newContact.setPhoneNumber("Business-Phone",(string) Request.Form["txtBusPhone"]);
			newContact.setPhoneNumber("Business-Fax",(string) Request.Form["txtBusFax"]);
			// The arguments run prefix, street, city, state, country, postal code.
			newContact.setAddress("Business-"
				,(string) Request.Form["txtBusStreet"]
				,(string) Request.Form["txtBusCity"]
				,(string) Request.Form["txtBusState"]
				,(string) Request.Form["txtBusCountry"]
				,(string) Request.Form["txtBusPostalCode"]);
			newContact.setAddress("Home-"
				,(string) Request.Form["txtHomeStreet"]
				,(string) Request.Form["txtHomeCity"]
				,(string) Request.Form["txtHomeState"]
				,(string) Request.Form["txtHomeCountry"]
				,(string) Request.Form["txtHomePostalCode"]);

			// Int32.Parse throws if the session folderId is missing or not numeric; the redirect
			// only happens after a successful save.
			contacts.saveContact(newContact,Int32.Parse((string)Session["folderId"]));
			Response.Redirect("Contacts.aspx?cf="+Session["folderId"]);
		}

		private void lnkCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Contacts.aspx?cf=" + Session["folderId"]);
		}


	}
}
