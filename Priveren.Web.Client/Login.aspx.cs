/*
 * Runs the login page of a web mail client that checks credentials against an IMAP4 server named
 * in configuration. On first load, Page_Load fills the language list; changing the selection
 * switches the thread UI culture, stores it in Session, re-localizes the page and rebuilds the
 * list. A successful login issues a forms-authentication cookie, puts the user object in Session,
 * copies the user's saved preferences into Session, and then redirects. The assembly name, version
 * and file creation time go into the page as an HTML comment.
 */
using System;
using System.Reflection;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using System.Xml;
using System.IO;
using System.Configuration;

using IMAILAPILib;
using Priveren.Web.Common;
using Priveren.Web.Resources;
using Priveren.Web.Mail;

namespace Priveren.Web.Client
{
	/// <summary>
	/// Summary description for Login.
	/// </summary>
	[Localize(Mode = LocalizeAttribute.LocalizeMode.Explicit, ResourceBaseName = "Priveren.Web.Resources.Strings")]
	public class Login : System.Web.UI.Page
	{
		/// <summary>
		/// Appended directly to the user's top directory, so the leading backslash acts as the path
		/// separator.
		/// </summary>
		const string XMLFileName = @"\preferences.config";
		[Localize]
		protected System.Web.UI.WebControls.Label lblUsername;
		[Localize]
		protected System.Web.UI.WebControls.Label lblPassword;
		[Localize]
		protected System.Web.UI.WebControls.Label lblLanguage;
		protected System.Web.UI.WebControls.Label lblStatus;
		[Localize]
		protected System.Web.UI.WebControls.Button btnLogin;
		protected System.Web.UI.WebControls.Label lblServer;
		protected System.Web.UI.WebControls.TextBox txtServer;
		protected System.Web.UI.WebControls.Label lblPort;
		protected System.Web.UI.WebControls.TextBox txtPort;
		protected System.Web.UI.WebControls.TextBox txtUsername;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.Label lblVersion;
		protected System.Web.UI.WebControls.CheckBox chkPersistCookie;
		protected System.Web.UI.WebControls.DropDownList ddlLanguage;
	
		/// <summary>
		/// The version comment is rebuilt on every request, but the language list is filled only on
		/// the first load, so postbacks keep the items they already have.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			SetVersionInfo();
			// Put user code to initialize the page here
			if (!this.Page.IsPostBack) 
			{
				ResourcePage rp = new ResourcePage();
				NameValueCollection languages = rp.GetSupportedLanguages();
				// With no supported languages, a single English entry is added so that the later
				// lookup of "en-US" has an item to find.
				if (languages.Count == 0) 
				{
					ddlLanguage.Items.Add(new ListItem("English", "en-US"));
				} 
				else 
				{
					for (int i=0; i<languages.Count; i++) 
					{
						// The culture name is the item value and also the resource key for its
						// display text; for example, "de-DE" is shown as whatever ResourceText
						// returns for that key.
						string languageName = ResourceText.GetString(languages[i]);
						ddlLanguage.Items.Add(new ListItem(languageName, languages[i]));
					}
				}
				SelectCurrentLanguage();
			}
		}

		private void SetVersionInfo() 
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			string buffer = assembly.GetName().Name.ToString() + " Version: " + assembly.GetName().Version.ToString() + " ";
			// Get the creation date and time of the file
			buffer += "Created at: " +
				System.IO.File.GetCreationTime(assembly.Location.ToString()); 
			// The version text is wrapped in HTML comment markers, so it shows in the page source
			// but not in the rendered page.
			lblVersion.Text = "<!-- " + buffer + " /-->";
		}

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
			this.ddlLanguage.SelectedIndexChanged += new System.EventHandler(this.ddlLanguage_SelectedIndexChanged);
			this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Every child element of every useroptions element becomes a Session entry named after the
		/// element, holding its HTML-decoded text; for example,
		/// &lt;useroptions&gt;&lt;pagesize&gt;20&lt;/pagesize&gt;&lt;/useroptions&gt; sets
		/// Session["pagesize"] to "20". A later element with the same name overwrites an earlier
		/// one. If the file is missing, nothing is set.
		/// </summary>
		private void SetSessionVariables(IUser user) 
		{
			string tag = string.Empty;
			string tagValue = string.Empty;

			// Open the XML file
			string xmlFile = user.User.TopDirectory + XMLFileName;
			if(System.IO.File.Exists(xmlFile))
			{
				// Create a new document
				XmlDocument doc = new XmlDocument();
				// A null resolver keeps the parser from fetching external DTDs or entities.
				doc.XmlResolver = null;
				// Load the User Option profile into the document
				doc.LoadXml(System.IO.File.ReadAllText(xmlFile));
				// Retrieve all records from the file
				XmlNodeList nodeList = null;
				nodeList = doc.GetElementsByTagName("useroptions");

				// Get through all the nodeList
				foreach(XmlNode xmlNode in nodeList)
				{
					XmlNodeList childNodeList = xmlNode.ChildNodes;
					// Get trough all the childs nodes
					foreach(XmlNode childXmlNode in childNodeList)
					{
						tag = childXmlNode.Name;
						tagValue = childXmlNode.InnerText;
						// Set session properties
						Session[tag] = Server.HtmlDecode(tagValue);
					}
				}
			}
		}

		private void btnReset_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			txtServer.Text = ConfigurationSettings.AppSettings["Imap4Server"];
			txtPort.Text = ConfigurationSettings.AppSettings["Imap4Port"];
			txtUsername.Text = "";
			txtPassword.Text = "";
		}

		private void ddlLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetCurrentLanguage(ddlLanguage.SelectedItem.Value);
		}


		/// <summary>
		/// The culture is set before LocalizePage so that resources load in the new language, and
		/// the list is rebuilt afterwards so that the language names are in that language too.
		/// SelectCurrentLanguage then reads the Session value written here. A null or empty name
		/// falls back to en-US.
		/// </summary>
		private void SetCurrentLanguage(string cultureName) 
		{
			if (cultureName!=null && cultureName.Length>0) 
			{
				Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureName);
			} 
			else 
			{
				Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
			}
			Session["CurrentLanguage"] = Thread.CurrentThread.CurrentUICulture.Name;
			ResourcePage rp = new ResourcePage();
			rp.LocalizePage(this, null);
			ddlLanguage.Items.Clear();
			NameValueCollection languages = rp.GetSupportedLanguages();
			if (languages.Count == 0) 
			{
				ddlLanguage.Items.Add(new ListItem("English", "en-US"));
			} 
			else 
			{
				for (int i=0; i<languages.Count; i++) 
				{
					string languageName = ResourceText.GetString(languages[i]);
					ddlLanguage.Items.Add(new ListItem(languageName, languages[i]));
				}
			}
			SelectCurrentLanguage();
		}

		/// <summary>
		/// The selection comes from Session["CurrentLanguage"] first, then the DefaultLanguage
		/// setting, then "en-US".
		/// </summary>
		private void SelectCurrentLanguage() 
		{
			string defaultLang =  ConfigurationSettings.AppSettings["DefaultLanguage"];
			if (Session["CurrentLanguage"]!=null) 
			{
				defaultLang = (string)Session["CurrentLanguage"];
			}
			if (defaultLang!=null && defaultLang.Length>0) 
			{
				ddlLanguage.Items.FindByValue(defaultLang).Selected = true;
			} 
			else 
			{
				ddlLanguage.Items.FindByValue("en-US").Selected = true;
			}
		}

		/// <summary>
		/// Server and port are read from configuration, not from the txtServer and txtPort boxes.
		/// If Imap4Port is missing or not numeric, int.Parse throws outside the try block, so the
		/// catch below does not handle it.
		/// </summary>
		private void btnLogin_Click(object sender, System.EventArgs e)
		{
			string host = ConfigurationSettings.AppSettings["Imap4Server"];
			int port = int.Parse(ConfigurationSettings.AppSettings["Imap4Port"]);
			string username = txtUsername.Text.Trim();
			string password = txtPassword.Text.Trim();
			string invalidUser = "Invalid Username/Password.";

			try 
			{
				IUser user = new Imap4User();
				user.Server = host;
                user.Port = port;
                user.Username = username;
                user.Password = password;
                
                IUserValidater iv = new Imap4Validator();
                bool userValid = iv.ValidateUser(user);
                
                if (!userValid)
                {
                    lblStatus.Visible = true;
                    lblStatus.Text = invalidUser;
                    // When validation has loaded a user record with web access turned off, the
                    // generic message is replaced with "Access denied".
                    if (user.User != null && !user.User.EnableWebAccess)
                    {
                        lblStatus.Text = "Access denied";
                    }
                    txtUsername.Text = "";
                    txtPassword.Text = "";
                    return;
                }

                // Set the Session time before expiration
                string userData = "ValidUser";
                // The ticket expires 60 minutes after it is issued, and the checkbox decides
                // whether the cookie persists.
                FormsAuthenticationTicket tkt = new FormsAuthenticationTicket(1, username, 
                    DateTime.Now, DateTime.Now.AddMinutes(60), chkPersistCookie.Checked, userData);
                string cookieStr = FormsAuthentication.Encrypt(tkt);
                HttpCookie ck = new HttpCookie(FormsAuthentication.FormsCookieName, cookieStr);
                Response.Cookies.Add(ck);

                // Add the user to the session
                Session.Add("User", user);
                // Preferences are copied only after the user is stored and before the redirect, so
                // the next page sees both.
                SetSessionVariables(user);
                FormsAuthentication.RedirectFromLoginPage(username, chkPersistCookie.Checked);
			}
			catch (Exception ex)
			{
				// The exception message is shown to the user.
				lblStatus.Text = "Unable to log into the system.<br>Reason: " + ex.Message;
			}
		}
	}
}
