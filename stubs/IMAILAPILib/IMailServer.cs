// Stand-in for the IMail server's COM API (IMAILAPILib): the server object, its session and
// the domain and user lookup. Domains are read from the registry key that the IMail server
// (here the project's hosts script) writes: HKLM SOFTWARE\Priveren\IMail\Domains\<domain>.
using System;
using System.IO;
using Microsoft.Win32;

namespace IMAILAPILib
{
	#region Interfaces

	/// <summary>
	/// The IMail server: connects a web session and gives its domains.
	/// </summary>
	public interface IMailServer
	{
		/// <summary>Opens the session of a user who logged in on the web.</summary>
		void WebConnect(string host, string userName, string password);
		/// <summary>The session that WebConnect opened (IMailSession).</summary>
		object Session { get; }
		/// <summary>The server's domains (IMailDomainCollection).</summary>
		object Domains { get; }
	}

	/// <summary>
	/// A web session of the IMail server.
	/// </summary>
	public interface IMailSession
	{
		/// <summary>The domain of the user who connected.</summary>
		string DomainName { get; }
		/// <summary>Whether the user administers the server.</summary>
		bool ServerAdmin { get; }
	}

	/// <summary>
	/// The domains of the server.
	/// </summary>
	public interface IMailDomainCollection
	{
		/// <summary>The domain of that name (IMailDomain), or null.</summary>
		object Item(object index);
	}

	/// <summary>
	/// A domain of the server.
	/// </summary>
	public interface IMailDomain
	{
		/// <summary>The users of the domain (IMailUserCollection).</summary>
		object Users { get; }
	}

	/// <summary>
	/// The users of a domain.
	/// </summary>
	public interface IMailUserCollection
	{
		/// <summary>The user of that name (IMailUser), or null.</summary>
		object Item(object index);
	}

	#endregion

	/// <summary>
	/// The server object (coclass of IMailServer).
	/// </summary>
	public class IMailServerClass : IMailServer
	{
		#region Fields

		/// <summary>Registry key that holds one subkey per domain.</summary>
		internal const string DomainsKey = @"SOFTWARE\Priveren\IMail\Domains";

		private IMailSessionClass session;

		#endregion

		#region IMailServer Members

		/// <summary>
		/// Opens the session. The user's password was checked by the IMAP login before; the
		/// domain is the one after the '@' of the user name, else the one named as the host,
		/// else the first domain of the registry that is not an alias ("Official" unset).
		/// </summary>
		public void WebConnect(string host, string userName, string password)
		{
			string domain = "";
			int at = userName.IndexOf("@");
			if (at != -1)
			{
				domain = userName.Substring(at + 1);
			}
			else
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(DomainsKey);
				if (key != null)
				{
					try
					{
						foreach (string name in key.GetSubKeyNames())
						{
							if (string.Compare(name, host, true) == 0)
							{
								domain = name;
								break;
							}
							RegistryKey domainKey = key.OpenSubKey(name);
							if (domain.Length == 0 && domainKey != null && domainKey.GetValue("Official") == null)
							{
								domain = name;
							}
							if (domainKey != null) domainKey.Close();
						}
					}
					finally
					{
						key.Close();
					}
				}
			}
			this.session = new IMailSessionClass(domain);
		}

		/// <summary>The session that WebConnect opened.</summary>
		public object Session
		{
			get { return this.session; }
		}

		/// <summary>The server's domains.</summary>
		public object Domains
		{
			get { return new IMailDomainCollectionClass(); }
		}

		#endregion
	}

	/// <summary>
	/// A web session: its domain; never a server administrator.
	/// </summary>
	internal class IMailSessionClass : IMailSession
	{
		private string domainName;

		internal IMailSessionClass(string domainName)
		{
			this.domainName = domainName;
		}

		public string DomainName
		{
			get { return this.domainName; }
		}

		public bool ServerAdmin
		{
			get { return false; }
		}
	}

	/// <summary>
	/// The domains: one registry key each, with TopDir (the domain's folder) and PasswdFile (the
	/// IMAP server's passwd-file, where a user's new password goes).
	/// </summary>
	internal class IMailDomainCollectionClass : IMailDomainCollection
	{
		public object Item(object index)
		{
			string name = index.ToString();
			RegistryKey key = Registry.LocalMachine.OpenSubKey(IMailServerClass.DomainsKey + @"\" + name);
			if (key == null)
			{
				return null;
			}
			try
			{
				string topDir = key.GetValue("TopDir") as string;
				if (topDir == null)
				{
					return null;
				}
				return new IMailDomainClass(name, topDir, key.GetValue("PasswdFile") as string);
			}
			finally
			{
				key.Close();
			}
		}
	}

	/// <summary>
	/// A domain: its name, folder and passwd-file.
	/// </summary>
	internal class IMailDomainClass : IMailDomain
	{
		internal string name;
		internal string topDir;
		internal string passwdFile;

		internal IMailDomainClass(string name, string topDir, string passwdFile)
		{
			this.name = name;
			this.topDir = topDir;
			this.passwdFile = passwdFile;
		}

		public object Users
		{
			get { return new IMailUserCollectionClass(this); }
		}
	}

	/// <summary>
	/// The users of a domain; each has the folder TopDir/users/&lt;user&gt;.
	/// </summary>
	internal class IMailUserCollectionClass : IMailUserCollection
	{
		private IMailDomainClass domain;

		internal IMailUserCollectionClass(IMailDomainClass domain)
		{
			this.domain = domain;
		}

		public object Item(object index)
		{
			string name = index.ToString();
			string topDirectory = Path.Combine(Path.Combine(this.domain.topDir, "users"), name);
			Directory.CreateDirectory(topDirectory);
			return new IMailUserClass(name, this.domain.name, topDirectory, this.domain.passwdFile);
		}
	}
}
