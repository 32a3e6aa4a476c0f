// Stand-in for the IMail server's COM API (IMAILAPILib): the IMail mailbox store's types. The
// stand-in has no mailbox store (IIMailUser.Mailboxes gives none), so the mail code reads the
// folders over IMAP; these types only let that code compile.
using System;
using System.Collections;

namespace IMAILAPILib
{
	/// <summary>
	/// A user's IMail mailboxes.
	/// </summary>
	public interface IIMailMailboxCollection
	{
		/// <summary>The mailbox of a .mbx file (IIMailMailbox), or null.</summary>
		object Item(object index);
	}

	/// <summary>
	/// An IMail mailbox.
	/// </summary>
	public interface IIMailMailbox
	{
		/// <summary>The highest UID given.</summary>
		int LastUidl { get; }
		/// <summary>The messages (IIMailMessageCollection).</summary>
		object Messages { get; }
	}

	/// <summary>
	/// The messages of a mailbox.
	/// </summary>
	public interface IIMailMessageCollection : IEnumerable
	{
	}

	/// <summary>
	/// A message of a mailbox.
	/// </summary>
	public interface IIMailMessage
	{
		/// <summary>The UID.</summary>
		int Uidl { get; }
		/// <summary>IMailMessageFlags bits.</summary>
		int Flags { get; }
		/// <summary>Size in bytes.</summary>
		int Size { get; }
		/// <summary>The From header.</summary>
		string From { get; }
		/// <summary>The Subject header.</summary>
		string Subject { get; }
		/// <summary>The date.</summary>
		DateTime Date { get; }
	}

	/// <summary>
	/// Flags of a message.
	/// </summary>
	public enum IMailMessageFlags
	{
		/// <summary>Seen.</summary>
		IMAIL_MESSAGE_READ = 0x01,
		/// <summary>Answered.</summary>
		IMAIL_MESSAGE_ANSWERED = 0x02,
		/// <summary>Flagged.</summary>
		IMAIL_MESSAGE_FLAGGED = 0x04,
		/// <summary>Deleted.</summary>
		IMAIL_MESSAGE_DELETED = 0x08,
		/// <summary>Draft.</summary>
		IMAIL_MESSAGE_DRAFT = 0x10,
		/// <summary>Has attachments.</summary>
		IMAIL_MESSAGE_ATTACHED = 0x20
	}
}
