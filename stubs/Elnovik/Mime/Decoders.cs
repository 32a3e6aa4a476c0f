// Stands in for Elnovik.Mime (outside library): QuotedPrintableDecoder and Base64Decoder, the members the project calls.
using System;
using System.Text;
using Elnovik.Base;

namespace Elnovik.Mime
{
	/// <summary>
	/// Decodes quoted-printable (RFC 2045) bytes.
	/// </summary>
	public class QuotedPrintableDecoder
	{
		/// <summary>Returns the decoded bytes; soft line breaks removed, bad escapes kept.</summary>
		public ByteString Decode(ByteString str)
		{
			ByteArrayBuilder output = new ByteArrayBuilder(str.Length + 1);
			int end = str.Offset + str.Length;
			byte[] data = str.Data;
			for (int i = str.Offset; i < end; i++)
			{
				int c = data[i];
				if (c == '=' && i + 1 < end && data[i + 1] == '\n')
					i++;
				else if (c == '=' && i + 2 < end && data[i + 1] == '\r' && data[i + 2] == '\n')
					i += 2;
				else if (c == '=' && i + 2 < end && Hex(data[i + 1]) >= 0 && Hex(data[i + 2]) >= 0)
				{
					output.Append(Hex(data[i + 1]) * 16 + Hex(data[i + 2]));
					i += 2;
				}
				else
					output.Append(c);
			}
			byte[] result = new byte[output.Length];
			Array.Copy(output.Array, 0, result, 0, result.Length);
			return new ByteString(result, 0, result.Length);
		}

		private static int Hex(int c)
		{
			return Ascii.HexChars.IndexOf(Char.ToUpper((char)c));
		}
	}

	/// <summary>
	/// Decodes base64 (RFC 2045) bytes.
	/// </summary>
	public class Base64Decoder
	{
		/// <summary>Returns the decoded bytes; characters outside the alphabet are skipped.</summary>
		public ByteString Decode(ByteString str)
		{
			StringBuilder sb = new StringBuilder(str.Length);
			for (int i = 0; i < str.Length; i++)
			{
				char c = (char)str.Data[str.Offset + i];
				if (CharMap.IsAlphanum(c) || c == '+' || c == '/')
					sb.Append(c);
			}
			if (sb.Length % 4 == 1)
				sb.Length--;
			while (sb.Length % 4 != 0)
				sb.Append('=');
			byte[] result = Convert.FromBase64String(sb.ToString());
			return new ByteString(result, 0, result.Length);
		}
	}
}
