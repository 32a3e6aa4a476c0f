// Stand-in for the IMail server's COM API (IMAILAPILib): a user's account. What the pages set is
// kept by Update() in imailuser.xml in the user's TopDirectory; a new password goes to the IMAP
// server's passwd-file. There is no IMail mailbox store: Mailboxes gives none.
using System;
using System.IO;
using System.Xml;

namespace IMAILAPILib
{
	#region Interfaces

	/// <summary>
	/// A user of a domain.
	/// </summary>
	public interface IIMailUser
	{
		/// <summary>The user's folder.</summary>
		string TopDirectory { get; }
		/// <summary>Whether the user may use web mail.</summary>
		bool EnableWebAccess { get; }
		/// <summary>Whether the user may not change the password.</summary>
		bool DisablePasswordChange { get; }
		/// <summary>The user's full name.</summary>
		string Fullname { get; set; }
		/// <summary>The user's mail address.</summary>
		string MailAddress { get; set; }
		/// <summary>Where the user's mail is forwarded to.</summary>
		string ForwardAddress { get; set; }
		/// <summary>The new password, written by Update().</summary>
		string Password { get; set; }
		/// <summary>The auto responders, one per folder (IMailInfoMgrCollection).</summary>
		object InformationManager { get; }
		/// <summary>The vacation message (IMailUserVacation).</summary>
		object Vacation { get; }
		/// <summary>The delivery rules (IMailDeliveryRuleCollection).</summary>
		object DeliveryRules { get; }
		/// <summary>The IMail mailbox store (IIMailMailboxCollection): none here.</summary>
		object Mailboxes { get; }
		/// <summary>Saves the name, addresses and password.</summary>
		void Update();
	}

	/// <summary>
	/// A user of a domain (coclass interface).
	/// </summary>
	public interface IMailUser : IIMailUser
	{
	}

	#endregion

	/// <summary>
	/// A user: the account as kept in the user's folder.
	/// </summary>
	internal class IMailUserClass : IMailUser
	{
		#region Fields

		private string name;
		private string domain;
		private string topDirectory;
		private string passwdFile;
		private UserStore store;
		private string fullname = "";
		private string mailAddress;
		private string forwardAddress = "";
		private string password;

		#endregion

		internal IMailUserClass(string name, string domain, string topDirectory, string passwdFile)
		{
			this.name = name;
			this.domain = domain;
			this.topDirectory = topDirectory;
			this.passwdFile = passwdFile;
			this.mailAddress = name + "@" + domain;
			this.store = new UserStore(topDirectory);
			XmlElement part = this.store.Read("user");
			if (part != null)
			{
				this.fullname = UserStore.Get(part, "Fullname");
				this.mailAddress = UserStore.Get(part, "MailAddress");
				this.forwardAddress = UserStore.Get(part, "ForwardAddress");
			}
		}

		#region IIMailUser Members

		public string TopDirectory
		{
			get { return this.topDirectory; }
		}

		public bool EnableWebAccess
		{
			get { return true; }
		}

		public bool DisablePasswordChange
		{
			get { return false; }
		}

		public string Fullname
		{
			get { return this.fullname; }
			set { this.fullname = value; }
		}

		public string MailAddress
		{
			get { return this.mailAddress; }
			set { this.mailAddress = value; }
		}

		public string ForwardAddress
		{
			get { return this.forwardAddress; }
			set { this.forwardAddress = value; }
		}

		public string Password
		{
			get { return this.password; }
			set { this.password = value; }
		}

		public object InformationManager
		{
			get { return new IMailInfoMgrCollectionClass(this.store); }
		}

		public object Vacation
		{
			get { return new IMailUserVacationClass(this.store); }
		}

		public object DeliveryRules
		{
			get { return new IMailDeliveryRuleCollectionClass(this.store); }
		}

		public object Mailboxes
		{
			get { return null; }
		}

		/// <summary>
		/// Saves the name and addresses; then a password that was set goes to the passwd-file.
		/// </summary>
		public void Update()
		{
			XmlElement part = UserStore.NewPart("user");
			UserStore.Set(part, "Fullname", this.fullname);
			UserStore.Set(part, "MailAddress", this.mailAddress);
			UserStore.Set(part, "ForwardAddress", this.forwardAddress);
			this.store.Write(part);
			if (this.password != null)
			{
				PasswdFile.SetPassword(this.passwdFile, this.name, this.domain, this.password);
				this.password = null;
			}
		}

		#endregion
	}
}
