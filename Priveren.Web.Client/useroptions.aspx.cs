/*
 * Serves the mail client's user options page: on first load it fills the form from the user's
 * preferences file, the mail account and per-folder auto-responder records, and on save it writes
 * them all back. Page_Load gathers folder names, applies the XML preferences through
 * SetFormValues, then builds the auto-responder collection, keeps it in session and records the
 * folder it shows in view state. OnAutoRespondFolderChanged writes the form into the previously
 * shown folder's record before showing the newly selected one. lnkSave_Click saves preferences,
 * account fields, every auto-responder record, vacation, signature and password, logs in again
 * after a password change, and then ApplyChanges copies the preferences into session and reloads
 * the top window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;
using System.Text;
using IMAILAPILib;
using Priveren.Web;
using Priveren.Web.Mail;
using Priveren.Web.Common;
using Priveren.Web.Resources;

namespace Priveren.Web.Client
{
	[LocalizeAttribute(ResourceBaseName="Priveren.Web.Resources.Strings", Mode=LocalizeAttribute.LocalizeMode.None)]
	public class UserOptions : System.Web.UI.Page
	{
		/// <summary>
		/// Appended directly to the account's top directory, so the leading backslash supplies the
		/// path separator; the reader, the writer and the session loader all build the same path
		/// from it.
		/// </summary>
		private const string XMLFileName = @"\preferences.config";
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.CheckBox ckConfirmBeforeDelete;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.CheckBox ckFwdIncludeOriginal;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.CheckBox ckIncludeAttachments;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.CheckBox ckReplyIncludeOriginal;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.CheckBox ckSaveCopyToSent;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.CheckBox ckShowMessagePreview;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.RadioButton rdoMoveToDeleted;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.RadioButton rdoPurgeMessage;
		protected System.Web.UI.WebControls.LinkButton lnkSave;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblPwdMsg;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.CheckBox ckAutoRespondEnable;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserOptsHeader;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserOptsGeneral;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserOptsOpenComposeIn;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserOptsAddToForwardTo;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserOptsChangePwdText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserOptsNewPwdText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserOptsRetypePwdText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserOptsForwardingText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserOptsReplyingText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserSaveOutgoingText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserDeleteOptionsText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserAutoResponderText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserFolderText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserAfterRespondingText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserSignatureText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserVacationMsgText;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblUserMessageText;
		protected System.Web.UI.WebControls.Literal litJavascript;
		protected System.Web.UI.HtmlControls.HtmlTextArea txtVacationMessage;
		protected System.Web.UI.HtmlControls.HtmlTextArea txtSignature;
		protected System.Web.UI.HtmlControls.HtmlTextArea txtAutoResponderMessage;
		protected System.Web.UI.WebControls.DropDownList drpComposeIn;
		protected System.Web.UI.WebControls.DropDownList drpAutoRespondFolder;
		protected System.Web.UI.WebControls.TextBox txtForwardAddress;
		protected System.Web.UI.WebControls.TextBox txtNewPwd;
		protected System.Web.UI.WebControls.TextBox txtPwdRetype;
		protected System.Web.UI.WebControls.CustomValidator PasswordCustVal;
		protected System.Web.UI.WebControls.CustomValidator RetypePwdCustVal;
		protected System.Web.UI.WebControls.RegularExpressionValidator PwdRegExp;
		protected System.Web.UI.HtmlControls.HtmlInputText txtAutoRespondForwardTo;
		protected System.Web.UI.WebControls.DropDownList drpMessagesPerPage;
		protected RetainScrollPos RetainScrollPos1;
		protected System.Web.UI.WebControls.CheckBox ckVacationMessageEnable;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblFullName;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.Label lblEmailAddr;
		protected System.Web.UI.WebControls.TextBox txtFullName;
		protected System.Web.UI.WebControls.TextBox txtEmailAddr;
		[LocalizeAttribute]
		protected System.Web.UI.WebControls.RegularExpressionValidator revEmailAddress;

		protected System.Web.UI.WebControls.Label lblMessagesPerPage;

		/// <summary>
		/// Guards for a session user, attaches client click handlers, and fills the form only on
		/// the first request. Later postbacks go straight to the event handlers.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			IUser user;
			// Server.Transfer ends the current response, so nothing below runs without a session
			// user; every handler repeats this guard.
			if ((user = (IUser)Session["User"]) == null)
			{
				Server.Transfer("Login.aspx");
			}

			// Attached on every request, postbacks included, not only on the first load.
			ckAutoRespondEnable.Attributes.Add("onclick","AutoResponderClick()");
			ckVacationMessageEnable.Attributes.Add("onclick","VacationMessageClick()");
			
			// On postbacks the values posted by the browser stay in place for the handlers, so
			// nothing is refilled here.
			if (!this.Page.IsPostBack)
			{
				bool bIsAccountRestricted = false;
				Microsoft.Win32.RegistryKey AccountKey = null;
				try
				{			
					// A missing key or a missing Flags value leaves the account unrestricted.
					AccountKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Priveren\IMail\Domains\" + user.Session.DomainName);
					if (AccountKey != null)
					{
						object numObj = AccountKey.GetValue("Flags");
						if (numObj != null)
						{
							// Flags is unboxed as an int, so it must be stored as a 32-bit value;
							// bit 0x10 set marks the account restricted, e.g. 0x14 is restricted
							// and 0x04 is not.
							int nFlags = (int) numObj;
							bIsAccountRestricted = ((nFlags & 0x10) == 0x10);
						}
					}
				}
				finally
				{
					// Closes the key even when reading Flags throws.
					if (AccountKey != null) AccountKey.Close();
				}

				if (bIsAccountRestricted) {
					lblFullName.Enabled = false;
					txtFullName.Enabled = false;
				}

				// Either condition disables both password boxes and their labels, and swaps the
				// length hint for the not-allowed message.
				if ((user.User.DisablePasswordChange) ||
					(bIsAccountRestricted))
				{
					this.lblPwdMsg.Text = ResourceText.GetString("PwdChangesNotAllowed");
					txtNewPwd.Enabled = false;
					txtPwdRetype.Enabled = false;
					lblUserOptsNewPwdText.Enabled = false;
					lblUserOptsRetypePwdText.Enabled = false;
				}
				else
				{
					this.lblPwdMsg.Text = ResourceText.GetString("PwdLengthMessage");
				}

				// Folders are loaded first because the auto-responder loop below walks the
				// dropdown's items.
				PopulateFolderDropdowns(user);
				ReadXMLUserOptions(user);
				IMailUser imailUser = user.User;
				if (imailUser !=null)
				{
					lblUserOptsAddToForwardTo.Text = ResourceText.GetString("lblUserOptsAddToForwardTo");
					SetFormValues("forward_address", imailUser.ForwardAddress, user);

					txtAutoRespondForwardTo.Disabled = true;
					txtAutoResponderMessage.Disabled = true;

					// Cached in session so the folder-change and save handlers edit, and finally
					// update, the same record objects across postbacks.
					IMailInfoMgrCollection col = (IMailInfoMgrCollection)imailUser.InformationManager;
					Session["InfoMgrCollection"] = col;

					// check to see if the information managers exist for the folders in the auto respond drop down list
					// dynamically add the information manager for a drop down list item (folder) if it doesn't exist
					for (int ctr = 0; ctr < drpAutoRespondFolder.Items.Count; ctr++)
					{
						ListItem li = drpAutoRespondFolder.Items[ctr];
						bool bInfoMgrExists = false;
						// Collection indexes are 1-based, running from 1 to Count. The record
						// named MAIN stands for the INBOX folder, and names compare
						// case-insensitively, e.g. a record 'Main' matches a folder 'Inbox'.
						for (int inum = 1; inum <= col.Count; inum++)
						{
							IMailInfoMgrItem item = (IMailInfoMgrItem) col.Item(inum);
							string itemName = item.Name;
							if (itemName.ToUpper().Equals("MAIN"))
								itemName = "INBOX";
							if (li.Text.ToUpper().Equals(itemName.ToUpper()))
							{
								bInfoMgrExists = true;
								break;
							}
						}

						// if the information manager does not exist, create a default one and mark it as disabled
						if (!bInfoMgrExists)
						{
							// Created disabled, so a folder that never had a record keeps
							// auto-response off; the save handler later calls Update on every item
							// in the collection, these included.
							IMailInfoMgrItem item = (IMailInfoMgrItem) col.CreateInfoMgrItem();
							item.Name = li.Text;
							if (item.Name.ToUpper().Equals("INBOX"))
							{
								item.Name = "main"; // INBOX equates to main in IMail Auto Responder speak
							}
							item.Enable = false;
							col.Add(item);
						}
					} // end - dropdown options

					// check if the information manager for the selected folder exists, if so, show the values
					// highly unlikely that this list item will not be found, but just in case.
					ListItem li2 = drpAutoRespondFolder.Items[0];
					// The first folder in the list is the one shown initially. Its record fills
					// the form and enables the text areas only when that record is enabled;
					// otherwise they stay empty and disabled.
					for (int inum = 1; inum <= col.Count; inum++)
					{
						IMailInfoMgrItem item = (IMailInfoMgrItem) col.Item(inum);
						string itemName = item.Name;
						if (itemName.ToUpper().Equals("MAIN"))
							itemName = "INBOX";
						if (li2.Text.ToUpper().Equals(itemName.ToUpper()))
						{
							if (item.Enable)
							{
								txtAutoRespondForwardTo.Disabled = false;
								txtAutoResponderMessage.Disabled = false;
								// Autorespond to Selected Folder
								SetFormValues("auto_respond_enable", "T", user);
								SetFormValues("auto_respond_forwardto", item.ForwardAddress, user);
								SetFormValues("auto_responder_message", item.ForwardMessage, user);
							}
							break;
						}
					}
					// Remembers which folder the form shows, so a later folder change knows which
					// record should receive the edited values.
					ViewState["autoRespondFolder"] = li2.Text;

					lblFullName.Text = ResourceText.GetString("lblFullName");
					SetFormValues("full_name", imailUser.Fullname, user);
					lblEmailAddr.Text = ResourceText.GetString("lblEmailAddr");
					revEmailAddress.ErrorMessage = ResourceText.GetString("invalidEmailAddress");
					SetFormValues("email_address", imailUser.MailAddress, user);
					
					// Enablement is inferred from the message: any non-empty text counts as
					// enabled, and empty text disables the text area.
					IMailUserVacation vacation = (IMailUserVacation) imailUser.Vacation;
					if (vacation != null)
					{
						SetFormValues("vacation_message", vacation.Message, user);
						SetFormValues("vacation_message_enable", vacation.Message.Length > 0 ? "1":"0", user);
						txtVacationMessage.Disabled = (vacation.Message.Length == 0);
					}
					else
					{
						SetFormValues("vacation_message_enable", "0", user);
						txtVacationMessage.Disabled = true;
					}

					// The signature is a plain text file in the account's top directory, the same
					// file the save handler overwrites.
					string strFileName = string.Format( @"{0}\signature.txt", imailUser.TopDirectory);
					if (File.Exists(strFileName))
					{
						StreamReader sr = new StreamReader(strFileName);
						txtSignature.Value = sr.ReadToEnd();
						sr.Close();
					}
				} // end - if imailuser != null
			}
		}
		/// <summary>
		/// Handlers are wired before base.OnInit, so the Load handler is attached before the page
		/// raises Load.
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
			this.lnkSave.Click += new System.EventHandler(this.lnkSave_Click);
			this.drpAutoRespondFolder.SelectedIndexChanged += new System.EventHandler(this.OnAutoRespondFolderChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Checks the validated control's value against the new and retype boxes. A value with an
		/// empty retype box fails first. Otherwise, when the new password box is not blank, a value
		/// under three characters fails, e.g. 'ab', and a trimmed value that differs from the
		/// retype text fails, e.g. 'abc' against 'abd'. A blank new password passes and means no
		/// change.
		/// </summary>
		public void InvalidPasswordCheck(object sender, ServerValidateEventArgs args)
		{
			if ((args.Value.ToString().Trim() != "") &&
				(txtPwdRetype.Text.Trim() == ""))
			{
				args.IsValid = false;
				PasswordCustVal.ErrorMessage = ResourceText.GetString("PwdFillOutBoth");
			}
			else
			{
				if (txtNewPwd.Text.Trim() != "")
				{
					// Length is measured before trimming, so surrounding spaces count toward the
					// three characters.
					if (args.Value.ToString().Length < 3)
					{
						args.IsValid = false;
						PasswordCustVal.ErrorMessage = ResourceText.GetString("PwdThreeChars");
					}
					else if (args.Value.ToString().Trim() != txtPwdRetype.Text)
					{
						args.IsValid = false;
						PasswordCustVal.ErrorMessage = ResourceText.GetString("PwdMustMatch");
					}
					else
					{
						args.IsValid = true;
					}
				}
				else
				{
					args.IsValid = true;
				}
			}
		}

		/// <summary>
		/// Covers the reverse case, where a retype entry comes with a blank new password. Every
		/// other case leaves IsValid untouched, and it starts out true.
		/// </summary>
		public void InvalidPasswordRetypeCheck(object sender, ServerValidateEventArgs args)
		{
			if ((txtNewPwd.Text.Trim() == "") &&
				(args.Value.ToString().Trim() != ""))
			{
				args.IsValid = false;
				RetypePwdCustVal.ErrorMessage = ResourceText.GetString("PwdFillOutBoth");
			}
		}

		/// <summary>
		/// Reuses the session's mail source if one is there, otherwise creates one for the user and
		/// caches it. Each folder name becomes a dropdown item whose text and value are that name.
		/// </summary>
		private void PopulateFolderDropdowns(IUser user)
		{
			IMailSource ms = (IMailSource) Session["mailSource"];
			if (ms == null)
			{
				ms = new Imap4MailSource(user);
				Session["mailSource"] = ms;
			}

			foreach (IMailFolder folder in ms.Folders)
			{
				drpAutoRespondFolder.Items.Add(folder.Name.ToString());
			}
		}

		/// <summary>
		/// Runs only when every validator passed. Order matters: preferences file, account fields,
		/// auto-responder records, vacation and signature, then the account Update, then a fresh
		/// login after a password change, and last ApplyChanges.
		/// </summary>
		private void lnkSave_Click(object sender, System.EventArgs e)
		{
			IUser user;
			if ((user = (IUser)Session["User"]) == null)
			{
				Server.Transfer("Login.aspx");
			}
			int vacationLength = 0;
			if (this.Page.IsValid)
			{
				SaveXMLUserOptions(user);

				// should happen last as it may cause exceptions and abort the above updates
				IMailUser imailUser = user.User;
				if (imailUser != null)
				{
					// Empty name or address boxes leave the stored values unchanged, while the
					// forward address is always overwritten, so a cleared box stores an empty
					// address.
					if (txtFullName.Text.Length > 0)
					{
						imailUser.Fullname =  txtFullName.Text;
					}
					if (txtEmailAddr.Text.Length > 0)
					{
						imailUser.MailAddress = txtEmailAddr.Text;
					}
					imailUser.ForwardAddress = txtForwardAddress.Text;
					// The selected folder's record takes the current form values; records for
					// other folders keep whatever the folder-change handler wrote into them
					// earlier.
					IMailInfoMgrCollection col = (IMailInfoMgrCollection) Session["InfoMgrCollection"];
					ListItem li = drpAutoRespondFolder.SelectedItem;
					for (int inum = 1; inum <= col.Count; inum++)
					{
						IMailInfoMgrItem item = (IMailInfoMgrItem) col.Item(inum);
						string itemName = item.Name;
						if (itemName.ToUpper().Equals("MAIN"))
							itemName = "INBOX";
						if (li.Text.ToUpper().Equals(itemName.ToUpper()))
						{
							// Autorespond to Selected Folder
							item.Enable = ckAutoRespondEnable.Checked;
							item.ForwardAddress = txtAutoRespondForwardTo.Value;
							item.ForwardMessage = txtAutoResponderMessage.Value;
							break;
						}
					}
					// Every record is updated, not only the selected one, so edits made while
					// switching folders and records created on first load are all sent.
					for (int inum = 1; inum <= col.Count; inum++)
					{
						IMailInfoMgrItem item = (IMailInfoMgrItem) col.Item(inum);
						item.Update();
					}

					IMailUserVacation vacation = (IMailUserVacation)imailUser.Vacation;
					if (vacation != null)
					{
						// Vacation is enabled only when the box is checked and text is present;
						// otherwise it is disabled and its recipient list is cleared.
						if ((ckVacationMessageEnable.Checked) &&
							(txtVacationMessage.Value.Length > 0))
						{
							// restrict the length of the vacation message to max length allowed by IMail server
							vacationLength = 1024;
							// E.g. a 1500-character message is cut to its first 1024 characters,
							// and the shortened text is also what the text area shows afterwards.
							if (txtVacationMessage.Value.Length > vacationLength)
							{
								txtVacationMessage.Value = txtVacationMessage.Value.Substring(0,vacationLength);
							}
							vacation.Enable = true;
							vacation.Message = txtVacationMessage.Value;
						}
						else
						{
							vacation.Enable = false;
							vacation.DeleteRecipients();
						}
						vacation.Update();
					}
					// Rewritten on every save, even when the signature is empty.
					string strFileName = string.Format(@"{0}\signature.txt", imailUser.TopDirectory);
					StreamWriter sw = new StreamWriter(strFileName);
					sw.Write(txtSignature.Value);
					sw.Flush();
					sw.Close();
					// The session copy is HTML-decoded and its CRLF line breaks become <br> tags,
					// e.g. 'Bob\r\nSales' becomes 'Bob<br>Sales'.
					Session["signature"] = Server.HtmlDecode(txtSignature.Value).ToString().Replace("\r\n","<br>");

					if (txtNewPwd.Text.Trim() != "")
					{
						// Set before Update so the new password is saved together with the other
						// account fields, ahead of the login below that uses it.
						imailUser.Password = txtNewPwd.Text;
					}

					imailUser.Update();

					if (txtNewPwd.Text.Trim() != "")
					{
						// Logging in again clears the session, so it comes after all work above
						// that reads session state; ApplyChanges then finds the new session user.
						ReLoginUser(txtNewPwd.Text);
					}
					ApplyChanges();
				} // end - if imailuser != null
			}
		}

		/// <summary>
		/// Builds a fresh user with the old server, port and username plus the new password, and
		/// validates it. Session and forms authentication are cleared in both outcomes, which also
		/// drops cached items such as the mail source and auto-responder collection. A valid login
		/// gets a new ticket and session user; a failed one is sent to the logout page.
		/// </summary>
		private void ReLoginUser(string sPassword)
		{
			IUser newUser = new Imap4User();
			IUser oldUser = (IUser)Session["User"];

			string sUsername = oldUser.Username;
			string sPasswd = sPassword;
			string strFormsAuth = "ValidUser";

			newUser.Server = oldUser.Server;
			newUser.Port = oldUser.Port;
			newUser.Username = sUsername;
			newUser.Password = sPasswd;

			IUserValidater uv = new Imap4Validator();
			bool bValidUser = uv.ValidateUser(newUser);

			// clear out current  user session info to be updated with new info
			Session.Clear();
			// clear out current forms authentication cookie - updated in next step
			FormsAuthentication.SignOut();

			if (bValidUser)
			{
				// now obtain the forms authentication cookie
				FormsAuthenticationTicket FormAuth = new FormsAuthenticationTicket(1, sUsername, DateTime.Now, DateTime.Now.AddMinutes(60), false, strFormsAuth);
				string encryptedTicket = FormsAuthentication.Encrypt(FormAuth);
				HttpCookie MyFormCookie = new HttpCookie(FormsAuthentication.FormsCookieName,encryptedTicket);
				Response.Cookies.Add(MyFormCookie);

				// now store the new user object
				Session.Add("User", newUser);
			}
			else
			{
				Server.Transfer("Logout.aspx");
			}
		}
		
		/// <summary>
		/// Rewrites the whole preferences file from the current controls, one element per option
		/// under a useroptions root. The element names match the cases in SetFormValues, so the
		/// same file feeds both the form and the session.
		/// </summary>
		private void SaveXMLUserOptions(IUser user)
		{
			IMailUser imailUser = user.User;
			string filename = imailUser.TopDirectory + XMLFileName;

			// Any existing file is deleted first, and the writer then creates a new one.
			if(File.Exists(filename)) 
			{
				File.Delete(filename);
			}


			// A null encoding makes the writer use UTF-8.
			XmlTextWriter newxml=new XmlTextWriter(filename, null);

			newxml.WriteStartDocument();
			newxml.WriteComment("Comment: These are the email settings for this particular user.");
			newxml.WriteStartElement("useroptions");

			// Booleans are written as 'True' or 'False'; the reader lower-cases them before
			// converting.
			newxml.WriteElementString("show_preview_message", ckShowMessagePreview.Checked.ToString());
			newxml.WriteElementString("num_messages_per_page", drpMessagesPerPage.SelectedItem.Value);
			newxml.WriteElementString("compose_in", drpComposeIn.SelectedItem.Value);
			newxml.WriteElementString("include_original_forward", ckFwdIncludeOriginal.Checked.ToString());
			newxml.WriteElementString("include_attachments", ckIncludeAttachments.Checked.ToString());
			newxml.WriteElementString("include_original_reply", ckReplyIncludeOriginal.Checked.ToString());
			newxml.WriteElementString("save_to_sent_folder", ckSaveCopyToSent.Checked.ToString());
			// Purge is stored as '1'. Move-to-deleted, and the case with neither button checked,
			// both store '0'.
			if ((!rdoMoveToDeleted.Checked) &&
				(!rdoPurgeMessage.Checked))
			{
				newxml.WriteElementString("delete_options", "0");
			}
			if (rdoMoveToDeleted.Checked)
			{
				newxml.WriteElementString("delete_options", "0");
			}
			if (rdoPurgeMessage.Checked)
			{
				newxml.WriteElementString("delete_options", "1");
			}
			newxml.WriteElementString("confirm_before_delete", ckConfirmBeforeDelete.Checked.ToString());
			newxml.WriteEndElement();

			newxml.WriteEndDocument();
			newxml.Close();
		}
		
		/// <summary>
		/// Loads the file if it exists and passes every child element of each useroptions element
		/// to SetFormValues as its tag name and inner text. A missing file leaves the controls at
		/// their markup defaults.
		/// </summary>
		private void ReadXMLUserOptions(IUser user)
		{
			String attributeName = String.Empty;
			String attributeValue = String.Empty;
			IMailUser imailUser = user.User;
			string strFilePath = imailUser.TopDirectory + XMLFileName;
			if (File.Exists(strFilePath)) 

			{
				XmlDocument myXmlSource = new XmlDocument();
				// With no resolver, external references in the file are not fetched while parsing.
				myXmlSource.XmlResolver = null;
				myXmlSource.LoadXml(File.ReadAllText(strFilePath));

				XmlNodeList  userOptionsNodeList = null;

				userOptionsNodeList = myXmlSource.GetElementsByTagName("useroptions");
				foreach (XmlNode childnode in userOptionsNodeList)
				{
					XmlNodeList nodeList = childnode.ChildNodes;
					foreach (XmlNode childnode2 in nodeList)
					{
						attributeName = childnode2.Name;
						attributeValue = childnode2.InnerText;

						SetFormValues(attributeName, attributeValue, user);
					}
				}
			}			
		}

		/// <summary>
		/// Walks the file the same way as ReadXMLUserOptions, but stores each element's text in
		/// session under its element name, e.g. Session["compose_in"].
		/// </summary>
		private void SetSessionVariables(IUser user)
		{
			String attributeName = String.Empty;
			String attributeValue = String.Empty;
			IMailUser imailUser = user.User;
			string strFilePath = imailUser.TopDirectory + XMLFileName;
			if (File.Exists(strFilePath)) 

			{
				XmlDocument myXmlSource = new XmlDocument();
				myXmlSource.XmlResolver = null;
				myXmlSource.LoadXml(File.ReadAllText(strFilePath));

				XmlNodeList  userOptionsNodeList = null;

				userOptionsNodeList = myXmlSource.GetElementsByTagName("useroptions");
				foreach (XmlNode childnode in userOptionsNodeList)
				{
					XmlNodeList nodeList = childnode.ChildNodes;
					foreach (XmlNode childnode2 in nodeList)
					{
						attributeName = childnode2.Name;
						attributeValue = childnode2.InnerText;

						Session[attributeName] = attributeValue;
					}
				}
			}			
		}

		/// <summary>
		/// Maps one named option onto its control. Names are matched case-insensitively and unknown
		/// names are ignored. Empty values default to true for the boolean options and to
		/// move-to-deleted for delete_options.
		/// </summary>
		private void SetFormValues(string sName, string sValue, IUser user)
		{
			int ctr = 0;

			switch (sName.ToLower())
			{
					// sane default setting is true
				case "show_preview_message":
					if (sValue.Length < 1)
					{
						sValue = "true";
					}
					// E.g. an empty element becomes 'true' and checks the box, while 'False' from
					// the file becomes 'false' and clears it.
					ckShowMessagePreview.Checked = Convert.ToBoolean(sValue.ToLower());
					break;
				case "num_messages_per_page":
					// Selects the item whose value equals the stored text exactly; no match leaves
					// the current selection.
					for (ctr = 0; ctr < drpMessagesPerPage.Items.Count; ctr++)
					{
						if (drpMessagesPerPage.Items[ctr].Value == sValue)
						{
							drpMessagesPerPage.Items[ctr].Selected = true;
						}
					}
					break;
				case "compose_in":
					for (ctr = 0; ctr < drpComposeIn.Items.Count; ctr++)
					{
						if (drpComposeIn.Items[ctr].Value == sValue)
						{
							drpComposeIn.Items[ctr].Selected = true;
						}
					}
					break;
				case "forward_address":
					txtForwardAddress.Text = sValue;
					break;
					// sane default setting is true
				case "include_original_forward":
					if (sValue.Length < 1)
					{
						sValue = "true";
					}
					ckFwdIncludeOriginal.Checked = Convert.ToBoolean(sValue.ToLower());
					break;
					// sane default setting is true
				case "include_attachments":
					if (sValue.Length < 1)
					{
						sValue = "true";
					}
					ckIncludeAttachments.Checked = Convert.ToBoolean(sValue.ToLower());
					break;
					// sane default setting is true
				case "include_original_reply":
					if (sValue.Length < 1)
					{
						sValue = "true";
					}
					ckReplyIncludeOriginal.Checked = Convert.ToBoolean(sValue.ToLower());
					break;
					// sane default setting is true
				case "save_to_sent_folder":
					if (sValue.Length < 1)
					{
						sValue = "true";
					}
					ckSaveCopyToSent.Checked = Convert.ToBoolean(sValue.ToLower());
					break;
					// sane default setting is move to deleted folder
				case "delete_options":
					if (sValue.Length < 1)
					{
						sValue = "0";
					}
					// Only '0' and '1' change a radio button; any other value leaves both as they
					// are.
					if (sValue == "0")
					{
						rdoMoveToDeleted.Checked = true;
					}
					if (sValue == "1")
					{
						rdoPurgeMessage.Checked = true;
					}
					break;
					// sane default setting is true
				case "confirm_before_delete":
					if (sValue.Length < 1)
					{
						sValue = "true";
					}
					ckConfirmBeforeDelete.Checked = Convert.ToBoolean(sValue.ToLower());
					break;
				case "auto_respond_enable":
					// Only the exact text 'T' checks the box; the folder-change handler passes 'T'
					// or 'F'.
					ckAutoRespondEnable.Checked = (sValue == "T" ? true : false);
					break;
				case "auto_respond_forwardto":
					// A null from a server record is shown as empty text.
					txtAutoRespondForwardTo.Value = (sValue == null ? "" : sValue);
					break;
				case "auto_responder_message":
					txtAutoResponderMessage.Value = (sValue == null ? "" : sValue);
					break;
				case "vacation_message_enable":
					// Only '1' checks the box, matching the '1' or '0' text that Page_Load passes.
					ckVacationMessageEnable.Checked = (sValue == "1" ? true : false);
					break;
				case "vacation_message":
					// Here and in the name and address cases below, an empty value leaves the
					// existing text, so these cases never clear a field.
					if (sValue.Length > 0)
					{
						txtVacationMessage.Value = sValue;
					}
					break;
				case "full_name":
					if (sValue.Length > 0)
					{
						txtFullName.Text = sValue;
					}
					break;
				case "email_address":
					if (sValue.Length > 0)
					{
						txtEmailAddr.Text = sValue;
					}
					break;
			}
		}

		/// <summary>
		/// Refreshes the session copies of the saved preferences, then emits a script through the
		/// literal that sends window.top to default.aspx, so the outermost window reloads and not
		/// just this page's frame.
		/// </summary>
		private void ApplyChanges()
		{
			IUser user;
			if ((user = (IUser)Session["User"]) == null)
			{
				Server.Transfer("Login.aspx");
			}

			SetSessionVariables(user);
			StringBuilder strScript = new StringBuilder("");
			strScript.Append("<script language=\"javascript\">");
			strScript.Append(System.Environment.NewLine);
			strScript.Append("window.top.location='default.aspx';");
			strScript.Append(System.Environment.NewLine);
			strScript.Append("</script>");

			this.litJavascript.Text = strScript.ToString();
		}

		/// <summary>
		/// Makes two passes over the cached collection. The first saves the form into the record of
		/// the folder held in view state, which is the one shown before this change. The second
		/// fills the form from the newly selected folder's record and enables or disables both text
		/// areas from its Enable flag. E.g. switching from Inbox to Sent writes the form into the
		/// MAIN record, then shows Sent's values.
		/// </summary>
		private void OnAutoRespondFolderChanged(System.Object sender, System.EventArgs e)
		{
			IUser user;
			if ((user = (IUser)Session["User"]) == null)
			{
				Server.Transfer("Login.aspx");
			}

			IMailInfoMgrCollection col = (IMailInfoMgrCollection)Session["InfoMgrCollection"];
			for (int inum = 1; inum <= col.Count; inum++)
			{
				IMailInfoMgrItem item = (IMailInfoMgrItem) col.Item(inum);
				string itemName = item.Name;
				if (itemName.ToUpper().Equals("MAIN"))
					itemName = "INBOX";
				// A missing view state entry becomes an empty string, which matches no record, so
				// nothing is written back.
				if (((string)ViewState["autoRespondFolder"] ?? String.Empty).ToUpper().Equals(itemName.ToUpper()))
				{
					// Autorespond to Selected Folder
					item.Enable = ckAutoRespondEnable.Checked;
					item.ForwardAddress = txtAutoRespondForwardTo.Value;
					item.ForwardMessage = txtAutoResponderMessage.Value;
					break;
				}
			}

			// check if the information manager for the selected folder exists, if so, show the values
			// highly unlikely that this list item will not be found, but just in case.
			ListItem li = drpAutoRespondFolder.SelectedItem;
			for (int inum = 1; inum <= col.Count; inum++)
			{
				IMailInfoMgrItem item = (IMailInfoMgrItem) col.Item(inum);
				string itemName = item.Name;
				if (itemName.ToUpper().Equals("MAIN"))
					itemName = "INBOX";
				if (li.Text.ToUpper().Equals(itemName.ToUpper()))
				{
					// Autorespond to Selected Folder
					SetFormValues("auto_respond_enable", item.Enable ?  "T" : "F", user);
					SetFormValues("auto_respond_forwardto", item.ForwardAddress, user);
					SetFormValues("auto_responder_message", item.ForwardMessage, user);
					// These set the disabled property of the text controls, all together
					txtAutoRespondForwardTo.Disabled = txtAutoResponderMessage.Disabled = !(item.Enable);
					break;
				}
			}
			ViewState["autoRespondFolder"] = li.Text;
		}
	}
}
