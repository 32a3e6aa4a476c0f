// Stands in for Elnovik.Mime (outside library): EncodedWord (RFC 2047), Text and Field, the members the project calls.
using System;
using System.Text;
using System.Text.RegularExpressions;
using Elnovik.Base;

namespace Elnovik.Mime
{
	/// <summary>
	/// An RFC 2047 encoded word: =?charset?Q|B?text?=
	/// </summary>
	public class EncodedWord
	{
		#region Fields
		private static readonly Regex WORD = new Regex(@"=\?([^?\s]+)\?([QqBb])\?([^?\s]*)\?=(\s+(?==\?))?");

		private ByteString mString;
		private ByteString mDecodedText = ByteString.Empty;
		private string mCharset;
		private char mEncodingType = 'Q';
		#endregion

		#region Constructors
		/// <summary>An encoded word to be assembled from DecodedText.</summary>
		public EncodedWord()
		{
			this.mString = ByteString.Empty;
		}

		/// <summary>An encoded word (or text holding some) to be parsed.</summary>
		public EncodedWord(ByteString str)
		{
			this.mString = str;
		}
		#endregion

		#region Properties
		/// <summary>The encoded form.</summary>
		public ByteString String
		{
			get { return this.mString; }
		}

		/// <summary>The decoded text.</summary>
		public ByteString DecodedText
		{
			get { return this.mDecodedText; }
			set { this.mDecodedText = value; }
		}

		/// <summary>The charset of the word; null if the text held none.</summary>
		public string Charset
		{
			get { return this.mCharset; }
			set { this.mCharset = value; }
		}

		/// <summary>'Q' or 'B'.</summary>
		public char EncodingType
		{
			get { return this.mEncodingType; }
			set { this.mEncodingType = value; }
		}
		#endregion

		#region Methods
		/// <summary>Decodes the encoded words of String into DecodedText; other text stays as it is.</summary>
		public void Parse()
		{
			string[] charset = new string[1];
			this.mDecodedText = new ByteString(DecodeWords(this.mString.ToString(), charset));
			this.mCharset = charset[0];
		}

		/// <summary>Encodes DecodedText in Charset with EncodingType into String.</summary>
		public void Assemble()
		{
			byte[] bytes = ByteString.GetEncoding(this.mCharset).GetBytes(this.mDecodedText.ToString());
			StringBuilder sb = new StringBuilder("=?" + this.mCharset + "?" + Char.ToUpper(this.mEncodingType) + "?");
			if (Char.ToUpper(this.mEncodingType) == 'B')
				sb.Append(Convert.ToBase64String(bytes));
			else
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					byte b = bytes[i];
					if (b == ' ')
						sb.Append('_');
					else if (b > ' ' && b < 127 && b != '=' && b != '?' && b != '_')
						sb.Append((char)b);
					else
						sb.Append('=').Append(Ascii.HexChars[b >> 4]).Append(Ascii.HexChars[b & 15]);
				}
			}
			sb.Append("?=");
			this.mString = new ByteString(sb.ToString());
		}

		/// <summary>Decodes every encoded word of text; charset[0] gets the first word's charset.</summary>
		internal static string DecodeWords(string text, string[] charset)
		{
			if (text.IndexOf("=?") < 0)
				return text;
			StringBuilder sb = new StringBuilder();
			int last = 0;
			for (Match m = WORD.Match(text); m.Success; m = m.NextMatch())
			{
				sb.Append(text, last, m.Index - last);
				last = m.Index + m.Length;
				string cs = m.Groups[1].Value;
				int star = cs.IndexOf('*');
				if (star >= 0)
					cs = cs.Substring(0, star);
				if (charset != null && charset[0] == null)
					charset[0] = cs;
				byte[] bytes;
				if (Char.ToUpper(m.Groups[2].Value[0]) == 'B')
					bytes = new Base64Decoder().Decode(new ByteString(m.Groups[3].Value)).Data;
				else
					bytes = new QuotedPrintableDecoder().Decode(new ByteString(m.Groups[3].Value.Replace('_', ' '))).Data;
				try
				{
					sb.Append(ByteString.GetEncoding(cs).GetString(bytes));
				}
				catch (ArgumentException)
				{
					sb.Append(m.Value);
				}
			}
			sb.Append(text, last, text.Length - last);
			return sb.ToString();
		}
		#endregion
	}

	/// <summary>
	/// Unstructured header text, its encoded words decoded.
	/// </summary>
	public class Text
	{
		private ByteString mString;
		private string mUnicodeText = "";

		/// <summary>Text to be parsed.</summary>
		public Text(ByteString str)
		{
			this.mString = str;
		}

		/// <summary>The decoded text.</summary>
		public string UnicodeText
		{
			get { return this.mUnicodeText; }
		}

		/// <summary>Decodes the encoded words.</summary>
		public void Parse()
		{
			this.mUnicodeText = EncodedWord.DecodeWords(this.mString.ToString(), null);
		}
	}

	/// <summary>
	/// A header field "Name: body"; the body unfolded.
	/// </summary>
	public class Field
	{
		private ByteString mString;
		private ByteString mFieldBody = ByteString.Empty;

		/// <summary>A field to be parsed.</summary>
		public Field(ByteString str)
		{
			this.mString = str;
		}

		/// <summary>The body after the colon (all the text if it has no field name).</summary>
		public ByteString FieldBody
		{
			get { return this.mFieldBody; }
		}

		/// <summary>Splits the name from the body.</summary>
		public void Parse()
		{
			string s = this.mString.ToString();
			int colon = s.IndexOf(':');
			if (colon > 0 && s.Substring(0, colon).Trim().IndexOf(' ') < 0)
				s = s.Substring(colon + 1);
			this.mFieldBody = new ByteString(Regex.Replace(s, @"\r?\n(?=[ \t])", "").Trim());
		}
	}
}
