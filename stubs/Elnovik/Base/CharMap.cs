// Stands in for Elnovik.Base (outside library): CharMap and Ascii, the members the project calls.
namespace Elnovik.Base
{
	/// <summary>
	/// Character classes of the IMAP4 grammar (RFC 3501).
	/// </summary>
	public class CharMap
	{
		/// <summary>An ASTRING-CHAR: any CHAR but CTL, SP and ( ) { % * " \</summary>
		public static bool IsAtomChar(int c)
		{
			return c > ' ' && c < 127 && "(){%*\"\\".IndexOf((char)c) < 0;
		}

		/// <summary>A letter or a digit.</summary>
		public static bool IsAlphanum(int c)
		{
			return IsAlpha(c) || IsDigit(c);
		}

		/// <summary>An ASCII letter.</summary>
		public static bool IsAlpha(int c)
		{
			return ('A' <= c && c <= 'Z') || ('a' <= c && c <= 'z');
		}

		/// <summary>An ASCII digit.</summary>
		public static bool IsDigit(int c)
		{
			return '0' <= c && c <= '9';
		}
	}

	/// <summary>
	/// ASCII tables.
	/// </summary>
	public class Ascii
	{
		/// <summary>The hexadecimal digits.</summary>
		public const string HexChars = "0123456789ABCDEF";
	}
}
