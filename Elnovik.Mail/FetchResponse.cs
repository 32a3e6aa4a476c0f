using System;
using System.Collections;
using Elnovik.Base;

namespace Elnovik.Mail
{
	/// <summary>
	/// The FetchResponse class holds the data items of one message of a FETCH:
	/// UID, FLAGS, INTERNALDATE, RFC822.SIZE, ENVELOPE, BODYSTRUCTURE and a BODY[section].
	/// </summary>
	public class FetchResponse : Response
	{
		#region Fields
		private int mNumber;
		/// <summary>
		/// 0 when UID was not fetched; mRfc822Size is 0 in the same way.
		/// </summary>
		private int mUid;
		private int mRfc822Size;
		private string mInternalDate;
		private FlagsData mFlags;
		private EnvelopeData mEnvelope;
		private BodyStructureData mBodyStructure;
		private BodySectionData mBodySection;
		#endregion

		/// <summary>
		/// number is the message sequence number and rootItem the attribute list of the FETCH.
		/// Attributes not present keep their defaults: 0 for the numbers, null for the rest.
		/// </summary>
		internal FetchResponse(int number, ListItem rootItem)
		{
			this.mNumber = number;
			// Steps two items at a time over name/value pairs. An unknown name is skipped with its
			// value, and a trailing name without a value ends the loop.
			for (ListItem key = rootItem.mChild; key != null && key.mNext != null; key = key.mNext.mNext)
			{
				// Names are compared upper-cased, so "uid" and "UID" both match. This also
				// upper-cases any section text taken from the name below.
				string name = key.ToString().ToUpper();
				ListItem value = key.mNext;
				// Plain BODY without brackets is parsed as a body structure. Only the first
				// BODY[...] is kept, and its section is the text between "BODY[" and the first
				// ']': "BODY[1.2]" gives "1.2" and "BODY[]<0>" gives "". A NIL value gives empty
				// content.
				if (name == "UID")
					this.mUid = int.Parse(value.ToString());
				else if (name == "RFC822.SIZE")
					this.mRfc822Size = int.Parse(value.ToString());
				else if (name == "INTERNALDATE")
					this.mInternalDate = value.ToString();
				else if (name == "FLAGS")
					this.mFlags = new FlagsData(value);
				else if (name == "ENVELOPE")
					this.mEnvelope = new EnvelopeData(value);
				else if (name == "BODYSTRUCTURE" || name == "BODY")
					this.mBodyStructure = new BodyStructureData(value);
				else if (name.StartsWith("BODY[") && this.mBodySection == null)
					this.mBodySection = new BodySectionData(name.Substring(5, name.IndexOf(']') - 5), value.mIsNil ? ByteString.Empty : value.ToByteString());
			}
		}

		#region Properties
		/// <summary>The message sequence number.</summary>
		public int Number { get { return this.mNumber; } }
		/// <summary>The UID.</summary>
		public int Uid { get { return this.mUid; } }
		/// <summary>The size of the message in bytes.</summary>
		public int Rfc822Size { get { return this.mRfc822Size; } }
		/// <summary>The INTERNALDATE text, e.g. "10-Dec-2026 18:10:40 +0000"; null if not fetched.</summary>
		public string InternalDate { get { return this.mInternalDate; } }
		/// <summary>The flags; null if not fetched.</summary>
		public FlagsData Flags { get { return this.mFlags; } }
		/// <summary>The envelope; null if not fetched.</summary>
		public EnvelopeData Envelope { get { return this.mEnvelope; } }
		/// <summary>The body structure; null if not fetched.</summary>
		public BodyStructureData BodyStructure { get { return this.mBodyStructure; } }
		/// <summary>The first body section fetched; null if none.</summary>
		public BodySectionData BodySection { get { return this.mBodySection; } }
		#endregion

		#region Helpers
		/// <summary>
		/// Both null (reading past the end of a short list) and NIL give "", so the parsers below
		/// never store a null string from here.
		/// </summary>
		internal static string Text(ListItem item)
		{
			if (item == null || item.mIsNil)
				return "";
			Elnovik.Mime.Text text = new Elnovik.Mime.Text(item.ToByteString());
			text.Parse();
			return text.UnicodeText;
		}

		/// <summary>
		/// Null-safe, so a chain of Next calls past the end of a list stays null instead of
		/// throwing. Text and the list readers then yield empty values.
		/// </summary>
		internal static ListItem Next(ListItem item)
		{
			return item == null ? null : item.mNext;
		}
		#endregion
	}

	/// <summary>The FlagsData class is a list of message flags.</summary>
	public class FlagsData
	{
		/// <summary>
		/// Flags keep the case the server sent; only HasFlag ignores case.
		/// </summary>
		private ArrayList mFlags = new ArrayList();

		internal FlagsData(ListItem list)
		{
			for (ListItem flag = list.mChild; flag != null; flag = flag.mNext)
				this.mFlags.Add(flag.ToString());
		}

		/// <summary>
		/// Empty entries are skipped, such as those left by splitting "\\Seen  \\Draft" on single
		/// spaces.
		/// </summary>
		internal FlagsData(string[] flags)
		{
			foreach (string flag in flags)
				if (flag.Length > 0)
					this.mFlags.Add(flag);
		}

		/// <summary>Tells whether the list holds a flag (ignoring case), e.g. "\\seen".</summary>
		public bool HasFlag(string flag)
		{
			foreach (string f in this.mFlags)
				if (String.Compare(f, flag, true) == 0)
					return true;
			return false;
		}

		/// <summary>The flags separated by spaces.</summary>
		public override string ToString()
		{
			return String.Join(" ", (string[])this.mFlags.ToArray(typeof(string)));
		}
	}

	/// <summary>The EnvelopeData class is the ENVELOPE of a message; texts decoded.</summary>
	public class EnvelopeData
	{
		#region Fields
		private string mDate, mSubject, mInReplyTo, mMessageId;
		private AddressData[] mFrom, mSender, mReplyTo, mTo, mCc, mBcc;
		#endregion

		/// <summary>
		/// ENVELOPE fields come in a fixed order: date, subject, from, sender, reply-to, to, cc,
		/// bcc, in-reply-to, message-id. Each read starts from the item before, so the steps must
		/// not be reordered. A short list leaves the remaining fields as "" or empty arrays.
		/// </summary>
		internal EnvelopeData(ListItem list)
		{
			ListItem item = list.mChild;
			this.mDate = FetchResponse.Text(item);
			item = FetchResponse.Next(item);
			this.mSubject = FetchResponse.Text(item);
			item = FetchResponse.Next(item);
			this.mFrom = Addresses(item);
			item = FetchResponse.Next(item);
			this.mSender = Addresses(item);
			item = FetchResponse.Next(item);
			this.mReplyTo = Addresses(item);
			item = FetchResponse.Next(item);
			this.mTo = Addresses(item);
			item = FetchResponse.Next(item);
			this.mCc = Addresses(item);
			item = FetchResponse.Next(item);
			this.mBcc = Addresses(item);
			item = FetchResponse.Next(item);
			this.mInReplyTo = FetchResponse.Text(item);
			item = FetchResponse.Next(item);
			this.mMessageId = FetchResponse.Text(item);
		}

		/// <summary>
		/// An absent list gives an empty array, so the address properties are never null.
		/// </summary>
		private static AddressData[] Addresses(ListItem list)
		{
			ArrayList addresses = new ArrayList();
			for (ListItem address = list == null ? null : list.mChild; address != null; address = address.mNext)
				addresses.Add(new AddressData(address));
			return (AddressData[])addresses.ToArray(typeof(AddressData));
		}

		#region Properties
		/// <summary>The Date header.</summary>
		public string Date { get { return this.mDate; } }
		/// <summary>The Subject header.</summary>
		public string Subject { get { return this.mSubject; } }
		/// <summary>The From addresses.</summary>
		public AddressData[] From { get { return this.mFrom; } }
		/// <summary>The Sender addresses.</summary>
		public AddressData[] Sender { get { return this.mSender; } }
		/// <summary>The Reply-To addresses.</summary>
		public AddressData[] ReplyTo { get { return this.mReplyTo; } }
		/// <summary>The To addresses.</summary>
		public AddressData[] To { get { return this.mTo; } }
		/// <summary>The Cc addresses.</summary>
		public AddressData[] Cc { get { return this.mCc; } }
		/// <summary>The Bcc addresses.</summary>
		public AddressData[] Bcc { get { return this.mBcc; } }
		/// <summary>The In-Reply-To header.</summary>
		public string InReplyTo { get { return this.mInReplyTo; } }
		/// <summary>The Message-ID header.</summary>
		public string MessageId { get { return this.mMessageId; } }
		#endregion
	}

	/// <summary>The AddressData class is an address of an envelope: (name adl mailbox host).</summary>
	public class AddressData
	{
		private string mDisplayName, mMailboxName, mDomain;

		/// <summary>
		/// An address has four items (name adl mailbox host); the second one is skipped.
		/// </summary>
		internal AddressData(ListItem list)
		{
			ListItem item = list.mChild;
			this.mDisplayName = FetchResponse.Text(item);
			item = FetchResponse.Next(FetchResponse.Next(item));
			this.mMailboxName = FetchResponse.Text(item);
			this.mDomain = FetchResponse.Text(FetchResponse.Next(item));
		}

		/// <summary>The display name; empty if none.</summary>
		public string DisplayName { get { return this.mDisplayName; } }
		/// <summary>The local part.</summary>
		public string MailboxName { get { return this.mMailboxName; } }
		/// <summary>The domain.</summary>
		public string Domain { get { return this.mDomain; } }
	}

	/// <summary>The ParameterData class is a name and value of a parameter list.</summary>
	public class ParameterData
	{
		private string mName, mValue;

		internal ParameterData(string name, string value)
		{
			this.mName = name;
			this.mValue = value;
		}

		/// <summary>The name, e.g. "charset".</summary>
		public string Name { get { return this.mName; } }
		/// <summary>The value, encoded words decoded.</summary>
		public string Value { get { return this.mValue; } }
	}

	/// <summary>
	/// The BodyStructureData class is a BODYSTRUCTURE: a single part, or a multipart
	/// with its parts.
	/// </summary>
	public class BodyStructureData
	{
		#region Fields
		private ArrayList mParts = new ArrayList();
		private string mMediaType, mMediaSubtype, mId = "", mDescription = "", mEncoding = "", mDisposition = "";
		private int mSize;
		/// <summary>
		/// mDispositionParams starts empty so its count is 0 when no disposition is sent. mParams
		/// is set on both constructor paths.
		/// </summary>
		private ParameterData[] mParams, mDispositionParams = new ParameterData[0];
		#endregion

		/// <summary>
		/// A part whose first item is itself a list is a multipart. Its leading lists are its
		/// parts, each parsed recursively by this constructor.
		/// </summary>
		internal BodyStructureData(ListItem list)
		{
			ListItem item = list.mChild;
			if (item != null && item.mChild != null)
			{
				// multipart: parts, subtype [params disposition ...]
				for (; item != null && item.mChild != null; item = item.mNext)
					this.mParts.Add(new BodyStructureData(item));
				// A multipart has no Id, Description, Encoding or Size, so those stay "" and 0.
				this.mMediaType = "multipart";
				this.mMediaSubtype = FetchResponse.Text(item);
				item = FetchResponse.Next(item);
				// Extension data is the parameters, then the disposition. Either may be absent,
				// which gives empty values.
				this.mParams = Params(item);
				SetDisposition(FetchResponse.Next(item));
				return;
			}
			// Fixed positions: 0 type, 1 subtype, 2 parameters, 3 id, 4 description, 5 encoding, 6
			// size, then type-specific fields. Twelve slots reach index 11, the disposition of a
			// message/rfc822 part. Later items are ignored, and items the server leaves out stay
			// null.
			ListItem[] fields = new ListItem[12];
			for (int i = 0; i < fields.Length && item != null; i++, item = item.mNext)
				fields[i] = item;
			this.mMediaType = FetchResponse.Text(fields[0]);
			this.mMediaSubtype = FetchResponse.Text(fields[1]);
			this.mParams = Params(fields[2]);
			this.mId = FetchResponse.Text(fields[3]);
			this.mDescription = FetchResponse.Text(fields[4]);
			this.mEncoding = FetchResponse.Text(fields[5]);
			// A NIL or absent size leaves 0.
			if (fields[6] != null && !fields[6].mIsNil)
				this.mSize = int.Parse(fields[6].ToString());
			// text adds lines; message/rfc822 adds envelope, body and lines; then md5, disposition
			int ext = 7;
			// ext is the index of the MD5 field: 7 for a basic part, 8 for text, 10 for
			// message/rfc822. The disposition then sits at 8, 9 or 11.
			if (String.Compare(this.mMediaType, "text", true) == 0)
				ext = 8;
			else if (String.Compare(this.mMediaType, "message", true) == 0 && String.Compare(this.mMediaSubtype, "rfc822", true) == 0)
				ext = 10;
			SetDisposition(fields[ext + 1]);
		}

		/// <summary>
		/// The disposition is a list (type params). When it is NIL or absent, "" and the empty
		/// parameter array are kept.
		/// </summary>
		private void SetDisposition(ListItem item)
		{
			if (item != null && item.mChild != null)
			{
				this.mDisposition = FetchResponse.Text(item.mChild);
				this.mDispositionParams = Params(item.mChild.mNext);
			}
		}

		/// <summary>
		/// Reads name/value pairs; a trailing name without a value is dropped. An absent list gives
		/// an empty array, so mParams is never null after construction.
		/// </summary>
		private static ParameterData[] Params(ListItem list)
		{
			ArrayList result = new ArrayList();
			for (ListItem name = list == null ? null : list.mChild; name != null && name.mNext != null; name = name.mNext.mNext)
				result.Add(new ParameterData(FetchResponse.Text(name), FetchResponse.Text(name.mNext)));
			return (ParameterData[])result.ToArray(typeof(ParameterData));
		}

		#region Properties and methods
		/// <summary>The number of parts of a multipart, 0 for a single part.</summary>
		public int NumBodyParts { get { return this.mParts.Count; } }
		/// <summary>Part i of a multipart.</summary>
		public BodyStructureData BodyPart(int i) { return (BodyStructureData)this.mParts[i]; }
		/// <summary>The media type, e.g. "text" or "multipart".</summary>
		public string MediaType { get { return this.mMediaType; } }
		/// <summary>The media subtype, e.g. "plain" or "mixed".</summary>
		public string MediaSubtype { get { return this.mMediaSubtype; } }
		/// <summary>The number of Content-Type parameters.</summary>
		public int NumContentTypeParams { get { return this.mParams.Length; } }
		/// <summary>Content-Type parameter i.</summary>
		public ParameterData ContentTypeParam(int i) { return this.mParams[i]; }
		/// <summary>The Content-ID.</summary>
		public string Id { get { return this.mId; } }
		/// <summary>The Content-Description.</summary>
		public string Description { get { return this.mDescription; } }
		/// <summary>The Content-Transfer-Encoding, e.g. "base64".</summary>
		public string Encoding { get { return this.mEncoding; } }
		/// <summary>The size of the encoded part in bytes.</summary>
		public int Size { get { return this.mSize; } }
		/// <summary>The Content-Disposition, e.g. "attachment"; empty if none.</summary>
		public string Disposition { get { return this.mDisposition; } }
		/// <summary>The number of Content-Disposition parameters.</summary>
		public int NumDispositionParams { get { return this.mDispositionParams.Length; } }
		/// <summary>Content-Disposition parameter i, e.g. filename.</summary>
		public ParameterData DispositionParam(int i) { return this.mDispositionParams[i]; }
		#endregion
	}

	/// <summary>The BodySectionData class is a BODY[section] of a FETCH.</summary>
	public class BodySectionData
	{
		private string mSection;
		private ByteString mContent;

		internal BodySectionData(string section, ByteString content)
		{
			this.mSection = section;
			this.mContent = content;
		}

		/// <summary>The section, e.g. "HEADER" or "1.2"; empty for the whole message.</summary>
		public string Section { get { return this.mSection; } }
		/// <summary>The bytes of the section (Data is exactly the content).</summary>
		public ByteString Content { get { return this.mContent; } }
	}
}
