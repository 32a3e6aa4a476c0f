/*
 * Lets the user pick address-book entries into To, Cc and Bcc boxes. The first load fills the
 * folder drop-down from the contact source and calls the folder handler directly to bind the grid
 * for the first folder. Each later folder change rebinds the grid with a table of Name and Email.
 * The grid's second column holds the email, which both the emitted DblClick script and the
 * server-side To, Cc and Bcc handlers read by index 1. Every load registers that script and
 * reapplies localized labels and grid settings.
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
using Priveren.Web.Common;
using Priveren.Web.Mail;
using Priveren.Web.Resources;
using Infragistics.WebUI.UltraWebGrid;

namespace Priveren.Web.Client
{
	/// <summary>
	/// Summary description for ContactsAddCompose Form.
	/// </summary>
	[Localize(Mode=LocalizeAttribute.LocalizeMode.Explicit,ResourceBaseName="Priveren.Web.Resources.Strings")]
	public class ContactsAddCompose : Page
	{
    /// <summary>
    /// Each item carries a folder's name as its text and the folder Id as its value, and that value
    /// is parsed as the folder id.
    /// </summary>
    protected System.Web.UI.WebControls.DropDownList DropDownList1;
		[Localize]
		protected System.Web.UI.WebControls.Button btnTo;
		[Localize]
		protected System.Web.UI.WebControls.Button btnCc;
		[Localize]
		protected System.Web.UI.WebControls.Button btnBcc;
    protected System.Web.UI.WebControls.TextBox txtTo;
		protected System.Web.UI.WebControls.TextBox txtCc;
		protected System.Web.UI.WebControls.TextBox txtBcc;
		/// <summary>
		/// Row selection is set to Extended, so several rows can be selected for one To, Cc or Bcc
		/// click.
		/// </summary>
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid uwgContactsList;
		protected System.Web.UI.WebControls.Label lblMessageRecipients;
		protected System.Web.UI.WebControls.Label lblSelectContactFolder;
		protected System.Web.UI.WebControls.Label lblSelectNames;
		[Localize]
		protected ImageLinkButton lnkOK;
		[Localize]
		protected ImageLinkButton lnkClose;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			RegisterJavascriptForThisPage();
			
			lnkOK.Text = ResourceText.GetString("lnkOK");
			lnkOK.ToolTip = ResourceText.GetString("lnkOK");
			
			lnkClose.Text = ResourceText.GetString("lnkClose");
			lnkClose.ToolTip = ResourceText.GetString("lnkClose");

			lblMessageRecipients.Text = ResourceText.GetString("lblMessageRecipients");
			lblSelectContactFolder.Text = ResourceText.GetString("lblSelectContactFolder");
			lblSelectNames.Text = ResourceText.GetString("lblSelectNames");

			uwgContactsList.DisplayLayout.StationaryMargins = StationaryMargins.HeaderAndFooter;
			uwgContactsList.DisplayLayout.SelectTypeRowDefault = SelectType.Extended;

			// Folders and the grid are loaded only on the first request; on postbacks the
			// drop-down items come back from view state.
			if (!IsPostBack)
			{
				IContactSource contacts = (IContactSource)Session["contactSource"];
				if (contacts != null)
				{
					ArrayList folders = contacts.getFolders();
					for (int i=0; i<folders.Count; i++)
					{
						IContactFolder folder = (IContactFolder)folders[i];
						if (folder != null)
						{
							// Null folder entries are skipped.
							this.DropDownList1.Items.Add(new ListItem(folder.Name, folder.Id.ToString()));
						}
					}
				}
				// The handler ignores sender and e, so passing null just binds the grid for
				// whichever folder is now selected; with no folders nothing is bound.
				DropDownList1_SelectedIndexChanged(null,null);
			}
		}
		
		/// <summary>
		/// Builds an empty table whose column order matters: Name is column 0 and Email is column
		/// 1, the index the client script and ProcessBtnClick read. Both columns are read-only
		/// strings with localized captions.
		/// </summary>
		private static DataTable CreateContactListDataTable()
		{
			// Create new DataTable instance and DataColumn instance.
			DataTable table  = new DataTable("ContactList");				
			DataColumn column = new DataColumn();

			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "Name";
			column.Caption = ResourceText.GetString("ContactsDisplayName");
			column.ReadOnly = true;
			
			// Add column to DataTable
			table.Columns.Add(column);
			
			// Create second column.
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "Email";
			column.Caption = ResourceText.GetString("ContactsEmailAddress");
			column.ReadOnly = true;

			// Add column to DataTable.
			table.Columns.Add(column);
			
			return table;
		}

		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With no selected item there is no folder, and the grid is left unchanged.
			string folderId = this.DropDownList1.SelectedItem != null ? this.DropDownList1.SelectedItem.Value : null;
			if (folderId != null)
			{
				// Create a new DataSet, first create DataSet object.
				DataSet dataSet = new DataSet();
				
				// calling CreateContactListDataTable() to create 
				// the DataTable object and assign it to the DataTable object.
				DataTable table = CreateContactListDataTable();
				dataSet.Tables.Add(table);
	
				IContactSource contacts = (IContactSource)Session["contactSource"];
				if (contacts != null)
				{
					// The drop-down value is a folder Id written as text, so Int32.Parse turns it
					// back into the number getContacts expects.
					ArrayList cont = contacts.getContacts(Int32.Parse(folderId));
					for (int i=0; i<cont.Count; i++)
					{
						IContact contact = (IContact)cont[i];
						if (contact != null)
						{
							// Create a new DataRow object.
							DataRow rowData = table.NewRow();
			
							// Assign values to the row just created
							rowData["Name"]  = contacts.decodeQuotedPrintable(contact.DisplayName);
							// Here the email is refined before it is decoded, the reverse of the
							// order the other contact pages use.
							rowData["Email"] = contacts.decodeQuotedPrintable(Priveren.Web.Common.Utility.RefineEmailAddress(contact.EmailAddress));
							// Add the row to the DataRowCollection.
							table.Rows.Add(rowData);
						}
					}
				}
        
				uwgContactsList.DataSource = dataSet;
				uwgContactsList.DataBind();
				
				// Widths are set after DataBind because binding creates the columns; the name
				// column gets 163 pixels and the email column 400.
				uwgContactsList.Columns[0].Width = new Unit(163, UnitType.Pixel);
				uwgContactsList.Columns[1].Width = new Unit(400, UnitType.Pixel);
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
			DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.btnTo.Click += new System.EventHandler(this.btnTo_Click);
			this.btnCc.Click += new System.EventHandler(this.btnCc_Click);
			this.btnBcc.Click += new System.EventHandler(this.btnBcc_Click);
			this.Load += new System.EventHandler(this.Page_Load);
    	}
		#endregion

		private string ClientSideDoubleClick()
		{
			StringBuilder s = new StringBuilder("");
			
			s.Append("<script language=\"javascript\">");
			s.Append(System.Environment.NewLine);
			s.Append("function DblClick(tableName, itemName)");
			s.Append(System.Environment.NewLine);
			s.Append("{");
			s.Append(System.Environment.NewLine);
			s.Append("var row = igtbl_getRowById(itemName);");
			s.Append(System.Environment.NewLine);
			s.Append("var cell = row.getCell(1);");
			s.Append(System.Environment.NewLine);
			s.Append("var name = cell.getValue();");
			s.Append(System.Environment.NewLine);
			s.Append("if(name  != null)");
			s.Append(System.Environment.NewLine);
			s.Append("{");
			s.Append(System.Environment.NewLine);
			s.Append("var elementValue = document.getElementById('txtTo').value;");
			s.Append(System.Environment.NewLine);
			s.Append("document.getElementById('txtTo').value = elementValue + name + ';';");
			s.Append(System.Environment.NewLine);
	
			s.Append("}");
			s.Append(System.Environment.NewLine);
			s.Append("else");
			s.Append(System.Environment.NewLine);
			s.Append("{");
			s.Append(System.Environment.NewLine);
			s.Append("alert('No email address is associated with this Contact, or the email address is invalid.')");
			s.Append(System.Environment.NewLine);
			s.Append("}");
			s.Append(System.Environment.NewLine);
			s.Append("}");
			s.Append(System.Environment.NewLine);
			s.Append("</script>");
			s.Append(System.Environment.NewLine);

			return s.ToString();
			
		}

		/// <summary>
		/// Runs on every load: the startup script is registered under the DoubleClickScript key,
		/// and OK and Close get the client onclick handlers addContacts() and closeWindow().
		/// </summary>
		private void RegisterJavascriptForThisPage()
		{
			this.Page.RegisterStartupScript("DoubleClickScript",ClientSideDoubleClick());
			lnkOK.Attributes.Add("onclick","addContacts()");
			lnkClose.Attributes.Add("onclick","closeWindow()");
		}
	
		private void btnTo_Click(object sender, System.EventArgs e)
		{
			ProcessBtnClick(txtTo);
		}

		private void btnCc_Click(object sender, System.EventArgs e)
		{
			ProcessBtnClick(txtCc);
		}

		private void btnBcc_Click(object sender, System.EventArgs e)
		{
			ProcessBtnClick(txtBcc);
		}

		/// <summary>
		/// Appends the email of every selected row to the given box, each followed by a semicolon;
		/// the cell text is HTML-decoded before it is appended.
		/// </summary>
		private void ProcessBtnClick(TextBox txtBox)
		{
			string emailList = string.Empty;
			if(uwgContactsList.DisplayLayout.SelectedRows.Count > 0)
			{
				for(int i = 0; i <= uwgContactsList.DisplayLayout.SelectedRows.Count - 1; i++)
				{
					// emailList holds only the current row, and each pass appends it at once, so
					// rows a@x and b@y add a@x;b@y;.
					emailList = uwgContactsList.DisplayLayout.SelectedRows[i].Cells[1].Text + ";";
					if(uwgContactsList.DisplayLayout.SelectedRows[i].Cells[1].Text == "")
					{
  					// An empty email writes an alert script into the response, and the line below
  					// still appends a lone semicolon.
  					Response.Write("<script language=\"javascript\">alert('No email address is associated with this Contact, or the email address is invalid.')</script>");
					}
					txtBox.Text += Server.HtmlDecode(emailList);
				}			
			}
		} 
	}
}
