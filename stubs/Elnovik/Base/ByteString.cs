// Stands in for Elnovik.Base (outside library): ByteString, ByteStringBuilder and ByteArrayBuilder, the members the project calls.
using System;
using System.Text;

namespace Elnovik.Base
{
	/// <summary>
	/// An immutable run of bytes: Data from Offset for Length bytes.
	/// </summary>
	public class ByteString
	{
		#region Fields
		/// <summary>The empty byte string.</summary>
		public static readonly ByteString Empty = new ByteString(new byte[0], 0, 0);

		private byte[] mData;
		private int mOffset;
		private int mLength;
		private string mCharset;
		#endregion

		#region Constructors
		/// <summary>Holds the bytes of a string in UTF-8.</summary>
		public ByteString(string str) : this(str, null)
		{
		}

		/// <summary>Holds the bytes of a string in the given charset.</summary>
		public ByteString(string str, string charset)
		{
			this.mCharset = charset;
			this.mData = GetEncoding(charset).GetBytes(str == null ? "" : str);
			this.mOffset = 0;
			this.mLength = this.mData.Length;
		}

		/// <summary>Holds a part of a byte array (not copied).</summary>
		public ByteString(byte[] data, int offset, int length)
		{
			this.mData = data;
			this.mOffset = offset;
			this.mLength = length;
		}
		#endregion

		#region Properties
		/// <summary>The array holding the bytes.</summary>
		public byte[] Data
		{
			get { return this.mData; }
		}

		/// <summary>The first byte in Data.</summary>
		public int Offset
		{
			get { return this.mOffset; }
		}

		/// <summary>The number of bytes.</summary>
		public int Length
		{
			get { return this.mLength; }
		}
		#endregion

		#region Methods
		/// <summary>Compares two byte strings as ASCII, optionally ignoring case.</summary>
		public static int Compare(ByteString a, ByteString b, bool ignoreCase)
		{
			int n = Math.Min(a.mLength, b.mLength);
			for (int i = 0; i < n; i++)
			{
				int x = a.mData[a.mOffset + i];
				int y = b.mData[b.mOffset + i];
				if (ignoreCase)
				{
					x = Char.ToUpper((char)x);
					y = Char.ToUpper((char)y);
				}
				if (x != y)
					return x - y;
			}
			return a.mLength - b.mLength;
		}

		/// <summary>The bytes as text in the charset they were made with (UTF-8 by default).</summary>
		public override string ToString()
		{
			return GetEncoding(this.mCharset).GetString(this.mData, this.mOffset, this.mLength);
		}

		internal static Encoding GetEncoding(string charset)
		{
			if (charset == null || charset.Length == 0)
				return Encoding.UTF8;
			return Encoding.GetEncoding(charset);
		}
		#endregion
	}

	/// <summary>
	/// Builds a ByteString. ToByteString hands the bytes over and starts the builder empty again.
	/// </summary>
	public class ByteStringBuilder
	{
		private ByteArrayBuilder mBuffer = new ByteArrayBuilder(16);

		/// <summary>The room reserved for bytes.</summary>
		public int Capacity
		{
			get { return this.mBuffer.Array.Length; }
			set { this.mBuffer.Reserve(value); }
		}

		/// <summary>Appends one byte.</summary>
		public void Append(byte c)
		{
			this.mBuffer.Append(c);
		}

		/// <summary>Appends the bytes of a byte string.</summary>
		public void Append(ByteString bstr)
		{
			for (int i = 0; i < bstr.Length; i++)
				this.mBuffer.Append(bstr.Data[bstr.Offset + i]);
		}

		/// <summary>Returns the bytes built so far (an exact-size array) and empties the builder.</summary>
		public ByteString ToByteString()
		{
			byte[] data = new byte[this.mBuffer.Length];
			Array.Copy(this.mBuffer.Array, 0, data, 0, data.Length);
			this.mBuffer.Clear();
			return new ByteString(data, 0, data.Length);
		}
	}

	/// <summary>
	/// A growing byte array.
	/// </summary>
	public class ByteArrayBuilder
	{
		private byte[] mArray;
		private int mLength;

		/// <summary>Starts empty with the given capacity.</summary>
		public ByteArrayBuilder(int capacity)
		{
			this.mArray = new byte[Math.Max(capacity, 1)];
		}

		/// <summary>The array (longer than Length).</summary>
		public byte[] Array
		{
			get { return this.mArray; }
		}

		/// <summary>The number of bytes appended.</summary>
		public int Length
		{
			get { return this.mLength; }
		}

		/// <summary>Appends the low byte of c.</summary>
		public void Append(int c)
		{
			if (this.mLength == this.mArray.Length)
				Reserve(this.mArray.Length * 2);
			this.mArray[this.mLength++] = (byte)c;
		}

		/// <summary>Makes room for len bytes.</summary>
		public void Reserve(int len)
		{
			if (len > this.mArray.Length)
			{
				byte[] array = new byte[len];
				System.Array.Copy(this.mArray, 0, array, 0, this.mLength);
				this.mArray = array;
			}
		}

		/// <summary>Empties the builder.</summary>
		public void Clear()
		{
			this.mLength = 0;
		}
	}
}
