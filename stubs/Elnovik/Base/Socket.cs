// Stands in for Elnovik.Base (outside library): Socket, a buffered TCP connection read byte by byte.
using System.IO;
using System.Net.Sockets;

namespace Elnovik.Base
{
	/// <summary>
	/// A TCP connection with a read buffer; Read and Peek give one byte or -1 at the end.
	/// </summary>
	public class Socket
	{
		private TcpClient mClient;
		private Stream mStream;
		private byte[] mBuffer = new byte[8192];
		private int mPos;
		private int mCount;

		/// <summary>Connects to host:port.</summary>
		public void Connect(string host, int port)
		{
			this.mClient = new TcpClient(host, port);
			this.mStream = this.mClient.GetStream();
		}

		/// <summary>Reads one byte, -1 at the end of the stream or on an error.</summary>
		public int Read()
		{
			int c = Peek();
			if (c >= 0)
				this.mPos++;
			return c;
		}

		/// <summary>Returns the next byte without taking it, -1 at the end.</summary>
		public int Peek()
		{
			if (this.mPos == this.mCount)
			{
				try
				{
					this.mPos = 0;
					this.mCount = this.mStream == null ? 0 : this.mStream.Read(this.mBuffer, 0, this.mBuffer.Length);
				}
				catch (IOException)
				{
					this.mCount = 0;
				}
				if (this.mCount <= 0)
				{
					this.mCount = 0;
					return -1;
				}
			}
			return this.mBuffer[this.mPos];
		}

		/// <summary>Writes bytes.</summary>
		public void Write(byte[] data, int offset, int count)
		{
			this.mStream.Write(data, offset, count);
		}

		/// <summary>Closes the connection.</summary>
		public void Close()
		{
			if (this.mClient != null)
				this.mClient.Close();
			this.mClient = null;
			this.mStream = null;
		}
	}
}
