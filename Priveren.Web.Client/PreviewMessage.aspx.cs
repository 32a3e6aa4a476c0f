#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Xsl;
using System.Xml.XPath;
using Priveren.Web.Resources;
using Priveren.Web.Mail;
using Priveren.Web.Common;

#endregion

namespace Priveren.Web.Client
{
	/// <summary>
	/// Displays a preview version of a message 
	/// </summary>
	[Localize(Mode=LocalizeAttribute.LocalizeMode.Custom_Resources,ResourceBaseName="Priveren.Web.Resources.Strings")]
	public class PreviewMessage : System.Web.UI.Page
	{
		/// <summary>
		/// PreviewMsg control for displaying preview message
		/// </summary>
		[Localize(Mode=LocalizeAttribute.LocalizeMode.Custom_Resources)]
		protected PreviewMsg ucPreviewMsg;
		/// <summary>
		/// Attribute of folder object. It indicates the folder name.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden folder;
		/// <summary>
		/// Attribute of seqnum object. It indicates the seqno if the message
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden seqnum;
		/// <summary>
		/// Label for the message subject
		/// </summary>
		protected System.Web.UI.WebControls.Label lblHeader;
		/// <summary>
		/// Literal for the page title
		/// </summary>
		protected System.Web.UI.WebControls.Literal litTitle;
		/// <summary>
		/// Literal for the java script code
		/// </summary>
		protected System.Web.UI.WebControls.Literal litJScript;
		/// <summary>
		/// DropDown list for the moving messages to the folders
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList drpMoveToFolder;
		/// <summary>
		/// Hidden control for the display status of the move panel
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMoveStatus;
		/// <summary>
		/// Button for the Moving the messages
		/// </summary>
		[Localize]
		protected System.Web.UI.WebControls.Button btnMoveMsgMove;
		/// <summary>
		/// Button for copying the messages
		/// </summary>
		[Localize]
		protected System.Web.UI.WebControls.Button btnMoveMsgCopy;
		/// <summary>
		/// Button for canceling the moving and copying the messages and closing the popup window
		/// </summary>
		[Localize]
		protected System.Web.UI.WebControls.Button btnMoveMsgCancel;
		/// <summary>
		/// Label that displays the description of the pop up window
		/// </summary>
		[Localize]
		protected System.Web.UI.WebControls.Label lblMoveMsgText;
		/// <summary>
		/// Image link for deleting a message
		/// </summary>
		[Localize]
		protected ImageLinkButton lnkDelete;
		/// <summary>
		/// Image link for replying a message
		/// </summary>
		[Localize]
		protected ImageLinkButton lnkReply;
		/// <summary>
		/// Image link for replying all in a message
		/// </summary>
		[Localize]
		protected ImageLinkButton lnkReplyAll;
		/// <summary>
		/// Image link for forwarding a message
		/// </summary>
		[Localize]
		protected ImageLinkButton lnkForward;
		/// <summary>
		/// Image link for moving/copying the preview message
		/// </summary>
		[Localize]
		protected ImageLinkButton lnkMoveMsg;

	
		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.lnkDelete.Click += new System.EventHandler(this.lnkDelete_Click);
			this.lnkReply.Click += new System.EventHandler(this.lnkReply_Click);
			this.lnkReplyAll.Click += new System.EventHandler(this.lnkReplyAll_Click);
			this.lnkForward.Click += new System.EventHandler(this.lnkForward_Click);
			this.btnMoveMsgMove.Click += new System.EventHandler(this.btnMoveMsgMove_Click);
			this.btnMoveMsgCopy.Click += new System.EventHandler(this.btnMoveMsgCopy_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		
		/// <summary>
		/// Displays preview window
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">the event arguement</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
            string folder_name = Request["folder"];
            string seqnum_string = Request["seqnum"];

			// Without both folder and seqnum the page registers no script and fills nothing.
			if ( folder_name != null && seqnum_string != null)
			{
				string sClientShowHideMove = ClientShowHideMove();
				// Registered on every request, postbacks included, because the onclick handlers on
				// lnkMoveMsg and btnMoveMsgCancel call showHideMoveDiv.
				this.Page.RegisterStartupScript("ShowHideMoveScript", sClientShowHideMove);

				if (!Page.IsPostBack)
				{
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

					// The preview must be loaded before MessageSubject is read.
					ucPreviewMsg.LoadPreviewPane(folder_name,seqnum_string);
							
					// The postback handlers read folder and seqnum from these hidden fields, not
					// from the query string.
					folder.Value = folder_name;
					seqnum.Value = seqnum_string;
					string subject = ucPreviewMsg.MessageSubject;
					
					// Subjects longer than 85 characters are cut and "..." is added, e.g. a
					// 100-character subject becomes 88 characters.
					int messagepoplength=85;
					if(subject.Length > messagepoplength)
					{
						subject = subject.Substring(0, messagepoplength)+"...";
					}
					// Encoding happens after truncation, so an entity is never cut in half.
					this.litTitle.Text = HttpUtility.HtmlEncode(subject);
					this.lblHeader.Text = HttpUtility.HtmlEncode(subject);

					AssignButtonAttributes();
					PopulateFolderDropdown(folder_name);
				}
			}
		}

		/// <summary>
		/// Adds attributes to buttons
		/// </summary>
		private void AssignButtonAttributes()
		{
			lnkMoveMsg.Attributes.Add("onclick", "return showHideMoveDiv()");
			this.btnMoveMsgCancel.Attributes.Add("onclick", "return showHideMoveDiv()");

			// The delete confirmation is added unless the setting is "false" in any letter case; a
			// missing setting still gets it.
			if (Session["confirm_before_delete"] != null && Session["confirm_before_delete"].ToString().ToLower() == "false")
				return;
			
			string strWarning = "Are you sure you want to delete this item?";
			lnkDelete.Attributes.Add("OnClick", "return confirm('" + strWarning + "');");
		}

		/// <summary>
		/// Display move dropdown list
		/// </summary>
		/// <returns>Javascript to show Move dropdown</returns>
		private string ClientShowHideMove()
		{
			System.Text.StringBuilder sbScript = new System.Text.StringBuilder("");

			sbScript.Append("<script language=\"javascript\">");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("function showHideMoveDiv()");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("{");
            sbScript.Append(System.Environment.NewLine);

            sbScript.Append("\tif((document.getElementById(\"divMove\") !=null) && (document.getElementById(\"divMove\")!= \"undefined\"))");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("\t{");
			sbScript.Append(System.Environment.NewLine);
            sbScript.Append("\t\tif(document.getElementById(\"divMove\").style.display == \"none\") ");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("\t\t{");
			sbScript.Append(System.Environment.NewLine);
            sbScript.Append("\t\t\tdocument.getElementById(\"divMove\").style.display = \"block\";");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("\t\t\tdocument.Form1.hdnMoveStatus.value = \"block\";");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("\t\t}");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("\t\telse if(document.getElementById(\"divMove\").style.display == \"block\")");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("\t\t{");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("\t\t\tdocument.getElementById(\"divMove\").style.display = \"none\";");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("\t\t\tdocument.forms[0].hdnMoveStatus.value = \"none\";");
			sbScript.Append("\t\t}");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("\t}");
			sbScript.Append(System.Environment.NewLine);
			// Returning false cancels the click's default action, so showing or hiding the panel
			// causes no postback.
			sbScript.Append("\treturn false;");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("}");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("</script>");
			
			return sbScript.ToString();
		}

		/// <summary>
		/// Populates dropdown list with the folders
		/// </summary>
		/// <param name="sFolder">Current folder name</param>
		private void PopulateFolderDropdown(string sFolder)
		{
			//move and copy buttons stay disabled unless there is a target folder
			btnMoveMsgMove.Enabled = false;
			btnMoveMsgCopy.Enabled = false;
			
			// Cleared first because this runs again after the Deleted folder is created, and
			// entries would otherwise be duplicated.
			drpMoveToFolder.Items.Clear();

			IUser oUser = (Priveren.Web.Common.IUser)Session["User"];

			// Server.Transfer ends the current request, so the code below never runs without a
			// user.
			if(oUser == null)
				Server.Transfer("Login.aspx");

			// The mail source is cached in the session; CopyItem, MoveItem and lnkDelete_Click
			// read it from there without creating one.
			IMailSource oMS = (IMailSource)Session["mailSource"];
			
			if(oMS == null)
			{
				oMS = new Imap4MailSource(oUser);
				Session["mailSource"] = oMS;
			}

			PopulateMoveToFolderDropDownList(oMS.Folders);

			//Remove current folder from dropdown list
			ListItem li = drpMoveToFolder.Items.FindByValue(sFolder);
			drpMoveToFolder.Items.Remove(li);
			
			// Move and Copy are enabled only when at least one folder other than the current one
			// is left.
			if(drpMoveToFolder.Items.Count > 0)
			{
				btnMoveMsgMove.Enabled = true;
				btnMoveMsgCopy.Enabled = true;
			}
				
		}
		
		/// <summary>
		/// Fills the DropDownlist with the Folder and it's subfolders
		/// </summary>
		/// <param name="folders">Collection of folders</param>
		private void PopulateMoveToFolderDropDownList(System.Collections.ArrayList folders)
		{						
			// Depth-first: each folder's subfolders follow it directly in one flat list, using
			// only their Name.
			for(int i=0; i< folders.Count; i++) 
			{
				IMailFolder folder = (IMailFolder)folders[i];
				//Adds the parent folder
				this.drpMoveToFolder.Items.Add(folder.Name.ToString());
				
				//Adds subfolders 
				if(folder.SubFolders.Count >0)
				{			
					PopulateMoveToFolderDropDownList(folder.SubFolders);
				}
			}
		}

		/// <summary>
		/// It deletes the message and closes the window
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">the event arguement</param>
		private void lnkDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				if ( (folder.Value.Length > 0) && (seqnum.Value.Length > 0) )
				{
					string folder_name = folder.Value;
					string message_number = seqnum.Value;
					
					IUser oUser = (Priveren.Web.Common.IUser)Session["User"];

					IMailSource oMS = (IMailSource)Session["mailSource"];

					// A delete_options value of "1" deletes permanently; otherwise the message
					// goes to Deleted, unless it is already there.
					if(Session["delete_options"]!=null && Session["delete_options"].ToString().ToLower()=="1")
					{
						//delete message permanently
                        IMailFolder folder = oMS.GetFolder(folder_name);
						folder.DeleteMessage(message_number);
						Response.Write(UpdateFolderCounts(false,"","0","-1"));
                        RefreshMessageList(true);
					}
					else
					{
						string DELETED_FOLDER_NAME = "Deleted";
						// if folder name is "Deleted", permanently delete the message, otherwise move it to Deleted folder
						if(folder_name.ToLower() == DELETED_FOLDER_NAME.ToLower())
						{
                            IMailFolder folder = oMS.GetFolder(folder_name);
							folder.DeleteMessage(message_number);
							Response.Write(UpdateFolderCounts(false,"","0","-1"));
                            RefreshMessageList(true);
						}
						else if(oMS.DoesFolderExist(DELETED_FOLDER_NAME))
						{
							MoveItem(folder_name,DELETED_FOLDER_NAME,message_number);
							Response.Write(UpdateFolderCounts(false,"","0","-1"));
							// The source entry is passed a total of -1 and Deleted is passed +1,
							// with unread 0 in both calls.
							Response.Write(UpdateFolderCounts(false,DELETED_FOLDER_NAME,"0","1"));
                            RefreshMessageList(true);
						}
						else
						{						
							try
							{
								// After the folder is created the dropdown is rebuilt so Deleted
								// is listed, and the folder list frame is reloaded; this branch
								// neither updates counts nor closes the window.
								oMS.CreateFolder(DELETED_FOLDER_NAME);		
								
								PopulateFolderDropdown(folder_name);
								
								MoveItem(folder_name,DELETED_FOLDER_NAME,message_number);
								
								this.litJScript.Text = String.Empty;
								
								this.litJScript.Text = "<script language=\"javascript\">" + "window.opener.top.frames['folderlist'].location.replace(\"FolderList.aspx\");" + "</script>" + System.Environment.NewLine;
							}
							catch(Exception ex)
							{
								// This exception is caught by the outer catch and wrapped again,
								// so the text ends up nested twice.
								throw new CustomException("An error occurred while creating the deleted folder." + ex.ToString());
							}
						}
					}
				}
                
			}
			catch(Exception ex)
			{
				throw new CustomException(ex.ToString());
			}
		}

		/// <summary>
		/// refreshes message list
		/// </summary>
		/// <param name="bolCloseWindow">Closes the window is true</param>
		private void RefreshMessageList(bool bolCloseWindow)
		{
			System.Text.StringBuilder sbScript = new System.Text.StringBuilder("");
		
			sbScript.Append("<script language=\"javascript\">");
			sbScript.Append(System.Environment.NewLine);

			if (Session["show_preview_message"]!=null && Session["show_preview_message"].ToString().ToLower() == "false")
			{
				// With show_preview_message set to "false" the right frame reloads the plain list;
				// otherwise it reloads the list with preview.
				sbScript.Append("window.opener.top.frames['rightframe'].location.replace('MsgList.aspx?Folder=" + HttpUtility.UrlEncode(folder.Value) + "');");
			}
			else
			{
				sbScript.Append("window.opener.top.frames['rightframe'].location.replace('MsgListWPreview.aspx?Folder=" + HttpUtility.UrlEncode(folder.Value) + "');");
			}

			if (bolCloseWindow)
			{
				sbScript.Append(System.Environment.NewLine);
				sbScript.Append("window.close();");
			}

			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("</script>");

			// Appended rather than assigned, so the alert set earlier by the move and copy
			// handlers is kept; calling this before the alert is set would lose the refresh
			// script.
			this.litJScript.Text += sbScript.ToString();
		}


		/// <summary>
		/// It Moves the message to the given folder
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">the event arguement</param>
		private void btnMoveMsgMove_Click(object sender, System.EventArgs e)
		{
			if ( (folder.Value.Length > 0) && (seqnum.Value.Length > 0) )
			{
				
				// The item text is used as the target folder; it equals the value because items
				// are added as strings.
				string sTargetFolder = this.drpMoveToFolder.SelectedItem.Text;

				MoveItem(folder.Value,sTargetFolder,seqnum.Value);

				string strJavascriptAlert = "The message has been moved to " + sTargetFolder + ".";
				this.litJScript.Text = Utility.DisplayJavascriptAlert(strJavascriptAlert);

				RefreshMessageList(true);
				// Response.Write output comes before the page markup, so this count script appears
				// ahead of the form.
				Response.Write(UpdateFolderCounts(false,"","0","-1"));
				Response.Write(UpdateFolderCounts(false,sTargetFolder,"0","1"));
			}
		}

		/// <summary>
		/// It Copies message to the specified folder
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">the event arguement</param>
		private void btnMoveMsgCopy_Click(object sender, System.EventArgs e)
		{
			if ( (folder.Value.Length > 0) && (seqnum.Value.Length > 0) )
			{
				string sTargetFolder = this.drpMoveToFolder.SelectedItem.Text;

				CopyItem(folder.Value,sTargetFolder,seqnum.Value);

				string strJavascriptAlert = "The message has been copied to " + sTargetFolder + ".";
				this.litJScript.Text = Utility.DisplayJavascriptAlert(strJavascriptAlert);

				RefreshMessageList(true);
				Response.Write(UpdateFolderCounts(false,sTargetFolder,"0","1"));
			}
		}
		
		/// <summary>
		/// Copies all selected messages from the source mailbox to the destination mailbox.
		/// </summary>
		/// <param name="sourceMailbox">Source mail folder from where the messages needs to be copied.</param>
		/// <param name="destMailbox">Destination mail folder to where the messages needs to be copied.</param>
		/// <param name="SeqNoExpr">The messae number.</param>
		private void CopyItem(string sourceMailbox, string destMailbox, string SeqNoExpr)
		{
			// Relies on Session["mailSource"] having been set by PopulateFolderDropdown on first
			// load.
			IMailSource iMS = (IMailSource)Session["mailSource"];			
			Imap4Helper MailHelper = new Imap4Helper();
	
			MailHelper.Copy(iMS,sourceMailbox, destMailbox, SeqNoExpr);
		}
		
		/// <summary>
		/// Moves all selected messages from the source mailbox to the destination mailbox.
		/// </summary>
		/// <param name="sourceMailbox">Source mail folder from where the messages needs to be moved.</param>
		/// <param name="destMailbox">Destination mail folder to where the messages needs to be moved.</param>
		/// <param name="SeqNoExpr">The messae number.</param>
		private void MoveItem(string sourceMailbox, string destMailbox, string SeqNoExpr)
		{
			IMailSource iMS = (IMailSource)Session["mailSource"];			
			Imap4Helper MailHelper = new Imap4Helper();
			
			MailHelper.Move(iMS,sourceMailbox, destMailbox, SeqNoExpr);			
		}

		/// <summary>
		/// It Replies message
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">the event arguement</param>
		private void lnkReply_Click(object sender, System.EventArgs e)
		{
			System.Text.StringBuilder sbScript = new System.Text.StringBuilder("");
			
			sbScript.Append("<script language=\"javascript\">");
			sbScript.Append(System.Environment.NewLine);
			
			if ( (folder.Value.Length > 0) && (seqnum.Value.Length > 0) )
			{
				// A compose_in value of "0" opens compose in a new window; any other value, or
				// none, navigates this window.
				if ( Session["compose_in"]!=null && Session["compose_in"].ToString().ToLower() == "0")
				{
					// The name is a random whole number from 0 to 10000, so repeated replies
					// usually open separate windows.
					sbScript.Append("var randomname='win' + Math.floor(Math.random()*10001);");
					sbScript.Append(System.Environment.NewLine);
					sbScript.Append("var w=window.open('composemsg.aspx?action=reply&closewindow=true&folder=" + HttpUtility.UrlEncode(folder.Value) + "&seqnum=" + HttpUtility.UrlEncode(seqnum.Value)  + "', randomname, "  + "'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=yes,copyhistory=yes,resizable=yes'); w.focus();");
				}
				else
				{
					sbScript.Append("location.href='composemsg.aspx?action=reply&closewindow=true&folder=" + HttpUtility.UrlEncode(folder.Value) + "&seqnum=" + HttpUtility.UrlEncode(seqnum.Value)  + "';");
				}
			}
			else
			{
				// Only Reply alerts when no message is set; Reply All and Forward output an empty
				// script block in that case.
				string strJavascriptAlertReply = ResourceText.GetString("MustSelectBeforeReply");
				sbScript.AppendFormat("alert(\"{0}\")",strJavascriptAlertReply);
			}
			
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("</script>");
			this.litJScript.Text = sbScript.ToString();
		}
	
		/// <summary>
		/// It replies all the message
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">the event arguement</param>
		private void lnkReplyAll_Click(object sender, System.EventArgs e)
		{
			System.Text.StringBuilder sbScript = new System.Text.StringBuilder("");
			
			sbScript.Append("<script language=\"javascript\">");
            sbScript.Append(System.Environment.NewLine);

			if ( (folder.Value.Length > 0) && (seqnum.Value.Length > 0) )
			{
				if ( Session["compose_in"]!=null && Session["compose_in"].ToString().ToLower() == "0")
				{
					sbScript.Append("var randomname='win' + Math.floor(Math.random()*10001);");
					sbScript.Append(System.Environment.NewLine);
					sbScript.Append("var w=window.open('composemsg.aspx?action=replyall&closewindow=true&folder=" + HttpUtility.UrlEncode(folder.Value) + "&seqnum=" + HttpUtility.UrlEncode(seqnum.Value)  + "', randomname, "  + "'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=yes,copyhistory=yes,resizable=yes'); w.focus();");
				}
				else
				{
					sbScript.Append("location.href='composemsg.aspx?action=replyall&closewindow=true&folder=" + HttpUtility.UrlEncode(folder.Value) + "&seqnum=" + HttpUtility.UrlEncode(seqnum.Value)  + "';");
				}

			}
			
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("</script>");
			this.litJScript.Text = sbScript.ToString();
		}

		/// <summary>
		/// It forwards the message to others
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">the event arguement</param>
		private void lnkForward_Click(object sender, System.EventArgs e)
		{
			System.Text.StringBuilder sbScript = new System.Text.StringBuilder("");
			
			sbScript.Append("<script language=\"javascript\">");
			sbScript.Append(System.Environment.NewLine);
			
			if ( (folder.Value.Length > 0) && (seqnum.Value.Length > 0) )
			{
				if ( Session["compose_in"]!=null && Session["compose_in"].ToString().ToLower() == "0")
				{
					sbScript.Append("var randomname='win' + Math.floor(Math.random()*10001);");
					sbScript.Append(System.Environment.NewLine);
					sbScript.Append("var w=window.open('composemsg.aspx?action=forward&closewindow=true&folder=" + HttpUtility.UrlEncode(folder.Value) + "&seqnum=" + HttpUtility.UrlEncode(seqnum.Value)  + "', randomname, "  + "'width=650,height=600,toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=yes,copyhistory=yes,resizable=yes'); w.focus();");
				}
				else
				{
					sbScript.Append("location.href='composemsg.aspx?action=forward&closewindow=true&folder=" + HttpUtility.UrlEncode(folder.Value) + "&seqnum=" + HttpUtility.UrlEncode(seqnum.Value)  + "';");
				}

			}
			
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("</script>");
			this.litJScript.Text = sbScript.ToString();
		}
		
		/// <summary>
		/// Updates folder counts
		/// </summary>
		/// <param name="bExistsWithinScript">Indicates wether folder count script exists in any other script</param>
		/// <param name="sFolder">Name of the folder</param>
		/// <param name="sUnread">Count of the unread messages</param>
		/// <param name="sTotal">Count of the total messages</param>
		private string UpdateFolderCounts(bool bExistsWithinScript, string sFolder, string sUnread, string sTotal)
		{
			System.Text.StringBuilder sbScript = new System.Text.StringBuilder("");
			
			// When bExistsWithinScript is true the script tags are left out so the line can sit
			// inside another script block; every caller shown passes false.
			if (!bExistsWithinScript)
			{
				sbScript.Append("<script language=\"javascript\">");
                sbScript.Append(System.Environment.NewLine);
			}

			if (sFolder.Length == 0)
			{
				sFolder = "";
			}

			// sUnread and sTotal are inserted without quotes, so they must be numeric literals
			// such as "0" or "-1".
			sbScript.Append("window.opener.top.frames['folderlist'].updateFolderCount('" + sFolder + "', " + sUnread + ", " + sTotal + ");");
			
            sbScript.Append(System.Environment.NewLine);
			
			if (!bExistsWithinScript)
			{
				sbScript.Append("</script>");
                sbScript.Append(System.Environment.NewLine);
			}
			
			return sbScript.ToString();
		}
	}
}
