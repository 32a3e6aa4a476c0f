// Stands in for Elnovik.Mime (outside library): Entity, an RFC 2822 message with its address headers, the members the project calls.
using System.Text.RegularExpressions;
using Elnovik.Base;

namespace Elnovik.Mime
{
	/// <summary>
	/// A MIME entity (a whole message): its bytes and its headers.
	/// </summary>
	public class Entity
	{
		private ByteString mString;
		private EntityHeaders mHeaders;

		/// <summary>An entity to be parsed from its bytes.</summary>
		public Entity(ByteString str)
		{
			this.mString = str;
			this.mHeaders = new EntityHeaders("");
		}

		/// <summary>The bytes of the entity.</summary>
		public ByteString String
		{
			get { return this.mString; }
		}

		/// <summary>The headers (valid after Parse).</summary>
		public EntityHeaders Headers
		{
			get { return this.mHeaders; }
		}

		/// <summary>Parses the header block (up to the first empty line).</summary>
		public void Parse()
		{
			string text = this.mString.ToString();
			Match end = Regex.Match(text, @"\r?\n\r?\n");
			this.mHeaders = new EntityHeaders(end.Success ? text.Substring(0, end.Index) : text);
		}
	}

	/// <summary>
	/// The address headers of an entity; an absent header is an empty list.
	/// </summary>
	public class EntityHeaders
	{
		private AddressList mFrom, mTo, mCc, mBcc;

		internal EntityHeaders(string block)
		{
			this.mFrom = List(block, "From");
			this.mTo = List(block, "To");
			this.mCc = List(block, "Cc");
			this.mBcc = List(block, "Bcc");
		}

		/// <summary>The From header.</summary>
		public AddressList From { get { return this.mFrom; } }
		/// <summary>The To header.</summary>
		public AddressList To { get { return this.mTo; } }
		/// <summary>The Cc header.</summary>
		public AddressList Cc { get { return this.mCc; } }
		/// <summary>The Bcc header.</summary>
		public AddressList Bcc { get { return this.mBcc; } }

		private static AddressList List(string block, string name)
		{
			Match m = Regex.Match(block, "^" + name + @"[ \t]*:(.*(\r?\n[ \t].*)*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
			AddressList list = new AddressList(new ByteString(Regex.Replace(m.Groups[1].Value, @"\r?\n", "")));
			list.Parse();
			return list;
		}
	}
}
