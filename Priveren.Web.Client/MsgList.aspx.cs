/*
 * Lists the messages of one IMAP mail folder in an UltraWebGrid and handles the toolbar actions on
 * them: delete, move, copy, reply, reply all, forward, search and sort. On first load Page_Load
 * takes the folder from the query string, stores it in Session and calls LoadMessageList.
 * LoadMessageList fetches a DataSet, binds and formats the grid, fills the header and the hidden
 * count fields, and enables the buttons. Later postbacks reach event handlers that change the
 * mailbox and then reload the list. Much of the behaviour runs in the browser as JavaScript built
 * here as strings: row selection and preview, compose windows, and calls that tell the folder list
 * frame to adjust its counts. State is shared through Session (folder, mail source, cached
 * DataSet, selected sequence number, user preferences), ViewState (sort settings) and hidden
 * inputs (counts, viewed items, search and delete status).
 */
namespace Priveren.Web.Client 
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Globalization;	
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Infragistics.WebUI.UltraWebGrid;				// UltraWebGrid; class used to display the message and folder list information
	using System.Text;
	using Priveren.Web.Mail;								// IMAP4 Classes; An object used to retrieve mesages from the selected folder (.GetMessages(folder)).
	using Priveren.Web.Common;
	using Priveren.Web.Resources;
	
	/// <summary>
	/// Summary description for MsgList.
	/// </summary>
	[Localize(Mode = LocalizeAttribute.LocalizeMode.ReplaceStrings, ResourceBaseName = "Priveren.Web.Resources.Strings")]
	public class MsgList : System.Web.UI.Page
	{
		#region Variables

		/// <summary>
		/// Name of the frame, looked up through window.parent.frames, whose location is set to
		/// PreviewMsg.aspx whenever a message is previewed from this list.
		/// </summary>
		private const string TargetFrame = "previewpane";

		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid uwgMsgList;
		/// <summary>
		/// Hidden inputs carry client state across postbacks: hdnSearchStatus holds the search
		/// panel's display value ("none" or "block"), hdnDelete holds "yes" or "no" from the delete
		/// confirm, hdnViewedItems a comma-terminated list of sequence numbers read in the browser,
		/// hdnUnreadCount and hdnTotalCount the folder counts shown in divMessageCount, and
		/// hdnSearchResults is "true" while the grid holds search results.
		/// </summary>
		protected HtmlInputHidden hdnSearchStatus, hdnDelete, hdnMoveStatus, hdnViewedItems, hdnTotalCount, hdnUnreadCount, hdnSearchResults;
		protected Search1 ucSearch;
		protected System.Web.UI.WebControls.Label lblHeader;
		protected System.Web.UI.WebControls.TextBox txtSearchKey;
        protected System.Web.UI.WebControls.Literal litRefresh;
		protected Controls.Pager PagerGrid;
		protected System.Web.UI.WebControls.DropDownList drpMoveToFolder;
		[Localize]
		protected System.Web.UI.WebControls.Button btnMoveMsgMove,btnMoveMsgCopy, btnMoveMsgCancel;
		[Localize]
		protected System.Web.UI.WebControls.Label lblMoveMsgText;
		[Localize]
		protected ImageLinkButton lnkDelete, lnkCheckMail, lnkCompose, lnkReply, lnkReplyAll, lnkForward, lnkMoveMsg, lnkGo;
		protected System.Web.UI.WebControls.LinkButton lnkASearch;
		[Localize]
		protected System.Web.UI.WebControls.Label lblSearchForetext;

		/// <summary>
		/// Supplies the flag image paths; the generated scripts detect an unread row by finding
		/// UnreadImage in the flags cell's HTML and mark it read by swapping in BlankImage.
		/// </summary>
		Imap4Flags flags = Imap4Flags.Instance();

		#endregion

		#region Base class overrides/Properties

		/// <summary>
		/// Runs in a fixed order on every request: session check, page size from preferences,
		/// first-load setup only when not a postback, then script registration, which always runs
		/// so the scripts reflect current Session values.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{

			// See if the session variable is still valid. This won't be the case when the user has refreshed
			// the page after logging out and closing their browser window. Send to Logout page.
			if (Session.Count == 0)
			{
				// Server.Transfer ends the current request, so nothing after it in Page_Load runs
				// when the session has no items.
				Server.Transfer("Logout.aspx");
			}

			// Update the number of messages per page from the user preference
			if (Session["num_messages_per_page"]!=null)
			{
				// The preference is kept as a string; Int32.Parse throws if it is not a whole
				// number.
				string perpage = (string)Session["num_messages_per_page"];
				// Applied on postbacks too, before any event handler sorts or pages the grid, so
				// the pager always uses the user's page size.
				this.PagerGrid.ResultsToShow = System.Int32.Parse(perpage);
			}

			// Stuff that only needs to happen the first time the page is loaded.
			if (!this.Page.IsPostBack)
            {
                // Any failure during first-load setup is rethrown as a CustomException carrying
                // the full text of the original exception.
                try
                {

                    this.lnkCompose.Text = ResourceText.GetString("lnkCompose");
                    lnkCompose.ToolTip = ResourceText.GetString("ttCompse");
                    this.lnkDelete.Text = ResourceText.GetString("lnkDelete");
                    this.lnkDelete.ToolTip = ResourceText.GetString("ttDelete");
                    this.lnkReply.Text = ResourceText.GetString("lnkReply");
                    this.lnkReply.ToolTip = ResourceText.GetString("ttReply");
                    this.lnkReplyAll.Text = ResourceText.GetString("lnkReplyAll");
                    this.lnkReplyAll.ToolTip = ResourceText.GetString("ttReplyAll");
                    this.lnkForward.Text = ResourceText.GetString("lnkForward");
                    this.lnkForward.ToolTip = ResourceText.GetString("ttForward");
                    this.lnkMoveMsg.Text = ResourceText.GetString("lnkMoveMsg");
                    this.lnkMoveMsg.ToolTip = ResourceText.GetString("ttMoveCopy");
                    this.lnkCheckMail.Text = ResourceText.GetString("lnkCheckMail");
                    this.lnkCheckMail.ToolTip = ResourceText.GetString("ttCheckMail");
                    this.lnkGo.Text = ResourceText.GetString("lnkGo");
                    // The Go link uses its own text resource as its tooltip as well.
                    this.lnkGo.ToolTip = ResourceText.GetString("lnkGo");

                    string selectedFolder = "";
                    // If the requested folder is in the querystring, load that, otherwise load the INBOX folder
                    if (Request.QueryString["folder"] != null)
                    {
                        // The query-string value is used as the folder name as given; only the
                        // exact value "Drafts" switches the compose link to the edit-draft text.
                        selectedFolder = Request.QueryString["folder"];
                        if (selectedFolder == "Drafts")
                        {
                            this.lnkCompose.Text = ResourceText.GetString("EditDraft");
                        }

                    }
                    else
                    {
                        // If a folder isn't passed in, load INBOX by default
                        selectedFolder = "INBOX";
                    }

                    // Stored before loading so later postbacks and the generated scripts know the
                    // current folder; LoadMessageList rewrites this entry, with "INBOX" if it had
                    // to fall back.
                    Session["folder"] = selectedFolder;
                    // Loads and binds the folder; because this is not a postback, LoadMessageList
                    // also applies the stored sort through SortByColNo.
                    LoadMessageList(selectedFolder, 0);

                    // Bind the folders to the move dropdown list
                    PopulateFolderDropdown(selectedFolder);

                }
                catch (Exception err)
                {
                    throw new CustomException(err.ToString());
                }
                

			}

			// Javascript-only, non-event-driven tasks.
			RegisterJavascriptForThisPage();
		}		
		
		/// <summary>
		/// InitializeComponent runs before base.OnInit so every handler, including Page_Load
		/// itself, is attached before the page raises its events.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		// Declare the event wire-ups here, since it is safer.  This method sets the page events so
		// that they occur first.
		// If OnInit is executed before the dynamic grid is initialize, then the
		// Init events of the grid will execute AFTER the events of the page.  This messes up the ui.
		// The solution would be to change the code so that initialization is not performed at this
		// time, or somehow manipulate the controls so that they initialize first.
		// We would have the same problem reverse if Page_Init is performed first (it executes after grid Init).
		// Page Init functions execute before Load events, so OnLoad would not have this problem.
		private void InitializeComponent()
		{
			this.lnkDelete.Click += new System.EventHandler(this.lnkDelete_Click);
			this.lnkReply.Click += new System.EventHandler(this.lnkReply_Click);
			this.lnkReplyAll.Click += new System.EventHandler(this.lnkReplyAll_Click);
			this.lnkForward.Click += new System.EventHandler(this.lnkForward_Click);
			this.lnkGo.Click += new System.EventHandler(this.lnkSearch_Click);
			this.lnkASearch.Click +=new EventHandler(lnkASearch_Click);

			this.btnMoveMsgMove.Click += new System.EventHandler(this.btnMoveMsgMove_Click);
			this.btnMoveMsgCopy.Click += new System.EventHandler(this.btnMoveMsgCopy_Click);


			// Pager event handler
			this.PagerGrid.PageChanged += new Priveren.Web.Controls.PageDelegate(this.PagerGrid_PageChanged);

			// Grid event handlers

			this.uwgMsgList.SortColumn += new SortColumnEventHandler(this.uwgMsgList_SortColumn);

			// Search Control Events
			this.ucSearch.SearchBtnClicked += new EventHandler(ucSearch_SearchBtnClicked);
			this.ucSearch.CancelBtnClicked += new EventHandler(ucSearch_CancelBtnClicked);

			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		/// <summary>
		/// Adds client onclick handlers to the toolbar; a handler that returns false cancels the
		/// postback, so a disabled link does nothing on the client. It reads each link's Enabled
		/// value, so it must run after EnableDisableButtons, which is the order LoadMessageList
		/// uses.
		/// </summary>
		private void AssignButtonAttributes()
		{

			// Wire up buttons so that if they are disabled, it does not kick back to the server.
			lnkCompose.Attributes.Add("onclick", "return OnComposeClick()"); 

			// showHideSearchDiv returns true, so besides toggling the panel the click still posts
			// back to lnkASearch_Click, which resizes the grid footer for the new panel state.
			lnkASearch.Attributes.Add("onclick","return showHideSearchDiv()");
			// RefreshFolderList returns false, so Check Mail only reloads the folder list frame
			// and never posts back.
			this.lnkCheckMail.Attributes.Add("onclick", "return RefreshFolderList()");
			
			if (this.lnkMoveMsg.Enabled)
			{
				// showHideMoveDiv always returns false, so opening and cancelling the move panel
				// stay on the client; only the Move and Copy buttons post back.
				this.lnkMoveMsg.Attributes.Add("onclick", "return showHideMoveDiv()");
				btnMoveMsgCancel.Attributes.Add("onclick", "return showHideMoveDiv()");
			}
			else
			{
				this.lnkMoveMsg.Attributes.Add("onclick","return false");
			}
			
			if (this.lnkDelete.Enabled)
			{
				// OnDeleteClick returns the confirm result and stores it in hdnDelete;
				// lnkDelete_Click deletes only when that field is "yes".
				this.lnkDelete.Attributes.Add("onclick","return OnDeleteClick()");
			}
			else
			{
				this.lnkDelete.Attributes.Add("onclick","return false");
			}
			
			// Enabled Reply, Reply All and Forward links keep their normal postback; only disabled
			// ones are blocked.
			if (!this.lnkReply.Enabled)
				this.lnkReply.Attributes.Add("onclick","return false");
			
			if (!this.lnkReplyAll.Enabled)
				this.lnkReplyAll.Attributes.Add("onclick","return false");
			
			if (!this.lnkForward.Enabled)
				this.lnkForward.Attributes.Add("onclick","return false");
		}

		#region Javascript Methods

		/// <summary>
		/// Registers every client script the page needs. RegisterStartupScript keeps only one
		/// script per key, so the key names here must stay distinct from the NoItemsScript and
		/// FirstItemScript keys registered earlier in the request by EnableDisableButtons and
		/// AutoSelectFirstItem.
		/// </summary>
		private void RegisterJavascriptForThisPage()
		{
			// script for row selection
			string scriptString="";
			scriptString = ClientSideRowSelect();
			Page.RegisterStartupScript("SingleSelectScript", scriptString);

			// script for double click event
			scriptString = ClientSideDoubleClick();
			Page.RegisterStartupScript("DoubleClickScript", scriptString);

			// Script to show/hide the search div; called by lnkSearch.onclick
			scriptString = ClientShowHideSearch();
			this.Page.RegisterStartupScript("ShowHideSearchScript", scriptString);

			//Script to show/hide the move div; called by ddMove.onclick
			scriptString = ClientShowHideMove();
			this.Page.RegisterStartupScript("ShowHideMoveScript",scriptString);

			// Script to work with hrefs vs. postbacks
			scriptString = ClientSideToolbarClicks();
			this.Page.RegisterStartupScript("ToolbarClicksScript", scriptString);

			// Script to refresh the folder list
			scriptString = ClientSideRefreshFolderList();
			this.Page.RegisterStartupScript("FolderListRefreshScript",scriptString);
            
			// Script to display number of unread messages
			scriptString = ClientSideShowMessageCount();
			this.Page.RegisterStartupScript("ShowMessageCountScript",scriptString);

			// Script to enable refreshing of mail box
			litRefresh.Text = ClientsideAutoRefresh();
		
			// Code to check if the search panel should be visible/hidden at page load.
			if (this.hdnSearchStatus.Value == "")
			{
				this.hdnSearchStatus.Value = "none";
				// Utility.SetStyle builds the script that sets the named element property; the
				// saved hdnSearchStatus value is applied back to divSearch so a postback keeps the
				// panel as the user left it.
				scriptString = Utility.SetStyle("divSearch","style.display","none");
				this.Page.RegisterStartupScript("divSearchSet", scriptString);
			}
			else
			{
				scriptString = Utility.SetStyle("divSearch","style.display",this.hdnSearchStatus.Value);
				this.Page.RegisterStartupScript("divSearchSet", scriptString);
			}
			// The simple-search elements are always the opposite of the advanced panel: when the
			// panel is "none" they are shown and the header reads "Search:", and when it is
			// "block" they are hidden and the header becomes a bold, white-backed title. Both
			// cases reuse the same script keys, which is possible because only one case runs.
			switch (hdnSearchStatus.Value)
			{
				case "none":
				scriptString = Utility.SetStyle("divSimpleSearch1","style.display","block");
				this.Page.RegisterStartupScript("divSimpleSearchSet1",scriptString);
				scriptString = Utility.SetStyle("divSimpleSearch2","style.display","block");
				this.Page.RegisterStartupScript("divSimpleSearchSet2",scriptString);
				scriptString = Utility.SetStyle("divSimpleSearch3","style.display","block");
				this.Page.RegisterStartupScript("divSimpleSearchSet3",scriptString);
				scriptString = Utility.SetStyle("divSearchHeader","innerHTML","Search:&nbsp;");
				this.Page.RegisterStartupScript("SearchHeader1",scriptString);
					break;
				case "block":
				scriptString = Utility.SetStyle("divSimpleSearch1","style.display","none");
				this.Page.RegisterStartupScript("divSimpleSearchSet1",scriptString);
				scriptString = Utility.SetStyle("divSimpleSearch2","style.display","none");
				this.Page.RegisterStartupScript("divSimpleSearchSet2",scriptString);
				scriptString = Utility.SetStyle("divSimpleSearch3","style.display","none");
				this.Page.RegisterStartupScript("divSimpleSearchSet3",scriptString);

				scriptString = Utility.SetStyle("divSearchHeader","innerHTML","<b>Advanced Search</b>");
				this.Page.RegisterStartupScript("SearchHeader1",scriptString);
				scriptString = Utility.SetStyle("divSearchHeader","style.background","#ffffff");
				this.Page.RegisterStartupScript("SearchHeader2",scriptString);
				if(!Request.Browser.Browser.Equals(null))
				{
					string browserName = Request.Browser.Browser.ToString();
					browserName = browserName.ToUpper(new CultureInfo("en-US",false));
					// Heights of 24px for IE and 20px otherwise match the ones showHideSearchDiv
					// sets on the client, so the header looks the same after a client toggle and
					// after a postback. Upper-casing with a fixed en-US culture keeps the
					// comparison independent of the server's culture.
					if(browserName=="IE")
					{
						scriptString = Utility.SetStyle("divSearchHeader","style.height","24px");
						this.Page.RegisterStartupScript("SearchHeader3",scriptString);
					}
					else
					{
						scriptString = Utility.SetStyle("divSearchHeader","style.height","20px");
						this.Page.RegisterStartupScript("SearchHeader3",scriptString);
					}
				}
				scriptString = Utility.SetStyle("divSearchHeader","style.paddingTop","4px");
				this.Page.RegisterStartupScript("SearchHeader4",scriptString);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Builds a script that, unless the preview pane is turned off, marks the first grid row
		/// read in the browser and loads a message into the preview frame. The number sent to the
		/// preview comes from Session["SequenceNumber"] when set, else from cell 0 of the first
		/// row, else "0"; EnableDisableButtons sets the session value to the first row's number
		/// just before this runs.
		/// </summary>
		private string DisplayFirstItemPreview()
		{
			string selectedRowIndex = string.Empty;
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");

			// If the user is returning from the preview message where a folder was deleted, show the item that was 
			// orginally displayed in the preview pane.
			if(Session["SequenceNumber"] != null)
			{
				selectedRowIndex = Session["SequenceNumber"].ToString();
			}
			else if (uwgMsgList.DisplayLayout.Rows.Count > 0)
			{
				selectedRowIndex = uwgMsgList.DisplayLayout.Rows[0].Cells[0].Text;
			}
			else
			{
				selectedRowIndex = "0";
			}
			#region Preview Pane Logic
			// The preview pane counts as on unless the preference is the string "false" in any
			// case; a missing preference counts as on. The same test appears throughout the page.
			if (Session["show_preview_message"]==null || Session["show_preview_message"].ToString().ToLower() != "false")
			{
				builderString.Append("<script language=\"javascript\">");
				builderString.Append("\r\n");
				// Cell IDs are derived from the row ID by replacing its first underscore with "c_"
				// and appending the column index: 'uwgMsgListr_0' gives 'uwgMsgListrc_0_0' for the
				// sequence number cell and 'uwgMsgListrc_0_1' for the flags cell.
				builderString.Append("var itemName = 'uwgMsgListr_0';");
				builderString.Append("\r\n");
				builderString.Append("var sName = '';");
				builderString.Append("\r\n");
				//Get the sequence number of the first item
				builderString.Append("sName = itemName.replace('_','c_') + '_' + 0;");
				builderString.Append("\r\n");
				builderString.Append("var seqnum = document.getElementById(sName).innerHTML;");
				builderString.Append("\r\n");
				// The cell HTML is lower-cased so the <nobr> wrapper around the number can be
				// stripped with plain lower-case replace calls.
				builderString.Append("seqnum = seqnum.toLowerCase();");
				builderString.Append("\r\n");
				builderString.Append("seqnum = seqnum.replace('<nobr>','');");
				builderString.Append("\r\n");
				builderString.Append("seqnum = seqnum.replace('</nobr>','');");
				builderString.Append("\r\n");
				//Get the flag image for the first item
				builderString.Append("sName = itemName.replace('_','c_') + '_' + 1;");
				builderString.Append("\r\n");
				builderString.Append("var sFlags = document.getElementById(sName).innerHTML;");
				builderString.Append("\r\n");
				builderString.Append("\r\n");
				builderString.Append("\tvar sFlags = document.getElementById(sName).innerHTML;");
				builderString.Append("\r\n");
				// The read bookkeeping runs only when the flags cell still shows the unread image.
				// Once the image has been swapped for the blank one, selecting the row again does
				// not decrement the counts a second time.
				builderString.Append("if (sFlags.toLowerCase().indexOf('" + flags.UnreadImage.ToLower() + "') != -1)");
				builderString.Append("\r\n");
				builderString.Append("{");
				builderString.Append("\r\n");
				//Increment the unread item count and persist the last item viewed
				builderString.Append("  var currentlist = document.Form1.hdnViewedItems.value;");
				builderString.Append("\r\n");
				// Sequence numbers read in the browser are remembered so the delete, move and copy
				// handlers do not count them as unread when adjusting folder counts.
				builderString.Append("\tdocument.Form1.hdnViewedItems.value = currentlist + seqnum + ',';");
				builderString.Append("\r\n");
				builderString.Append("  var numunread = document.Form1.hdnUnreadCount.value;");
				builderString.Append("\r\n");
				// Subtracting 0 turns the hidden field's string into a number before the
				// decrement: "5" becomes 4.
				builderString.Append("\tdocument.Form1.hdnUnreadCount.value = (numunread - 0) - 1;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.getElementById('divMessageCount').innerHTML='(' + document.Form1.hdnUnreadCount.value + '/' + document.Form1.hdnTotalCount.value + ')';");
				builderString.Append("\r\n");
				builderString.AppendFormat("\tsFlags = sFlags.replace('{0}','{1}');",flags.UnreadImage,flags.BlankImage);
				builderString.Append("\r\n");
				builderString.Append("\tdocument.getElementById(sName).innerHTML = sFlags;");
				builderString.Append("\r\n");
				//Get the folder counts for the selected folder
				builderString.Append(UpdateFolderCounts(true,Session["Folder"].ToString(),"-1","0"));
				//Remove bolding from the first item
				builderString.Append("for (i = 3; i < 7; i++)");
				builderString.Append("\r\n");
				builderString.Append("{");
				builderString.Append("\r\n");
				builderString.Append("\tsName = itemName.replace('_','c_') + '_' + i;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.getElementById(sName).style.fontWeight = 'normal';");
				builderString.Append("\r\n");
				builderString.Append("}");
				builderString.Append("\r\n");
				builderString.Append("}");
				builderString.Append("\r\n");
				// The folder name is URL-encoded for the query string and then JS-escaped because
				// it is placed inside a single-quoted script literal.
				builderString.AppendFormat("window.parent.frames[\"{0}\"].location.href='PreviewMsg.aspx?Folder={2}&SeqNum={1}';",TargetFrame,selectedRowIndex,JsEncode(HttpUtility.UrlEncode(Session["folder"].ToString())));
				builderString.Append("\r\n");
				builderString.Append("</script>");
			}
			#endregion
			return builderString.ToString();
		}
		
		private static string JsEncode(string value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			System.Text.StringBuilder encoded = new System.Text.StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (c == '\\')
				{
					encoded.Append("\\\\");
				}
				else if (c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c == '{' || c == '}' || c < ' ' || c == '\u2028' || c == '\u2029')
				{
					encoded.Append("\\u");
					encoded.Append(((int)c).ToString("x4"));
				}
				else
				{
					encoded.Append(c);
				}
			}
			return encoded.ToString();
		}

		/// <summary>
		/// Shows "(unread/total)" in divMessageCount from the hidden fields when the page loads;
		/// the select scripts rewrite the same text after each decrement.
		/// </summary>
		private string ClientSideShowMessageCount()
		{
			// Script to show the number of unread messages out of total count for the selected folder
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");			
			builderString.Append("\tdocument.getElementById('divMessageCount').innerHTML = '(' + document.Form1.hdnUnreadCount.value + '/' + document.Form1.hdnTotalCount.value + ')';");
			builderString.Append("\r\n");
			builderString.Append("</script>");
			builderString.Append("\r\n");	
			return builderString.ToString();
		}

		/// <summary>
		/// Used when the grid has no rows: points the preview frame at sequence number 0. When the
		/// preview pane is off, only an empty script block is produced.
		/// </summary>
		private string DisplayNoItemsPreview()
		{
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			if (Session["show_preview_message"]==null || Session["show_preview_message"].ToString().ToLower() != "false")
			{
				builderString.AppendFormat("window.parent.frames[\"{0}\"].location.href='PreviewMsg.aspx?Folder={2}&SeqNum={1}';",TargetFrame,"0",JsEncode(HttpUtility.UrlEncode(Session["folder"].ToString())));
			}
			builderString.Append("\r\n");
			builderString.Append("</script>");
			builderString.Append("\r\n");
			return builderString.ToString();
		}


		/// <summary>
		/// Does the appropriate client-side function call if a user clicks on a row
		/// </summary>
		/// <returns>string of script</returns>
		private string ClientSideRowSelect()
		{
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			builderString.Append("var row, cell, seqnum;");
			builderString.Append("\r\n");
			builderString.AppendFormat("var folder = \"{0}\";", JsEncode(System.Convert.ToString(this.Session["Folder"])));
			builderString.Append("\r\n");
			builderString.Append("function AfterSelectChange(tableName, itemName) {");
			builderString.Append("\r\n");


			// Acts only when CountSelectedRows reports exactly one row, so extending a selection
			// over several rows does not load a preview or mark rows read.
			builderString.Append("if (CountSelectedRows() == 1){");
			builderString.Append("\r\n");
			builderString.Append("row = igtbl_getRowById(itemName);");
			builderString.Append("\r\n");
			builderString.Append("cell = row.getCell(0);");
			builderString.Append("\r\n");
			builderString.Append("seqnum = cell.getValue();");
			builderString.Append("\r\n");

			if (this.Session["show_preview_message"]==null || Session["show_preview_message"].ToString().ToLower() != "false")
			{
				
				builderString.Append("// ----------------------------------------------");
				builderString.Append("\r\n");
				builderString.Append("// remove new message flag and new message bolding:");
				builderString.Append("\r\n");
				builderString.Append("var sName = '';");
				builderString.Append("\r\n");
				builderString.Append("var i = 1;");
				builderString.Append("\r\n");
				// itemName is the row ID here; the same first-underscore replacement as in
				// DisplayFirstItemPreview gives the flags cell (column 1) of that row.
				builderString.Append("\tsName = itemName.replace('_','c_') + '_' + i;");
				builderString.Append("\r\n");
				builderString.Append("\tvar sFlags = document.getElementById(sName).innerHTML;");
				builderString.Append("\r\n");
				builderString.AppendFormat("if (sFlags.toLowerCase().indexOf('{0}') != -1)", flags.UnreadImage.ToLower());
				builderString.Append("\r\n");
				builderString.Append("{");
				builderString.Append("\r\n");
				builderString.Append("  var currentlist = document.Form1.hdnViewedItems.value;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.Form1.hdnViewedItems.value = currentlist + seqnum + ',';");
				builderString.Append("\r\n");
				builderString.Append("  var numunread = document.Form1.hdnUnreadCount.value;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.Form1.hdnUnreadCount.value = (numunread - 0) - 1;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.getElementById('divMessageCount').innerHTML='(' + document.Form1.hdnUnreadCount.value + '/' + document.Form1.hdnTotalCount.value + ')';");
				builderString.Append("\r\n");
				builderString.AppendFormat("\tsFlags = sFlags.replace('{0}','{1}');", flags.UnreadImage, flags.BlankImage);
				builderString.Append("\r\n");
				builderString.Append("\tdocument.getElementById(sName).innerHTML = sFlags;");
				builderString.Append("\r\n");
				builderString.Append(UpdateFolderCounts(true,Session["Folder"].ToString(),"-1","0"));
				builderString.Append("for (i = 3; i < 7; i++)");
				builderString.Append("\r\n");
				builderString.Append("{");
				builderString.Append("\r\n");
				builderString.Append("\tsName = itemName.replace('_','c_') + '_' + i;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.getElementById(sName).style.fontWeight = 'normal';");
				builderString.Append("\r\n");
				builderString.Append("}");
				builderString.Append("\r\n");
				builderString.Append("}");
				builderString.Append("\r\n");
				builderString.Append("// ----------------------------------------------");
				builderString.Append("\r\n");
				// This script encodes the folder on the client with encodeURIComponent, since the
				// value is held in the JavaScript variable folder.
				builderString.AppendFormat("window.parent.frames[\"{0}\"].location.href='PreviewMsg.aspx?Folder=' + encodeURIComponent(folder) + '&SeqNum=' + seqnum;",TargetFrame);
				builderString.Append("\r\n");
			}
			
			
			
			builderString.Append("}");
			builderString.Append("\r\n");
			builderString.Append("return 0;");
			builderString.Append("}");
			builderString.Append("\r\n");
			builderString.Append("</script>");
			return builderString.ToString();
		}

		/// <summary>
		/// Builds a call to updateFolderCount(folder, unreadDelta, totalDelta) in the folder list
		/// frame. With bExistsWithinScript false the call gets its own script tags so it can be
		/// passed to Response.Write. sUnread and sTotal are inserted as bare JavaScript numbers, so
		/// callers pass signed integer strings such as "-3" or "3". The frame is addressed through
		/// parent.frames when the preview pane is off and through parent.parent.frames otherwise.
		/// </summary>
		private string UpdateFolderCounts(bool bExistsWithinScript, string sFolder, string sUnread, string sTotal)
		{
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			if (!bExistsWithinScript)
			{
				builderString.Append("<script language=\"javascript\">");
				builderString.Append("\r\n");
			}

			if (sFolder.Length == 0)
			{
				sFolder = "";
			}
			sFolder = JsEncode(sFolder);


			if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
			{
				builderString.Append("parent.frames['folderlist'].updateFolderCount('"+sFolder+"', " + sUnread + ", " + sTotal + ");");
			}
			else
			{
				builderString.Append("parent.parent.frames['folderlist'].updateFolderCount('"+sFolder+"', " + sUnread + ", " + sTotal + ");");
			}

			builderString.Append("\r\n");
			if (!bExistsWithinScript)
			{
				builderString.Append("</script>");
				builderString.Append("\r\n");
			}
			return builderString.ToString();

		}


		/// <summary>
		/// Defines DblClick(tableName, itemName). In Drafts a double click opens the draft in the
		/// composer; in any other folder it opens the message in a popup PreviewMsg window. When
		/// the preview pane is off, it first marks the row read, since no single-click preview has
		/// already done so.
		/// </summary>
		private string ClientSideDoubleClick()
		{
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			builderString.Append("function DblClick(tableName, itemName) {");
			builderString.Append("\r\n");
			builderString.Append("var row = igtbl_getRowById(itemName);");
			builderString.Append("\r\n");
			builderString.Append("var cell = row.getCell(0);");
			builderString.Append("\r\n");
			builderString.Append("var seqnum = cell.getValue();");
			builderString.Append("\r\n");
			builderString.AppendFormat("var folder = \"{0}\";", JsEncode(System.Convert.ToString(this.Session["Folder"])));
			builderString.Append("\r\n");
			

			// The server-side test ignores case, but the emitted test compares folder with
			// 'Drafts' exactly, so the body runs only for that exact spelling.
			if ("drafts"==(this.Session["Folder"]).ToString().ToLower()) 
			{
				builderString.Append("if (folder == 'Drafts') {");
				builderString.Append("\r\n");
				if(Session["compose_in"]!=null && Session["compose_in"].ToString().ToLower()=="0")
				{
					// compose_in "0" means composing opens in a popup; a random name of 'win' plus
					// 0 to 10000 gives each popup its own window instead of reusing one.
					builderString.Append("var randomname='win' + Math.floor(Math.random()*10001);");
					builderString.Append("\r\n");
					builderString.Append("window.open('composemsg.aspx?SEQNO=' + seqnum, randomname, 'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=yes,copyhistory=yes,resizable=yes');");
				}
				else if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
				{
					builderString.Append("\r\n");
					// A further test against the DraftFolderName resource chooses between editing
					// the selected draft by SEQNO and opening an empty composer.
					builderString.Append("if (folder == '" + ResourceText.GetString("DraftFolderName") + "') {");
					builderString.Append("\r\n");
					builderString.Append("location.href = 'composemsg.aspx?SEQNO=' +seqnum;");
					builderString.Append("\r\n");
					builderString.Append("} else {");
					builderString.Append("location.href = \"composemsg.aspx\";");
					builderString.Append("};");
				}
				else
				{
					builderString.Append("\r\n");
					builderString.Append("if (folder == '" + ResourceText.GetString("DraftFolderName") + "') {");
					builderString.Append("\r\n");
					builderString.Append("parent.location.href='composemsg.aspx?SEQNO=' + seqnum;");
					builderString.Append("\r\n");
					builderString.Append("} else {");
					builderString.Append("parent.location.href='composemsg.aspx';");
					builderString.Append("};");
				}
				builderString.Append("\r\n");
				builderString.Append("}");
				builderString.Append("\r\n");
				builderString.Append("}");
				builderString.Append("\r\n");
			}
			else
			{

				if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
				{
				builderString.Append("var sName = '';");
				builderString.Append("\r\n");
				builderString.Append("var i = 1;");
				builderString.Append("\r\n");
				// itemName here is a cell ID, so the split rebuilds the ID of the flags cell in
				// the same row: 'uwgMsgListrc_0_3' splits into 'uwgMsgListr' and '0_3', giving
				// 'uwgMsgListr' + 'c_' + '0' + '_' + 1 = 'uwgMsgListrc_0_1'.
				builderString.Append("\tsName = itemName.split('c_')[0] + 'c_' + itemName.split('c_')[1].split('_')[0] + '_' + i;");
				builderString.Append("\r\n");
				builderString.Append("\tvar sFlags = document.getElementById(sName).innerHTML;");
				builderString.Append("\r\n");
				builderString.AppendFormat("if (sFlags.toLowerCase().indexOf('{0}') != -1)",flags.UnreadImage.ToLower());
				builderString.Append("\r\n");
				builderString.Append("{");
				builderString.Append("\r\n");
				builderString.Append("  var currentlist = document.Form1.hdnViewedItems.value;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.Form1.hdnViewedItems.value = currentlist + seqnum + ',';");
				builderString.Append("\r\n");
				builderString.Append("  var numunread = document.Form1.hdnUnreadCount.value;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.Form1.hdnUnreadCount.value = (numunread - 0) - 1;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.getElementById('divMessageCount').innerHTML='(' + document.Form1.hdnUnreadCount.value + '/' + document.Form1.hdnTotalCount.value + ')';");
				builderString.Append("\r\n");
				builderString.AppendFormat("\tsFlags = sFlags.replace('{0}','{1}');",flags.UnreadImage,flags.BlankImage);
				builderString.Append("\r\n");
				builderString.Append("\tdocument.getElementById(sName).innerHTML = sFlags;");
				builderString.Append("\r\n");
				builderString.Append(this.UpdateFolderCounts(true,Session["Folder"].ToString(),"-1","0"));
				builderString.Append("for (i = 3; i < 7; i++)");
				builderString.Append("\r\n");
				builderString.Append("  {");
				builderString.Append("\r\n");
				// The same rebuild with i from 3 to 6 reaches the text cells whose bold weight is
				// removed.
				builderString.Append("\tsName = itemName.split('c_')[0] + 'c_' + itemName.split('c_')[1].split('_')[0] + '_' + i;");
				builderString.Append("\r\n");
				builderString.Append("\tdocument.getElementById(sName).style.fontWeight = 'normal';");
				builderString.Append("\r\n");
				builderString.Append("  }");
				builderString.Append("\r\n");
				builderString.Append("}");
				builderString.Append("\r\n");
				}
				// The popup opens for every double click outside Drafts, whether or not the
				// preview pane is on.
				builderString.Append("var randomname='win' + Math.floor(Math.random()*10001);");
				builderString.Append("\r\n");
				builderString.Append("var w=window.open('PreviewMsg.aspx?Folder=' + encodeURIComponent(folder) + '&SeqNum=' + seqnum, randomname,'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=yes,copyhistory=yes,resizable=yes'); w.focus();");
				builderString.Append("\r\n");
				builderString.Append("return 0;");
				builderString.Append("}");
			}
			builderString.Append("\r\n");
			builderString.Append("</script>");
			return builderString.ToString();
		}

		/// <summary>
		/// Builds SelectAllRows(btnEl). The button's caption chooses the action: "Select All"
		/// selects every row and its child rows and renames the button "Unselect", and any other
		/// caption clears them and renames it back. Grid updates are suspended during the loops and
		/// resumed afterwards.
		/// </summary>
		private string ClientSideSelectAll()
		{
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			builderString.Append("function SelectAllRows(btnEl) {");
			builderString.Append("\r\n");
			builderString.Append("var oGrid = ouwgMsgList;");
			builderString.Append("\r\n");
			builderString.Append("var oBands = oGrid.Bands;");
			builderString.Append("\r\n");
			builderString.Append("var oBand = oBands[0];");
			builderString.Append("\r\n");
			builderString.Append("var oColumns = oBand.Columns;");
			builderString.Append("\r\n");
			builderString.Append("var count = oColumns.length;");
			builderString.Append("\r\n");
			builderString.Append("var oRows = oGrid.Rows;");
			builderString.Append("\r\n");
			builderString.Append("oGrid.suspendUpdates(true);");
			builderString.Append("\r\n");
			builderString.Append("if(btnEl.value == \"Select All\")  {");
			builderString.Append("\r\n");
			builderString.Append("\t\tfor(i=0; i<oRows.length; i++) {");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\toRow = oRows.getRow(i);");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\toRow.setSelected(true);");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\tif(oRow.ChildRowsCount > 0) {");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\tvar oChildRows = oRow.Rows;");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\tfor(j=0; j<oChildRows.length; j++) {");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\t\toChildRow = oChildRows.getRow(j);");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\t\toChildRow.setSelected(true);");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tbtnEl.value = \"Unselect\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\telse {\t");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tfor(i=0; i<oRows.length; i++) {");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\toRow = oRows.getRow(i);");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\toRow.setSelected(false);");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\tif(oRow.ChildRowsCount > 0) {");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\tvar oChildRows = oRow.Rows;");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\tfor(j=0; j<oChildRows.length; j++) {");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\t\toChildRow = oChildRows.getRow(j);");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\t\toChildRow.setSelected(false);");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tbtnEl.value = \"Select All\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\toGrid.suspendUpdates(false);");
			builderString.Append("\r\n");
			builderString.Append("return 0;");
			builderString.Append("\r\n");
			builderString.Append("\t}");
			builderString.Append("\r\n");
			builderString.Append("</script>");
			return builderString.ToString();
		}


		/// <summary>
		/// Builds showHideSearchDiv, which toggles divSearch between "none" and "block" and copies
		/// the new value into hdnSearchStatus. RegisterJavascriptForThisPage reads that field to
		/// restore the same state after the next postback.
		/// </summary>
		private string ClientShowHideSearch()
		{
			//Uses the search div's style.display attribute to determine which functions will be performed; 
			//we cannot use runatserver here because we want the div to show/hide on the client without loading a page


			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			builderString.Append("function showHideSearchDiv()");
			builderString.Append("\r\n");
			builderString.Append("{");
			builderString.Append("\r\n");
			builderString.Append("\t//These settings are also set via serverside code, but having them here prevents a \"jump\" effect during postback.");
			builderString.Append("\r\n");
			builderString.Append("\tif((document.getElementById(\"divSearch\") !=null) && (document.getElementById(\"divSearch\")!= \"undefined\"))");
			builderString.Append("\r\n");
			builderString.Append("\t{");
			builderString.Append("\r\n");
			// Only the exact values "none" and "block" are handled; any other display value leaves
			// the panel untouched.
			builderString.Append("\t\tif(document.getElementById(\"divSearch\").style.display == \"none\") ");
			builderString.Append("\r\n");
			builderString.Append("\t\t{");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById(\"divSearch\").style.display = \"block\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.Form1.hdnSearchStatus.value = \"block\";");
			builderString.Append("\r\n");
			// The client-side header text comes from the AdvancedSearchText and SearchText
			// resources.
			builderString.AppendFormat("\t\t\tdocument.getElementById(\"divSearchHeader\").innerHTML = \"<b>{0}</b>\";",ResourceText.GetString("AdvancedSearchText"));
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById('divSearchHeader').style.background ='#ffffff';");
			builderString.Append("\r\n");
			// IE is detected by "MSIE" in the user agent; the 24px and 20px heights match the
			// server-side path in RegisterJavascriptForThisPage.
			builderString.Append("\t\t\tif (!(navigator.userAgent.indexOf(\"MSIE\") == -1))");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t{");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t//If the browser is IE make the height be 24px.");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\tdocument.getElementById('divSearchHeader').style.height ='24px';");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\t\telse");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t{");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\t//If the browser is not IE make the height be 20px.");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t\tdocument.getElementById('divSearchHeader').style.height ='20px';");
			builderString.Append("\r\n");
			builderString.Append("\t\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById('divSearchHeader').style.paddingTop ='4px';");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById(\"divSimpleSearch1\").style.display = \"none\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById(\"divSimpleSearch2\").style.display = \"none\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById(\"divSimpleSearch3\").style.display = \"none\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\telse if(document.getElementById(\"divSearch\").style.display == \"block\")");
			builderString.Append("\r\n");
			builderString.Append("\t\t{");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById(\"divSearch\").style.display = \"none\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.Form1.hdnSearchStatus.value = \"none\";");
			builderString.Append("\r\n");
			builderString.AppendFormat("\t\t\tdocument.getElementById('divSearchHeader').innerHTML = \"{0}:&nbsp;\";",ResourceText.GetString("SearchText"));
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById('divSearchHeader').style.background ='';");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById('divSearchHeader').style.height ='';");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById('divSearchHeader').style.paddingTop ='';");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById('divSimpleSearch1').style.display = 'block';");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById('divSimpleSearch2').style.display = 'block';");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById('divSimpleSearch3').style.display = 'block';");
			builderString.Append("\r\n");
			builderString.Append("\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t}");
			builderString.Append("\r\n");
			builderString.Append("\treturn true;");
			builderString.Append("\r\n");
			builderString.Append("}");
			builderString.Append("\r\n");
			builderString.Append("</script>");
			return builderString.ToString();
		}


		/// <summary>
		/// Builds showHideMoveDiv, the same toggle for the move panel divMove, with the state
		/// copied into hdnMoveStatus. It always returns false so that showing or hiding the panel
		/// never posts back.
		/// </summary>
		private string ClientShowHideMove()
		{
			//Uses the move div's style.display attribute to determine which functions will be performed; 
			//we cannot use runatserver here because we want the div to show/hide on the client without loading a page
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			builderString.Append("function showHideMoveDiv()");
			builderString.Append("\r\n");
			builderString.Append("{");
			builderString.Append("\r\n");
			builderString.Append("\tif((document.getElementById(\"divMove\") !=null) && (document.getElementById(\"divMove\")!= \"undefined\"))");
			builderString.Append("\r\n");
			builderString.Append("\t{");
			builderString.Append("\r\n");
			builderString.Append("\t\tif(document.getElementById(\"divMove\").style.display == \"none\") ");
			builderString.Append("\r\n");
			builderString.Append("\t\t{");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById(\"divMove\").style.display = \"block\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.Form1.hdnMoveStatus.value = \"block\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t\telse if(document.getElementById(\"divMove\").style.display == \"block\")");
			builderString.Append("\r\n");
			builderString.Append("\t\t{");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.getElementById(\"divMove\").style.display = \"none\";");
			builderString.Append("\r\n");
			builderString.Append("\t\t\tdocument.forms[0].hdnMoveStatus.value = \"none\";");
			builderString.Append("\t\t}");
			builderString.Append("\r\n");
			builderString.Append("\t}");
			builderString.Append("\r\n");
			builderString.Append("\treturn false;");
			builderString.Append("\r\n");
			builderString.Append("}");
			builderString.Append("\r\n");
			builderString.Append("</script>");
			return builderString.ToString();
		}

		/// <summary>
		/// Builds OnComposeClick and OnDeleteClick. OnComposeClick always returns false, so
		/// composing never posts back. It uses the globals folder and seqnum set by the row-select
		/// script to decide between editing a draft and opening a blank composer.
		/// </summary>
		private string ClientSideToolbarClicks()
		{
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			builderString.Append("function OnComposeClick ()");
			builderString.Append("\r\n");
			builderString.Append("{");

			// We need to make sure that a draft is selected when the user wants to edit
			if(this.Session["Folder"] != null && ((string)this.Session["Folder"])=="Drafts")
			{
				builderString.Append("\r\n");
				builderString.Append("if (CountSelectedRows() == 0) {");
				builderString.Append("\r\n");
				builderString.AppendFormat("alert('{0}');",ResourceText.GetString("DraftSelectBeforeEdit"));
				builderString.Append("\r\n");
				builderString.Append("return false;");
				builderString.Append("\r\n");
				builderString.Append("}");
				builderString.Append("\r\n");
			}

			// The three branches match the compose modes used elsewhere on the page: a popup when
			// compose_in is "0", this frame when the preview pane is off, and the parent window
			// otherwise.
			if(Session["compose_in"]!=null && Session["compose_in"].ToString().ToLower()=="0")
			{
				builderString.Append("var randomname='win' + Math.floor(Math.random()*10001);");
				builderString.Append("\r\n");
				builderString.Append("if (folder == '" + ResourceText.GetString("DraftFolderName") + "') {");
				builderString.Append("\r\n");
				builderString.Append("window.open('composemsg.aspx?SEQNO=' + seqnum, randomname, 'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=yes,copyhistory=yes,resizable=yes');");
				builderString.Append("\r\n");
				builderString.Append("} else {");
				builderString.Append("\r\n");
				builderString.Append("window.open('composemsg.aspx', randomname, 'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=yes,copyhistory=yes,resizable=yes');");
				builderString.Append("\r\n");
				builderString.Append("};");
			}
			else if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
			{
				builderString.Append("\r\n");
				builderString.Append("if (folder == '" + ResourceText.GetString("DraftFolderName") + "') {");
				builderString.Append("\r\n");
				builderString.Append("location.href = 'composemsg.aspx?SEQNO=' +seqnum;");
				builderString.Append("\r\n");
				builderString.Append("} else {");
				builderString.Append("location.href = \"composemsg.aspx\";");
				builderString.Append("};");
			}
			else
			{
				builderString.Append("\r\n");
				builderString.Append("if (folder == '" + ResourceText.GetString("DraftFolderName") + "') {");
				builderString.Append("\r\n");
				builderString.Append("parent.location.href='composemsg.aspx?SEQNO=' + seqnum;");
				builderString.Append("\r\n");
				builderString.Append("} else {");
				builderString.Append("parent.location.href='composemsg.aspx';");
				builderString.Append("};");

			}
			builderString.Append("\r\n");
			builderString.Append("return false;");
			builderString.Append("\r\n");
			builderString.Append("}");
			builderString.Append("\r\n");
			builderString.Append("function OnDeleteClick ()");
			builderString.Append("\r\n");
			builderString.Append("{");
			builderString.Append("\r\n");
			string sConfirm = ResourceText.GetString("DeleteConfirmation");

			// When confirm_before_delete is "false" the dialog is skipped and the delete goes
			// ahead; a missing preference or any other value shows the confirm.
			if(Session["confirm_before_delete"] != null && Session["confirm_before_delete"].ToString().ToLower() == "false")
				builderString.Append("var input_box = true;");

			else
				builderString.AppendFormat("var input_box = confirm(\"{0}\");",sConfirm);

			builderString.Append("\r\n");
			builderString.AppendFormat("if (input_box)",new object[0]);
			builderString.Append("\r\n");
			builderString.Append("{");
			builderString.Append("\r\n");
			// hdnDelete records the answer for the server; a cancelled confirm also returns false,
			// so the postback does not happen at all.
			builderString.Append("document.Form1.hdnDelete.value = 'yes';");
			builderString.Append("\r\n");
			builderString.Append("}");
			builderString.Append("\r\n");
			builderString.Append("else");
			builderString.Append("\r\n");
			builderString.Append("{");
			builderString.Append("\r\n");
			builderString.Append("document.Form1.hdnDelete.value = 'no';");
			builderString.Append("\r\n");
			builderString.Append("}");
			builderString.Append("\r\n");
			builderString.Append("return input_box;");
			builderString.Append("\r\n");
			builderString.Append("}");
			builderString.Append("\r\n");
			builderString.Append("\r\n");
			builderString.Append("</script>");
			return builderString.ToString();
		}

		/// <summary>
		/// Builds RefreshFolderList, which reloads FolderList.aspx for the current folder in the
		/// folder list frame. location.replace reloads without adding a browser history entry. As
		/// elsewhere, the frame path has one fewer parent step when the preview pane is off.
		/// </summary>
		private string ClientSideRefreshFolderList()
		{
			string folder = JsEncode(this.Session["Folder"].ToString());
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"JavaScript\">");
			builderString.Append("\r\n");
			builderString.Append("function RefreshFolderList()");
			builderString.Append("\r\n");
			builderString.Append("{");
			builderString.Append("\r\n");

			if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
			{
				builderString.Append("parent.top.frames['folderlist'].location.replace('FolderList.aspx?folder=" + folder + "');");

			}
			else
			{
				builderString.Append("parent.parent.top.frames['folderlist'].location.replace('FolderList.aspx?folder=" + folder + "');");

			}
			builderString.Append("\r\n");
			builderString.Append("return false;");
			builderString.Append("\r\n");
			builderString.Append("}");
			builderString.Append("\r\n");
			builderString.Append("</script>");
			builderString.Append("\r\n");
			return builderString.ToString();
		}


        /// <summary>
        /// Builds the AutoRefresh function from the AutoRefresh app setting, read as seconds. "30"
        /// becomes 30 * 1000 and the string "30000", which is the setTimeout delay. A missing,
        /// non-numeric or zero setting leaves "0", and an empty AutoRefresh function is emitted
        /// instead, so the function always exists on the page.
        /// </summary>
        private string ClientsideAutoRefresh()
        {
            string sAutoRefresh = System.Configuration.ConfigurationSettings.AppSettings["AutoRefresh"];
            string sMilliSeconds = "0";
            // Encoded twice because the folder sits in a single-quoted literal inside the
            // double-quoted code string that setTimeout evaluates. One backslash becomes two and
            // then four characters; parsing the outer literal leaves two, and running the timed
            // code leaves one.
            string folderArg = JsEncode(JsEncode(System.Convert.ToString(Session["folder"])));
            if (Utility.IsNumeric(sAutoRefresh))
                sMilliSeconds = System.Convert.ToString(System.Convert.ToDecimal(sAutoRefresh) * 1000);

            System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
            if (Utility.IsNumeric(sMilliSeconds) && sMilliSeconds != "0")
            {
                builderString.Append("<script language=\"JavaScript\">");
                builderString.Append("\r\n");
                builderString.Append("function AutoRefresh()");
                builderString.Append("\r\n");
                builderString.Append("{");
                builderString.Append("\r\n");
                builderString.Append("\r\n");


                if (Session["show_preview_message"] != null && Session["show_preview_message"].ToString().ToLower() == "false")
                {
                    // Each tick reloads the folder list with nomsgload=true and then calls
                    // AutoRefresh again, so the delay repeats for as long as the page stays open.
                    builderString.Append("\t\tsetTimeout(\"parent.top.frames['folderlist'].location.replace('FolderList.aspx?folder=" + folderArg + "&nomsgload=true');AutoRefresh();\",'" + sMilliSeconds + "');");

                }
                else
                {
                    builderString.Append("\t\tsetTimeout(\"parent.parent.top.frames['folderlist'].location.replace('FolderList.aspx?folder=" + folderArg + "&nomsgload=true');AutoRefresh();\",'" + sMilliSeconds + "');");

                }


                builderString.Append("}");
                builderString.Append("\r\n");
                builderString.Append("</script>");
                builderString.Append("\r\n");
            }
            else
            {
                builderString.Append("<script language=\"JavaScript\">");
                builderString.Append("\r\n");
                builderString.Append("<!--");
                builderString.Append("\r\n");
                builderString.Append("function AutoRefresh()");
                builderString.Append("{");
                builderString.Append("\r\n");
                builderString.Append("}");
                builderString.Append("\r\n");
                builderString.Append("//-->");
                builderString.Append("\r\n");
                builderString.Append("</script>");
                builderString.Append("\r\n");
            }

            return builderString.ToString();
		}


		#endregion



		/// <summary>
		/// Fills the move/copy dropdown with every folder except the current one. Move and Copy are
		/// enabled only if an entry remains. With folders INBOX, Sent and Drafts and INBOX current,
		/// Sent and Drafts are listed and the buttons are enabled; with only INBOX the list is
		/// empty and the buttons stay disabled.
		/// </summary>
		private void PopulateFolderDropdown(string sFolder)
		{
			// Disable the buttons
			btnMoveMsgMove.Enabled = false;
			btnMoveMsgCopy.Enabled = false;

			// Populate the folder list.
			IUser user = (IUser) Session["User"];
			if (user == null)
			{
				Server.Transfer("Login.aspx");
			}

			// Connect to IMAP folder
			IMailSource mailSource = (IMailSource) Session["mailSource"];
			// The mail source is cached in Session and created from the user when missing;
			// LoadMessageList and LoadSearchMessageList use the same pattern, and MoveItem and
			// CopyItem rely on the cached entry.
			if (mailSource == null)
			{
				mailSource = new Imap4MailSource(user);
				Session["mailSource"] = mailSource;
			}

			PopulateMoveToFolderDropDownList(mailSource.Folders);
			// remove unwanted folders.
			ListItem folderItem = drpMoveToFolder.Items.FindByValue(sFolder);
			drpMoveToFolder.Items.Remove( folderItem );

			// Enable buttons only if there are folders available
			if (drpMoveToFolder.Items.Count > 0)
			{
				btnMoveMsgMove.Enabled = true;
				btnMoveMsgCopy.Enabled = true;
			}
		}
		
		/// <summary>
		/// Iterates thru all folders and populates them in a dropdown
		/// </summary>
		/// <param name="folders"></param>
		private void PopulateMoveToFolderDropDownList(System.Collections.ArrayList folders)
		{

			// Walks the folder tree depth-first, adding each folder's Name before those of its
			// subfolders, so all levels end up in one flat list.
			for(int i=0;i<folders.Count;i++)
			{
				IMailFolder folder = (IMailFolder) folders[i];
				drpMoveToFolder.Items.Add(folder.Name.ToString());
				if (folder.SubFolders.Count > 0)
				{
					PopulateMoveToFolderDropDownList(folder.SubFolders);
				}

			}

		}


		/// <summary>
		/// Method to sort the message list by column header click
		/// </summary>
		private void uwgMsgList_SortColumn(object sender, SortColumnEventArgs e) 
		{
			if (e!=null)
			{
				if (this.hdnSearchResults.Value=="true")
				{
					string SearchCriteria = string.Empty;
					if (Session["SearchCriteria"]!=null && Session["SearchCriteria"].ToString().Length > 0)
					{
						SearchCriteria = Session["SearchCriteria"].ToString();
					}

					LoadSearchMessageList(Session["folder"].ToString(),SearchCriteria);
				}
				else
				{
					LoadMessageList(Session["folder"].ToString(),e.ColumnNo);
				}

				SortByColNo(e.ColumnNo);
			}
		}


		/// <summary>
		/// Sort column index kept in ViewState so it survives postbacks; defaults to column 5 when
		/// nothing has been stored.
		/// </summary>
		public int SortColumn
		{
			get
			{
				object o = this.ViewState["SortColumn"];
				if ( (o == null))
					return 5;
				else
					return (int) o;
			}
			set{ViewState["SortColumn"] = value;}
		}


		/// <summary>
		/// Sort direction kept in ViewState as a SortIndicator name; defaults to "Ascending".
		/// </summary>
		public string SortDirection
		{
			get
			{
				object o = this.ViewState["SortDirection"];
				if ( (o == null) )
					return "Ascending";
				else
					return (string) o;
			}
			set{ViewState["SortDirection"] = value;}
		}



		/// <summary>
		/// Clears the indicator on every column except col, then works out the direction from the
		/// indicator on the previously stored SortColumn. It stores col, passes both to the pager
		/// and returns to page 1. Example on first load: SortColumn 5 has no indicator, so the
		/// direction becomes "Descending", column 5 shows Ascending, and the pager sorts column 5
		/// "Descending".
		/// </summary>
		private void SortByColNo(int col)
		{
			// We'll turn off the sorting on the others so that there won't be confusion
			// if multiple sorts occur.
			for (int i=0; i<uwgMsgList.Columns.Count;i++)
			{
				if (i!=col)
				{
					uwgMsgList.Columns[i].SortIndicator = Infragistics.WebUI.UltraWebGrid.SortIndicator.None;
				}

			}

			// The original logic failed when a user clicked the already sorted column for sorting.
			if (uwgMsgList.Columns[SortColumn].SortIndicator == Infragistics.WebUI.UltraWebGrid.SortIndicator.None)
			{
				// Change the direction...
				SortDirection = "Descending";
				uwgMsgList.Columns[SortColumn].SortIndicator = Infragistics.WebUI.UltraWebGrid.SortIndicator.Ascending;

			}
			else
			{
				// The sort will alternate the changes anyway, so it's fine to assign it to the session var.
				SortDirection = uwgMsgList.Columns[SortColumn].SortIndicator.ToString();
			}

			// Set the sorts on the display if this is a new column
			if (col != SortColumn)
				uwgMsgList.Columns[SortColumn].SortIndicator = Infragistics.WebUI.UltraWebGrid.SortIndicator.None;


			// Save the Sort settings locally
			SortColumn = col;

			// The pager does the actual sorting of the bound data; GoToPage(1) starts the
			// re-sorted list at its first page.
			PagerGrid.SortData(SortColumn,SortDirection);
			this.PagerGrid.GoToPage(1);	

		}

		
		/// <summary>
		/// Resets the client-side counts before any reload so that unread, total and viewed values
		/// from another folder or an earlier search do not carry over; both load methods then
		/// refill the counts from the folder.
		/// </summary>
		private void ClearMessageCountValues()
		{
			this.hdnViewedItems.Value = string.Empty;
			this.hdnUnreadCount.Value = "0";
			this.hdnTotalCount.Value = "0";

		}

		/// <summary>
		/// Loads a folder into the grid. It fetches the messages as a DataSet (falling back to
		/// INBOX on failure), caches and binds it, formats the columns, sets the hidden counts and
		/// the header label, and updates Session["Folder"]. It sorts on first load and then sets
		/// the buttons and their client handlers. Session["MsgList"] written here is read back by
		/// RowInitEventHandler and PagerGrid_PageChanged.
		/// </summary>
		public void LoadMessageList(string Folder, int iSortCol) 
		{
			this.hdnSearchResults.Value = "false";

			ClearMessageCountValues();


			// Send an imap IMAP4Messages object to a datagrid filled with the results for the specified IMAP region (folder)
			IMailSource mailSource = (IMailSource) Session["mailSource"];
			if (mailSource == null)
			{
				IUser user = (IUser) Session["User"];
				mailSource = new Imap4MailSource(user);
				Session["mailSource"] = mailSource;
			}
			// Cast to Imap4Folder because GetMessagesAsDataSet is called on that type.
			Imap4Folder selectedFolder = (Imap4Folder)mailSource.GetFolder(Folder);


			// defaults for the grid to be what we want.
			uwgMsgList.DisplayLayout.CellClickActionDefault = Infragistics.WebUI.UltraWebGrid.CellClickAction.RowSelect;
			uwgMsgList.DisplayLayout.SelectTypeCellDefault = Infragistics.WebUI.UltraWebGrid.SelectType.Single;
			uwgMsgList.DisplayLayout.SelectTypeRowDefault = Infragistics.WebUI.UltraWebGrid.SelectType.Extended;
			uwgMsgList.DisplayLayout.StationaryMargins = Infragistics.WebUI.UltraWebGrid.StationaryMargins.HeaderAndFooter;


			System.Data.DataSet dset = new System.Data.DataSet();
			
			try
			{
				 dset = selectedFolder.GetMessagesAsDataSet();
			}
			catch
			{
				// Display an error and reload.
				if (Folder.ToLower()!="inbox")
				{
					// The alert is skipped for INBOX; the escaped \n becomes a line break inside
					// the JavaScript string.
					Response.Write("<script language=\"javascript\">alert('An error occurred and the messages could not be retrieved for the selected folder.\\nYou will now be returned to your inbox.')</script>");
				}

				// Do something - the selected folder isn't there anymore.
				if (Session["MsgList"] != null)
				{
					// Default to Inbox.
					Folder = "INBOX";
					selectedFolder = (Imap4Folder)mailSource.GetFolder(Folder);
					dset = selectedFolder.GetMessagesAsDataSet();

					// Update the Folder List with the new folder
					if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
					{
						// The folder list frame is told to select its folder entry through
						// SelectMailFolder('1'), so the folder list matches the INBOX list now
						// shown.
						Response.Write("<script language=\"javascript\">parent.frames['folderlist'].SelectMailFolder('1');</script>");
					}
					else
					{
						Response.Write("<script language=\"javascript\">parent.parent.frames['folderlist'].SelectMailFolder('1');</script>");
					}
				}
			}
			// The DataSet is cached for row rendering, paging and re-sorting, so those steps need
			// no new IMAP fetch.
			Session["MsgList"] = dset;
			uwgMsgList.DataSource = dset;
			uwgMsgList.DataBind();
			// The row count of the MsgList table decides the formatting and which buttons are
			// enabled.
			int cnt = dset.Tables["MsgList"].Rows.Count;
			// Let's format our grid to look like we want it to:
			FormatGrid(dset, cnt);



			// Set the total count and unread counts; these are stored in hidden
			// variables that may be needed if a user switches folders after reading
			// messages.
			IMailFolder folder = mailSource.GetFolder(Folder);
			// Counts come from the folder object, not from the bound rows, so they cover the whole
			// folder.
			this.hdnTotalCount.Value = System.Convert.ToString(folder.Count);
			this.hdnUnreadCount.Value = System.Convert.ToString(folder.UnreadCount);

			// If the folder name is long, just display the top and bottom paths with slashes between
			const int MAX_LEN = 60; // The length, below which we colorblindly accept the folder name.

			// Names shorter than 60 characters are shown whole. Longer ones keep the first segment
			// and the last two, joined with backslashes: a long "Archive/a/b/c/Invoices/Paid"
			// shows as "Archive\...\Invoices\Paid". A long name with no '/' is shown whole.
			if (Folder.Length < MAX_LEN)
				lblHeader.Text = HttpUtility.HtmlEncode(Folder);
			else
			{
				// Long, and weird somewhere in the middle; this code counts it's way to 2 directories from the bottom.
				string [] arrFolder = Folder.Split('/');
				int endFolder = arrFolder.Length-1;	// Count from the end

				if (endFolder > 0)
					lblHeader.Text = HttpUtility.HtmlEncode(arrFolder[0].ToString() +"\\...\\" + arrFolder[endFolder-1].ToString()+"\\" + arrFolder[endFolder].ToString());
				else
					lblHeader.Text = HttpUtility.HtmlEncode(Folder);
			}

			// Session["Folder"] and Session["folder"] are the same entry, because ASP.NET session
			// item names are case-insensitive; this stores the folder actually loaded, which is
			// INBOX after a fallback.
			Session["Folder"] = Folder;

			// To get the list sorted when the focus comes back to Inbox when it lanches as the default.
			if(!Page.IsPostBack)
			{
				SortByColNo(this.SortColumn);
			}
			// Buttons are enabled first because AssignButtonAttributes reads their Enabled state
			// to choose each client handler.
			EnableDisableButtons(cnt);
			AssignButtonAttributes();
		}

		/// <summary>
		/// Runs a search in a folder through SearchHelper, using the criteria string built by the
		/// search controls (for example TEXT "word") and the US-ASCII charset. It can narrow the
		/// results to messages with attachments, and binds the grid only when something matched.
		/// The hidden counts still describe the whole folder, and the result count is shown in the
		/// search control or an alert is written when nothing matched.
		/// </summary>
		public void LoadSearchMessageList(string Folder, string SearchCriteria)
		{
			this.hdnSearchResults.Value = "true";



			ClearMessageCountValues();

			//---------------------------------------------------------------
			// Send an imap IMAP4Messages object to a datagrid filled with the results for the specified IMAP region (folder)... 
			//---------------------------------------------------------------
			IUser user = (IUser) Session["User"];			
			string charsetSpec = "US-ASCII";
			
			SearchHelper sh = new SearchHelper();
			
			System.Data.DataSet dset = sh.GetSearchedMessageList(user,Folder,charsetSpec,SearchCriteria);

			// check to see if we're searching for attchments.
			bool bAttchsOnly = ucSearch.HasAttachment;
			// Clone copies only the schema. Rows whose Attachments value is anything other than a
			// single space are imported, and a row that throws is skipped. With 10 results of
			// which 3 have attachments, the grid shows 3 rows.
			if (bAttchsOnly)
			{
				DataSet dset2 = dset.Clone();

				int rowCount = dset.Tables["MsgList"].Rows.Count;

				for (int i=0; i<rowCount;i++)
				{
					try
					{
						System.Data.DataRow tempRow = dset.Tables["MsgList"].Rows[i];

						if(!tempRow["Attachments"].ToString().Equals(" "))
						{
							dset2.Tables["MsgList"].ImportRow(tempRow);
						}
					}
					catch (System.Exception)
					{
					
					}
				}

				dset = dset2;
		}


			Session["MsgList"] = dset;
			int cnt = dset.Tables["MsgList"].Rows.Count;

			// With no matches the grid is not rebound; the alert below tells the user instead.
			if(cnt!=0)
			{
				// defaults for the grid to be what we want.
				uwgMsgList.DisplayLayout.CellClickActionDefault = Infragistics.WebUI.UltraWebGrid.CellClickAction.RowSelect;
				uwgMsgList.DisplayLayout.SelectTypeCellDefault = Infragistics.WebUI.UltraWebGrid.SelectType.Single;
				uwgMsgList.DisplayLayout.SelectTypeRowDefault = Infragistics.WebUI.UltraWebGrid.SelectType.Extended;
				uwgMsgList.DisplayLayout.StationaryMargins = Infragistics.WebUI.UltraWebGrid.StationaryMargins.HeaderAndFooter;

				uwgMsgList.DataSource = dset;
				uwgMsgList.DataBind();

			}

			// Set the total count and unread counts; these are stored in hidden
			// variables that may be needed if a user switches folders after reading
			// messages.
			IMailSource mailSource = (IMailSource) Session["mailSource"];
			if (mailSource == null)
			{
				mailSource = new Imap4MailSource(user);
				Session["mailSource"] = mailSource;
			}
			// As in LoadMessageList, the counts describe the whole folder, not the search results.
			IMailFolder folder = mailSource.GetFolder(Folder);
			this.hdnTotalCount.Value = System.Convert.ToString(folder.Count);
			this.hdnUnreadCount.Value = System.Convert.ToString(folder.UnreadCount);


			FormatGrid(dset, cnt);


			// If there are search results, show a message to the user in the search
			// div.
			if (cnt > 0)
			{
				this.ucSearch.ResultsLabel = string.Format("Total Results Found: {0}", cnt.ToString());
			}
			else
			{
				// What to do - nothing found.
				string clientsideAlert = ResourceText.GetString("NoSearchItemsFound");
				Response.Write(Utility.DisplayJavascriptAlert(clientsideAlert));
			}
		}

		/// <summary>
		/// Uses the footer's top border width to size the grid. With the preview pane off, the
		/// footer only gets a solid border. With it on, footers are shown and the border is 122
		/// pixels while the advanced search panel is open and 62 otherwise, or 158 and 47 when the
		/// browser reports itself as IE.
		/// </summary>
		private void SetFooterSize()
		{
			 uwgMsgList.DisplayLayout.StationaryMargins = Infragistics.WebUI.UltraWebGrid.StationaryMargins.HeaderAndFooter;

            if (Session["show_preview_message"] != null && Session["show_preview_message"].ToString().ToLower() == "false")
            {
                uwgMsgList.DisplayLayout.FooterStyleDefault.BorderStyle = BorderStyle.Solid;
            }
            else
            {
                uwgMsgList.DisplayLayout.ColFootersVisibleDefault = Infragistics.WebUI.UltraWebGrid.ShowMarginInfo.Yes;
			    if (this.hdnSearchStatus.Value == "block")
			    {
				    uwgMsgList.DisplayLayout.FooterStyleDefault.BorderDetails.WidthTop = new Unit(122);
			    }
			    else
			    {
				    uwgMsgList.DisplayLayout.FooterStyleDefault.BorderDetails.WidthTop = new Unit(62);
			    }

			    // Fix for browser bugs
			    if(!Request.Browser.Browser.Equals(null))
			    {
				    string browserName = Request.Browser.Browser.ToString();
				    browserName = browserName.ToUpper(new CultureInfo("en-US",false));
				    if(browserName=="IE")
				    {
					    if (this.hdnSearchStatus.Value == "block")
					    {
						    uwgMsgList.DisplayLayout.FooterStyleDefault.BorderDetails.WidthTop = new Unit(158);
					    }
					    else
					    {
						    uwgMsgList.DisplayLayout.FooterStyleDefault.BorderDetails.WidthTop = new Unit(47);
					    }
				    }
			    }
            }
		}


		/// <summary>
		/// Columns are found by name in the MsgList table, and their ordinals index the grid
		/// columns, so the grid columns must be in the same order as the table. Each named column
		/// must exist in the table.
		/// </summary>
		private void FormatGrid(DataSet ds,int RowCount)
		{
			// Unfortunately, we have to deal with a lot of bugs here; the UltraWebGrid has a number of errors
			// that require circumventing in our code. Therefore, the content that follows uses a few different
			// methods to ensure font appearance/configuration; you cannot manipulate the layout styles once they display; they must've
			// be in the process of being set up.

			// Use the UltraWebGrid's FooterStyleDefault.BorderDetails.WidthTop to match the grid height to the frame size when
			// in widescreen mode. 62 pixels seems to work well at 800 resolution, but then would require scrolling at 600...
			int ordinal = 0;

			// Bug: When working with the columns' fonts, the entire set of columns can get wiped out; therefore, set it initially
			// once before altering the column styles...
			uwgMsgList.DisplayLayout.ColFootersVisibleDefault = Infragistics.WebUI.UltraWebGrid.ShowMarginInfo.No;
			this.SetFooterSize();


			

			ordinal = ds.Tables["MsgList"].Columns["SeqNo"].Ordinal;
			// The sequence number column is hidden from view, but handlers and scripts still read
			// cell 0 as the message's sequence number.
			uwgMsgList.Columns[ordinal].Hidden = true;

			// Attach
			ordinal = ds.Tables["MsgList"].Columns["Attachments"].Ordinal;
			uwgMsgList.Columns[ordinal].Header.Style.HorizontalAlign = HorizontalAlign.Center;
			uwgMsgList.Columns[ordinal].Width = System.Web.UI.WebControls.Unit.Pixel(25);

			// Flags
			ordinal = ds.Tables["MsgList"].Columns["Flags"].Ordinal;
			uwgMsgList.Columns[ordinal].Header.Style.HorizontalAlign = HorizontalAlign.Center;
			uwgMsgList.Columns[ordinal].Width = System.Web.UI.WebControls.Unit.Pixel(35);
			
			// From
			ordinal = ds.Tables["MsgList"].Columns["From"].Ordinal;
			uwgMsgList.Columns[ordinal].Header.Style.HorizontalAlign = HorizontalAlign.Left;
			uwgMsgList.Columns[ordinal].Width = new Unit(20, UnitType.Percentage);

			// Subject
			ordinal = ds.Tables["MsgList"].Columns["Subject"].Ordinal;
			uwgMsgList.Columns[ordinal].Header.Style.HorizontalAlign = HorizontalAlign.Left;
			uwgMsgList.Columns[ordinal].Width = new Unit(100, UnitType.Percentage);

			// Date
			ordinal = ds.Tables["MsgList"].Columns["Date"].Ordinal;
			uwgMsgList.Columns[ordinal].Header.Style.HorizontalAlign = HorizontalAlign.Left;
			uwgMsgList.Columns[ordinal].Width = System.Web.UI.WebControls.Unit.Pixel(150);

			// Size.
			ordinal = ds.Tables["MsgList"].Columns["Size"].Ordinal;
			uwgMsgList.Columns[ordinal].Header.Style.HorizontalAlign = HorizontalAlign.Left;
			uwgMsgList.Columns[ordinal].CellStyle.HorizontalAlign = HorizontalAlign.Right;
			uwgMsgList.Columns[ordinal].Width = System.Web.UI.WebControls.Unit.Pixel(70);

		}

		/// <summary>
		/// Sets Session["SequenceNumber"] and the toolbar state from the row count. With rows, the
		/// first row's number is stored and the first row is auto-selected. Delete is enabled, and
		/// reply, reply all, forward and move are enabled everywhere except Drafts. With no rows,
		/// the number becomes "0", the preview frame is pointed at an empty message, and every
		/// action link is disabled.
		/// </summary>
		private void EnableDisableButtons(int RowCount)
		{
			string selectedFirstItemSeq = string.Empty;

			// Rules:
			//	Reply, Forward, Edit buttons should be disabled if no rows exist
			//	if (rows.count==0)
			//		buttons --> disabled
			//	else if (rows.count>0) --> select first row
			//		then activate buttons as needed

			// Tried to disable a button within the display event, but it's too close to rendering time to share daata.
			if(Session["SequenceNumber"]!=null)
			{
				selectedFirstItemSeq = Session["SequenceNumber"].ToString();
			}
			if (RowCount > 0)
			{
				// Set before AutoSelectFirstItem so DisplayFirstItemPreview previews the first row
				// and not a number left over from an earlier request.
				Session["SequenceNumber"] = uwgMsgList.DisplayLayout.Rows[0].Cells[0].Text;
				AutoSelectFirstItem();

				this.lnkDelete.Enabled = true;
				
				// Drafts folder
				if(((string)Session["Folder"]).ToLower()!="drafts")
				{
					this.lnkReply.Enabled = true;
					this.lnkReplyAll.Enabled = true;
					this.lnkForward.Enabled = true;
					this.lnkMoveMsg.Enabled = true;
				}
				else // no drafts	
				{
					this.lnkReply.Enabled = false;
					this.lnkReplyAll.Enabled = false;
					this.lnkForward.Enabled = false;
					this.lnkMoveMsg.Enabled = false;
				}
			}
			else
			{
				Session["SequenceNumber"] = "0";
				string clientDisplayNoItems = DisplayNoItemsPreview();
				Page.RegisterStartupScript("NoItemsScript",clientDisplayNoItems);
				this.lnkDelete.Enabled = false;
				this.lnkReply.Enabled = false;
				this.lnkReplyAll.Enabled = false;
				this.lnkForward.Enabled = false;
				this.lnkMoveMsg.Enabled = false;
			}
		}

		/// <summary>
		/// Selects and activates the first row on the server and registers the preview script for
		/// it, except in Drafts, where no preview is loaded. Callers must make sure the grid has at
		/// least one row.
		/// </summary>
		private void AutoSelectFirstItem()
		{
			//Select the first message item
			string folder = (string)Session["Folder"];
			if(folder!=null && Session["Folder"].ToString().ToLower()!="drafts" )
			{
				uwgMsgList.DisplayLayout.Rows[0].Selected = true;
				uwgMsgList.DisplayLayout.Rows[0].Activated = true;
				string clientDisplayFirstItem = DisplayFirstItemPreview();
				Page.RegisterStartupScript("FirstItemScript",clientDisplayFirstItem);

			}
		}

		//---------------------------------------------------------------
		// Searchbox Events
		//---------------------------------------------------------------
		public void ucSearch_SearchBtnClicked(object sender, EventArgs e)
		{
			string selectedFolder = this.Session["Folder"].ToString();

			// Build the Search Criteria and send it to the ListMessages method that
			// builds the DataGrid.
			string searchKeyword = ucSearch.Criteria;
			this.Session["SearchCriteria"] = searchKeyword;

			LoadSearchMessageList(selectedFolder, searchKeyword);
			SortByColNo(SortColumn);
		}


		//---------------------------------------------------------------
		// Button/Link Events
		//---------------------------------------------------------------

		public void ucSearch_CancelBtnClicked(object sender, EventArgs e)
		{
			// Cancelling only resizes the footer; the grid keeps whatever it is showing until the
			// next load.
			SetFooterSize();
		}

		private void lnkCheckMail_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// This method is for the deletion of Single and multiple messages
		/// Currently the idea is to move the message to be deleted to Delete folder otherwise just move the message to Deleted Items Folder
		/// </summary>
		private void lnkDelete_Click(object sender, System.EventArgs e)
		{
			try
			{

				int selectedRowsCount = uwgMsgList.DisplayLayout.SelectedRows.Count;
				if (selectedRowsCount > 0)
				{
					if (this.hdnDelete.Value == "yes")
					{
						string sFolder = Session["Folder"].ToString();
						string sequenceNumber = Session["SequenceNumber"].ToString();
						string sequenceNumbers = string.Empty;
						int mailRowsCount = uwgMsgList.DisplayLayout.SelectedRows.Count;
						int count = 0;
						string imageflags = string.Empty;
						// Joins the selected rows' sequence numbers with commas, so rows 12, 15
						// and 20 give "12,15,20". It also counts rows still showing the unread
						// image whose number is not among those read in the browser.
						for(int i=0; i<=(uwgMsgList.DisplayLayout.SelectedRows.Count - 1) ; i++) 
						{
							imageflags = uwgMsgList.DisplayLayout.SelectedRows[i].Cells[1].Text;
							sequenceNumber = uwgMsgList.DisplayLayout.SelectedRows[i].Cells[0].Text;
							if ((imageflags.ToLower().IndexOf(flags.UnreadImage.ToLower())) > 0 && this.hdnViewedItems.Value.IndexOf(sequenceNumber) == -1)
							{
								count++;
							}

							if (sequenceNumbers.Length > 0)
							{
								sequenceNumbers = sequenceNumbers + "," + sequenceNumber;
							}
							else
							{
								sequenceNumbers = sequenceNumbers + sequenceNumber;
							}
						}

						IUser user = (IUser)Session["User"];
						IMailSource mailSource = (IMailSource) Session["mailSource"];
						if (Session["delete_options"] !=null && Session["delete_options"].ToString().ToLower() == "1")
						{
							IMailFolder mailFolder = mailSource.GetFolder(sFolder);
							mailFolder.DeleteMessage(sequenceNumbers);
							// Deltas are sent as negatives: deleting 3 rows of which 1 is unread
							// gives updateFolderCount(folder, -1, -3).
							Response.Write(UpdateFolderCounts(false,sFolder,"-" +count.ToString(),"-" + mailRowsCount.ToString()));
						}
						else
						{
							string strFolderName = "Deleted";
							// The current folder is compared without case, but the existence check
							// and the move use the exact name "Deleted".
							if (sFolder.ToLower() == "deleted")
							{
								IMailFolder mailFolder = mailSource.GetFolder(sFolder);
								mailFolder.DeleteMessage(sequenceNumbers);
								Response.Write(UpdateFolderCounts(false,sFolder,"-" +count.ToString(),"-" + mailRowsCount.ToString()));
							}
							else if (mailSource.DoesFolderExist(strFolderName))
							{
								MoveItem(sFolder, strFolderName, sequenceNumbers);
								// For messages that are deleted, load into "Delete" folder count in var.
								Response.Write(UpdateFolderCounts(false,sFolder,"-" +count.ToString(),"-" + mailRowsCount.ToString()));
								// The Deleted folder gains the same amounts as positive values.
								Response.Write(UpdateFolderCounts(false,"Deleted","" +count.ToString(),"" + mailRowsCount.ToString()));
							}
							else
							{
								try
								{
									// After the folder is created, the move dropdown is rebuilt so
									// it includes the new folder, and the whole folder list frame
									// is reloaded instead of having its counts adjusted, so the
									// new folder appears there.
									mailSource.CreateFolder(strFolderName);
									PopulateFolderDropdown(sFolder);
									MoveItem(sFolder, strFolderName, sequenceNumbers);
									string ClientSideRefreshFolderList = string.Empty;
									if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
									{
										ClientSideRefreshFolderList ="parent.top.frames['folderlist'].location.replace('FolderList.aspx?folder=" + JsEncode(sFolder) + "');";

									}
									else
									{
										ClientSideRefreshFolderList = "parent.parent.top.frames['folderlist'].location.replace('FolderList.aspx?folder=" + JsEncode(sFolder) + "');";

									}
									Response.Write("<script language=\"javascript\">" + ClientSideRefreshFolderList + "</script>"+"\r\n");
								}
								catch(Exception err)
								{
									throw new CustomException("An error occurred while creating the deleted folder.\n" + err.ToString());
								}
							}
						}
						// Cleared before the reload so the preview cannot point at a removed
						// message; LoadMessageList sets it again from the first remaining row, or
						// to "0".
						Session["SequenceNumber"] = null;
						LoadMessageList(sFolder,0);
					}
				}
				else
				{
					if (this.lnkDelete.Enabled)
					{
						// The alert only appears while Delete is enabled; when it is disabled the
						// client handler already blocks the click.
						string clientsideAlert = ResourceText.GetString("MustSelectBeforeDelete");
						Response.Write(Utility.DisplayJavascriptAlert(clientsideAlert));
					}
				}
			}
			catch(Exception err)
			{
				throw new CustomException(err.ToString());
			}
		}




        //---------------------------------------------------------------
        // Message Module Events
        //---------------------------------------------------------------

		private void btnMoveMsgMove_Click(object sender, System.EventArgs e)
		{
			if (uwgMsgList.DisplayLayout.SelectedRows.Count > 0)
			{
				string sourceMailbox = Session["Folder"].ToString();
				string sequenceNumber = Session["SequenceNumber"].ToString();
				ListControl destMailbox = drpMoveToFolder;
				
				// The destination is the selected item's text, which is also its value because the
				// dropdown items are added from plain strings.
				string destMailboxName = destMailbox.SelectedItem.Text;

				string sequenceNumbers = string.Empty;
				int mailRowsCount = uwgMsgList.DisplayLayout.SelectedRows.Count;
				int count = 0;
				string imageflags = string.Empty;
				for (int i=0; i <=(uwgMsgList.DisplayLayout.SelectedRows.Count - 1 ) ; i++) 
				{
					imageflags = uwgMsgList.DisplayLayout.SelectedRows[i].Cells[1].Text;
					sequenceNumber = uwgMsgList.DisplayLayout.SelectedRows[i].Cells[0].Text;
					if ((imageflags.ToLower().IndexOf(flags.UnreadImage.ToLower())) > 0 && this.hdnViewedItems.Value.IndexOf(sequenceNumber) == -1)
					{
						count++;
					}

					if(sequenceNumbers.Length > 0)
					{
						sequenceNumbers = sequenceNumbers + "," + sequenceNumber;
					}
					else
					{
						sequenceNumbers = sequenceNumbers + sequenceNumber;
					}
				}
				MoveItem(sourceMailbox, destMailboxName, sequenceNumbers);

				// Get rid of the Sequence number...set it to null so that it does not get stored
				// as the preview item.
				Session["SequenceNumber"] = null;

				LoadMessageList(sourceMailbox,0);
				// the list keeps its order (SortByColNo would turn it, as a header click does)
				PagerGrid.SortData(SortColumn,SortDirection);
				this.PagerGrid.GoToPage(1);
				// Session["Folder"] after the reload is normally the source folder, or INBOX if
				// the reload fell back.
				Response.Write(UpdateFolderCounts(false,Session["Folder"].ToString(),"-" + count.ToString(),"-" + mailRowsCount.ToString()));
				Response.Write(UpdateFolderCounts(false,destMailboxName,count.ToString(),"" + mailRowsCount.ToString()));
			}
			else
			{
				string clientsideAlert = ResourceText.GetString("MustSelectBeforeMove");
				Response.Write(Utility.DisplayJavascriptAlert(clientsideAlert));
			}
		}

		/// <summary>
		/// Copies the selected messages like btnMoveMsgMove_Click moves them. Since the source
		/// folder keeps its messages, only the destination counts are raised and
		/// Session["SequenceNumber"] is left as it is.
		/// </summary>
		private void btnMoveMsgCopy_Click(object sender, System.EventArgs e)
		{
			if (uwgMsgList.DisplayLayout.SelectedRows.Count > 0)
			{
				string sourceMailbox = Session["Folder"].ToString();
				string sequenceNumber = Session["SequenceNumber"].ToString();
				ListControl destMailbox = drpMoveToFolder;
				
				string destMailboxName = destMailbox.SelectedItem.Text;

				string sequenceNumbers = string.Empty;
				int mailRowsCount = uwgMsgList.DisplayLayout.SelectedRows.Count;
				int count = 0;
				string imageflags = string.Empty;
				for (int i=0; i <=(uwgMsgList.DisplayLayout.SelectedRows.Count - 1 ) ; i++) 
				{
					imageflags = uwgMsgList.DisplayLayout.SelectedRows[i].Cells[1].Text;
					sequenceNumber = uwgMsgList.DisplayLayout.SelectedRows[i].Cells[0].Text;
					if ((imageflags.ToLower().IndexOf(flags.UnreadImage.ToLower())) > 0 && this.hdnViewedItems.Value.IndexOf(sequenceNumber) == -1)
					{
						count++;
					}

					if(sequenceNumbers.Length > 0)
					{
						sequenceNumbers = sequenceNumbers + "," + sequenceNumber;
					}
					else
					{
						sequenceNumbers = sequenceNumbers + sequenceNumber;
					}
				}
				CopyItem(sourceMailbox, destMailboxName, sequenceNumbers);

				LoadMessageList(sourceMailbox,0);
				// the list keeps its order (SortByColNo would turn it, as a header click does)
				PagerGrid.SortData(SortColumn,SortDirection);
				this.PagerGrid.GoToPage(1);
				Response.Write(UpdateFolderCounts(false,destMailboxName,count.ToString(),"" + mailRowsCount.ToString()));
			}
			else
			{
				string clientsideAlert = ResourceText.GetString("MustSelectBeforeCopy");
				Response.Write(Utility.DisplayJavascriptAlert(clientsideAlert));
			}
		}

		/// <summary>
		/// Passes the comma-separated sequence list to Imap4Helper with the mail source cached in
		/// Session by an earlier load.
		/// </summary>
		private void CopyItem(string sourceMailbox, string destMailbox, string SeqNoExpr)
		{
			IMailSource mailSource = (IMailSource) Session["mailSource"];

			//--------------------------------------------------------
			// Imap specific; replace with DAL calls for generic design.
			Imap4Helper helper = new Imap4Helper();
			helper.Copy(mailSource,sourceMailbox,destMailbox,SeqNoExpr);
		}

		private void MoveItem(string sourceMailbox, string destMailbox, string SeqNoExpr)
		{
			IMailSource mailSource = (IMailSource) Session["mailSource"];

			//--------------------------------------------------------
			// Imap specific; replace with DAL calls for generic design.
			Imap4Helper helper = new Imap4Helper();
			helper.Move(mailSource,sourceMailbox,destMailbox,SeqNoExpr);
		}

		#region ASP.NET event handlers

		/// <summary>
		/// Set the selected row to a session variable and pass that to the composemsg.cs page
		/// </summary>
		/// 
		private void lnkReply_Click(object sender, System.EventArgs e)
		{
			UpdateSessionVariables();
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			if (this.lnkReply.Enabled)
			{
				if (uwgMsgList.DisplayLayout.SelectedRows.Count > 0)
				{
					if(Session["compose_in"]!=null && Session["compose_in"].ToString().ToLower()=="0")
					{
						builderString.Append("var randomname='win' + Math.floor(Math.random()*10001);");
						builderString.Append("\r\n");
						builderString.Append("var w=window.open('composemsg.aspx?action=reply', randomname, 'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=auto,copyhistory=yes,resizable=yes'); w.focus();");
					}
					else if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
					{
					builderString.Append("location.href='composemsg.aspx?action=reply';");
					}
					else
					{
					builderString.Append("parent.location.href='composemsg.aspx?action=reply';");
					}
				}
				else
				{
					string clientsideAlert = ResourceText.GetString("MustSelectBeforeReply");
					builderString.AppendFormat("alert(\"{0}\")",clientsideAlert);
				}
			}
			builderString.Append("\r\n");
			builderString.Append("</script>");

			Response.Write(builderString.ToString());
		}

		/// <summary>
		/// Same flow as lnkReply_Click with action=replyall and its own alert text.
		/// </summary>
		private void lnkReplyAll_Click(object sender, System.EventArgs e)
		{
			UpdateSessionVariables();
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			if (this.lnkReplyAll.Enabled)
			{
				if (uwgMsgList.DisplayLayout.SelectedRows.Count > 0)
				{
					if(Session["compose_in"]!=null && Session["compose_in"].ToString().ToLower()=="0")
					{
						builderString.Append("var randomname='win' + Math.floor(Math.random()*10001);");
						builderString.Append("\r\n");
						builderString.Append("var w=window.open('composemsg.aspx?action=replyall', randomname, 'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=auto,copyhistory=yes,resizable=yes'); w.focus();");
					}
					else if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
					{
					builderString.Append("location.href='composemsg.aspx?action=replyall';");
					}
					else
					{

					builderString.Append("parent.location.href='composemsg.aspx?action=replyall';");
					}
				}
				else
				{
					string clientsideAlert = ResourceText.GetString("MustSelectBeforeReplyAll");
					builderString.AppendFormat("alert(\"{0}\")",clientsideAlert);
				}
			}
			builderString.Append("\r\n");
			builderString.Append("</script>");
			
			Response.Write(builderString.ToString());
		}

		/// <summary>
		/// Same flow as lnkReply_Click with action=forward and its own alert text.
		/// </summary>
		private void lnkForward_Click(object sender, System.EventArgs e)
		{
			UpdateSessionVariables();
			System.Text.StringBuilder builderString = new System.Text.StringBuilder("");
			builderString.Append("<script language=\"javascript\">");
			builderString.Append("\r\n");
			if (this.lnkForward.Enabled)
			{
				if (uwgMsgList.DisplayLayout.SelectedRows.Count > 0)
				{
					if(Session["compose_in"]!=null && Session["compose_in"].ToString().ToLower()=="0")
					{
						builderString.Append("var randomname='win' + Math.floor(Math.random()*10001);");
						builderString.Append("\r\n");
						builderString.Append("var w=window.open('composemsg.aspx?action=forward', randomname, 'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=auto,copyhistory=yes,resizable=yes'); w.focus();");
					}
					else if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
					{
					builderString.Append("location.href='composemsg.aspx?action=forward';");
					}
					else
					{

					builderString.Append("parent.location.href='composemsg.aspx?action=forward';");
					}
				}
				else
				{

                    
					string clientsideAlert = ResourceText.GetString("MustSelectBeforeForward");
					builderString.AppendFormat("alert(\"{0}\")",clientsideAlert);
				}
			}
			builderString.Append("\r\n");
			builderString.Append("</script>");

			Response.Write(builderString.ToString());
		}


		/// <summary>
		/// Reloads the folder stored in Session, or does nothing when none is stored.
		/// </summary>
		private void ReloadMessageList()
		{
			// Page may have changed...we should reload only if the folder is the same.
			string folder = string.Empty;
			if (Session["folder"] != null)
			{
				folder = Session["folder"].ToString();
				LoadMessageList(folder,0);
			}
		}

		/// <summary>
		/// Builds a TEXT criterion from the simple search box. An empty box leaves the criteria
		/// empty and keeps the previous SearchCriteria in Session, but the search still runs.
		/// </summary>
		private void lnkSearch_Click(object sender, System.EventArgs e)
		{
			string selectedFolder = this.Session["folder"].ToString();

			// Build the Search Criteria and send it to the ListMessages method that
			// builds the DataGrid.
			string searchCriteria = "";
			string searchKeyword = this.txtSearchKey.Text;

			// Only perform the search if a search value exists.
			if (searchKeyword.Length > 0)
			{
				// Backslashes are escaped before quotes so the backslashes added for quotes are
				// not doubled: He said "hi" becomes TEXT "He said \"hi\"".
				string quotedKeyword = searchKeyword.Replace("\\", "\\\\").Replace("\"", "\\\"");
				searchCriteria = searchCriteria + " TEXT \"" + quotedKeyword + "\"";
				this.Session["SearchCriteria"] = searchCriteria;
			}

			LoadSearchMessageList(selectedFolder, searchCriteria);
			SortByColNo(SortColumn);
		}

		private void lnkASearch_Click(object sender, EventArgs e)
		{
			SetFooterSize();
		}
		#endregion

		#region Important Access Routines
		

		/// <summary>
		/// Stores the first selected row's sequence number in Session, or an empty string when no
		/// row is selected.
		/// </summary>
		private void UpdateSessionVariables()
		{
			string selectedFirstItemSeq = string.Empty;
			string selectedFolder = (string)Session["Folder"];
			if (uwgMsgList.DisplayLayout.SelectedRows.Count > 0)
			{
				selectedFirstItemSeq = uwgMsgList.DisplayLayout.SelectedRows[0].Cells[0].Text;
			}
			Session["SequenceNumber"] = selectedFirstItemSeq;
		}

		#endregion
		#region Custom Events
		/// <summary>
		/// Renders each grid row. The subject is HTML-encoded, the flags text is replaced by one
		/// icon per flag found, and unread rows get the NewMessageRow class. Deleted rows are
		/// struck through, and an attachment marker becomes a paperclip icon. The cached DataSet is
		/// used only to find column ordinals. The local string flags hides the Imap4Flags field of
		/// the same name, which is why image paths are read from Imap4Flags.Instance() here.
		/// </summary>
		public void RowInitEventHandler(object sender, Infragistics.WebUI.UltraWebGrid.RowEventArgs e)
		{
			System.Data.DataSet dset = (System.Data.DataSet) Session["MsgList"];

			const int TYPE_UNREAD=1;
			int viewedItems = 0;

			// Find the rows and cols that our data will go into.
			int colFlags = 0;
			int colAttachments = 0;
			string flags = string.Empty;
			System.Text.StringBuilder builderString = new System.Text.StringBuilder();
			string attachments = string.Empty;

			colFlags = dset.Tables["MsgList"].Columns["Flags"].Ordinal;
			colAttachments = dset.Tables["MsgList"].Columns["Attachments"].Ordinal;
			flags = e.Row.Cells[colFlags].Text;
			attachments = e.Row.Cells[colAttachments].Text;
			int colSubject = dset.Tables["MsgList"].Columns["Subject"].Ordinal;
			e.Row.Cells[colSubject].Text = HttpUtility.HtmlEncode(e.Row.Cells[colSubject].Text);
				

			// Flags are matched as lower-case substrings, so one cell can gain several icons. The
			// unread title is appended to, while each later flag replaces the title: "unread
			// flagged" shows two icons and the Flagged title.
			if(flags.ToLower().IndexOf("unread")!=-1)
			{
				e.Row.Style.CssClass = "NewMessageRow";
				e.Row.Cells[colFlags].Title +=  ResourceText.GetString("MsgListFlagUnread");
				builderString.AppendFormat("<img src=\"{0}\" border=0>", Priveren.Web.Mail.Imap4Flags.Instance().UnreadImage);
				// Set the viewed item count to 0...if the unread flag is set, and it's not present in the
				// session, then do not count it in the number of items that we should decrement.
				if (viewedItems != TYPE_UNREAD)
					viewedItems = TYPE_UNREAD;
			}
			if(flags.ToLower().IndexOf("answered")!=-1)
			{
				e.Row.Cells[colFlags].Title =  ResourceText.GetString("MsgListFlagAnswered");						
				builderString.AppendFormat("<img src=\"{0}\" border=0>", Priveren.Web.Mail.Imap4Flags.Instance().AnsweredImage);
			}
			if(flags.ToLower().IndexOf("deleted")!=-1) 
			{
				e.Row.Style.Font.Strikeout = true;
				e.Row.Cells[colFlags].Title =  ResourceText.GetString("MsgListFlagDeleted");						
				builderString.AppendFormat("<img src=\"{0}\" border=0>", Priveren.Web.Mail.Imap4Flags.Instance().DeletedImage);
			}
			if(flags.ToLower().IndexOf("draft")!=-1)
			{
				e.Row.Cells[colFlags].Title = ResourceText.GetString("MsgListFlagDraft");						
				builderString.AppendFormat("<img src=\"{0}\" border=0>", Priveren.Web.Mail.Imap4Flags.Instance().DraftImage);
			}
			if(flags.ToLower().IndexOf("flagged")!=-1)
			{
				e.Row.Cells[colFlags].Title =  ResourceText.GetString("MsgListFlagFlagged");						
				builderString.AppendFormat("<img src=\"{0}\" border=0>", Priveren.Web.Mail.Imap4Flags.Instance().FlaggedImage);
			}
			// Empty string fix for decode error in Internet Explorer.
			if(builderString.Length==0)
			{
				// A single space is kept instead of an empty string when no flag matched.
				e.Row.Cells[colFlags].Title = " ";
				e.Row.Cells[colFlags].Text = " ";
				
			}  
			else
				e.Row.Cells[colFlags].Text =  builderString.ToString();
			
			// Any attachments text containing "attachment" gets the paperclip icon; otherwise only
			// the title is blanked and the cell text is left as it is.
			if(attachments.ToLower().IndexOf("attachment")!=-1)
			{
				e.Row.Cells[colAttachments].Title =  ResourceText.GetString("MsgListFlagAttachment");		
				e.Row.Cells[colAttachments].Text = "<img src=\"images/msglistflagicons/paperclip.gif\" border=0>";
			}
			else
			{
				e.Row.Cells[colAttachments].Title = " ";
			}

		}


		/// <summary>
		/// Rebinds the cached DataSet when the pager changes page, so paging needs no new fetch
		/// from the mail server.
		/// </summary>
		private void PagerGrid_PageChanged(object sender, Controls.PageChangedEventArgs e)
		{
			// The DataSource for the DataGrid will always be the session var, just with a new
			// page of records.
			uwgMsgList.DataSource = (DataSet) Session["MsgList"];
			uwgMsgList.DataBind();
		}
		#endregion
	}
}
