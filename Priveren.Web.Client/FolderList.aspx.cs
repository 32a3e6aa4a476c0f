namespace Priveren.Web.Client
{
	using System;
	using System.Collections;
	using System.Text;
	using System.Web;
	using System.Web.UI.WebControls;
	using Priveren.Web.Common;
	using Priveren.Web.Mail;
	using Priveren.Web.Resources;

	/// <summary>
	/// The folder list frame of the main window: the user's mail folders with their unread and
	/// total counts, each opening its message list in the right frame, and the links to compose,
	/// contacts, rules and options. The other frames call its scripts updateFolderCount,
	/// SelectMailFolder and SelectMailFolderByName.
	/// </summary>
	[Localize(ResourceBaseName="Priveren.Web.Resources.Strings", Mode=LocalizeAttribute.LocalizeMode.Fields)]
	public class FolderList : System.Web.UI.Page
	{
		[Localize]
		protected System.Web.UI.WebControls.HyperLink lnkCompose;
		[Localize]
		protected System.Web.UI.WebControls.Label lblContacts;
		protected System.Web.UI.WebControls.HyperLink lnkRules;
		[Localize(ResourceName="lblUserOptsHeader")]
		protected System.Web.UI.WebControls.HyperLink lnkOptions;
		protected System.Web.UI.WebControls.Literal litFolders;
		protected System.Web.UI.WebControls.Literal litScript;

		private int _index = 0;
		private string _listPage;

		#region Page events
		private void Page_Load(object sender, System.EventArgs e)
		{
			IUser user = (IUser) Session["User"];
			if (user == null)
			{
				// Server.Transfer ends the request, so a null user never reaches Imap4MailSource.
				Server.Transfer("Logout.aspx");
			}

			// One mail source is created per session and reused by later requests.
			IMailSource mailSource = (IMailSource) Session["mailSource"];
			if (mailSource == null)
			{
				mailSource = new Imap4MailSource(user);
				Session["mailSource"] = mailSource;
			}

			// The preview list is used unless the option is the text "false", in any case.
			if (Session["show_preview_message"] != null && Session["show_preview_message"].ToString().ToLower() == "false")
			{
				this._listPage = "MsgList.aspx";
			}
			else
			{
				this._listPage = "MsgListWPreview.aspx";
			}

			// INBOX first (SelectMailFolder('1') selects it), then the others in the server's order
			StringBuilder html = new StringBuilder();
			StringBuilder names = new StringBuilder("var folderNames = new Array();\r\nvar listPage = '" + this._listPage + "';\r\n");
			IMailFolder inbox = mailSource.GetFolder("INBOX");
			if (inbox != null)
			{
				AddFolder(html, names, inbox, 0);
			}
			// Passing inbox as skip keeps it from being listed twice. If INBOX is missing, skip is
			// null and every folder is listed.
			AddFolders(html, names, mailSource.Folders, 0, inbox);
			this.litFolders.Text = html.ToString();

			// open the asked folder's list, unless only the counts are refreshed
			string folder = Request.QueryString["folder"];
			// The list is loaded only when the query names a folder and nomsgload is not "true".
			// selectStartFolder gets the inverse flag. Without a folder the session's one is used,
			// and Convert.ToString turns null into "".
			bool load = folder != null && folder.Length > 0 && Request.QueryString["nomsgload"] != "true";
			if (folder == null || folder.Length == 0)
			{
				folder = Convert.ToString(Session["folder"]);
			}
			names.Append("function selectStartFolder() { SelectMailFolderByName('" + JsEncode(folder) + "', " + (load ? "false" : "true") + "); }\r\n");
			this.litScript.Text = "<script language=\"javascript\">\r\n" + names.ToString() + "</script>\r\n";

			this.lnkCompose.NavigateUrl = "composemsg.aspx";
			this.lnkRules.NavigateUrl = "Rules.aspx";
			this.lnkOptions.NavigateUrl = "useroptions.aspx";
		}
		#endregion

		#region Folders
		/// <summary>
		/// Writes the folders and their subfolders, indented by depth, leaving out skip.
		/// </summary>
		private void AddFolders(StringBuilder html, StringBuilder names, ArrayList folders, int depth, IMailFolder skip)
		{
			for (int i = 0; i < folders.Count; i++)
			{
				IMailFolder folder = (IMailFolder) folders[i];
				if (folder != skip)
				{
					AddFolder(html, names, folder, depth);
				}
				// Subfolders are walked even when their parent was skipped, so the INBOX's
				// children are still listed.
				if (folder.SubFolders != null && folder.SubFolders.Count > 0)
				{
					AddFolders(html, names, folder.SubFolders, depth + 1, skip);
				}
			}
		}

		/// <summary>
		/// Writes one folder: its link opening the list in rightframe, its unread and total counts.
		/// </summary>
		private void AddFolder(StringBuilder html, StringBuilder names, IMailFolder folder, int depth)
		{
			// The index is incremented before use, so ids f1/c1, folderNames[1] and
			// SelectMailFolder('1') all start at 1.
			this._index++;
			string name = folder.Name;
			// This is the part after the last delimiter; with no delimiter LastIndexOf returns -1
			// and the whole name is kept. For example, "INBOX/Work" with "/" gives "Work".
			string shortName = name.Substring(name.LastIndexOf(folder.Delimiter) + 1);
			int unread = folder.UnreadCount;
			int total = folder.Count;

			// Indent is 4px plus 12px per level, so depth 2 gives 28px.
			html.AppendFormat("<div id=\"f{0}\" style=\"padding-left:{1}px;{2}\">", this._index, 4 + depth * 12, unread > 0 ? "font-weight:bold" : "");
			html.AppendFormat("<a href=\"{0}?folder={1}\" target=\"rightframe\" onclick=\"SelectMailFolder('{2}')\">{3}</a> ",
				this._listPage, HttpUtility.UrlEncode(name), this._index, HttpUtility.HtmlEncode(shortName));
			html.AppendFormat("<span id=\"c{0}\">({1}/{2})</span></div>\r\n", this._index, unread, total);
			names.AppendFormat("folderNames[{0}] = '{1}';\r\n", this._index, JsEncode(name));
		}

		/// <summary>
		/// Escapes a string for a single-quoted javascript literal in a script block.
		/// </summary>
		private static string JsEncode(string s)
		{
			// Backslashes are escaped first so the escapes added after them are not doubled. "<"
			// becomes \x3C so a name holding "</script>" cannot close the block.
			return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("<", "\\x3C").Replace("\r", "\\r").Replace("\n", "\\n");
		}
		#endregion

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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
