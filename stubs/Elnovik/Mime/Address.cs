// Stands in for Elnovik.Mime (outside library): Address, Mailbox and AddressList (RFC 2822 addresses), the members the project calls.
using System.Collections;
using System.Text;
using Elnovik.Base;

namespace Elnovik.Mime
{
	/// <summary>
	/// An address of an address list.
	/// </summary>
	public class Address
	{
	}

	/// <summary>
	/// A mailbox: display-name &lt;local-part@domain&gt; or local-part@domain (comment).
	/// </summary>
	public class Mailbox : Address
	{
		#region Fields
		private ByteString mString;
		private string mDisplayName = "";
		private string mLocalPart = "";
		private string mDomain = "";
		#endregion

		/// <summary>A mailbox to be parsed from its text.</summary>
		public Mailbox(ByteString str)
		{
			this.mString = str;
		}

		#region Properties
		/// <summary>The display name, encoded words decoded; empty if none.</summary>
		public string DisplayName
		{
			get { return this.mDisplayName; }
		}

		/// <summary>The part before the @.</summary>
		public string LocalPart
		{
			get { return this.mLocalPart; }
		}

		/// <summary>The part after the @; empty if none.</summary>
		public string Domain
		{
			get { return this.mDomain; }
		}
		#endregion

		/// <summary>Parses the text into display name, local part and domain.</summary>
		public void Parse()
		{
			string s = this.mString.ToString().Trim();
			string name = "";
			string addr = s;
			int lt = IndexOutside(s, '<');
			if (lt >= 0)
			{
				int gt = s.IndexOf('>', lt);
				name = s.Substring(0, lt);
				addr = s.Substring(lt + 1, (gt < 0 ? s.Length : gt) - lt - 1);
			}
			else
			{
				int paren = IndexOutside(s, '(');
				if (paren >= 0)
				{
					int close = s.LastIndexOf(')');
					name = s.Substring(paren + 1, (close > paren ? close : s.Length) - paren - 1);
					addr = s.Substring(0, paren);
				}
			}
			name = name.Trim();
			if (name.Length >= 2 && name[0] == '"' && name[name.Length - 1] == '"')
				name = name.Substring(1, name.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
			this.mDisplayName = EncodedWord.DecodeWords(name, null);
			addr = addr.Trim();
			int at = addr.LastIndexOf('@');
			this.mLocalPart = at < 0 ? addr : addr.Substring(0, at);
			this.mDomain = at < 0 ? "" : addr.Substring(at + 1);
		}

		/// <summary>The index of c outside quoted strings, -1 if none.</summary>
		internal static int IndexOutside(string s, char c)
		{
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && quoted)
					i++;
				else if (s[i] == '"')
					quoted = !quoted;
				else if (s[i] == c && !quoted)
					return i;
			}
			return -1;
		}
	}

	/// <summary>
	/// A comma separated list of mailboxes; the mailboxes of a group are listed without the group.
	/// </summary>
	public class AddressList
	{
		private ByteString mString;
		private ArrayList mAddresses = new ArrayList();

		/// <summary>A list to be parsed from its text.</summary>
		public AddressList(ByteString str)
		{
			this.mString = str;
		}

		/// <summary>The number of addresses.</summary>
		public int NumAddresses
		{
			get { return this.mAddresses.Count; }
		}

		/// <summary>The address at index i (a Mailbox).</summary>
		public Address AddressAt(int i)
		{
			return (Address)this.mAddresses[i];
		}

		/// <summary>Splits the text at the commas outside quotes, angle brackets and comments.</summary>
		public void Parse()
		{
			this.mAddresses.Clear();
			string s = this.mString.ToString();
			StringBuilder item = new StringBuilder();
			bool quoted = false;
			int depth = 0;
			for (int i = 0; i <= s.Length; i++)
			{
				char c = i < s.Length ? s[i] : ',';
				if (quoted && c == '\\' && i + 1 < s.Length)
				{
					item.Append(c);
					c = s[++i];
				}
				else if (c == '"')
					quoted = !quoted;
				else if (!quoted && (c == '<' || c == '('))
					depth++;
				else if (!quoted && (c == '>' || c == ')'))
					depth--;
				else if (!quoted && depth <= 0 && (c == ',' || c == ';'))
				{
					AddMailbox(item.ToString());
					item.Length = 0;
					depth = 0;
					continue;
				}
				else if (!quoted && depth <= 0 && c == ':')
				{
					// a group's name: the mailboxes follow
					item.Length = 0;
					continue;
				}
				item.Append(c);
			}
		}

		private void AddMailbox(string text)
		{
			if (text.Trim().Length == 0)
				return;
			Mailbox mailbox = new Mailbox(new ByteString(text));
			mailbox.Parse();
			this.mAddresses.Add(mailbox);
		}
	}
}
