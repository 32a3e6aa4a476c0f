/*
 * Builds the contact list for the folder named by the cf query value as an HTML table of three
 * cards per row, written into a literal. Each load fetches the folder's contacts and caches them
 * in session as contacts, alongside folderId. The edit, delete and add pages read these for
 * lookups by id, for saves and for return redirects. Ordinary contacts link to ContactEdit, while
 * groups show their name as plain text, and both carry a link to ConfirmDelete. A missing session,
 * contact source or folder id sends the request to Logout.aspx.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Priveren.Web.Mail;
using Priveren.Web.Resources;

namespace Priveren.Web.Client
{
	/// <summary>
	/// Summary description for Contacts.
	/// </summary>
	[Localize(Mode=LocalizeAttribute.LocalizeMode.Explicit,ResourceBaseName="Priveren.Web.Resources.Strings")]
	public class Contacts : Page
	{
		[Localize]
		protected ImageLinkButton lnkNew;
		[Localize]
		protected System.Web.UI.WebControls.Label lblContacts;
		protected System.Web.UI.WebControls.Literal litTable;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session.Count == 0)
			{
				Server.Transfer("Logout.aspx");		
			}
			// The link text and the tooltip both come from the lnkNew resource string.
			lnkNew.Text = ResourceText.GetString("lnkNew");
			lnkNew.ToolTip = ResourceText.GetString("lnkNew");

			// Get the referral URL and save it.
			if(Request.UrlReferrer != null)
			{
				// The absolute referrer URL is kept in session as contactUrl on every request that
				// has a referrer.
				string szContactBackUrl = Request.UrlReferrer.AbsoluteUri;
				Session["contactUrl"] = szContactBackUrl;
			}

			IContactSource contacts = (IContactSource)Session["contactSource"];
			
			if(contacts == null)
			{
				Server.Transfer("Logout.aspx");		
			}

			// The cf value is stored in session as folderId; other pages append it to their return
			// URLs and parse it when saving.
			string folderId = Request["cf"];
			Session["folderId"] = folderId;
			
			if(folderId ==null)
			{
				Server.Transfer("Logout.aspx");		
			}
			
      // int.Parse throws if cf is not a number. TrimToSize drops unused capacity before the list
      // is kept in session.
      ArrayList cont = contacts.getContacts(int.Parse(folderId));
      cont.TrimToSize();
      Session["contacts"] = cont;
        
			
			StringBuilder html = new StringBuilder("");
			
			if(cont.Count >0)
			{
				// this spans the records
				html.Append("<table width=\"100%\" cellspacing=\"0\" cellpadding=\"0\" border=\"0\">");

				// spanCells counts the empty cells needed to finish the last row: 7 contacts leave
				// 1 in the last row, so 3 - 1 = 2 cells are padded with one colspan cell, and 6
				// contacts need none.
				int spanCells = 0;
				int rem = cont.Count % 3;
				if(rem  != 0)
				{
					spanCells = 3 - (cont.Count % 3);
				}

				// A new row opens at indexes 0, 3, 6 and so on, closing the previous row first, so
				// the single </tr> after the loop closes the last row.
				for(int i = 0; i < cont.Count ; i++)
				{	
					IContact contact = (IContact)cont[i];
					if(contact == null)
						continue;

					//before starting a row
					if(i % 3 == 0)
					{
						if(i  !=0)
							html.Append("</tr>");

						html.Append("<tr>");
					}

						if(contact.DistributionList)
						{
							html.Append("<td class=\"contactCell\" valign=\"top\" width=\"30%\">");
							// The format puts the name before the label, as in Team (group);
							// display names are decoded and then attribute-encoded.
							html.AppendFormat("<div id=\"contactGroupLinkCell\">{1} {0}","(group)", HttpUtility.HtmlAttributeEncode(contacts.decodeQuotedPrintable(contact.DisplayName)));
							html.Append("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<a runat=\"server\" href=\"ConfirmDelete.aspx?id="+ contact.Id +"\">" + 
							"<img align=\"absmiddle\" alt=\"Delete "+ HttpUtility.HtmlAttributeEncode(contacts.decodeQuotedPrintable(contact.DisplayName)) + "\" runat=\"server\" border=\"0\" src=\"images/icn_delete_small.gif\"></a></div>");
						}
						else
						{
							html.Append("<td class=\"contactCell\" valign=\"top\" width=\"30%\">");
							// getComma sees the raw names, so the separator is chosen before
							// decoding: Smith and Ann give Smith, Ann, and an empty first name
							// gives just Smith.
							html.Append("<div id=\"contactNameLinkCell\"><a href=\"ContactEdit.aspx?id=" + contact.Id + "\">" + HttpUtility.HtmlAttributeEncode(contacts.decodeQuotedPrintable(contact.LastName)) + getComma(contact.LastName, contact.FirstName) + HttpUtility.HtmlAttributeEncode(contacts.decodeQuotedPrintable(contact.FirstName)) + "</a>");
							html.Append("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<a runat=\"server\" href=\"ConfirmDelete.aspx?id="+ contact.Id +"\">" + 
								"<img align=\"absmiddle\" alt=\"Delete "+ HttpUtility.HtmlAttributeEncode(contacts.decodeQuotedPrintable(contact.DisplayName)) + "\" runat=\"server\" border=\"0\" src=\"images/icn_delete_small.gif\"></a></div>");
						}
						if(contact.CompanyName != "")
						{
							html.AppendFormat("<b>{0}</b> {1}<br>","Company: ", contacts.decodeQuotedPrintable(contact.CompanyName));
						}
						// Groups skip the email line even when an address is set.
						if((contact.EmailAddress != "") && (!contact.DistributionList))
						{
							html.AppendFormat("<b>{0}</b> {1}<br>","Email: ", Priveren.Web.Common.Utility.RefineEmailAddress(contacts.decodeQuotedPrintable(contact.EmailAddress)));
						}

						IPhoneNumber homePhone = contact.getPhoneNumber("Home-Phone");
						// A phone line is written only when the number exists and is non-empty;
						// the number is fetched a second time for output.
						if((homePhone != null) && (homePhone.Number.Length > 0))
						{
							html.AppendFormat("<b>{0}</b> {1}<br>","Home Phone: ", contacts.decodeQuotedPrintable(contact.getPhoneNumber("Home-Phone").Number));
						}
						IPhoneNumber mobilePhone = contact.getPhoneNumber("Mobile-Phone");
						if((mobilePhone != null) && (mobilePhone.Number.Length > 0))
						{
							html.AppendFormat("<b>{0}</b> {1}<br>","Mobile Phone: ", contacts.decodeQuotedPrintable(contact.getPhoneNumber("Mobile-Phone").Number));
						}
						IPhoneNumber businessPhone = contact.getPhoneNumber("Business-Phone");
						if((businessPhone != null) && (businessPhone.Number.Length > 0))
						{
							html.AppendFormat("<b>{0}</b> {1}<br>","Business Phone: ", contacts.decodeQuotedPrintable(contact.getPhoneNumber("Business-Phone").Number));
						}
						html.Append("</td>");
  			}
				if(spanCells != 0)
					html.Append("<td colspan="+ spanCells +">&nbsp;</td>");

				html.Append("</tr>");
				html.Append("</table>");
			}

			
			litTable.Text=html.ToString();
			
		}

		/// <summary>
		/// Returns the separator only when both names are non-empty strings.
		/// </summary>
		private string getComma(string lastname,string firstname)
		{
			if((lastname=="") || (firstname==""))
				return "";
			else
				return ", ";				

		}

		/// <summary>
		/// Sends the user to the add form, which takes its target folder from the session folderId
		/// set during load.
		/// </summary>
		private void lnkNew_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ContactAdd.aspx");				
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
      this.lnkNew.Click += new System.EventHandler(this.lnkNew_Click);
      this.Load += new System.EventHandler(this.Page_Load);
    }
		#endregion

	}
}
