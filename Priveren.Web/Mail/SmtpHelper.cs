/*
 * Sends MIME messages over one SMTP connection kept in the client field. Open connects to the
 * caller's or the configured server, checks the greeting and sends EHLO, falling back to HELO.
 * OpenEx adds login, and SendMessage issues MAIL FROM, one RCPT TO per To, Cc and Bcc address,
 * then DATA. Close ends the connection, and SendMessage refuses to run until Open has set the
 * client.
 */
namespace Priveren.Web.Mail{

	using System;
	using System.Text.RegularExpressions;
	using System.Configuration;
	using Elnovik.Mail;
	using Elnovik.Mime;
	using Priveren.Web.Common;

	/// <summary>
	/// Summary description for SmtpHelper.
	/// </summary>
	public class SmtpHelper
	{

		private static System.Diagnostics.BooleanSwitch bTraceOutput = new System.Diagnostics.BooleanSwitch("SmtpTrace", "SmtpTrace");
		private SmtpClient client = null;

		public SmtpHelper()
		{
			// TraceOutput is set through the type, so each new helper sets tracing for every
			// SmtpClient from the SmtpTrace switch.
			SmtpClient.TraceOutput = bTraceOutput;
			client = null;
		}

		public void Open(string sServer){

			// The configured server is used only when the caller passes an empty string.
			String smtpHost = ConfigurationSettings.AppSettings["SmtpServer"];

			// Use the server given by the caller instead of the configured one
			if (sServer.Length > 0)
				smtpHost = sServer ;

			// Parse the port directly so that a bad value surfaces as its own error
			int smtpPort = int.Parse(ConfigurationSettings.AppSettings["SmtpPort"]);

			client = new SmtpClient();
			try{
				client.Connect(smtpHost, smtpPort);
				// 220 is the server's ready greeting; any other code aborts with the server's
				// text.
				if (client.ReplyCode != 220)
					throw new System.ApplicationException(client.ReplyText);
			}
			catch (Exception x){
				throw x;
			}

			client.Ehlo(smtpHost);
			// The reply's hundreds digit gives its class, so 502 gives 5 and 250 gives 2; a 5xx
			// reply to EHLO triggers a HELO retry.
			if (client.ReplyCode/100%10 == 5)
				// Try HELO
				client.Helo(smtpHost);

			// This checks whichever greeting was sent last.
			if (client.ReplyCode/100%10 != 2)
				throw new System.ApplicationException(client.ReplyText);
		}

		public void OpenEx(IUser user){

			Open(user.Server);
			// When CRAM-MD5 fails, RSET is sent and PLAIN is tried. Only a failure of the PLAIN
			// attempt throws.
			if (SupportsCramMd5())
			{
				client.AuthCramMd5(user.Username, user.Password);
				if (client.ReplyCode/100%10 != 2){

					client.Rset();
					client.AuthPlain(user.Username, user.Password);
					if (client.ReplyCode/100%10 != 2)
						throw new System.ApplicationException(client.ReplyText);
				}
			}
			else
			{
				client.AuthPlain(user.Username, user.Password);
				if (client.ReplyCode/100%10 != 2)
					throw new System.ApplicationException(client.ReplyText);
			}
		}
		

		/// <summary>
		/// After this the client is null, so SendMessage throws until Open is called again.
		/// </summary>
		public void Close(){
			client.Disconnect();
			client.Dispose();
			client = null;
		}

		public void SendMessage(Entity message)
		{
			if (client == null)
				throw new System.ApplicationException("");

			Elnovik.Base.ByteString sMessage = message.String;
			string sParms = "";

			// The size is declared only if the server lists SIZE; a 12345-byte message sends
			// SIZE=12345.
			if (client.HasCapability("SIZE"))
				sParms = String.Format("SIZE={0}", sMessage.Length);

			// Set the sender: extract the bare address from the From header
			Mailbox msgbox = (Mailbox)message.Headers.From.AddressAt(0);
			string sEmailAdr = String.Format("{0}@{1}", msgbox.LocalPart, msgbox.Domain);

			client.MailFrom(sEmailAdr,sParms);
			if (client.ReplyCode/100%10 != 2)
				throw new System.ApplicationException(client.ReplyText);

			// Go thru each header token and retrieve rfc822 routing email addresses
			int i;
			// Any rejected recipient aborts with the server's text before DATA is sent.
			for(i=0;i<message.Headers.To.NumAddresses;i++)
			{ 
				Mailbox addr = (Mailbox) message.Headers.To.AddressAt(i);
				String sAddr = "";

				// Use 'local@domain' when a domain is present, otherwise the local part alone
				String sName = addr.DisplayName;
				String sDomain = addr.Domain;	
				String sUser = addr.LocalPart;

				if (sDomain.Length > 0)
					sAddr = String.Format("{0}@{1}", sUser, sDomain);
				else
					sAddr = sUser;

				client.RcptTo(sAddr,"");
				if (client.ReplyCode/100%10 != 2)
					throw new System.ApplicationException(client.ReplyText);
			}
 
			for(i=0;i<message.Headers.Cc.NumAddresses;i++)
			{ 
				Address groupAddress = message.Headers.Cc.AddressAt(i);
				String sAddr = "";

				// Use 'local@domain' when a domain is present, otherwise the local part alone
				String sName = ((Mailbox)groupAddress).DisplayName;
				String sDomain = ((Mailbox)groupAddress).Domain;	
				String sUser = ((Mailbox)groupAddress).LocalPart;

				if (sDomain.Length > 0)
					sAddr = String.Format("{0}@{1}", sUser, sDomain);
				else
					sAddr = sUser;

				client.RcptTo(sAddr,"");
				if (client.ReplyCode/100%10 != 2)
					throw new System.ApplicationException(client.ReplyText);
			}
 
			for(i=0;i<message.Headers.Bcc.NumAddresses;i++)
			{ 
				Address groupAddress = message.Headers.Bcc.AddressAt(i);
				String sAddr = "";

				// Use 'local@domain' when a domain is present, otherwise the local part alone
				String sName = ((Mailbox)groupAddress).DisplayName;
				String sDomain = ((Mailbox)groupAddress).Domain;	
				String sUser = ((Mailbox)groupAddress).LocalPart;

				if (sDomain.Length > 0)
					sAddr = String.Format("{0}@{1}", sUser, sDomain);
				else
					sAddr = sUser;

				client.RcptTo(sAddr,"");
				if (client.ReplyCode/100%10 != 2)
					throw new System.ApplicationException(client.ReplyText);
			}


			// Send the text using rfc822 header/body layout
			client.Data();
			// 354 is the reply inviting the message body; anything else aborts.
			if (client.ReplyCode != 354)
				throw new System.ApplicationException(client.ReplyText);

			bool bFirst = true;
			int iFlags;
			int cRead;
			byte[] buffer = new byte[8192];

			// The bytes go out in 8192-byte blocks, and only the first is flagged FIRST_BLOCK:
			// 20000 bytes are sent as 8192, 8192 and 3616.
			System.IO.MemoryStream ms = new System.IO.MemoryStream(sMessage.Data);
			cRead = ms.Read(buffer,0,buffer.Length);
			while(cRead>0)
			{
				iFlags = SmtpClient.LINES;
				if (bFirst) 
				{
					iFlags |= SmtpClient.FIRST_BLOCK;
					bFirst = false;
				}
				client.SendLines(buffer,cRead,iFlags);
				cRead = ms.Read(buffer,0,buffer.Length);
			}

			// Conclude message with termination dot
			iFlags = SmtpClient.LAST_BLOCK | SmtpClient.LINES;
			// cRead is 0 here, so this call sends no message bytes, only the LAST_BLOCK flag.
			client.SendLines(buffer,cRead,iFlags);

			if (client.ReplyCode/100%10 != 2)
				throw new System.ApplicationException(client.ReplyText);

			// RSET clears the finished transaction so the same connection can send another
			// message.
			client.Rset();
		}

		private bool SupportsCramMd5()
		{
			bool ret = false;
			for(int i=0; i<client.NumCapabilities; i++)
			{
				string line = client.CapabilityAt(i);				
				Match m;
				// This matches CRAM-MD5 on an AUTH line, alone or after other mechanisms, followed
				// by a space, line end or end of text. AUTH PLAIN CRAM-MD5 matches, but a longer
				// name such as CRAM-MD5X does not.
				m = Regex.Match(line, @"AUTH (.+? )??CRAM-MD5([ \r\n]|\Z)", RegexOptions.IgnoreCase);
				if (m.Success)
				{
					ret = true;
					break;
				}
			}
			return ret;			
		}		
	}
}
