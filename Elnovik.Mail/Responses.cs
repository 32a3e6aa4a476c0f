using System;
using System.Collections;
using Elnovik.Base;

namespace Elnovik.Mail
{
	/// <summary>The Response class is the base of every IMAP4 server response.</summary>
	public class Response
	{
	}

	/// <summary>
	/// The BaseStatusResponse class is a status response: tag, keyword, an optional
	/// response code in brackets and a human readable text.
	/// </summary>
	public class BaseStatusResponse : Response
	{
		#region Fields
		private string mTag;
		private string mResponseCode;
		private string mResponseText;
		#endregion

		/// <summary>
		/// Splits a leading bracketed response code from the text. Example: "[UIDNEXT 12] Predicted
		/// next UID" gives code "UIDNEXT 12" and text "Predicted next UID". With no leading "[" or
		/// no "]", the code stays empty and the whole text is kept. A null text throws.
		/// </summary>
		internal BaseStatusResponse(string tag, string text)
		{
			this.mTag = tag;
			this.mResponseCode = "";
			this.mResponseText = text;
			if (text.StartsWith("["))
			{
				// Since text[0] is '[', the index is either -1 (no closing bracket) or at least 1,
				// never 0.
				int close = text.IndexOf(']');
				if (close > 0)
				{
					this.mResponseCode = text.Substring(1, close - 1);
					// Trim drops the space that separates the bracket from the text.
					this.mResponseText = text.Substring(close + 1).Trim();
				}
			}
		}

		#region Properties
		/// <summary>The tag, "*" if untagged, "+" for a continuation.</summary>
		public string Tag
		{
			get { return this.mTag; }
		}

		/// <summary>The text in brackets, e.g. "UIDNEXT 12"; empty if none.</summary>
		public string ResponseCode
		{
			get { return this.mResponseCode; }
		}

		/// <summary>The text after the response code.</summary>
		public string ResponseText
		{
			get { return this.mResponseText; }
		}
		#endregion
	}

	/// <summary>The OkResponse class is an OK status response.</summary>
	public class OkResponse : BaseStatusResponse
	{
		internal OkResponse(string tag, string text) : base(tag, text) { }
	}

	/// <summary>The NoResponse class is a NO status response (the command failed).</summary>
	public class NoResponse : BaseStatusResponse
	{
		internal NoResponse(string tag, string text) : base(tag, text) { }
	}

	/// <summary>The BadResponse class is a BAD status response (protocol error).</summary>
	public class BadResponse : BaseStatusResponse
	{
		internal BadResponse(string tag, string text) : base(tag, text) { }
	}

	/// <summary>The PreauthResponse class is the greeting of a connection already logged in.</summary>
	public class PreauthResponse : BaseStatusResponse
	{
		internal PreauthResponse(string text) : base("*", text) { }
	}

	/// <summary>The ByeResponse class announces that the server closes the connection.</summary>
	public class ByeResponse : BaseStatusResponse
	{
		internal ByeResponse(string text) : base("*", text) { }
	}

	/// <summary>The ContinuationResponse class asks the client for the rest of the command.</summary>
	public class ContinuationResponse : BaseStatusResponse
	{
		internal ContinuationResponse(string text) : base("+", text) { }
	}

	/// <summary>The CapabilityResponse class lists the server's capabilities.</summary>
	public class CapabilityResponse : Response
	{
		private string[] mCapabilities;

		internal CapabilityResponse(string text)
		{
			// Splitting on single spaces keeps an empty entry for each doubled space. Such entries
			// never match a real capability name.
			this.mCapabilities = text.Split(' ');
		}

		/// <summary>Tells whether the server has a capability.</summary>
		public bool HasCapability(string name)
		{
			// The comparison ignores case, so "imap4rev1" matches "IMAP4rev1".
			foreach (string capability in this.mCapabilities)
				if (String.Compare(capability, name, true) == 0)
					return true;
			return false;
		}
	}

	/// <summary>The FlagsResponse class lists the flags of the selected mailbox.</summary>
	public class FlagsResponse : Response
	{
		private FlagsData mFlags;

		internal FlagsResponse(string text)
		{
			// Trim strips parentheses and spaces at both ends before splitting. Example: "(\Seen
			// \Answered)" gives "\Seen" and "\Answered". An empty list "()" gives one empty
			// string.
			this.mFlags = new FlagsData(text.Trim('(', ')', ' ').Split(' '));
		}

		/// <summary>The flags.</summary>
		public FlagsData Flags
		{
			get { return this.mFlags; }
		}
	}

	/// <summary>The SearchResponse class holds the numbers that matched a SEARCH.</summary>
	public class SearchResponse : Response
	{
		private ArrayList mMatches = new ArrayList();

		internal SearchResponse(string text)
		{
			// Empty parts are skipped, so doubled or trailing spaces are harmless. A part that
			// isn't a number makes int.Parse throw.
			foreach (string number in text.Split(' '))
				if (number.Length > 0)
					this.mMatches.Add(int.Parse(number));
		}

		/// <summary>The number of matches.</summary>
		public int NumMatches
		{
			get { return this.mMatches.Count; }
		}

		/// <summary>The message number (or UID) of match i.</summary>
		public int Match(int i)
		{
			// An index outside 0 to NumMatches - 1 throws.
			return (int)this.mMatches[i];
		}
	}

	/// <summary>The NumberResponse class is a response holding a number: EXISTS, RECENT, EXPUNGE.</summary>
	public class NumberResponse : Response
	{
		private int mNumber;

		internal NumberResponse(int number)
		{
			this.mNumber = number;
		}

		/// <summary>The number.</summary>
		public int Number
		{
			get { return this.mNumber; }
		}
	}

	/// <summary>The ExistsResponse class tells the number of messages in the mailbox.</summary>
	public class ExistsResponse : NumberResponse
	{
		internal ExistsResponse(int number) : base(number) { }
	}

	/// <summary>The RecentResponse class tells the number of recent messages.</summary>
	public class RecentResponse : NumberResponse
	{
		internal RecentResponse(int number) : base(number) { }
	}

	/// <summary>The ExpungeResponse class tells the sequence number of an expunged message.</summary>
	public class ExpungeResponse : NumberResponse
	{
		internal ExpungeResponse(int number) : base(number) { }
	}

	/// <summary>
	/// The BaseListResponse class is a LIST or LSUB response: attributes, delimiter, name.
	/// </summary>
	public class BaseListResponse : Response
	{
		#region Fields
		private string mKeyword;
		private string mMailboxName;
		private char mDelimiter;
		private bool mNoselect;
		private bool mNoinferiors;
		#endregion

		/// <summary>
		/// The first child of rootItem must be the attribute list, followed by the delimiter and
		/// then the name. Any of them missing throws.
		/// </summary>
		internal BaseListResponse(string keyword, ListItem rootItem)
		{
			this.mKeyword = keyword;
			ListItem flags = rootItem.mChild;
			for (ListItem flag = flags.mChild; flag != null; flag = flag.mNext)
			{
				string name = flag.ToString();
				// \NonExistent is folded into Noselect, because such a mailbox can't be selected
				// either. All attribute names are compared ignoring case.
				if (String.Compare(name, "\\Noselect", true) == 0 || String.Compare(name, "\\NonExistent", true) == 0)
					this.mNoselect = true;
				else if (String.Compare(name, "\\Noinferiors", true) == 0)
					this.mNoinferiors = true;
			}
			ListItem delim = flags.mNext;
			// A NIL or empty delimiter leaves '\0'. Otherwise only its first character is kept.
			if (!delim.mIsNil && delim.ToString().Length > 0)
				this.mDelimiter = delim.ToString()[0];
			this.mMailboxName = Imap4Client.DecodeName(delim.mNext.ToString());
		}

		#region Properties
		/// <summary>The mailbox name.</summary>
		public string MailboxName
		{
			get { return this.mMailboxName; }
		}

		/// <summary>The hierarchy delimiter, '\0' if NIL.</summary>
		public char Delimiter
		{
			get { return this.mDelimiter; }
		}

		/// <summary>The mailbox can't be selected.</summary>
		public bool Noselect
		{
			get { return this.mNoselect; }
		}

		/// <summary>The mailbox can have no children.</summary>
		public bool Noinferiors
		{
			get { return this.mNoinferiors; }
		}
		#endregion
	}

	/// <summary>The StatusResponse class holds the counts of a STATUS command.</summary>
	public class StatusResponse : Response
	{
		private string mMailboxName;
		private int mMessages;
		private int mUnseen;

		internal StatusResponse(ListItem rootItem)
		{
			ListItem name = rootItem.mChild;
			this.mMailboxName = Imap4Client.DecodeName(name.ToString());
			// Walks the list as key/value pairs. A trailing key without a value ends the loop.
			// Unknown keys are skipped, and a count that is absent stays 0.
			for (ListItem key = name.mNext.mChild; key != null && key.mNext != null; key = key.mNext.mNext)
			{
				// Upper-casing makes the key match ignore case.
				string item = key.ToString().ToUpper();
				if (item == "MESSAGES")
					this.mMessages = int.Parse(key.mNext.ToString());
				else if (item == "UNSEEN")
					this.mUnseen = int.Parse(key.mNext.ToString());
			}
		}

		/// <summary>The mailbox name.</summary>
		public string MailboxName
		{
			get { return this.mMailboxName; }
		}

		/// <summary>The number of messages.</summary>
		public int Messages
		{
			get { return this.mMessages; }
		}

		/// <summary>The number of unseen messages.</summary>
		public int Unseen
		{
			get { return this.mUnseen; }
		}
	}
}
