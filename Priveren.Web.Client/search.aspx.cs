/*
 * Turns the fields of a mail search form into one criteria string made of IMAP SEARCH keys, and
 * adds five file-upload rows to the page on each load. GetCriteria reads each text box with its
 * paired dropdown and quotes the text through EscapeQuoted. It rewrites m/d/y dates into
 * day-Mon-year with GetMonthName, and an empty form yields ALL. OnInit must run
 * InitializeComponent so that Page_Load and the search button's click handler are attached.
 */
namespace Priveren.Web.Client
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Priveren.Web.Resources;
	using Infragistics.WebUI.UltraWebGrid;
	using Priveren.Web.Common;
	using Priveren.Web.Mail;
	using IMAILAPILib;

	public class Search : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		/// <summary>
		/// Each search text box pairs with a dropdown like this one; GetCriteria treats the value
		/// "1" as a positive match and any other value as NOT.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlTo;
		protected System.Web.UI.WebControls.TextBox txtFrom;
		protected System.Web.UI.WebControls.DropDownList ddlBcc;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TxtBcc;
		protected System.Web.UI.WebControls.DropDownList ddlFrom;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtCc;
		protected System.Web.UI.WebControls.DropDownList ddlCc;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.DropDownList ddlSubject;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtSubject;
		protected System.Web.UI.WebControls.TextBox txtBody;
		protected System.Web.UI.WebControls.DropDownList ddlHeaderOrBody;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtHeaderOrBody;
		protected System.Web.UI.WebControls.DropDownList ddlBody;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList ddlFlage;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.CheckBox chkHasAttachment;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.DropDownList ddlSentDate;
		protected System.Web.UI.WebControls.TextBox txtSentDate;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtTo;
		protected System.Web.UI.WebControls.TextBox txtRecievedDate;
		protected System.Web.UI.WebControls.DropDownList ddlRecievedDate;
		protected System.Web.UI.WebControls.DropDownList ddlFolder;
		protected System.Web.UI.WebControls.Label Label7;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid uwgMsgList;
		protected System.Web.UI.HtmlControls.HtmlTable tblFileBrowsers;
		protected System.Web.UI.HtmlControls.HtmlTable tblSample;

		#region Control Layout
		/// <summary>
		/// Runs on every request, postback or not, and adds five rows to tblFileBrowsers; each row
		/// holds a file input with ID fileBrowser0 to fileBrowser4 and a remove link that passes
		/// the same index to the client-side HideBrowserRow.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			for(int i=0; i<5; i++)
			{
				HtmlTableRow hr = new HtmlTableRow();
				HtmlTableCell c0 = new HtmlTableCell();
				HtmlInputFile fileBrowser = new HtmlInputFile();
				fileBrowser.ID = "fileBrowser"+i;
				HtmlTableCell c1 = new HtmlTableCell();
				Label removeLabel = new Label();
				removeLabel.ID="removeLabel"+i;
				removeLabel.Text = "<a href='javascript:void(0);'"+
					"onClick='HideBrowserRow(" + i +");return false;'"+
					">remove</a>";
				c1.Controls.Add(removeLabel);
				c0.Controls.Add(fileBrowser);
				hr.Cells.Add(c0);
				hr.Cells.Add(c1);
				tblFileBrowsers.Rows.Add(hr);
			}
		}
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load and Click handlers are attached
		/// before the page raises those events.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Backslashes are doubled before quotes are escaped; in the other order, the backslash
		/// added before each quote would itself be doubled. Example: a"b\c becomes a\"b\\c. Null
		/// yields an empty string.
		/// </summary>
		private string EscapeQuoted(string value)
		{
			if(value == null)
			{
				return "";
			}
			return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}

		/// <summary>
		/// Appends one key per filled field, each led by a space, so conditions reads like ` FROM
		/// "x" NOT SUBJECT "y"`; under IMAP SEARCH rules, keys listed together must all match.
		/// Fields are checked only by text length, so whitespace-only input still adds a key.
		/// </summary>
		private string GetCriteria()
		{
			string criteria="";
			string conditions="";

			string folderName = "";
			if(ddlFolder.Items.Count>0)
			{
				folderName = ddlFolder.SelectedValue.ToUpper();
			}
			if(txtFrom.Text.Length > 0)
			{
				if( ddlFrom.SelectedValue.Equals("1")) //from
				{
					conditions +=" FROM \"" + EscapeQuoted(txtFrom.Text) + "\"";
				}
				else
				{
					conditions +=" NOT FROM \"" + EscapeQuoted(txtFrom.Text) + "\"";
				}
			}
			if(txtTo.Text.Length > 0)
			{
				if( ddlTo.SelectedValue.Equals("1")) //To
				{
					conditions +=" TO \"" + EscapeQuoted(txtTo.Text) + "\"";
				}
				else
				{
					conditions +=" NOT TO \"" + EscapeQuoted(txtTo.Text) + "\"";
				}
			}
			if(txtCc.Text.Length > 0)
			{
				if( ddlCc.SelectedValue.Equals("1")) //cc
				{
					conditions +=" CC \"" + EscapeQuoted(txtCc.Text) + "\"";
				}
				else
				{
					conditions +=" NOT CC \"" + EscapeQuoted(txtCc.Text) + "\"";
				}
			}
			if(TxtBcc.Text.Length > 0)
			{
				if( ddlBcc.SelectedValue.Equals("1")) //bcc
				{
					conditions +=" BCC \"" + EscapeQuoted(TxtBcc.Text) + "\"";
				}
				else
				{
					conditions +=" NOT BCC \"" + EscapeQuoted(TxtBcc.Text) + "\"";
				}
			}
			if(txtSubject.Text.Length > 0)
			{
				if( ddlSubject.SelectedValue.Equals("1")) //subject
				{
					conditions +=" SUBJECT \"" + EscapeQuoted(txtSubject.Text) + "\"";
				}
				else
				{
					conditions +=" NOT SUBJECT \"" + EscapeQuoted(txtSubject.Text) + "\"";
				}
			}
			if(txtHeaderOrBody.Text.Length > 0)
			{
				if( ddlHeaderOrBody.SelectedValue.Equals("1")) //header or body
				{
					conditions +=" TEXT \"" + EscapeQuoted(txtHeaderOrBody.Text) + "\"";
				}
				else
				{
					conditions +=" NOT TEXT \"" + EscapeQuoted(txtHeaderOrBody.Text) + "\"";
				}
			}
			if(txtBody.Text.Length > 0)
			{
				if( ddlBody.SelectedValue.Equals("1")) //body
				{
					conditions +=" BODY \"" + EscapeQuoted(txtBody.Text) + "\"";
				}
				else
				{
					conditions +=" NOT BODY \"" + EscapeQuoted(txtBody.Text) + "\"";
				}
			}
			// Index 0 of the flag list means no flag filter; any other choice is added as its
			// upper-cased value without quotes, because it is a bare key with no string argument.
			if(ddlFlage.SelectedIndex!= 0)
			{
				string flag = ddlFlage.SelectedValue.ToUpper();
				conditions +=" " + flag + "";
			}
			// The date is split at its first and last slash as month/day/year. Example with key
			// value since and text 3/7/2004: the slashes at 1 and 3 give mm 3, dd "7" and yy
			// "2004", and the key becomes SINCE "7-Mar-2004".
			if(txtSentDate.Text.Length>0)
			{
				string sentDateKey = ddlSentDate.SelectedValue.ToUpper();
				string sd = txtSentDate.Text;
				// A missing slash, a non-numeric month, or a month outside 1-12 (an empty name
				// makes Substring(0,3) throw) lands in the catch, and only this date key is
				// dropped; the day and year text are not checked.
				try
				{
					int indexOfFirstSlash = sd.IndexOf("/");
					int indexOfLastSlash = sd.LastIndexOf("/");
					int mm = Int32.Parse(sd.Substring(0,indexOfFirstSlash));
					string dd = sd.Substring(indexOfFirstSlash+1,indexOfLastSlash-(indexOfFirstSlash+1));
					string yy = sd.Substring(indexOfLastSlash+1);
					// use ACTUAL month, not based on locale.
					conditions += " " + sentDateKey + " \"" + EscapeQuoted(dd) + "-" + GetMonthName(mm).Substring(0,3).ToString() + "-" + EscapeQuoted(yy) + "\"";
				}
				catch(Exception e)
				{
					// Bad date.
				}
			}
			// Parsed the same way as the sent date, with its own key dropdown; a failure likewise
			// drops only this key.
			if(txtRecievedDate.Text.Length>0)
			{
				string receivedDateKey = ddlRecievedDate.SelectedValue.ToUpper();
				string rd = txtRecievedDate.Text;
				try
				{
					int indexOfFirstSlash = rd.IndexOf("/");
					int indexOfLastSlash = rd.LastIndexOf("/");
					int mm = Int32.Parse(rd.Substring(0,indexOfFirstSlash));
					// use ACTUAL month, not based on locale.
					string dd = rd.Substring(indexOfFirstSlash+1,indexOfLastSlash-(indexOfFirstSlash+1));
					string yy = rd.Substring(indexOfLastSlash+1);
					conditions += " " + receivedDateKey + " \"" + EscapeQuoted(dd) + "-" + GetMonthName(mm).Substring(0,3).ToString() + "-" + EscapeQuoted(yy) + "\"";
				}
				catch(Exception e)
				{
					// Bad date.
				}
			}

			// With no keys at all, the criteria is ALL, which matches every message, rather than
			// an empty string.
			if(conditions.Length<1)
			{
				criteria="ALL";
			}
			else
			{
				criteria = conditions;
			}
			return criteria;
		}
		/// <summary>
		/// Maps 1 to 12 to full English month names; any other value returns an empty string, which
		/// makes the callers' Substring(0,3) throw.
		/// </summary>
		private string GetMonthName(int month)
		{
			string mName = "";
			switch(month)
			{
				case 1 :
					mName = "January";
					break;
				case 2 :
					mName = "February";
					break;
				case 3 :
					mName = "March";
					break;
				case 4 :
					mName = "April";
					break;
				case 5 :
					mName = "May";
					break;
				case 6 :
					mName = "June";
					break;
				case 7 :
					mName = "July";
					break;
				case 8 :
					mName = "August";
					break;
				case 9 :
					mName = "September";
					break;
				case 10 :
					mName = "October";
					break;
				case 11 :
					mName = "November";
					break;
				case 12 :
					mName = "December";
					break;
				default :
					mName = "";
					break;
			}
			return mName;
		}

		/// <summary>
		/// For each row of tblSample, casts the first control of the first cell to HtmlInputFile
		/// and reads its posted file name; a row laid out any other way throws a cast or index
		/// exception.
		/// </summary>
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			int rowCount = tblSample.Rows.Count;
			for(int i=0;i<rowCount;i++)
			{
				HtmlTableRow hr= tblSample.Rows[i];
				HtmlTableCell hc = hr.Cells[0];
				HtmlInputFile fileBrowser = (HtmlInputFile)hc.Controls[0];
				HttpPostedFile postedFile = fileBrowser.PostedFile;
				string fileName = postedFile.FileName;
			}
		}
	}
}
