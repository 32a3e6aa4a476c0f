using System;
using System.Collections;
using System.IO;
using System.Text;
using Elnovik.Mail;
using MimeKit;
using Priveren.Web.Common;

namespace Priveren.Web.Mail
{
	/// <summary>
	/// A message of an IMAP4 mailbox (read by its UID), or a new message that
	/// is composed, sent through SMTP and appended to a folder as RFC 822 text.
	/// </summary>
	[Serializable]
	public class Imap4Message : IMessage
	{
		#region Variables
		private IUser _user;
		private string _folder = string.Empty;
		private int _reference;
		private string _header = string.Empty;
		private string _flags = string.Empty;
		private bool _isPlainText;
		private long _size;
		private string _charset = string.Empty;
		private System.DateTime _date = System.DateTime.Now;
		private IAddress _from;
		private ArrayList _to = new ArrayList();
		private ArrayList _cc = new ArrayList();
		private ArrayList _bcc = new ArrayList();
		private IAddress _replyTo;
		private string _subject = string.Empty;
		private string _body = string.Empty;
		private bool _hasAttachments;
		private ArrayList _attachments = new ArrayList();
		#endregion

		#region Constructors
		/// <summary>
		/// A new message to compose
		/// </summary>
		public Imap4Message()
		{
		}

		/// <summary>
		/// The message of the given UID in a folder of the user; GetMessageFromServer reads it
		/// </summary>
		public Imap4Message(IUser user, string folder, int uid)
		{
			this._user = user;
			this._folder = folder;
			this._reference = uid;
		}
		#endregion

		#region Reading
		/// <summary>
		/// Reads the message's flags, size and envelope, then the whole message
		/// (headers, body and the list of attachments)
		/// </summary>
		public void GetMessageFromServer()
		{
			// This connection reads flags, size and envelope. GetCompleteMessage then opens its
			// own connection for the full message, whose headers replace the sender and subject
			// taken here.
			Imap4Client client = new Imap4Client();
			client.Connect(this._user.Server, this._user.Port);
			client.Login(this._user.Username, Imap4Helper.QuoteString(this._user.Password));
			client.Select(this._folder);
			client.UidFetch(this._reference, "(UID FLAGS RFC822.SIZE ENVELOPE BODYSTRUCTURE)");
			for (int i = 0; i < client.NumResponses; i++)
			{
				if (client.ResponseAt(i) is FetchResponse)
				{
					this.ParseFetchResponse((FetchResponse) client.ResponseAt(i), this._user, this._folder);
				}
			}
			client.Logout();
			client.Disconnect();
			client.Dispose();

			MessageHelper helper = new Imap4Helper().GetCompleteMessage(this._user, this._folder, this._reference);
			// Without a parsed message, only the envelope data is kept.
			if (helper.Message != null)
			{
				this.ReadMessage(helper.Message);
			}
		}

		/// <summary>
		/// Takes UID, flags, size, sender, subject, date and whether it has
		/// attachments from a FETCH response
		/// </summary>
		public void ParseFetchResponse(FetchResponse response, IUser user, string folder)
		{
			this._user = user;
			this._folder = folder;
			this._reference = response.Uid;
			this._size = response.Rfc822Size;

			Imap4Helper helper = new Imap4Helper();
			this._flags = helper.GetFlags(response);
			this._hasAttachments = helper.HasAttachments(response);

			if (response.Envelope != null)
			{
				this._subject = response.Envelope.Subject == null ? string.Empty : response.Envelope.Subject;
				// Without an envelope date, _date keeps the time the object was created.
				if (response.Envelope.Date != null && response.Envelope.Date.Length > 0)
				{
					this._date = Imap4Helper.ConvertStringToDateTime(response.Envelope.Date).ToLocalTime();
				}
				if (response.Envelope.From.Length > 0 && response.Envelope.From[0] != null)
				{
					this._from = new Imap4Address(response.Envelope.From[0].DisplayName, response.Envelope.From[0].MailboxName + "@" + response.Envelope.From[0].Domain);
				}
			}
		}

		/// <summary>
		/// Takes headers, addresses, body and attachments from the parsed message
		/// </summary>
		private void ReadMessage(MimeMessage message)
		{
			MemoryStream header = new MemoryStream();
			// CRLF line ends, as an IMAP server sends them (PreviewMsg breaks the header's lines at CRLF)
			FormatOptions format = FormatOptions.Default.Clone();
			format.NewLineFormat = NewLineFormat.Dos;
			message.Headers.WriteTo(format, header);
			this._header = Encoding.UTF8.GetString(header.ToArray());

			// Only the first From and Reply-To mailbox is kept; with none, _from keeps the
			// envelope sender.
			foreach (MailboxAddress mailbox in message.From.Mailboxes)
			{
				this._from = new Imap4Address(mailbox.Name == null ? string.Empty : mailbox.Name, mailbox.Address);
				break;
			}
			foreach (MailboxAddress mailbox in message.ReplyTo.Mailboxes)
			{
				this._replyTo = new Imap4Address(mailbox.Name == null ? string.Empty : mailbox.Name, mailbox.Address);
				break;
			}
			this._to = ToAddressList(message.To);
			this._cc = ToAddressList(message.Cc);
			this._bcc = ToAddressList(message.Bcc);
			this._subject = message.Subject == null ? string.Empty : message.Subject;

			// HTML wins when both bodies exist; IsPlainText is true only without an HTML body.
			this._isPlainText = message.HtmlBody == null;
			this._body = this._isPlainText ? message.TextBody : message.HtmlBody;
			// A null body becomes empty. Line ends are then made CRLF by way of LF, so existing
			// CRLF are not doubled: a\r\nb\nc becomes a\r\nb\r\nc.
			if (this._body == null)
			{
				this._body = string.Empty;
			}
			// MimeKit gives the text with the platform's line ends; the pages look for CRLF
			this._body = this._body.Replace("\r\n", "\n").Replace("\n", "\r\n");

			// Replaced rather than appended, so reading again does not list the attachments twice.
			this._attachments = new ArrayList();
			this.ReadParts(message.Body, string.Empty);
		}

		/// <summary>
		/// Lists the attachments under their IMAP part numbers (1, 2, 2.1, ...),
		/// the numbers that BODY[part] fetches them by
		/// </summary>
		private void ReadParts(MimeEntity entity, string partReference)
		{
			if (entity == null)
			{
				return;
			}

			Multipart multipart = entity as Multipart;
			if (multipart != null)
			{
				for (int i = 0; i < multipart.Count; i++)
				{
					// Children are numbered from 1 and nested with a dot: mixed{alternative{text,
					// html}, pdf} gives 1.1, 1.2 and 2.
					this.ReadParts(multipart[i], (partReference.Length > 0 ? partReference + "." : string.Empty) + (i + 1));
				}
				return;
			}

			if (partReference.Length == 0)
			{
				// In IMAP a single-part message body is part 1.
				partReference = "1";
			}

			// The disposition file name takes precedence over the Content-Type name.
			string name = entity.ContentDisposition != null ? entity.ContentDisposition.FileName : null;
			if (name == null)
			{
				name = entity.ContentType.Name;
			}

			// A text part with no name and not marked as an attachment is body text and is not
			// listed; the first such part with a charset sets CharSet.
			if (entity is TextPart && !entity.IsAttachment && name == null)
			{
				// a text of the body
				if (this._charset.Length == 0 && entity.ContentType.Charset != null)
				{
					this._charset = entity.ContentType.Charset;
				}
				return;
			}

			// These spellings are the two that GetMessageBodyPart decodes; any other encoding
			// stays empty and the part is fetched raw. An attached message/rfc822 is no MimePart,
			// so it gets no encoding.
			string encoding = string.Empty;
			MimePart part = entity as MimePart;
			if (part != null && part.ContentTransferEncoding == ContentEncoding.Base64)
			{
				encoding = "base64";
			}
			else if (part != null && part.ContentTransferEncoding == ContentEncoding.QuotedPrintable)
			{
				encoding = "quoted-printable";
			}

			this._attachments.Add(new Imap4Attachment(name == null ? "attachment" : name, entity.ContentType.MimeType, encoding, partReference));
		}

		private static ArrayList ToAddressList(InternetAddressList list)
		{
			ArrayList addresses = new ArrayList();
			foreach (MailboxAddress mailbox in list.Mailboxes)
			{
				addresses.Add(new Imap4Address(mailbox.Name == null ? string.Empty : mailbox.Name, mailbox.Address));
			}
			return addresses;
		}
		#endregion

		#region Writing
		/// <summary>
		/// The RFC 822 message: From, To, Cc, Bcc, Subject, Date, the body
		/// (plain or HTML) and the attachments as MIME parts
		/// </summary>
		public byte[] Content
		{
			get
			{
				MimeMessage message = new MimeMessage();
				// _date is taken as local time unless its Kind is Utc.
				message.Date = new DateTimeOffset(this._date);
				if (this._from != null)
				{
					message.From.Add(new MailboxAddress(this._from.DisplayName, this._from.EmailAddress));
				}
				AddMailboxes(message.To, this._to);
				AddMailboxes(message.Cc, this._cc);
				AddMailboxes(message.Bcc, this._bcc);
				message.Subject = this._subject;

				// The text goes first in the mixed part, so it is part 1 and attachments start at
				// 2, as ReadParts numbers them.
				TextPart text = new TextPart(this._isPlainText ? "plain" : "html");
				text.Text = this._body;
				if (this._attachments.Count == 0)
				{
					message.Body = text;
				}
				else
				{
					Multipart mixed = new Multipart("mixed");
					mixed.Add(text);
					foreach (IAttachment attachment in this._attachments)
					{
						// A missing or empty type becomes application/octet-stream; every
						// attachment is written in base64, whatever its source encoding.
						MimePart part = new MimePart(MimeKit.ContentType.Parse(attachment.ContentType != null && attachment.ContentType.Length > 0 ? attachment.ContentType : "application/octet-stream"));
						part.Content = new MimeContent(new MemoryStream(attachment.Content));
						part.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment);
						part.ContentTransferEncoding = ContentEncoding.Base64;
						part.FileName = attachment.Name;
						mixed.Add(part);
					}
					message.Body = mixed;
				}

				// CRLF line ends, as SMTP and IMAP APPEND want them
				FormatOptions options = FormatOptions.Default.Clone();
				options.NewLineFormat = NewLineFormat.Dos;
				MemoryStream stream = new MemoryStream();
				message.WriteTo(options, stream);
				return stream.ToArray();
			}
		}

		private static void AddMailboxes(InternetAddressList list, ArrayList addresses)
		{
			foreach (IAddress address in addresses)
			{
				list.Add(new MailboxAddress(address.DisplayName, address.EmailAddress));
			}
		}

		/// <summary>
		/// Sends the message through the SMTP server, authenticated as the user
		/// </summary>
		public void Send(IUser user)
		{
			// SmtpHelper.SendMessage takes an Elnovik entity, so the MimeKit output is parsed
			// again into one.
			byte[] content = this.Content;
			Elnovik.Mime.Entity entity = new Elnovik.Mime.Entity(new Elnovik.Base.ByteString(content, 0, content.Length));
			entity.Parse();

			SmtpHelper smtp = new SmtpHelper();
			smtp.OpenEx(user);
			smtp.SendMessage(entity);
			smtp.Close();
		}
		#endregion

		#region IMessage Members
		public string Header
		{
			get { return this._header; }
		}

		/// <summary>
		/// The flags as a comma list, "unread" for a message not seen
		/// </summary>
		public string Flags
		{
			get { return this._flags; }
			set { this._flags = value; }
		}

		public bool IsPlainText
		{
			get { return this._isPlainText; }
			set { this._isPlainText = value; }
		}

		public long Size
		{
			get { return this._size; }
		}

		/// <summary>
		/// The UID of the message
		/// </summary>
		public int Reference
		{
			get { return this._reference; }
		}

		public string CharSet
		{
			get { return this._charset; }
		}

		public System.DateTime Date
		{
			get { return this._date; }
			set { this._date = value; }
		}

		public IAddress From
		{
			get { return this._from; }
			set { this._from = value; }
		}

		public ArrayList To
		{
			get { return this._to; }
		}

		public ArrayList Cc
		{
			get { return this._cc; }
		}

		public ArrayList Bcc
		{
			get { return this._bcc; }
		}

		public IAddress ReplyTo
		{
			get { return this._replyTo; }
		}

		public string Subject
		{
			get { return this._subject; }
			set { this._subject = value; }
		}

		public string Body
		{
			get { return this._body; }
			set { this._body = value; }
		}

		public bool HasAttachments
		{
			// True from the BODYSTRUCTURE of a fetched message, or from any listed or added
			// attachment.
			get { return this._hasAttachments || this._attachments.Count > 0; }
		}

		public ArrayList Attachments
		{
			get { return this._attachments; }
		}

		/// <summary>
		/// The attachment of the given part with its content, fetched and decoded
		/// as DownLoad fetches it
		/// </summary>
		public IAttachment GetAttachment(string partReference)
		{
			// Part references must match exactly. The content is fetched again on each call and
			// stored on the attachment. This needs _user, so on a newly composed message
			// GetMessageBodyPart throws "Invalid User".
			foreach (IAttachment attachment in this._attachments)
			{
				if (attachment.PartReference == partReference)
				{
					attachment.Content = Imap4Helper.GetMessageBodyPart(this._user, this._folder, this._reference, partReference, attachment.Encoding);
					return attachment;
				}
			}
			return null;
		}

		public void AddToAddress(IAddress address)
		{
			this._to.Add(address);
		}

		public void AddCcAddress(IAddress address)
		{
			this._cc.Add(address);
		}

		public void AddBccAddress(IAddress address)
		{
			this._bcc.Add(address);
		}

		public void AddAttachment(IAttachment attachment)
		{
			this._attachments.Add(attachment);
		}
		#endregion
	}
}
