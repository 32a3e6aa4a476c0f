namespace Priveren.Web.Client {
	#region using...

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
  using System.Globalization;	

	using Priveren.Web;
	using Priveren.Web.Common;
	using Priveren.Web.Mail;
	using Priveren.Web.Resources;
	using FreeTextBoxControls;
	
	#endregion

	/// <summary>
	/// ComposeMessage.aspx presents the user with a form to compose a new
	/// message to send, which will include a message subject, recipient
	/// list, and message body.
	/// </summary>
	[Localize(ResourceBaseName="Priveren.Web.Resources.Strings", Mode=LocalizeAttribute.LocalizeMode.Control)]
	public class ComposeMessage : Page {

		#region properties

    protected TextBox txtTo;
    protected TextBox txtCC;
    protected TextBox txtBCC;
    protected TextBox txtSubject;
    protected FreeTextBox txtMessage;
    protected TextBox txtPlainText;
    protected HtmlGenericControl richText;
    protected HtmlTable tblFileBrowsers;
    protected Button lbAddFile;
    protected HtmlInputFile htmlInputFile;
    protected LinkButton lbRemoveFile;
    protected LinkButton lbRemoveAllFiles;
    protected HtmlGenericControl plainText;
    protected HtmlInputHidden hdnAttachmentClicked;
    protected HtmlInputHidden hdnPlainTextEdit;
    protected HtmlInputHidden folder;
    protected HtmlInputHidden seqnum;
    protected HtmlInputHidden hdnAnswered;
    protected CheckBox chkSaveSent;
    [Localize]
    protected Priveren.Web.Client.ImageLinkButton lnkSend;
    [Localize]
    protected Priveren.Web.Client.ImageLinkButton lnkCancel;
    [Localize]
    protected Priveren.Web.Client.ImageLinkButton lnkSaveDraft;
    [Localize]
    protected ImageLinkButton lnkAddAttachment;
    protected Infragistics.WebUI.Misc.WebPanel ucWebPanel;
    protected HtmlInputHidden hdnTo;
    protected HtmlInputHidden hdnCc;
    protected HtmlInputHidden hdnAttachLabel;
    protected HtmlInputHidden hdnSubject;
    protected HtmlGenericControl attachControlDiv;
    protected Label lblError1;
    protected HtmlInputHidden hdnBcc;
    protected Label hdnHomme;
    protected HtmlInputHidden hdnCloseWindow;

		/// <summary>
		/// _message...
		/// </summary>
		protected IMessage _message {
			// The message under edit lives in session, so it survives postbacks. LoadComposePane,
			// send and save each replace it with a new one.
			get { return (IMessage)Session["ComposeMessage"]; }
			set { Session["ComposeMessage"] = value; }
		}

		/// <summary>
		/// _sessionid...
		/// </summary>
		protected string _sessionid {
			get { return (string) Session["SessionId"]; }
			set { Session["SessionId"] = value; }
		}

		/// <summary>
		/// _browser...
		/// </summary>
		protected string _browser {
			get { return (string) Session["Browser"]; }
			set { Session["Browser"] = value; }
		}

		/// <summary>
		/// _fileList...
		/// </summary>
		protected ArrayList _fileList {
			// Holds the IAttachment objects added by upload or copied from an original message.
			// The first load of the page stores a new list here.
			get { return (ArrayList) Session["fList"]; }
			set { Session["fList"] = value;	}
		}
		#endregion

	
    #region localization

    /// <summary>
    /// Perform last moment tasks before rendering the page.  Set the language
    /// of the message editor.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPreRender(EventArgs e)
    {
      // This runs on every request, postbacks included, so the editor follows the session's
      // current language.
      txtMessage.Language = (string) Session["CurrentLanguage"];
    }

    #endregion


		#region event handlers

		/// <summary>
		/// Page load on ComposeMessage will read in the appropriate message
		/// to populate the form based on the state of the page (new, reply, etc..)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e) {
      // These client handlers are added on every request, not only the first, so the attach
      // controls keep their checks after a postback.
      lbAddFile.Attributes.Add("onClick" ,"return CheckForFileSelection()");
      lnkAddAttachment.Attributes.Add("onclick" , "return ShowAttachControlDiv();");

      lblError1.Text = "";
			// Handle initial one-time setup of the form
			if (this.Page.IsPostBack == false) {
				// This must come before the new list is created, because ClearAllFields sets
				// _fileList to null.
				ClearAllFields();
				_fileList = new ArrayList();

				// Get the folder and sequence number of the message that the
				// Compose Message page has to work with
				string sFolder = Request["folder"];
				string sSequenceNumber = Request["seqnum"];
        
        // Determine whether the page was opened in its own window
        if ((Request["closewindow"] != null) && (Request["closewindow"].Length > 0))
        {
            // A non-empty closewindow value in the query string takes precedence over the session
            // setting.
            hdnCloseWindow.Value = Request["closewindow"];
        }else
        {

            // A session compose_in of "0" gives "true". Any other value, or none at all, gives
            // "false".
            if (Session["compose_in"] != null && Session["compose_in"].ToString().ToLower() == "0")
            {
                hdnCloseWindow.Value = "true";
            }else
            {
                hdnCloseWindow.Value = "false";
            }
        }

        // Both query values must be non-empty. Otherwise folder and sequence number come from
        // session, and both session keys must then be present.
        if (sFolder != null && sSequenceNumber != null && sFolder.Length > 0 && sSequenceNumber.Length > 0) {
					folder.Value = sFolder;
					seqnum.Value = sSequenceNumber;
				} else {
					folder.Value = Session["Folder"].ToString();
					seqnum.Value = Session["SequenceNumber"].ToString();
				}       
			}

			// Localize the single-instance components used to build the form
			try {
				lnkSend.Text = ResourceText.GetString("lnkSend");
				lnkSend.ToolTip = ResourceText.GetString("ttSend");

				lnkCancel.Text = ResourceText.GetString("lnkCancel");
				lnkCancel.ToolTip = Priveren.Web.Resources.ResourceText.GetString("ttCancel");

				lnkSaveDraft.Text = ResourceText.GetString("lnkSaveDraft");
				lnkSaveDraft.ToolTip = ResourceText.GetString("ttSaveDraft");

				lnkAddAttachment.Text = ResourceText.GetString("lnkAddAttachment");
				lnkAddAttachment.ToolTip = ResourceText.GetString("ttAddAttachment");

        
        // The signature file is read once per session and cached in session even when it is empty.
        // An empty cached value adds nothing to later loads.
        if (this.Page.IsPostBack == false)
        {
            // Add a signature if one exists
            if (Session["signature"] == null)
            {
                 IUser oUser = (IUser)Session["User"];
                 IMAILAPILib.IMailUser oMailUser = oUser.User;

                 // The file is signature.txt in the mail user's top directory.
                 string file = string.Format("{0}\\signature.txt", oMailUser.TopDirectory);
                 string signatureData = string.Empty;

                 if (System.IO.File.Exists(file))
                 {
                     System.IO.StreamReader filereader = new System.IO.StreamReader(file);
                     // The file text is html-decoded and its CRLF pairs become <br> for the rich
                     // editor, for example "Name\r\nTitle" becomes "Name<br>Title".
                     signatureData = Server.HtmlDecode(filereader.ReadToEnd()).ToString().Replace("\r\n", "<br>");
                     filereader.Close();
                 }

                 if (signatureData.Length > 0)
                 {
                     txtMessage.Text = "<br><br><p>" + signatureData + "</p>";
                 }
                 Session["signature"] = signatureData;

            }
            else if (Session["signature"] != null && Session["signature"].ToString().Trim() != "")
            {
                txtMessage.Text = "<br><br><p>" + Session["signature"] +"</p>";
            }
         
        
					hdnAttachmentClicked.Value = "false";

					// The first load stores the session id. A later first load under a different
					// id clears it and transfers to Login.aspx.
					if (_sessionid == null) _sessionid = Session.SessionID.ToString();

					if (Session.SessionID.ToString() != _sessionid) {
						_sessionid = string.Empty;
						Server.Transfer("Login.aspx");	
					}

					// Get the action from querystring, if the value exists we're 
          //performing a reply, forward or draft	
					string sAction = "";
					if (Request["Action"] != null) sAction = Request["Action"];

					// Check to ensure we have a message body, indicating an initial load
					if (folder.Value.Length > 0) {
            // With PRIOR=home the query action is kept. In the drafts folder the page always loads
            // as "Draft", using SEQNO from the query string.
            if (Request.QueryString["PRIOR"] != null && Request.QueryString["PRIOR"].ToLower() == "home")
            {
                LoadComposePane(folder.Value, sAction);     
            }
            else if (folder.Value.ToString().ToLower() == "drafts" )
            {
               
                // When opening a draft for editing, take the sequence number from the
                // query string so that the draft itself is loaded.
                Session["SequenceNumber"] = Request.QueryString["SEQNO"];
                // GetMessage and CreateMessageBody read seqnum, not session, so it must also take
                // SEQNO.
                seqnum.Value = Request.QueryString["SEQNO"];
                LoadComposePane(folder.Value, "Draft");
            
            }else
            {
               LoadComposePane(folder.Value, sAction);
            }
					}
				
					// Assign event handler
					lnkSend.Attributes.Add("onclick", "return ValidateData()");
					lnkSaveDraft.Attributes.Add("onUnload", "return refreshFileTree()");

					// The panel must contain chkPlainText, chkShowCc, chkShowBcc and chkSaveSent
					// as CheckBoxes, or these casts and calls throw.
					CheckBox cb = (CheckBox)ucWebPanel.FindControl("chkPlainText");
					cb.Attributes.Add("onclick" , "switchEditMode();");

					
					cb = (CheckBox)ucWebPanel.FindControl("chkShowCc");
					// Cc starts shown on every first load.
					cb.Checked = true;
					cb.Attributes.Add("onclick" ,"showDiv('divCc');");

					cb = (CheckBox)ucWebPanel.FindControl("chkShowBcc");
					cb.Attributes.Add("onclick" ,"showDiv('divBcc');");

          // Check to see if the CANCEL button should close the window, so we dont go back in
          // an endless loop where for some reason it continues to go to compose page
          // so we are re-evaluating that if this is here, we should need to close it.
          if (hdnCloseWindow.Value == "true")
          {
            this.lnkCancel.Attributes.Add("onclick", "javascript:window.close();");
          }


          cb = (CheckBox)ucWebPanel.FindControl("chkSaveSent");
          // Only a session value of "false", in any case, leaves Save to Sent unchecked. With no
          // value it is checked.
          if (this.Session["save_to_sent_folder"] != null)
          {
              if (this.Session["save_to_sent_folder"].ToString().ToLower() == "false")
              {
                  cb.Checked = false;
              }
              else
              {
                  cb.Checked = true;
              }
          }
          else
          {
              cb.Checked = true;
          }
      


					// The name is upper-cased with fixed en-US rules, so the comparisons in
					// HandleMac do not depend on the server culture.
					if (Request.Browser.Browser.Equals(null) == false) {
						string tmpBrowser = Request.Browser.Browser.ToString();
						_browser = tmpBrowser.ToUpper(new System.Globalization.CultureInfo("en-US", false));
						HandleMac(_browser);

            SetFocus(this.txtTo);        
					}

          // check to see if a prior page was passed so that cancel sends us back home
          if (Request.QueryString["prior"] != null)
          {
              // A non-empty hdnHomme makes Cancel transfer to Home.aspx.
              this.hdnHomme.Text = Request.QueryString["prior"];
          }



				} else {
					// Page_Load runs before the click handlers, so send and save read recipients
					// and subject from these hidden fields. The text boxes are emptied first.
					hdnTo.Value = txtTo.Text;
					hdnCc.Value = txtCC.Text;
					hdnBcc.Value = txtBCC.Text;
					hdnSubject.Value = txtSubject.Text;
					txtTo.Text = "";
					txtCC.Text = "";
					txtBCC.Text = "";
					txtSubject.Text = ""; 
				}
			} catch (Exception ex) {
				// Any failure while loading is rethrown with the full exception text.
				throw new CustomException(ex.ToString());
			}
		}

		/// <summary>
		/// Use Javascript to display an alert message
		/// </summary>
		/// <param name="sMessage"></param>
		private void DisplayJavascriptAlert(string sMessage) {
			System.Text.StringBuilder sJs = new System.Text.StringBuilder("");

			sJs.Append("<script language=\"javascript\">");
			sJs.Append(Environment.NewLine);
			// Single quotes become double quotes so the text cannot end the single-quoted alert
			// literal, for example "can't" becomes "can"t".
			sMessage = sMessage.Replace("'", "\"");
			sJs.AppendFormat("alert('{0}')", sMessage);
			sJs.Append(Environment.NewLine);
			sJs.Append("</script>");
			this.Response.Write(sJs.ToString());
		}

		/// <summary>
		/// OnInit wires up all the object event handlers
		/// </summary>
		/// <param name="e"></param>
		override protected void OnInit(EventArgs e) {
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			this.InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load is attached before the
			// Load event fires.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lnkSend.Click += new System.EventHandler(this.lnkSend_Click);
			this.lnkCancel.Click += new System.EventHandler(this.lnkCancel_Click);
			this.lnkSaveDraft.Click += new System.EventHandler(this.lnkSaveDraft_Click);
			this.lbAddFile.Click += new System.EventHandler(this.lbAddFile_Click);
			this.lbRemoveFile.Click += new System.EventHandler(this.lbRemoveFile_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

    /// <summary>
    /// Set the cursor focus to a control when the browser
    /// finishes loading the page
    /// </summary>
    /// <param name="control">Control to receive focus</param>
    public static void SetFocus(Control control)
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.Append("<script language='javascript'>" + System.Environment.NewLine);
      sb.Append("<!--" + System.Environment.NewLine);
      sb.Append("function SetFocus() {" + System.Environment.NewLine);
      sb.Append("\tdocument.");

      // The control must sit inside an HtmlForm. The walk stops at the first one found.
      Control containerForm = control.Parent;
      while (!(containerForm is System.Web.UI.HtmlControls.HtmlForm))
      {
        containerForm = containerForm.Parent;
      }

      // This builds, for example, document.Form1['txtTo'].focus(). The form is indexed by
      // UniqueID, which is the posted field name.
      sb.Append(containerForm.ClientID);
      sb.Append("['");
      sb.Append(control.UniqueID);
      sb.Append("'].focus();" + System.Environment.NewLine);
      sb.Append("}" + System.Environment.NewLine);
      sb.Append("window.onload = SetFocus;" + System.Environment.NewLine);
      sb.Append("// -->" + System.Environment.NewLine);
      sb.Append("</script>");

      // The block is registered under the key "SetFocus", so one focus script is emitted per page.
      control.Page.RegisterClientScriptBlock("SetFocus", sb.ToString());
    } 
		#endregion

	
		#region public methods

		/// <summary>
		/// Determine what type of message we will display
		/// </summary>
		/// <param name="Folder"></param>
		/// <param name="Action"></param>
		public void LoadComposePane(string Folder, string Action)  {
			// Create an instance of a new mail message
			_message = new Imap4Message();

			// A null or empty action is left as it is and matches no case below. Any unknown
			// action, such as "new", also leaves the blank message.
			if (Action != null && Action != String.Empty) {
				Action = Action.ToLower().Trim();
			}

			// Setup the screen controls to display the
			// appropriate message using the TO, Subject, etc...
			switch (Action) {
					// Execute reply process
				case "reply" :
					Reply();
					break;
					// Execute reply all process
				case "replyall" :
					ReplyAll();
					break;
					// Execute forward process
				case "forward" :
					Forward();
					break;
					// Execute draft process
				case "draft" :
					Draft();
					break;
			}
		}
		#endregion


		#region private methods

    /// <summary>
    /// Show the plain text editor for browsers that cannot use the rich text editor.
    /// </summary>
    /// <param name="browser"></param>
		public void HandleMac(string browser) {
			// Only these two upper-cased names get the plain text editor. There the rich editor is
			// removed server-side, not just hidden by style.
			if (browser == "SAFARI" || browser == "APPLEWEBKIT") {
				richText.Visible = false;
				plainText.Visible = true;
			} else {
				// Other browsers keep both editors in the page, and only their css display
				// differs.
				richText.Style["Display"] = "block";
				plainText.Style["Display"] = "none";
			}
		}

		/// <summary>
		/// clear all fields on the message
		/// </summary>
		private void ClearAllFields() {
			txtTo.Text = string.Empty;
			txtCC.Text = string.Empty;
			txtBCC.Text = string.Empty;
			txtSubject.Text = string.Empty;
			txtMessage.Text = string.Empty;

			hdnTo.Value = string.Empty;
			hdnCc.Value = string.Empty;
			hdnBcc.Value = string.Empty;
			hdnSubject.Value = string.Empty;

			if (txtPlainText.Text.Length > 0) {
				txtPlainText.Text = string.Empty;
			}

			// _browser is null on the first load of a session, so that load takes the rich editor
			// branch.
			HandleMac(_browser);

			// Clean up _fileList
			try {
				_fileList.Clear();
			} catch (Exception e) {
				// This will fail if _fileList was not created...
			}
			_fileList = null;
			// Session "fList" then holds an empty string rather than a list until a first load
			// stores a new ArrayList.
			Session["fList"] = "";
		}

    // CANCEL EVENTREGISTER
		private void lnkCancel_Click(object sender, System.EventArgs e) {
			ClearAllFields();
      // When a prior page was recorded, Cancel goes home. An embedded page returns to the folder
      // list, with or without preview depending on show_preview_message. A page in its own window
      // stays, because its cancel link closes the window on the client.
      if (hdnHomme.Text != "")
      {
          Server.Transfer("Home.aspx");
      }
      else
      {
          if (hdnCloseWindow.Value != "true") {
              if (this.Session["show_preview_message"] != null && this.Session["show_preview_message"].ToString().ToLower() == "false")
              { Server.Transfer("MsgList.aspx?Folder=" + folder.Value); }
              else
              { Server.Transfer("MsgListWPreview.aspx?Folder=" + folder.Value); }
          }
      }
		}
		
		/// <summary>
		/// lnkSaveDraft will save the new / partial / etc message to the IMAP server
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lnkSaveDraft_Click(object sender, System.EventArgs e) {

			try {
				// Each save builds a fresh message and replaces the one in session.
				_message = new Imap4Message();

				IUser user = (IUser)Session["User"];
				IMailSource mailSource = (IMailSource)Session["mailSource"];
				
				DateTime now = DateTime.Now;
				TimeZone curTimeZone = TimeZone.CurrentTimeZone;

				// The date is stored as UTC, taken from the server's local clock.
				_message.Date = curTimeZone.ToUniversalTime(now);

				_message.From = new Imap4Address(_BuildFromAddress(user));

				// Recipients come from the hidden fields filled in Page_Load, because the text
				// boxes are empty by now.
				if (hdnTo.Value.Length > 0) {
						ArrayList theList = Imap4Address.ParseAddressList(hdnTo.Value);
						for (int i=0; i<theList.Count; i++) {
							Imap4Address emailAddress = (Imap4Address)theList[i];
							_message.AddToAddress(emailAddress);
						}
				}

				if (hdnCc.Value.Length > 0) {
						ArrayList theList = Imap4Address.ParseAddressList(hdnCc.Value);
						for (int i=0; i<theList.Count; i++) {
							Imap4Address emailAddress = (Imap4Address)theList[i];
							_message.AddCcAddress(emailAddress);
						}
				}

				if (hdnBcc.Value.Length > 0) {
						ArrayList theList = Imap4Address.ParseAddressList(hdnBcc.Value);
						for (int i=0; i<theList.Count; i++) {
							Imap4Address emailAddress = (Imap4Address)theList[i];
							_message.AddBccAddress(emailAddress);
						}
				}

				_message.Subject = hdnSubject.Value;

				string sMessage = txtMessage.Text;

				CheckBox cb = (CheckBox)ucWebPanel.FindControl("chkPlainText");

				// When plain text is checked, the body is taken from txtPlainText. Otherwise it
				// comes from the rich editor.
				_message.IsPlainText = cb.Checked;
				if (cb.Checked) {
					sMessage = txtPlainText.Text;
				}
				_message.Body = sMessage;	

				// Add attachments to message
				for (int i=0; i<_fileList.Count;i++) {
					// Null entries in the attachment list are skipped.
					IAttachment tmpAttachment = (IAttachment)_fileList[i];
					if (tmpAttachment != null) {
						_message.AddAttachment(tmpAttachment);
					}
				}

				// Save the message to the Drafts Folder..
				string sFolderName = "Drafts";
				if (mailSource != null) {
					IMailFolder DraftsFolder = mailSource.GetFolder(sFolderName);
					// A missing Drafts folder is created and fetched again, and the folder list
					// frame is reloaded. In own-window mode the opener's frame is reloaded and
					// this window closes.
					if (DraftsFolder == null) {
						mailSource.CreateFolder(sFolderName);
						DraftsFolder = mailSource.GetFolder(sFolderName);
						if (hdnCloseWindow.Value == "false")
						{
							this.Response.Write("<script language=\"javascript\">top.frames['folderlist'].location.replace(\"FolderList.aspx\");</script>");
						}
						else
						{
							this.Response.Write("<script language=\"javascript\">window.opener.top.frames['folderlist'].location.replace(\"FolderList.aspx\");window.close();</script>");
						}
					}

					if (DraftsFolder != null) {
						byte[] bMessage = _message.Content;
            Imap4Flags theFlags = Imap4Flags.Instance();

            // The draft is appended with the Seen and Draft flags and a null date argument.
            DraftsFolder.AppendMessage("(" + theFlags.Seen + " " + theFlags.Draft + ")", null, bMessage);
            // When an existing draft is re-saved, the new copy is appended first and the old one
            // deleted by sequence number. An append that throws therefore leaves the old draft in
            // place.
            if (folder.Value.ToString().ToLower() == "drafts") {
              IMailFolder theFolder = mailSource.GetFolder(folder.Value); 
              theFolder.DeleteMessage(seqnum.Value);
            }
            // The Drafts count changes only for a new draft, because a re-saved draft replaces
            // one.
            if (folder.Value.ToString().ToLower() != "drafts") {
              this.Response.Write(UpdateFolderCounts(false, sFolderName, "0", "1"));
            }
					}
				}
				//On save, clear all fields
				ClearAllFields();
                
        // Only "false" means the page sits in the main frames. Any other value reloads the opener
        // and closes this window.
        if (hdnCloseWindow.Value == "false") {

          StringBuilder jsShowPane = new StringBuilder();
          if (this.Session["show_preview_message"] != null && this.Session["show_preview_message"].ToString().ToLower() == "false") {

            jsShowPane.Append("<script language=\"javascript\" type=\"text/javascript\">");
            jsShowPane.Append(Environment.NewLine);
            jsShowPane.Append("parent.frames['folderlist'].SelectMailFolderByName('INBOX');");
            jsShowPane.Append(Environment.NewLine);

            jsShowPane.AppendFormat("location.replace('MsgList.aspx?Folder={0}');", HttpUtility.UrlEncode(folder.Value)); 

            jsShowPane.Append(Environment.NewLine);
            jsShowPane.Append("</script>");

            this.Response.Write(jsShowPane.ToString());
          } else {
            // Any PRIOR value sends the page back to Home.aspx.
            if (Request.QueryString["PRIOR"] != null) {
                          this.Response.Write("<script language=\"javascript\">location.replace('Home.aspx');</script>");
            } else {
              jsShowPane.Append("<script language=\"javascript\" type=\"text/javascript\">");
              jsShowPane.Append(Environment.NewLine);
              jsShowPane.AppendFormat("location.replace('MsgListWPreview.aspx?Folder={0}');", HttpUtility.UrlEncode(folder.Value)); 
              jsShowPane.Append(Environment.NewLine);

              jsShowPane.Append("</script>");
              jsShowPane.Append(Environment.NewLine);

              this.Response.Write(jsShowPane.ToString());
            }
          }
        } else {
            this.Response.Write("<script language=\"javascript\">window.opener.location.reload();window.close();</script>");
        }
			} catch (Exception exp) {
				throw new CustomException("An error occurred while sending the message.\n" + exp.ToString());
			}
		}

		/// <summary>
		/// Use Javascript to update the unread and total counts of the folder list
		/// </summary>
    /// <param name="bExistsWithinScript">Is this function being called from within a javascript block?</param>
		/// <param name="sFolder">Folder to be updated</param>
		/// <param name="sUnread">New unread count</param>
		/// <param name="sTotal">New total count</param>
		private string UpdateFolderCounts(bool bExistsWithinScript, string sFolder, string sUnread, string sTotal) {
			StringBuilder sJs = new StringBuilder("");

			// When false, the call is wrapped in its own script element. When true, the bare
			// statement is returned for use inside an existing block.
			if (!bExistsWithinScript) {
				sJs.Append("<script language=\"javascript\">");
				sJs.Append(Environment.NewLine);
			}

			// For example ("Sent", "0", "1") gives
			// parent.frames['folderlist'].updateFolderCount('Sent', 0, 1);. The counts go in
			// unquoted, so they must be number literals such as "-1".
			sJs.Append("parent.frames['folderlist'].updateFolderCount('" + sFolder + "', " + sUnread + ", " + sTotal + ");");
			sJs.Append(Environment.NewLine);

			if (!bExistsWithinScript) {
				sJs.Append("</script>");
				sJs.Append(Environment.NewLine);
			}

			return sJs.ToString();
		}

    /// <summary>
		/// This method will build the address for the from header of the
		/// message before it is sent to the server
		/// </summary>
		/// <param name="imapUser"></param>
		/// <returns></returns>
		/// 
    private string _BuildFromAddress(IUser imapUser) {
			string emailAddress;

			// The account's mail address is used if set. Otherwise the username is used if it
			// contains "@", and failing that Username@Server.
			if (imapUser.User.MailAddress.Length > 0)
				emailAddress = imapUser.User.MailAddress;
			else if (-1 != imapUser.Username.IndexOf("@"))
				emailAddress = imapUser.Username;
			else
				emailAddress = string.Format("{0}@{1}", imapUser.Username, imapUser.Server);

			string fullname = imapUser.User.Fullname;
			if (fullname.Length > 0) {
				// With a full name the result is "Full Name" <address>. Without one it is the bare
				// address.
				return string.Format("\"{0}\" <{1}>", fullname, emailAddress);
			} else {
				return emailAddress;
			}
		}

		/// <summary>
		/// Prepares the recipient list before a message is sent;
		/// the list is currently passed through unchanged
		/// </summary>
		/// <param name="sValue"></param>
		/// <returns></returns>

		private string CleanUpAddressField(string sValue) {
    return sValue;
		}

		/// <summary>
		/// Checks a list, default returns true.
		/// </summary>
		/// <param name="list"> </param>
		/// <returns></returns>
		/// 
		private bool checkList(string list) {
			return true;
		}

		/// <summary>
		/// lnkSend_Click will send the message
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lnkSend_Click(object sender, System.EventArgs e) {

      // A file that was chosen but not inserted stops the send with a message.
      if (htmlInputFile.Value != "")
      {
        this.lblError1.Text = "File not attached. Browse for your file again, and click the Insert File button.";
        return;
      }

      try {
				// Create an instance of a new mail message
				_message = new Imap4Message();

				IUser user = (IUser)Session["User"];
				IMailSource mailSource = (IMailSource)Session["mailSource"];
				
				DateTime now = DateTime.Now;
				TimeZone curTimeZone = TimeZone.CurrentTimeZone;

				_message.Date = curTimeZone.ToUniversalTime(now);

				_message.From = new Imap4Address(_BuildFromAddress(user));

				if (hdnTo.Value.Length > 0) {
					string sTo = CleanUpAddressField(hdnTo.Value);
					// If we have a useable address, add it - otherwise show an alert message
					if (checkList(sTo)) {
						ArrayList theList = Imap4Address.ParseAddressList(sTo);
						for (int i=0; i<theList.Count; i++) {
							Imap4Address emailAddress = (Imap4Address)theList[i];
							_message.AddToAddress(emailAddress);
						}
					} else {
						StringBuilder sb = new StringBuilder();
						 sb.Append(ResourceText.GetString("invalidRecipientList"));

						DisplayJavascriptAlert(sb.ToString().Replace("<token>", "To:"));
						return;
					}
				}

				if (hdnCc.Value.Length > 0) {
					string sCC = CleanUpAddressField(hdnCc.Value);
					// If we have a useable address, add it - otherwise show an alert message
					if (checkList(sCC)) {
						ArrayList theList = Imap4Address.ParseAddressList(sCC);
						for (int i=0; i<theList.Count; i++) {
							Imap4Address emailAddress = (Imap4Address)theList[i];
							_message.AddCcAddress(emailAddress);
						}
					} else {
						StringBuilder sb = new StringBuilder();
						//Format alert message
						sb.Append(ResourceText.GetString("invalidRecipientList"));

						DisplayJavascriptAlert(sb.ToString().Replace("<token>", "Cc:"));
						return;
					}
				}
				
				if (hdnBcc.Value.Length > 0) {
					string sBcc = CleanUpAddressField(hdnBcc.Value);
					// If we have a useable address, add it - otherwise show an alert message
					if (checkList(sBcc)) {
						ArrayList theList = Imap4Address.ParseAddressList(sBcc);
						for (int i=0; i<theList.Count; i++) {
							Imap4Address emailAddress = (Imap4Address)theList[i];
							_message.AddBccAddress(emailAddress);
						}
					} else {
						StringBuilder sb = new StringBuilder();
						sb.Append(ResourceText.GetString("invalidRecipientList"));

						DisplayJavascriptAlert(sb.ToString().Replace("<token>", "Bcc:"));
						return;
					}
				}

				_message.Subject = hdnSubject.Value;

        
				string sMessage = txtMessage.Text;

				CheckBox cb = (CheckBox)ucWebPanel.FindControl("chkPlainText");

        _message.IsPlainText = cb.Checked;
				if (_message.IsPlainText) {
					sMessage = txtPlainText.Text;
				} 

        // We should strip out all the <garbage>
        sMessage = System.Text.RegularExpressions.Regex.Replace(sMessage, @"(&lt;[a-zA-Z0-9\s/=\-""';:(){}.,@!'*]*&gt;)", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);


        // The body has html-encoded tags such as "&lt;div class='x'&gt;" removed by the pattern
        // above. Raw tags are kept.
        _message.Body = sMessage;	

				// Add attachments to message
				for (int i=0; i<_fileList.Count;i++) {
					IAttachment tmpAttachment = (IAttachment)_fileList[i];
					if (tmpAttachment != null) {
						_message.AddAttachment(tmpAttachment);
					}
				}

				// The message is sent before any folder is changed. If sending throws, the draft
				// stays, nothing goes to Sent, and the alert below is shown.
				_message.Send(user);

				//Remove Draft message on sending
				if (folder.Value.ToString().ToLower() == "drafts") {
					// A draft is deleted only after a successful send.
					IMailFolder theFolder = mailSource.GetFolder(folder.Value); 
					theFolder.DeleteMessage(seqnum.Value);
				}
     

				// Save a copy of the message to the Sent folder
				CheckBox sent = (CheckBox)ucWebPanel.FindControl("chkSaveSent");
				if (sent.Checked && mailSource != null) {
					string sFolderName = "Sent";
					IMailFolder SentFolder = mailSource.GetFolder(sFolderName);
					if (SentFolder == null) {
						mailSource.CreateFolder(sFolderName);
						SentFolder = mailSource.GetFolder(sFolderName);
						if (hdnCloseWindow.Value == "false")
						{
							this.Response.Write("<script language=\"javascript\">top.frames['folderlist'].location.replace(\"FolderList.aspx\");</script>");
						}
						else
						{
							this.Response.Write("<script language=\"javascript\">window.opener.top.frames['folderlist'].location.replace(\"FolderList.aspx\");</script>");
						}
					}
					if (SentFolder != null) {
						byte[] bMessage = _message.Content;
						Imap4Flags flags = Imap4Flags.Instance();
						// The Sent copy carries only the Seen flag.
						SentFolder.AppendMessage("(" + flags.Seen + ")", null, bMessage);
						this.Response.Write(UpdateFolderCounts(false, sFolderName, "0", "1"));
					}
				}

				if (folder.Value.ToString().ToLower() == "drafts") {
					// A sent draft passes "-1" as the Drafts total.
					this.Response.Write(UpdateFolderCounts(false, "Drafts", "0", "-1"));
				}
				
				// Reply and ReplyAll set this on the first load. The original is then flagged
				// Answered, so seqnum must parse as an int.
				if (hdnAnswered.Value.ToString().ToLower() == "true") {
					Imap4Flags flags = Imap4Flags.Instance();
					IMailFolder origFolder = mailSource.GetFolder(folder.Value);
					origFolder.UpdateMessage(int.Parse(seqnum.Value), "+FLAGS", flags.Answered);
				}

				ClearAllFields();
        // The window mode is passed url-encoded to the success page.
        this.Response.Write("<script language=\"javascript\">location.replace('SuccessMsg.aspx?closewindow=" + HttpUtility.UrlEncode(hdnCloseWindow.Value) + "');</script>");
			} catch (Exception ex) {
				// A failure shows the resource text followed by the exception message, and the
				// page stays as it is.
				StringBuilder sb = new StringBuilder();
				sb.Append(ResourceText.GetString("emailSendError"));
        sb.Append(ex.Message);
				DisplayJavascriptAlert(sb.ToString());
			}
    }

		/// <summary>
		/// Determines the subject prefix of the selected message
		/// </summary>
		/// <param name="SubjectPrefix"></param>
		private void FormatSubject(string SubjectPrefix) {
			string  sReplyPrefix = ResourceText.GetString("SubjectPrefixReply");
			string  sForwardPrefix = ResourceText.GetString("SubjectPrefixForward");
			string sSubject;

			// The comparison ignores case. The forward prefix is tested before the reply prefix,
			// and at most one leading prefix is removed. A subject shorter than the prefix does
			// not match.
			if (String.Compare(_message.Subject, 0, sForwardPrefix, 0, sForwardPrefix.Length, true) == 0) {
				sSubject = _message.Subject.Remove(0, sForwardPrefix.Length);
			} else if (String.Compare(_message.Subject, 0, sReplyPrefix, 0, sReplyPrefix.Length, true) == 0) {
				sSubject = _message.Subject.Remove(0, sReplyPrefix.Length);
			} else {
				sSubject = _message.Subject;
			}

			// Any text left after the removed prefix keeps its leading characters, and one more
			// space is added between the prefix and that text.
			string sNewSubject = SubjectPrefix + " " + sSubject;
			hdnSubject.Value = sNewSubject;
		}

		/// <summary>
		/// Determines message type and sets focus
		/// </summary>
		/// <param name="sMessageType"></param>
		private void FormatMessageText(string sMessageType) {
			switch (sMessageType) {
				case "reply" :
					// A setting of "false" empties the body for reply and reply all. Forward uses
					// include_original_forward, and drafts always load their body.
					if (Session["include_original_reply"] != null && Session["include_original_reply"].ToString().ToLower() == "false")
					{
						txtMessage.Text = string.Empty;
					}
					else
					{
						txtMessage.Text = CreateMessageBody(sMessageType).ToString();
					}
					break;
				case "replyall" :
					if (Session["include_original_reply"] != null && Session["include_original_reply"].ToString().ToLower() == "false")
					{
						txtMessage.Text = string.Empty;
					}
					else
					{
						txtMessage.Text = CreateMessageBody(sMessageType).ToString();
					}
					break;
				case "forward" :
					if (Session["include_original_forward"] != null && Session["include_original_forward"].ToString().ToLower() == "false")
					{
						txtMessage.Text = string.Empty;
					}
					else
					{
						txtMessage.Text = CreateMessageBody(sMessageType).ToString();
					}
					break;
				case "draft" :
					txtMessage.Text = CreateMessageBody(sMessageType).ToString();
					break;
				default :
					break;
			}
		}

		/// <summary>
		/// Formats the body of the message.  If this is a reply or forward, formats original
		/// message to be included in the body
		/// </summary>
		/// <returns></returns>
		private StringBuilder CreateMessageBody(string sMessageType) {
			StringBuilder sBody = new StringBuilder();

			// Drafts get only the stored body. Other types get a header block of From, Sent, To,
			// Cc when present, and Subject, with every value html-encoded.
			if (sMessageType != "draft") {
				sBody.Append("<br><br>" + ResourceText.GetString("BodyHeaderOriginalMessage") + "<br>");
				sBody.Append(ResourceText.GetString("BodyHeaderFrom") + " " + HttpUtility.HtmlEncode(_message.From.ToString()));
				sBody.Append("<br>");
				// "G" is the general date and time in the current culture.
				string sDate = _message.Date.ToString("G");
      
				sBody.Append(ResourceText.GetString("BodyHeaderSent") + " " + sDate);
				sBody.Append("<br>");
				sBody.Append(ResourceText.GetString("BodyHeaderTo") + " " + HttpUtility.HtmlEncode(_BuildRecipientString(_message.To)));
				sBody.Append("<br>");
				if (_message.Cc.Count > 0) {
					sBody.Append(ResourceText.GetString("BodyHeaderCc") + " " + HttpUtility.HtmlEncode(_BuildRecipientString(_message.Cc)));
					sBody.Append("<br>");
				}
				sBody.Append(ResourceText.GetString("BodyHeaderSubject") + " " + HttpUtility.HtmlEncode(_message.Subject));
				sBody.Append("<br><br>");
			}

			IMailSource mailSource = (IMailSource)Session["mailSource"];

			IMailFolder tmpFolder = null;
			IMessage originalMsg = null;

			if (mailSource != null) {
				tmpFolder = mailSource.GetFolder(folder.Value);
				if (tmpFolder != null) {
					originalMsg = tmpFolder.GetMessage(Convert.ToInt32(seqnum.Value));
				}
			}

			// The body is fetched again from the folder by seqnum. The _message body is used only
			// when that lookup finds nothing.
			string theBody = _message.Body;
			if (originalMsg != null) {
				theBody = originalMsg.Body;
			}
			
			sBody.Append(theBody);

			return sBody;
		}

		/// <summary>
		/// When the user selects the Reply function, format the
		/// subject and body of the message
		/// </summary>
		private void DisplayReplyMessage() {
			string sPrefix = ResourceText.GetString("SubjectPrefixReply");
			FormatSubject(sPrefix);

			// Set the recipient list
			if (_message.ReplyTo != null) {
				hdnTo.Value = _message.ReplyTo.ToString();
			} else {
				hdnTo.Value = _message.From.ToString();
			}

			FormatMessageText("reply");
		}

		/// <summary>
		/// When the user selects the Reply to All function, format the
		/// subject and body of the message
		/// </summary>
		private void DisplayReplyAllMessage() {
			string sPrefix = ResourceText.GetString("SubjectPrefixReply");
			FormatSubject(sPrefix);

			if (_message.ReplyTo != null) {
				hdnTo.Value = _message.ReplyTo.ToString();
			} else {
				hdnTo.Value = _message.From.ToString();
			}
			// The reply address is lowercased before the other To recipients are appended, with
			// the user's own address removed.
			hdnTo.Value = hdnTo.Value.ToLower() + "," + buildReplyAllList(_message.To);
			hdnCc.Value = buildReplyAllList(_message.Cc);

			FormatMessageText("replyall");
		}

		/// <summary>
		/// Takes the To and Cc address list and puts it into the proper
		/// format
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		private string buildReplyAllList(ArrayList list) {
			IUser imapuser = ((IUser)Session["User"]);
			string addressList = string.Empty;
			string originalAddressList = string.Empty;

			// The user's own address is matched as username@server or as "username<username>",
			// both lowercased.
			string watchExpression = (imapuser.Username + "@" + imapuser.Server).ToLower();
			string watchForwardExpression = (imapuser.Username + "<" + imapuser.Username + ">").ToLower();

			string recipientString = _BuildRecipientString(list);

			string[] tempList = recipientString.Split(new char[] {','});

			for (int i=0;i<tempList.Length;i++) {
				// Only the first comparison trims the entry. Both comparisons are case-sensitive
				// against the lowercased forms.
				if (tempList[i].Trim() != watchExpression && tempList[i] != watchForwardExpression) {
					if (addressList.Length > 0) {
						addressList = addressList + ",";
					}
					addressList = addressList + tempList[i];
				}
			}

			addressList = removeDuplicateAddresses(addressList);

			return addressList;
		}

		/// <summary>
		/// Takes the address list as a parameter, splits it up by email
		/// address, and returns a list of non-duplicate address entries
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		private string removeDuplicateAddresses(string list) {
			string watchstring = string.Empty;

			// Split up the send list by ','
			string[] tempList = list.Split(new char[] {','});

			// Loop through the string arrary and only print
			// out the entries that are not duplicates
			for (int i=0;i<tempList.Length;i++) {
				// This is a substring test, so an entry is dropped if its text appears anywhere in
				// what is already kept. For example, "a@x" is dropped after "ba@x". Kept entries
				// are joined with ", ".
				if (watchstring.IndexOf(tempList[i].ToString()) == -1) {
					if (watchstring.Length > 0) {
						watchstring = watchstring + ", ";
					}

					watchstring = watchstring + tempList[i].ToString();
				}
			}

			return watchstring;
		}

		/// <summary>
		/// Fills the attachment list with the attachments on the current message
		/// </summary>
		private void GetMessageAttachments() {
			IMailSource mailSource = (IMailSource)Session["mailSource"];
			IMailFolder tmpFolder = null;
			IMessage originalMsg = null;

			if (mailSource != null) {
				tmpFolder = mailSource.GetFolder(folder.Value);
				if (tmpFolder != null) {
					originalMsg = tmpFolder.GetMessage(Convert.ToInt32(seqnum.Value));
				}
			}
			if (originalMsg != null) {
				ArrayList arrayOfAttachments = originalMsg.Attachments;
				for (int i=0; i<arrayOfAttachments.Count; i++) {
					// Only parts with a part reference are copied. Each is fetched again by that
					// reference, the label is rebuilt, and hdnAttachmentClicked is set to "true".
					string sPartReference = ((IAttachment)arrayOfAttachments[i]).PartReference;
					if (sPartReference != null && sPartReference.Length > 0) {
						IAttachment tmpAttachment = originalMsg.GetAttachment(sPartReference);
						if (tmpAttachment != null) {
							_fileList.Add(tmpAttachment);
							populateFileLabel();
							hdnAttachmentClicked.Value = "true";
						}
					}
				}
			}
		}

		/// <summary>
		/// When the user selects Forward, format the 
		/// subject and body of the message
		/// </summary>
		/// <param name="includeAttachments"></param>
		private void DisplayForwardMessage(bool includeAttachments) {
			string sPrefix = ResourceText.GetString("SubjectPrefixForward");
			FormatSubject(sPrefix);
			FormatMessageText("forward");
			if (includeAttachments) {
				GetMessageAttachments();
			}
		}

		/// <summary>
		/// Builds a comma separated string of the recipients in the list
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		private string _BuildRecipientString(ArrayList list) {
			StringBuilder recipString = new StringBuilder();

			// Loop through and print out the correct display name for the emailer
			// to see who the message was to
			for (int i = 0; i < list.Count; i++) {
				if (recipString.Length > 0) {
					recipString.Append(", ");
				}

				IAddress address = ((IAddress)list[i]);
				// With no display name the bare address is written. Otherwise the address's full
				// string form is used.
				if (address.DisplayName.Length == 0) {
					recipString.AppendFormat("{0}", address.EmailAddress);
				} else {
					recipString.AppendFormat("{0}", address.ToString());
				}
			}

			return recipString.ToString();
		}
		/// <summary>
		/// Displays the draft version of the message
		/// </summary>
		private void DisplayDraftMessage() {
			// Drafts fill both the visible and the hidden fields. Reply and forward fill only the
			// hidden ones.
			hdnTo.Value = txtTo.Text = _BuildRecipientString(_message.To);
			hdnCc.Value = txtCC.Text = _BuildRecipientString(_message.Cc);
			hdnBcc.Value = txtBCC.Text = _BuildRecipientString(_message.Bcc);
			hdnSubject.Value = txtSubject.Text = _message.Subject;
			FormatMessageText("draft");
			GetMessageAttachments();
		}

		/// <summary>
		/// GetMessage will get a message from the _IMAP server
		/// </summary>
		/// <param name="WithAttachments"></param>

		private void GetMessage(bool WithAttachments) {
			int iSeqNum = 0;

			// Use normal sequence number first
			if (seqnum.Value.Length > 0 ) {
				// An empty seqnum gives 0.
				iSeqNum = Convert.ToInt32(seqnum.Value);
			}

			IMailSource mailSource = (IMailSource)Session["mailSource"];
			// A mail source must be in session.
			IMailFolder Folder = mailSource.GetFolder(folder.Value);
			_message = Folder.GetMessage(iSeqNum);
		}

		/// <summary>
		/// Handle the reply process
		/// </summary>
		public void Reply() {
			bool WithAttachments = false;

			// This makes a later send flag the original as Answered.
			hdnAnswered.Value = "true";
			GetMessage(WithAttachments);
			DisplayReplyMessage();
		}

		/// <summary>
		/// Handle the replyall process
		/// </summary>
		public void ReplyAll() {
			bool WithAttachments = false;

			hdnAnswered.Value = "true";
			GetMessage(WithAttachments);
			DisplayReplyAllMessage();
		}

		/// <summary>
		/// Handle the forward process
		/// </summary>
		public void Forward() {
			bool WithAttachments = true;

			// The comparison is exact and case-sensitive, so only "False" turns attachments off.
			if (Session["include_attachments"] != null && Session["include_attachments"].ToString() == "False")	{
				WithAttachments = false;
			}

			GetMessage(WithAttachments);
			DisplayForwardMessage(WithAttachments);
		}

		/// <summary>
		/// Handle the draft process
		/// </summary>
		public void Draft() {
			bool WithAttachments = true;
			GetMessage(WithAttachments);
			DisplayDraftMessage();
		}


		#region attachment methods
		/// <summary>
		/// This is the event to register a file to send as an attachment when the
		/// message is submitted.  It receives the uploaded file information and formats
		/// it as an imap4attachment object
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>

    private void lbAddFile_Click(object sender, System.EventArgs e) {
			if (Page.IsPostBack) {
				ArrayList fileList = _fileList;
              
				HttpPostedFile hpf = htmlInputFile.PostedFile;

				// A zero-length upload adds nothing, but the edit mode is still recorded.
				if (hpf.ContentLength > 0) {
					string fileName = System.IO.Path.GetFileName(hpf.FileName);
					string contentType = hpf.ContentType;
					// The buffer is sized to the posted ContentLength.
					byte[] tempContent = new Byte[hpf.ContentLength];
					hpf.InputStream.Read(tempContent, 0, hpf.ContentLength);
					IAttachment newAttachment = new Imap4Attachment(fileName, contentType, "", "");
					newAttachment.Content = tempContent;

					fileList.Add(newAttachment);
					_fileList = fileList;
					populateFileLabel();
				}

				checkEditMode();
			}
		}

		/// <summary>
		/// This method populates the hidden form variable for the attachment labels
		/// </summary>
		private void populateFileLabel() {
			string label = "";

      ArrayList list = _fileList;
			for (int i=0; i<list.Count; i++) { 
				IAttachment tempAttachment = (IAttachment)list[i];
				string name = tempAttachment.Name;
				string secondaryImg = "images/icn_delete_small.gif";

				if (label.Length > 0) {
					label = label + " ";
				}

				// Each link posts back lbRemoveFile with its list index. The label is rebuilt
				// whole, so the indexes always match the current _fileList order.
				label = String.Concat(label, "<span class=\"attachmentText\">&nbsp;&nbsp;", name, "</span>", "<a href=\"javascript:void(0)\" onClick = \"__doPostBack('lbRemoveFile','", i, "'); return false;\"><img align=\"absmiddle\" src=", secondaryImg, " border=\"0\" alt=\"Remove ", name, " from message\"></a>&nbsp;&nbsp;" );
			}
			hdnAttachLabel.Value = label;
		}

    /// <summary>
    /// Check edit mode before changing the attachment label so that if the label is in italics in
    /// plain text mode, the formatting will be retained
    /// </summary>
    private void checkEditMode() {
			CheckBox cb = (CheckBox)ucWebPanel.FindControl("chkPlainText");
			if (cb.Checked) {
				hdnPlainTextEdit.Value = "true";
			} else {
				hdnPlainTextEdit.Value = "false";
			}
		}

		/// <summary>
		/// This method handles removing a file from the attachment list
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lbRemoveFile_Click(object sender, System.EventArgs e) {
			// The handler acts only when the post targets lbRemoveFile. Its argument is the index
			// written into the label.
			string eventTarget = Request.Form.Get("__EVENTTARGET");
	
			if ((eventTarget != null) && eventTarget.Equals("lbRemoveFile")) {
				string eventArgument = Request.Form.Get("__EVENTARGUMENT");
				if (eventArgument != null) {
					try {
						int index = int.Parse(eventArgument);
            // Later items shift down by one, and populateFileLabel then renumbers the links.
            _fileList.RemoveAt(index);
						
						populateFileLabel();
					} catch (Exception exp) {
						// A non-numeric or out-of-range index is rethrown as CustomException.
						throw new CustomException(exp.ToString());
					}
				}
			}
  
			checkEditMode();
		}
		#endregion

		#endregion
	}
}
