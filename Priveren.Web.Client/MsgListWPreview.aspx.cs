using System; 
using System.ComponentModel; 
using System.Web; 
using System.Web.SessionState; 
using System.Web.UI; 
 using System.IO;
using System.Web.UI.WebControls; 
using System.Web.UI.HtmlControls; 

namespace Priveren.Web.Client { 
	/// <summary> 
	/// Summary description for MsgListWPreview. 
	/// </summary> 
	public class MsgListWPreview : System.Web.UI.Page
	{ 
	
		// This renders the layout file and injects some info within
		protected override void Render(HtmlTextWriter writer)
		{
			string strPage=string.Empty;
			string strTopName = string.Empty;
			string strTopPage = string.Empty;
			string strBottomName = string.Empty;
			string strBottomPage = string.Empty;
			string qs = string.Empty;
			string strFilename = string.Empty;
			
			qs = Request.ServerVariables["QUERY_STRING"];

			strFilename = Server.MapPath("layouts/outlook.txt");
			StreamReader sr = File.OpenText(strFilename);
			strPage = sr.ReadToEnd();

			sr.Close();
   
			// get the top parameters
			if (Request.QueryString["toppage"] != null && IsFrameSource(Request.QueryString["toppage"]))
			{
				// set the top query string prameters
				strTopPage = Request.QueryString["toppage"];

				// top name is optional
				if (Request.QueryString["topname"] != null)
				{
					// set the top query string prameters
					strTopName = Request.QueryString["topname"];
				}
				else
				{
					// set the default name as the page name minus the extension
					strTopName = strTopPage.ToLower().Replace(".aspx", "");
				}
			}
			else
			{
				// set the default top values 
				strTopName = "MsgList";
				// The default top frame gets the whole incoming query string, so parameters sent
				// to this page reach MsgList.aspx unchanged.
				strTopPage = "MsgList.aspx?" + qs;
			}

			// replace the layout tag with the actual values
			strPage = strPage.Replace("<top-frame-name>", HttpUtility.HtmlEncode(strTopName));
			// Values are HTML-encoded because they are placed straight into the layout markup.
			strPage = strPage.Replace("<top-frame-page>", HttpUtility.HtmlEncode(strTopPage));
			
			// get the bottom parameters
			if (Request.QueryString["bottompage"] != null && IsFrameSource(Request.QueryString["bottompage"]))
			{
				// set the bottom query string prameters
				strBottomPage = Request.QueryString["bottompage"];

				// bottom name is optional
				if (Request.QueryString["bottomname"] != null)
				{
					// set the bottom query string prameters
					strBottomName = Request.QueryString["bottomname"];
				}
				else
				{
					// set the default name as the page name minus the extension
					strBottomName = strBottomPage.ToLower().Replace(".aspx", "");
				}
			}
			else
			{
				// set the default bottom values 
				strBottomName = "previewpane";
				strBottomPage = "PreviewMsg.aspx";
			}

			// replace the layout tag with the actual values
			strPage = strPage.Replace("<bottom-frame-name>", HttpUtility.HtmlEncode(strBottomName));
			strPage = strPage.Replace("<bottom-frame-page>", HttpUtility.HtmlEncode(strBottomPage));

			writer.Write(strPage);

			// The layout text is written before the page's own rendered controls.
			base.Render(writer);
		}

		// a frame source is either a relative address or an http/https address
		private static bool IsFrameSource(string url)
		{
			// IsFrameSource accepts a relative address or an http/https one; with no colon at all
			// the value is treated as relative, e.g. "PreviewMsg.aspx?id=3" returns true.
			int colon = url.IndexOf(':');
			if (colon < 0)
				return true;
			// A '/', '?' or '#' before the first colon means the colon sits in the path, query or
			// fragment rather than ending a scheme, e.g. "MsgList.aspx?t=10:30" has '?' at 12 and
			// its colon at 15, so it is relative.
			int delim = url.IndexOfAny(new char[] { '/', '?', '#' });
			if (delim >= 0 && delim < colon)
				return true;
			// The scheme is trimmed and lowercased first, so " HTTPS:" passes; any other scheme
			// returns false and the caller falls back to the default page.
			string scheme = url.Substring(0, colon).Trim().ToLower();
			return scheme == "http" || scheme == "https";
		}

		#region Web Form Designer generated code

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

	}
}
