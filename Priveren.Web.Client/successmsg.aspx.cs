using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;

namespace Priveren.Web.Client
{
	public class SuccessMsg : System.Web.UI.Page
	{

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

		protected System.Web.UI.WebControls.HyperLink hypReturn;
		protected System.Web.UI.WebControls.HyperLink hypViewSent;
		protected System.Web.UI.WebControls.Label lblNoClickMsg;
		
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCloseWindow;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Check if request parameter exists and has closewindow value. This parameter will be present
			// when coming from successfully thru the compose popup window.
			if(Request["closewindow"] != null && Request["closewindow"].Length > 0) 
			{
				// Any non-empty value is copied, but only the exact string true selects the
				// close-window texts and script.
				hdnCloseWindow.Value = Request["closewindow"];
			}
			else
			{
				// if the parameter does not exist, then user's compose mode carries over this iterim session.
				// Check if session's compose_in is true or false. If false close the window and if true then
				// return to the page from where the user started.
				if(Session["compose_in"] != null && Session["compose_in"].ToString() == "0")
				{
					// Only the session string 0 selects closing. A missing or different value
					// returns the user to the folder.
					hdnCloseWindow.Value = "true";
				}
				else
				{
					hdnCloseWindow.Value = "false";
				}
			}

			// According to the HiddenField value :
			// If true then user has closed the window and returned from that window to this page hence
			// we need to close the window.
			// If false then user has returned from the main page hence we need to go to the folder that
			// user started from.
			if(hdnCloseWindow.Value == "true") 
			{
				lblNoClickMsg.Text = "If you do not follow a link, this window will close automatically.";
				hypReturn.Text = "Click here to close this window.";
				
				// Only the string false, in any case, shows the disabled wording. A missing
				// setting counts as enabled.
				if(Session["save_to_sent_folder"] != null && Session["save_to_sent_folder"].ToString().ToLower() == "false")
				{
					hypViewSent.Text = "\"Copy to Sent Items\" is currently disabled.  You can enable this in your user settings.";
					hypViewSent.NavigateUrl = "";
				}
				else
				{
					hypViewSent.Text = "If you had 'Save to Sent' enabled for this message you can view a copy of it in your \"Sent\" folder.";
					hypViewSent.NavigateUrl = "";
				}

			}
			else
			{
				lblNoClickMsg.Text = "If you do not follow a link, you will be returned to your previous folder.";
				hypReturn.Text = "Click here to return to your message list.";

				if(Session["save_to_sent_folder"] != null && Session["save_to_sent_folder"].ToString().ToLower() == "false")
				{
					hypViewSent.Text = "\"Copy to Sent Items\" is currently disabled.  You can enable this in your user preferences.";
					hypViewSent.NavigateUrl = "";
				}
				else
				{
				hypViewSent.Text = "If you had 'Save to Sent' enabled for this message you can view a copy of it by clicking here.";
				// Only this branch gives the Sent link a click handler. In the other three cases
				// the link has an empty URL and no handler, so it only shows text.
				hypViewSent.Attributes.Add("onclick", "viewMessageList('Sent');");
				}
			}

			// The blank folder name is a marker that the script replaces with the session folder.
			hypReturn.Attributes.Add("onclick","viewMessageList(' ');");
		
			//Register new script
			this.Page.RegisterStartupScript("LoadMessageList",ClientSideScript());
		}

		/// <summary>
		/// Reads hdnCloseWindow.Value, so it must be called after Page_Load has set that value.
		/// Session values are JavaScript-encoded because they are placed inside single-quoted
		/// literals. Convert.ToString turns a missing value into an empty string.
		/// </summary>
		private string ClientSideScript()
		{
			StringBuilder sb = new StringBuilder("");
			sb.Append("<script language=\"javascript\">");
			sb.Append(Environment.NewLine);

			sb.Append("function viewMessageList(folder)");
			sb.Append(Environment.NewLine);
			sb.Append("{");
			sb.Append(Environment.NewLine);

			sb.Append("   if (folder == ' ')");
			sb.Append(Environment.NewLine);
			sb.Append("   {");
			sb.Append(Environment.NewLine);
			// folder and Folder read the same entry, because session keys are case-insensitive.
			sb.Append("\t folder = '" + Priveren.Web.Common.Utility.EncodeJavascriptString(Convert.ToString(Session["folder"])) + "'");
			sb.Append(Environment.NewLine);
			sb.Append("   }");
			sb.Append(Environment.NewLine);
			//if user is not in "SENT" folder and they clicked on "Sent" link, 
			//select the same and display (to check for attachment when 'save to
			//sent' is not booked marked.
			sb.Append("   if ((folder.toLowerCase() == 'sent') && ('" + Priveren.Web.Common.Utility.EncodeJavascriptString(Convert.ToString(Session["Folder"]).ToLower()) + "' != 'sent'))");
			sb.Append(Environment.NewLine);
			sb.Append("   {");
			sb.Append(Environment.NewLine);
			sb.Append("   parent.frames['folderlist'].SelectMailFolderByName('sent');");
			sb.Append(Environment.NewLine);
			sb.Append("   }");
			sb.Append(Environment.NewLine);
			sb.Append("   else");
			sb.Append(Environment.NewLine);
			sb.Append("   {");
			sb.Append(Environment.NewLine);
			// Outside the Sent case, close mode closes this window. In the other mode the top
			// frameset's folderlist frame is reloaded with the chosen folder.
			if(hdnCloseWindow.Value != "true")
			{
				sb.Append("parent.top.frames['folderlist'].location.replace('FolderList.aspx?folder=' + folder);");
				sb.Append(Environment.NewLine);
			}
			else
			{
				sb.Append("window.close();");
				sb.Append(Environment.NewLine);
			}
			sb.Append("   }");
			sb.Append(Environment.NewLine);
			sb.Append("}");
			sb.Append(Environment.NewLine);
			sb.Append("</script>");
			sb.Append(Environment.NewLine);

			return sb.ToString();
		}
	}
}
