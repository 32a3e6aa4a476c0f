using System;
using System.Collections;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using Elnovik.Base;

namespace Elnovik.Mail
{
	/// <summary>
	/// The SmtpClient class is an SMTP (RFC 2821) client with ESMTP capabilities and
	/// AUTH CRAM-MD5 / PLAIN. Each command waits for the reply: ReplyCode and ReplyText.
	/// </summary>
	public class SmtpClient : IDisposable
	{
		#region Fields
		/// <summary>SendLines flag: the first block of the data.</summary>
		public const int FIRST_BLOCK = 1;
		/// <summary>SendLines flag: the last block; the ending dot follows and the reply is read.</summary>
		public const int LAST_BLOCK = 2;
		/// <summary>SendLines flag: text lines, dots at the start of a line are doubled and line ends made CRLF.</summary>
		public const int LINES = 4;

		/// <summary>Writes the protocol to System.Diagnostics.Trace when enabled.</summary>
		public static BooleanSwitch TraceOutput = new BooleanSwitch("SmtpTrace", "SmtpTrace");

		private Socket mSocket;
		private int mReplyCode;
		private string mReplyText = "";
		private ArrayList mCapabilities = new ArrayList();
		private bool mLineStart;
		#endregion

		#region Properties
		/// <summary>The code of the last reply, e.g. 250; 0 if the connection failed.</summary>
		public int ReplyCode
		{
			get { return this.mReplyCode; }
		}

		/// <summary>The text of the last reply (its lines without the codes).</summary>
		public string ReplyText
		{
			get { return this.mReplyText; }
		}

		/// <summary>The number of capability lines of the EHLO reply.</summary>
		public int NumCapabilities
		{
			get { return this.mCapabilities.Count; }
		}

		/// <summary>Capability line i, e.g. "AUTH PLAIN CRAM-MD5".</summary>
		public string CapabilityAt(int i)
		{
			return (string)this.mCapabilities[i];
		}

		/// <summary>Tells whether the server announced a capability keyword, e.g. "SIZE".</summary>
		public bool HasCapability(string name)
		{
			foreach (string line in this.mCapabilities)
				if (String.Compare(line.Split(' ')[0], name, true) == 0)
					return true;
			return false;
		}
		#endregion

		#region Commands
		/// <summary>Connects and reads the greeting (220).</summary>
		public void Connect(string host, int port)
		{
			this.mSocket = new Socket();
			this.mSocket.Connect(host, port);
			ReadReply();
		}

		/// <summary>EHLO; keeps the capability lines.</summary>
		public void Ehlo(string domain)
		{
			Command("EHLO " + domain);
			this.mCapabilities.Clear();
			if (this.mReplyCode / 100 == 2)
			{
				string[] lines = this.mReplyText.Split('\n');
				for (int i = 1; i < lines.Length; i++)
					this.mCapabilities.Add(lines[i]);
			}
		}

		/// <summary>HELO.</summary>
		public void Helo(string domain)
		{
			Command("HELO " + domain);
		}

		/// <summary>AUTH CRAM-MD5 (RFC 2195).</summary>
		public void AuthCramMd5(string user, string password)
		{
			Command("AUTH CRAM-MD5");
			// 334 carries the challenge. On any other code the method returns and leaves ReplyCode
			// for the caller to check.
			if (this.mReplyCode != 334)
				return;
			HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes(password));
			// The challenge is the base64 text of the 334 reply. The answer is the user, a space
			// and the lowercase hex HMAC-MD5 of the challenge, all base64 encoded. The trace shows
			// "****" in place of the credentials.
			byte[] digest = hmac.ComputeHash(Convert.FromBase64String(this.mReplyText.Trim()));
			StringBuilder response = new StringBuilder(user + " ");
			foreach (byte b in digest)
				response.Append(b.ToString("x2"));
			Command(Convert.ToBase64String(Encoding.UTF8.GetBytes(response.ToString())), "****");
		}

		/// <summary>AUTH PLAIN (RFC 4616), the credentials in the command.</summary>
		public void AuthPlain(string user, string password)
		{
			// The layout is "\0user\0password", with an empty authorization identity. The trace
			// hides the credentials.
			Command("AUTH PLAIN " + Convert.ToBase64String(Encoding.UTF8.GetBytes("\0" + user + "\0" + password)), "AUTH PLAIN ****");
		}

		/// <summary>RSET.</summary>
		public void Rset()
		{
			Command("RSET");
		}

		/// <summary>MAIL FROM:&lt;address&gt; with optional parameters, e.g. "SIZE=1234".</summary>
		public void MailFrom(string address, string parameters)
		{
			Command("MAIL FROM:<" + address + ">" + (parameters != null && parameters.Length > 0 ? " " + parameters : ""));
		}

		/// <summary>RCPT TO:&lt;address&gt; with optional parameters.</summary>
		public void RcptTo(string address, string parameters)
		{
			Command("RCPT TO:<" + address + ">" + (parameters != null && parameters.Length > 0 ? " " + parameters : ""));
		}

		/// <summary>DATA (354 asks for the message).</summary>
		public void Data()
		{
			Command("DATA");
		}

		/// <summary>
		/// Sends count bytes of the message. Flags: FIRST_BLOCK starts the data, LINES doubles
		/// dots at line starts and makes bare LF into CRLF, LAST_BLOCK ends the data with
		/// CRLF.CRLF and reads the reply.
		/// </summary>
		public void SendLines(byte[] buffer, int count, int flags)
		{
			// mLineStart and mLastCr carry over between calls, so a line or a CRLF split across
			// two blocks is still handled. FIRST_BLOCK marks the start of the data as a line
			// start.
			if ((flags & FIRST_BLOCK) != 0)
				this.mLineStart = true;
			ByteArrayBuilder output = new ByteArrayBuilder(count + 16);
			for (int i = 0; i < count; i++)
			{
				byte c = buffer[i];
				if ((flags & LINES) != 0)
				{
					// A dot at a line start is doubled, so ".x" is sent as "..x" and can't be read
					// as the end of the data.
					if (c == '.' && this.mLineStart)
						output.Append('.');
					// A bare LF gets a CR in front. For the first byte, the previous block's last
					// byte decides, so a CR ending one block and an LF starting the next is not
					// given a second CR.
					if (c == '\n' && (i == 0 ? !this.mLastCr : buffer[i - 1] != '\r'))
						output.Append('\r');
				}
				output.Append(c);
				this.mLineStart = c == '\n';
			}
			if (count > 0)
				this.mLastCr = buffer[count - 1] == '\r';
			if ((flags & LAST_BLOCK) != 0)
			{
				// If the data doesn't end at a line end, a CRLF is added so the ending dot stands
				// on its own line. Example: "abc" becomes "abc\r\n.\r\n".
				if (!this.mLineStart)
				{
					output.Append('\r');
					output.Append('\n');
				}
				output.Append('.');
				output.Append('\r');
				output.Append('\n');
			}
			if (TraceOutput.Enabled)
				Trace.WriteLine("C: <" + output.Length + " bytes of data>");
			this.mSocket.Write(output.Array, 0, output.Length);
			if ((flags & LAST_BLOCK) != 0)
				ReadReply();
		}

		/// <summary>QUIT and close the connection.</summary>
		public void Disconnect()
		{
			if (this.mSocket == null)
				return;
			// Errors from QUIT are ignored so the socket is still closed.
			try
			{
				Command("QUIT");
			}
			catch (Exception)
			{
			}
			this.mSocket.Close();
			// With the socket null, further calls to Disconnect or Dispose do nothing.
			this.mSocket = null;
		}

		/// <summary>Closes the connection.</summary>
		public void Dispose()
		{
			Disconnect();
		}
		#endregion

		#region Implementation
		private bool mLastCr;

		private void Command(string command)
		{
			Command(command, command);
		}

		private void Command(string command, string trace)
		{
			if (TraceOutput.Enabled)
				Trace.WriteLine("C: " + trace);
			byte[] data = Encoding.UTF8.GetBytes(command + "\r\n");
			this.mSocket.Write(data, 0, data.Length);
			ReadReply();
		}

		// Reads a reply of one or more lines "250-..." ... "250 ..."
		private void ReadReply()
		{
			// Reset first, so a reply that can't be read leaves ReplyCode at 0.
			this.mReplyCode = 0;
			StringBuilder text = new StringBuilder();
			while (true)
			{
				StringBuilder line = new StringBuilder();
				int c;
				// A negative value from Read ends the line as well as LF does. CRs are dropped.
				while ((c = this.mSocket.Read()) >= 0 && c != '\n')
					if (c != '\r')
						line.Append((char)c);
				string s = line.ToString();
				if (TraceOutput.Enabled && s.Length > 0)
					Trace.WriteLine("S: " + s);
				// A line shorter than 3 characters, such as the empty line from a closed
				// connection, ends the reply. The code then stays 0.
				if (s.Length < 3)
				{
					this.mReplyText = text.ToString();
					return;
				}
				if (text.Length > 0)
					text.Append('\n');
				// Drops the 3-digit code and its separator. Example: "250-SIZE 1000" gives "SIZE
				// 1000". The lines are joined with '\n'.
				text.Append(s.Length > 4 ? s.Substring(4) : "");
				// The reply ends at the first line whose fourth character isn't '-'. The code is
				// taken from that last line only, and a non-numeric code leaves 0.
				if (s.Length < 4 || s[3] != '-')
				{
					int code;
					if (int.TryParse(s.Substring(0, 3), out code))
						this.mReplyCode = code;
					this.mReplyText = text.ToString();
					return;
				}
			}
		}
		#endregion
	}
}
