/*
 * Validates a user by logging in to the IMAP server named on the user after rejecting credentials
 * that contain line breaks. After a successful login it opens a mail-server session with the raw
 * credentials and stores it on the user, which must be an Imap4User. When the session has a
 * domain, it also looks up the account and rejects it if web access is off.
 */
using System;
using Elnovik.Mail;
using Priveren.Web.Common;
using IMAILAPILib ;

namespace Priveren.Web.Mail
{
	public class Imap4Validator :	IUserValidater
	{
		public Imap4Validator()
		{
		}

		#region IUserValidater Members

		public bool ValidateUser(IUser user)
		{
			// A CR or LF would end the IMAP command line early.
			if ( ContainsLineBreak(user.Username) || ContainsLineBreak(user.Password))
			{
				return false;
			}

			Imap4Client imapClient=new Imap4Client();
			try
			{

			imapClient.Connect(user.Server,user.Port);
			// Credentials go as IMAP quoted strings, so a"b is sent as "a\"b".
			imapClient.Login(QuoteImapString(user.Username),QuoteImapString(user.Password));
			if ( imapClient.CommandStatus==Imap4StatusCode.Ok)
				{
				IMailServer server=new IMailServerClass();
				IMailSession session=null;

				if ( server!=null)
				{
					server.WebConnect(user.Server,user.Username,user.Password);
					session=(IMailSession)server.Session;

					// is there a domain set ?
					((Imap4User)user).Session=session;
					if ( session.DomainName!=null&& session.DomainName.Length>0)
					{
						IMailDomainCollection domains=(IMailDomainCollection) server.Domains;
						IMailDomain domain =(IMailDomain)domains.Item(session.DomainName);
						if ( domain!=null)
						{
							IMailUserCollection users=(IMailUserCollection)domain.Users;
							string userName=user.Username;
	
							int index=userName.IndexOf("@");
							if ( -1!=index)
							{
								// Keeps only the part before '@', so name@host becomes name.
								userName=userName.Remove(index,userName.Length-index);
							}

							IMailUser imailUser =(IMailUser)users.Item(userName);
							if ( imailUser!=null)
							{	
								((Imap4User)user).User=imailUser;
								// An account that is not found still passes; only a found account
								// with web access off is rejected.
								if ( !user.User.EnableWebAccess)
								{
									return false;
								}
							}
					
						}
					}
					
				}
				return true;
				}
			return false;
			}
			finally
			{
				imapClient.Dispose();
			}
		}

		private static bool ContainsLineBreak(string value)
		{
			return value!=null && value.IndexOfAny(new char[] { '\r', '\n' })!=-1;
		}

		private static string QuoteImapString(string value)
		{
			return "\"" + (value ?? "").Replace("\\","\\\\").Replace("\"","\\\"") + "\"";
		}

		#endregion
	}
}
