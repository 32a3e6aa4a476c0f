/*
 * Renders the main frame page by reading a layout template from disk and filling its placeholders
 * before writing it out. ReplacePlaceHolders inserts the right-hand frame markup and frame name,
 * and picks the right frame's page: a rightpage query value that IsLocalPage accepts, or else a
 * message list page chosen by the session's preview setting.
 */
namespace Priveren.Web.Client
{
	using System;
	using System.Web;
	using System.IO;
	using System.Security.Permissions;
	using System.Security.Principal;
	using System.Web.UI;
	using Priveren.Web.Common;

	public class _Default : System.Web.UI.Page
	{			
		protected override void Render(HtmlTextWriter writer)
		{
			string sLayoutFile = string.Empty;
			string sHTML = string.Empty;

			sLayoutFile = Server.MapPath("layouts/2FramePagePass.txt");

			StreamReader sr = File.OpenText(sLayoutFile);
			sHTML = sr.ReadToEnd();

			sHTML = ReplacePlaceHolders(sHTML);

			sr.Close();
			
			writer.Write(sHTML);
			// The template is written first, and any output from the page's own controls follows
			// it.
			base.Render(writer);
		}		

		private string ReplacePlaceHolders(string sHTML)
		{
			string sRight = string.Empty;
			string sRightName = string.Empty;
			string sRightPage = string.Empty;
			string sFile = string.Empty;

			//replace the right hand frame
			sFile = Server.MapPath("layouts/nopreview.txt");

			StreamReader sr = File.OpenText(sFile);
			sRight = sr.ReadToEnd();
			sr.Close();

			sHTML = sHTML.Replace("<right-hand-placeholder>", sRight);

			//get out right layout
			if (Request.QueryString["layout"] != null)
			{
				int nLayout = int.Parse(Request.QueryString["layout"]);
			}

			//replace the right frame name
			sRightName = "rightframe";

			// Without an accepted rightpage, the plain list is shown only when
			// show_preview_message equals "false" ignoring case; a missing setting gives the
			// preview list.
			if (Request.QueryString["rightpage"] != null && IsLocalPage(Request.QueryString["rightpage"]))
			{
				// The accepted value is encoded for use inside an HTML attribute.
				sRightPage = HttpUtility.HtmlAttributeEncode(Request.QueryString["rightpage"]);
			}
			else
			{
				//replace the rightpage
				if (Session["show_preview_message"] != null && Session["show_preview_message"].ToString().ToLower() == "false")
				{
					sRightPage = "MsgList.aspx?";
				}
				else
				{
					sRightPage = "MsgListWPreview.aspx?";
				}
			}

			sHTML = sHTML.Replace("<right-frame-name>", sRightName);
			sHTML = sHTML.Replace("<right-frame-page>", sRightPage);

			return sHTML;
		}

		/// <summary>
		/// Accepts a page only if its path, before any '?' or '#', has no scheme colon and no
		/// leading "//". For example, "MsgList.aspx?x=a:b" is cut to "MsgList.aspx" and accepted,
		/// while "\\host\x" becomes "//host/x" and is rejected.
		/// </summary>
		private static bool IsLocalPage(string sPage)
		{
			// Tabs and line breaks are removed first so they cannot split a scheme or the leading
			// slashes, so "ht\ttp:" still counts as "http:".
			string sPath = sPage.Replace("\t", "").Replace("\r", "").Replace("\n", "").Replace('\\', '/').Trim();
			int nEnd = sPath.IndexOfAny(new char[] { '?', '#' });
			if (nEnd >= 0)
			{
				sPath = sPath.Substring(0, nEnd);
			}
			return !sPath.Contains(":") && !sPath.StartsWith("//");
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Page events
		private void Page_Load(object sender, System.EventArgs e)
		{
		
		}
		#endregion

	}
}
