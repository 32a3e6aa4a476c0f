/*
 * Renders a preview of one mail message inside a user control, or a "nothing to preview" notice
 * when no message is selected. LoadPreviewPane is the entry point: it clears every label, reads
 * the mail source stored in session state, fetches the message by folder and sequence number, and
 * passes it to DisplayMessage. DisplayMessage fills the envelope, header and body labels and
 * builds one download link per attachment. The folder and sequence number stay in fields so the
 * attachment links can carry them. Client-side show/hide behaviour comes from script strings that
 * are written into litJScript. The envelope's open or closed state is kept between postbacks in a
 * hidden input.
 */
namespace Priveren.Web.Client
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Text.RegularExpressions;
	using Priveren.Web.Common;
	using Priveren.Web.Mail;
	using Priveren.Web.Resources;

	[Priveren.Web.Resources.LocalizeAttribute(
		Mode = LocalizeAttribute.LocalizeMode.Passthrough, 
		ResourceBaseName = "Priveren.Web.Resources.Strings")]
	public class PreviewMsg : System.Web.UI.UserControl
	{

		#region Properties

  

		/// <summary>
		/// Returns the subject as DisplayMessage stored it, already HTML-encoded. It is empty after
		/// ClearAllFields, when nothing was previewed, or when the message could not be found.
		/// </summary>
		public string MessageSubject
		{
			//Return lblSubject so that Compose page if need can show the user form whom s/he is going 
			// to reply on their subject line.
			get { return lblSubject.Text; }
		}
		#endregion

		#region Control Declarations

		// Variables for control management and data lookup
		protected System.Web.UI.WebControls.Label lblFrom;
		protected System.Web.UI.WebControls.Label lblTo;
		protected System.Web.UI.WebControls.Label lblCc;
		protected System.Web.UI.WebControls.Label lblSubject;
		protected FreeTextBoxControls.FreeTextBox txtMessage;
		protected System.Web.UI.WebControls.Label lblAttachments;
		protected System.Web.UI.WebControls.Label lblHeader;
		protected System.Web.UI.WebControls.Label lblDate;

		// Variables for display message
		protected System.Web.UI.WebControls.Label lblMessage;
		protected System.Web.UI.WebControls.Panel pnlMessage;

		protected System.Web.UI.WebControls.Panel pnlNothingToPreview;
		protected System.Web.UI.WebControls.Literal litJScript;
		protected System.Web.UI.WebControls.Label lblNothingToPreview;
		/// <summary>
		/// Holds "block" or "none" across postbacks; the envelope toggle script writes it in the
		/// browser, and RegisterJavascriptForThisPage reads it on the server to restore the
		/// envelope's visibility.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdnEnvelopeStatus;
		protected System.Web.UI.WebControls.Label lblHeaderDateTime;
		protected System.Web.UI.WebControls.Label lblMainHeaderData;
		[Localize] protected System.Web.UI.WebControls.Label lblShowHideEnvText;
		[Localize] protected System.Web.UI.WebControls.Label lblFromLabel;
		[Localize] protected System.Web.UI.WebControls.Label lblCcLabel;
		[Localize] protected System.Web.UI.WebControls.Label lblToLabel;
		[Localize] protected System.Web.UI.WebControls.Label lblSubjectLabel;
		[Localize] protected System.Web.UI.WebControls.Label lblDateLabel;
		[Localize] protected System.Web.UI.WebControls.Label lblShowHeader;
		[Localize] protected System.Web.UI.WebControls.Label lblHideEnvelope;
		#endregion

		/// <summary>
		/// Defaults that LoadPreviewPane overwrites; GetFormattedAttachment reads both to build
		/// download links, so it gives correct links only after LoadPreviewPane has set them for
		/// the current message.
		/// </summary>
		protected string m_sMailboxName					= "INBOX";
		protected int		 m_nSequenceNumber				= 0;

		/// <summary>
		/// Resets every output label and the script literal so nothing from an earlier message or
		/// postback can stay on screen; LoadPreviewPane calls it before any other step.
		/// </summary>
		private void ClearAllFields()
		{
			this.lblMainHeaderData.Text = string.Empty;
			this.lblHeaderDateTime.Text = string.Empty;
			this.lblHeader.Text = string.Empty;
			this.lblFrom.Text = string.Empty;
			this.lblTo.Text = string.Empty;
			this.lblCc.Text = string.Empty;
			this.lblDate.Text = string.Empty;
			this.lblSubject.Text = string.Empty;
			this.lblAttachments.Text = string.Empty;
			this.lblMessage.Text = string.Empty;
			this.lblNothingToPreview.Text = string.Empty;
			this.litJScript.Text = string.Empty;
		}


		/// <summary>
		/// Both arguments come in as strings. An empty folder or sequence number shows the
		/// no-preview notice, and so does a parsed number of zero or below. Otherwise the page
		/// script is registered and the message is looked up and displayed.
		/// </summary>
		public void LoadPreviewPane(string Folder, string SequenceNumber)
		{
			ClearAllFields();

			// Only string.Empty is tested here; a null SequenceNumber passes this check and
			// reaches Int32.Parse, which throws.
			if ((Folder == string.Empty) || (SequenceNumber == string.Empty))
			{
				// Nothing to preview
				ShowNoPreview();
			}
			else
			{
				// Int32.Parse throws FormatException for text that is not a whole number, such as
				// "abc" or "1.5", and OverflowException for values beyond the Int32 range.
				m_nSequenceNumber = Int32.Parse(SequenceNumber);
				m_sMailboxName = Folder;

				// Sequence numbers are treated as starting at 1, so "0" or "-3" counts as nothing
				// selected.
				if (m_nSequenceNumber > 0)
				{
					//Register the javascript function and call in the html tags for this/current page
					this.RegisterJavascriptForThisPage();

					// Retrieve the message from the source
					IMailSource mailSource	= (IMailSource)Session["mailSource"];
					IMailFolder folder			= null;
					IMessage message				= null;

					// If no "mailSource" object is in session, or the folder is not found, message
					// stays null. DisplayMessage then returns at once and the cleared labels
					// remain empty. Panel visibility is not changed on this path.
					if(mailSource != null)
					{
						folder = mailSource.GetFolder(m_sMailboxName);
						if (folder != null)
						{
							message = folder.GetMessage(m_nSequenceNumber);
						}
					}
					DisplayMessage(message);
				}
				else
				{
					ShowNoPreview();
				}
			}
		}

		/// <summary>
		/// Hides the message panel, shows the notice panel and fills it with the localized
		/// "NothingToPreview" text.
		/// </summary>
		private void ShowNoPreview()
		{
			// Display warning
			this.pnlMessage.Visible = false;
			this.pnlNothingToPreview.Visible = true;

			if(!this.Request.Browser.Browser.Equals(null))
			{
				string strBrowser = this.Request.Browser.Browser.ToString();
				// Uppercasing with a fixed en-US culture keeps the comparison with "IE"
				// independent of the server's culture. Any browser reported under another name
				// gets a notice panel stretched to 100% height.
				strBrowser = strBrowser.ToUpper(new System.Globalization.CultureInfo("en-US", false)); 

				if (strBrowser != "IE")
				{
					this.pnlNothingToPreview.Height = Unit.Percentage(100);
				}
			}

			this.lblNothingToPreview.Text = ResourceText.GetString("NothingToPreview");
		}

		/// <summary>
		/// Function to register javascript tags in asp page 
		/// </summary>
		private void RegisterJavascriptForThisPage()
		{    
			//Show Hide Header Panel
			this.litJScript.Text = this.ShowHideHeaderDiv();
			// An empty hidden field means no earlier toggle state, as on the first load. The
			// envelope then starts expanded and "block" is stored so that the switch below hides
			// the one-line header.
			if(this.hdnEnvelopeStatus.Value == "")
			{
				this.hdnEnvelopeStatus.Value = "block";
				this.litJScript.Text += this.SetTagDisplayStatus("divEnvelope", "block");
			}
			else
			{
				// The posted value is HTML-encoded before it is placed inside the script string.
				this.litJScript.Text += this.SetTagDisplayStatus("divEnvelope", System.Web.HttpUtility.HtmlEncode(this.hdnEnvelopeStatus.Value));
			}

			// "none" shows the one-line header in place of the envelope, and "block" hides it. Any
			// other posted value matches neither case, so no display call is emitted for
			// divOneLineHeader.
			switch(this.hdnEnvelopeStatus.Value) 
			{
				case "none":
					this.litJScript.Text += this.SetTagDisplayStatus("divOneLineHeader", "block");
					break;
				case "block":
					this.litJScript.Text += this.SetTagDisplayStatus("divOneLineHeader", "none");
					break;
			}
		}

		//Funtion satus is to set and return javascript tag.
		private string SetTagDisplayStatus(string sTagName, string sStatus)
		{
			// Returns a standalone script block that runs as the browser parses it. For example,
			// ("divEnvelope", "none") yields a script that sets the divEnvelope element's
			// style.display to "none". The element must already exist when that script runs.
			System.Text.StringBuilder sbSetStyle = new System.Text.StringBuilder("");
			sbSetStyle.Append("<script language=\"javascript\">");
			sbSetStyle.Append("\r\n");
			sbSetStyle.AppendFormat("document.getElementById(\"{0}\").style.display = \"{1}\";", sTagName, sStatus); 
			sbSetStyle.Append("\r\n");
			sbSetStyle.Append("</script>");
			sbSetStyle.Append("\r\n");
			return sbSetStyle.ToString();
		}

		/// <summary>
		///    Method to hide and show Header information.
		///    Return <c>string</c> to clent side - Server side javascript.
		/// </summary>	
		private string ShowHideHeaderDiv()
		{
			// Builds a script that defines showHideHeaderDiv(). Each call flips divHeader between
			// "none" and "block" and sets the hrefHeader link text to the matching localized hide
			// or show caption. A display value that is neither "none" nor "block" leaves the
			// element unchanged.
			string sHideHeader = ResourceText.GetString("HideHeaderText"); 
			string sShowHeader = ResourceText.GetString("ShowHeaderText" ); 
			System.Text.StringBuilder sbShowHideHeader = new System.Text.StringBuilder("");
			sbShowHideHeader.Append("\r\n");
			sbShowHideHeader.Append("<script language=\"javascript\">");
			sbShowHideHeader.Append("\r\n");
			sbShowHideHeader.Append("function showHideHeaderDiv()");
			sbShowHideHeader.Append("{");
			sbShowHideHeader.Append("\tif((document.getElementById('divHeader') !=null) && (document.getElementById('divHeader')!= 'undefined'))");
			sbShowHideHeader.Append("\t{");
			sbShowHideHeader.Append("\t\tif(document.getElementById('divHeader').style.display == 'none')");
			sbShowHideHeader.Append("\t\t{");
			sbShowHideHeader.Append("\t\t\tdocument.getElementById('divHeader').style.display = 'block';");
			sbShowHideHeader.AppendFormat("\t\t\tdocument.getElementById('hrefHeader').innerHTML = \"{0}\";", sHideHeader); 
			sbShowHideHeader.Append("\t\t}");
			sbShowHideHeader.Append("\t\telse if(document.getElementById('divHeader').style.display == 'block')");
			sbShowHideHeader.Append("\t\t{");
			sbShowHideHeader.Append("\t\t\tdocument.getElementById('divHeader').style.display = 'none';");
			sbShowHideHeader.AppendFormat("\t\t\tdocument.getElementById('hrefHeader').innerHTML = \"{0}\";", sShowHeader); 
			sbShowHideHeader.Append("\t\t}");
			sbShowHideHeader.Append("\t}");
			sbShowHideHeader.Append("}");
			sbShowHideHeader.Append("\r\n");
			sbShowHideHeader.Append("</script>");
			sbShowHideHeader.Append("\r\n");
			return sbShowHideHeader.ToString();
		}

		/// <summary>
		///    Method to hide and show Envelope information.
		///    Return <c>string</c> to clent side - Server side javascript.
		/// </summary>	
		private string ShowHideEnvelopeDiv()
		{
			// Builds a script that defines showHideEnvelopeDiv(). It swaps divEnvelope and
			// divOneLineHeader, so exactly one of them is visible, and writes the new envelope
			// state into the hidden field for the next postback.
			string sHideHeader = ResourceText.GetString("HideHeaderText"); 
			string sShowHeader = ResourceText.GetString("ShowHeaderText" ); 
			System.Text.StringBuilder sbShowHideEnvelope = new System.Text.StringBuilder("");

			sbShowHideEnvelope.Append("<script language=\"javascript\">");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("<script type=\"text/javascript\">");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("function showHideEnvelopeDiv()");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t  {");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t  if((document.getElementById(\"divEnvelope\") !=null) && (document.getElementById(\"divEnvelope\")!= \"undefined\"))");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t  {");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t  if(document.getElementById(\"divEnvelope\").style.display == \"none\") ");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t  {");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t\t  document.getElementById(\"divEnvelope\").style.display = \"block\";");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t\t  document.getElementById(\"divOneLineHeader\").style.display = \"none\";");
			sbShowHideEnvelope.Append("\r\n");
			// The hard-coded id "ucPreviewMsg_hdnEnvelopeStatus" matches the hidden field only
			// while this control is placed with the ID ucPreviewMsg; renaming the control breaks
			// the link between this script and the server.
			sbShowHideEnvelope.Append("\t\t\t\t\t  document.getElementById(\"ucPreviewMsg_hdnEnvelopeStatus\").value = \"block\";");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t  }");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t  else if(document.getElementById(\"divEnvelope\").style.display == \"block\") ");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t  {");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t\t  document.getElementById(\"divEnvelope\").style.display = \"none\";");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t\t  document.getElementById(\"divOneLineHeader\").style.display = \"block\";");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t\t  document.getElementById(\"ucPreviewMsg_hdnEnvelopeStatus\").value = \"none\";");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t\t  }");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t\t  }");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("\t\t  }");
			sbShowHideEnvelope.Append("\r\n");
			sbShowHideEnvelope.Append("</script>");
			sbShowHideEnvelope.Append("\r\n");
			return sbShowHideEnvelope.ToString();
		}

		/// <summary>
		/// Builds a script that defines showHideCCDiv(). It hides the CC caption container and the
		/// CC value container when the rendered CC label is empty, and shows both otherwise.
		/// </summary>
		private string ShowHideCCDiv()
		{
			string sHideHeader = ResourceText.GetString("HideHeaderText"); 
			string sShowHeader = ResourceText.GetString("ShowHeaderText" ); 
			System.Text.StringBuilder sbShowHideCC = new System.Text.StringBuilder("");
			sbShowHideCC.Append("<script language=\"javascript\">");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("function showHideCCDiv()");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("{");
			sbShowHideCC.Append("\r\n");
			// The "ucPreviewMsg_" prefix ties this lookup to the control's client ID, just as the
			// envelope script does.
			sbShowHideCC.Append("\tif((document.getElementById(\"ucPreviewMsg_lblCc\") !=null) && (document.getElementById(\"ucPreviewMsg_lblCc\")!= \"undefined\"))");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t{");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\tif(document.getElementById(\"ucPreviewMsg_lblCc\").innerHTML == \"\")");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\t{");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\t\tdocument.getElementById(\"divCCLable\").style.display = \"none\";");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\t\tdocument.getElementById(\"divlblCC\").style.display = \"none\";");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\t}");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\telse");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\t{");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\t\tdocument.getElementById(\"divCCLable\").style.display = \"block\";");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\t\tdocument.getElementById(\"divlblCC\").style.display = \"block\";");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t\t}");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("\t}");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("}");
			sbShowHideCC.Append("\r\n");
			sbShowHideCC.Append("</script>");
			sbShowHideCC.Append("\r\n");
			return sbShowHideCC.ToString();
		}

		private void DisplayMessage(IMessage message)
		{
			//Method will show message details to user.
			string sFormattedAddress;
			string sFormattedHeader;
			string sFormattedDate;

			// A null message leaves all fields as ClearAllFields set them.
			if (message == null)
			{
				return;
			}

			// The raw header is HTML-encoded first, and the encoded text is then passed to
			// Utility.GetHTMLString for display.
			string encodedHeader = System.Web.HttpUtility.HtmlEncode(message.Header);
			this.lblHeader.Text = Utility.GetHTMLString(encodedHeader);

			//Retrieve and encode the from address
			this.lblFrom.Text = System.Web.HttpUtility.HtmlEncode(this.GetFormattedAddress(message.From));

			// Retrieve the To addresses
			int nCount;
			// Recipients are joined with ", ". A separator is added only once the label already
			// has text, and it starts empty because of ClearAllFields. For example, three
			// recipients give "A, B, C".
			for (nCount = 0; nCount < message.To.Count; nCount++)
			{
				if (this.lblTo.Text.Length > 0)
				{
					this.lblTo.Text += ", ";
				}
				sFormattedAddress = this.GetFormattedAddress((IAddress)message.To[nCount]);
				this.lblTo.Text += System.Web.HttpUtility.HtmlEncode(sFormattedAddress);
			}

			// Retrieve the CC addresses
			for (nCount = 0; nCount < message.Cc.Count; nCount++)
			{
				if (this.lblCc.Text.Length > 0)
				{
					this.lblCc.Text += ", ";
				}
				sFormattedAddress = this.GetFormattedAddress((IAddress)message.Cc[nCount]);
				this.lblCc.Text += System.Web.HttpUtility.HtmlEncode(sFormattedAddress);
			}
			// "F" is the full date/time pattern of the current culture: long date followed by long
			// time.
			this.lblDate.Text = System.Web.HttpUtility.HtmlEncode(message.Date.ToString("F"));

			// Show the subject
			this.lblSubject.Text = System.Web.HttpUtility.HtmlEncode(message.Subject);

			//Show user's header information.
			sFormattedHeader  = "<strong>" + this.lblFrom.Text + " - " + this.lblSubject.Text + "</strong>";
			// The one-line header reuses the From and Subject labels, which are already encoded,
			// so they are not encoded a second time here.
			this.lblMainHeaderData.Text		= sFormattedHeader;
			sFormattedDate				= this.lblDate.Text;
			this.lblHeaderDateTime.Text			= sFormattedDate;

			// Display the message body
			this.lblMessage.Text = message.IsPlainText ? System.Web.HttpUtility.HtmlEncode(message.Body) : message.Body;

			// Plain-text bodies were HTML-encoded above, and HTML bodies are displayed as they
			// are. Only plain text gets the line-break conversion below.
			if (message.IsPlainText)
			{
				//Format Text messages
				Regex StartReplEx = new Regex("(\r\n){2}");
				Regex NewlineEx = new Regex("(\r\n)");

				// Double line breaks must become paragraphs before single ones become <br>. For
				// example, "a\r\n\r\nb\r\nc" becomes "a<p>b<br>c". Three line breaks in a row
				// become "<p><br>".
				this.lblMessage.Text = StartReplEx.Replace(this.lblMessage.Text.ToString(), "<p>");
				this.lblMessage.Text = NewlineEx.Replace(this.lblMessage.Text.ToString(), "<br>");
			}

			// Show the attachments
			for (nCount = 0; nCount < message.Attachments.Count; nCount++)
			{
				string sFormattedAttachment;
				sFormattedAttachment = this.GetFormattedAttachment((IAttachment)message.Attachments[nCount]);
				this.lblAttachments.Text = this.lblAttachments.Text  + sFormattedAttachment;
			}
		}

		/// <summary>
		/// Prefers the display name and falls back to the e-mail address when the name is empty. A
		/// null address gives an empty string.
		/// </summary>
		protected string GetFormattedAddress(IAddress address)
		{ 
			if (address != null)
			{
				if (address.DisplayName.Length > 0)
				{
					return address.DisplayName;
				}
				else 
				{
					return address.EmailAddress;
				}
			}
			else
			{
				return string.Empty;
			}

		}

		/// <summary>
		/// Returns an HTML link to DownLoad.aspx with a file-type icon and the encoded file name,
		/// or an empty string for a null attachment.
		/// </summary>
		protected string GetFormattedAttachment(IAttachment attachment)
		{ 
			if (attachment != null)
			{
				FileIconHandler fileIcon = new FileIconHandler();
				// Takes the text after the last dot. "report.final.pdf" gives "pdf". A name with
				// no dot gives LastIndexOf -1, so Substring(0) returns the whole name as the
				// extension.
				string sFileExtension = attachment.Name.Substring(attachment.Name.LastIndexOf(".") + 1);
				string sImageUrl = fileIcon.GetFileIconImageUrl(sFileExtension);

				// The mailbox and file name are URL-encoded for the query string. The sequence
				// number comes from the field that LoadPreviewPane set, so every link points back
				// to the message being shown.
				return "<a href='DownLoad.aspx?MailboxName=" + System.Web.HttpUtility.UrlEncode(this.m_sMailboxName) 
					+ "&SequenceNumber=" + this.m_nSequenceNumber 
					+ "&FileName=" + System.Web.HttpUtility.UrlEncode(attachment.Name) 
					+ "&PartReference=" + attachment.PartReference
					+ "&Encoding=" + attachment.Encoding
					+ "'><IMG SRC=" + sImageUrl + " BORDER=0 align=\"absmiddle\">" 
					+ System.Web.HttpUtility.HtmlEncode(attachment.Name) + "</a>";
			}
			else
			{
				return string.Empty;
			}

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so any designer wiring is in place before
		/// the base class raises Init.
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

		}
		#endregion
	}
}
