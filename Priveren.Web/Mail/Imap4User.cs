using System;
using IMAILAPILib;
using Priveren.Web.Common;

namespace Priveren.Web.Mail
{
	/// <summary>
	/// The logged-in user of an IMAP4 server: created by Login, filled by
	/// Imap4Validator with the IMail session and user, kept in the Session.
	/// </summary>
	[Serializable]
	public class Imap4User : IUser
	{
		#region Variables
		private string _server = string.Empty;
		private int _port;
		private string _username = string.Empty;
		private string _password = string.Empty;
		private IMailSession _session;
		private IMailUser _user;
		#endregion

		/// <summary>
		/// Port stays 0 until set; Imap4Validator and SearchHelper pass it to Imap4Client.Connect
		/// as it is.
		/// </summary>
		public Imap4User()
		{
		}

		#region IUser Members
		/// <summary>
		/// The IMAP4 server's name
		/// </summary>
		public string Server
		{
			get { return this._server; }
			set { this._server = value; }
		}

		/// <summary>
		/// The IMAP4 server's port
		/// </summary>
		public int Port
		{
			get { return this._port; }
			set { this._port = value; }
		}

		/// <summary>
		/// The login name
		/// </summary>
		public string Username
		{
			get { return this._username; }
			set { this._username = value; }
		}

		/// <summary>
		/// The password
		/// </summary>
		public string Password
		{
			// The password is kept as entered, because Imap4Validator passes it to IMAP and IMail
			// and SmtpHelper.OpenEx uses it for SMTP authentication.
			get { return this._password; }
			set { this._password = value; }
		}

		/// <summary>
		/// The IMail session of the user
		/// </summary>
		public IMailSession Session
		{
			get { return this._session; }
			set { this._session = value; }
		}

		/// <summary>
		/// The IMail user
		/// </summary>
		public IMailUser User
		{
			// Stays null when ValidateUser finds no IMail domain or user. WgsContactSource reads
			// User.MailAddress, so it needs this set.
			get { return this._user; }
			set { this._user = value; }
		}
		#endregion
	}
}
