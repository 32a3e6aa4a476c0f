/*
 * Search form user control that exposes SearchBtnClicked and CancelBtnClicked events, plus
 * Criteria, HasAttachment and ResultsLabel for whoever handles them. Criteria turns the filled
 * text boxes into a string of IMAP-style search keys with quoted, escaped values. It adds a date
 * window around a typed date and falls back to "ALL" when nothing is filled. The control runs no
 * search itself.
 */
namespace Priveren.Web.Client
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Globalization;


	/// <summary>
	///		Summary description for Search.
	/// </summary>
	public class Search1 : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Label Label1;
		
		protected System.Web.UI.WebControls.TextBox txtFrom;
		protected System.Web.UI.WebControls.TextBox txtSubject;
		
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTo;
		
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtBody;
	
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtHeaderOrBody;

		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label7;
	
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label8;

		protected System.Web.UI.WebControls.DropDownList ddlDate;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.CheckBox chkAttachment;

		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.Label Label9;

		protected System.Web.UI.WebControls.Label lblResults;
		protected System.Web.UI.WebControls.Button btnSearch;

		#region Web Form Designer generated code
		
		protected override void OnInit(EventArgs e)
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
			this.btnSearch.Click += new System.EventHandler(this.OnSearchBtnClick);
			this.btnCancel.Click += new System.EventHandler(this.OnCancelBtnClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			btnCancel.Attributes.Add("onClick", "showHideSearchDiv();");
		}
		
		
		public event EventHandler SearchBtnClicked;
		public event EventHandler CancelBtnClicked;

		private void OnSearchBtnClick(object sender, EventArgs e)
		{
			// The event is raised only when a handler is attached, and the sender is this control
			// rather than the button.
			if (SearchBtnClicked != null)
			{
				SearchBtnClicked(this, new EventArgs());
			}
		}

		private void OnCancelBtnClick(object sender, EventArgs e)
		{
			if (CancelBtnClicked != null)
			{
				CancelBtnClicked(this, new EventArgs());
			}
		}

		private void OnClearBtnClick(object sender, EventArgs e)
		{
			txtFrom.Text = "";
			txtSubject.Text = "";
			txtTo.Text = "";
			txtBody.Text = "";
			txtHeaderOrBody.Text = "";
			ddlDate.Items[ddlDate.SelectedIndex].Selected = false;
			ddlDate.Items[0].Selected = true;
			txtDate.Text = "";
			chkAttachment.Checked = false;
			lblResults.Text = "";
		}

		/// <summary>
		/// Criteria does not encode the attachment box, so callers read it here.
		/// </summary>
		public bool HasAttachment
		{
			get
			{
				return chkAttachment.Checked;
			}
		}
		public string ResultsLabel
		{
			get
			{
				return lblResults.Text;
			}
			set
			{
				lblResults.Text = value;
			}
		}

		/// <summary>
		/// Backslashes are doubled before quotes are escaped, so the backslashes added for quotes
		/// are not doubled again. Example: a"b\ becomes a\"b\\. A null value gives an empty string.
		/// </summary>
		private static string EscapeSearchText(string text)
		{
			if (text == null)
			{
				return "";
			}
			return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}

		public string Criteria
		{
			get
			{
				// build the search strings
				// all of this mixing with integers and strings drives me insane 
				string searchString = "";
				string criteria = "";

				// Each filled box adds one key with a leading space, in the order FROM, TO,
				// SUBJECT, BODY, TEXT, so a non-empty result starts with a space. Example: From
				// abc and Subject x give  FROM "abc" SUBJECT "x".
				if (txtFrom.Text.Length > 0)
				{
					criteria += " FROM \"" + EscapeSearchText(txtFrom.Text) + "\"";
				}
				if (txtTo.Text.Length > 0)
				{
					criteria += " TO \"" + EscapeSearchText(txtTo.Text) + "\"";
				}
				if (txtSubject.Text.Length > 0)
				{
					criteria += " SUBJECT \"" + EscapeSearchText(txtSubject.Text) + "\"";
				}
				if (txtBody.Text.Length > 0)
				{
					criteria += " BODY \"" + EscapeSearchText(txtBody.Text) + "\"";
				}
				if (txtHeaderOrBody.Text.Length > 0)
				{
					criteria += " TEXT \"" + EscapeSearchText(txtHeaderOrBody.Text) + "\"";
				}
				if (txtDate.Text.Length > 0)
				{
					try
					{
						// The selected drop-down value is the half-width of the date window in
						// days.
						int days = int.Parse(ddlDate.SelectedValue.ToString());
						DateTime d = new DateTime();
						
						String cur = txtDate.Text;
						// The text is read as month/day/year: the month before the first slash,
						// the day between the slashes and the year after the last one. Any parse
						// or date error lands in the empty catch, which drops only the date keys.
						int firstIndex = cur.IndexOf("/");
						int secondIndex = cur.LastIndexOf("/");
						
						int month = int.Parse(cur.Substring(0,firstIndex));
						int day = int.Parse(cur.Substring(firstIndex+1,secondIndex-(firstIndex+1)));
						int year = int.Parse(cur.Substring(secondIndex+1));
				
						d = new DateTime(year,month,day);
					
							
						// The window runs from days before to days after the typed date. Example:
						// days 7 and a typed day of 15 give day 8 for SINCE and day 22 for NOT
						// SINCE, when both fall in the same month.
						DateTime rangeStart = d.Add(new TimeSpan(-days,0,0,0));
						DateTime rangeEnd = d.Add(new TimeSpan(days, 0,0,0));
						
						// Month names come from the invariant culture and are cut to three
						// letters, e.g. month 3 gives "Mar", matching the day-Mon-year form
						// written below.
						string monthBefore = DateTimeFormatInfo.InvariantInfo.GetMonthName(rangeStart.Month).Substring(0,3).ToString();
						string monthAfter = DateTimeFormatInfo.InvariantInfo.GetMonthName(rangeEnd.Month).Substring(0,3).ToString();
						
						criteria = criteria + " SINCE \"" + rangeStart.Day + "-" + monthBefore + "-" + rangeStart.Year + "\"";
						criteria = criteria + " NOT SINCE \"" + rangeEnd.Day + "-" + monthAfter + "-" + rangeEnd.Year + "\"";
					}
					catch (Exception){}
				}

				// With no key at all, the search matches every message.
				if (criteria.Length < 1)
				{
					searchString = "ALL";
				}
				else
				{
					searchString = criteria;
				}
				return searchString;
			}
		}
	}
}
