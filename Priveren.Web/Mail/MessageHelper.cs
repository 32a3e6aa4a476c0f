using System;
using System.IO;
using MimeKit;
using Priveren.Web.Common;

namespace Priveren.Web.Mail
{
	/// <summary>
	/// A complete message of a mailbox (BODY[]), as Imap4Helper.GetCompleteMessage
	/// fetches it, parsed into its MIME parts.
	/// </summary>
	public class MessageHelper
	{
		#region Variables
		private IUser _user;
		private string _mailbox;
		private int _sequenceNumber;
		private MimeMessage _message;
		#endregion

		/// <summary>
		/// Only records where the message lives; nothing is fetched or parsed until Parse is
		/// called.
		/// </summary>
		public MessageHelper(IUser user, string mailbox, int sequencenumber)
		{
			this._user = user;
			this._mailbox = mailbox;
			this._sequenceNumber = sequencenumber;
		}

		/// <summary>
		/// The parsed message; null until Parse has been called
		/// </summary>
		internal MimeMessage Message
		{
			get { return this._message; }
		}

		/// <summary>
		/// Parses the RFC 822 message
		/// </summary>
		public void Parse(byte[] data)
		{
			// Each call replaces the previously parsed message. MimeMessage.Load reads the whole
			// stream, so all of data must be present.
			this._message = MimeMessage.Load(new MemoryStream(data));
		}
	}
}
