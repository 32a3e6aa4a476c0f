using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using Elnovik.Base;

namespace Elnovik.Mail
{
	/// <summary>The Imap4StatusCode enumeration is the outcome of the last IMAP4 command.</summary>
	public enum Imap4StatusCode
	{
		/// <summary>OK: the command succeeded.</summary>
		Ok,
		/// <summary>NO: the command failed.</summary>
		No,
		/// <summary>BAD: the command was not accepted.</summary>
		Bad,
		/// <summary>The connection failed or closed before the tagged response.</summary>
		Error
	}

	/// <summary>
	/// The Imap4Client class is an IMAP4rev1 (RFC 3501) client. Each command waits for its
	/// tagged response; NumResponses and ResponseAt hold the responses of the last command.
	/// Mailbox names are quoted here when needed; other arguments are sent as the caller gives them.
	/// </summary>
	public class Imap4Client : IDisposable
	{
		#region Fields
		/// <summary>Writes the protocol to System.Diagnostics.Trace when enabled.</summary>
		public static BooleanSwitch TraceOutput = new BooleanSwitch("Imap4Trace", "Imap4Trace");

		/// <summary>
		/// Null when unconnected. Command then ends with Error without writing anything.
		/// </summary>
		private Socket mSocket;
		private Imap4Parser mParser;
		private ArrayList mResponses;
		private int mTagNumber;
		private Imap4StatusCode mCommandStatus;
		#endregion

		/// <summary>Creates an unconnected client.</summary>
		public Imap4Client()
		{
			this.mParser = new Imap4Parser(this);
			this.mResponses = new ArrayList();
			this.mCommandStatus = Imap4StatusCode.Error;
		}

		#region Properties
		/// <summary>The status of the last tagged response (Error if the connection failed).</summary>
		public Imap4StatusCode CommandStatus
		{
			get { return this.mCommandStatus; }
		}

		/// <summary>The number of responses to the last command.</summary>
		public int NumResponses
		{
			get { return this.mResponses.Count; }
		}

		/// <summary>Response i of the last command.</summary>
		public Response ResponseAt(int i)
		{
			return (Response)this.mResponses[i];
		}
		#endregion

		#region Connection
		/// <summary>Connects and reads the greeting (an OK or PREAUTH gives the status Ok).</summary>
		public void Connect(string host, int port)
		{
			this.mSocket = new Socket();
			this.mSocket.Connect(host, port);
			this.mResponses.Clear();
			// Only the greeting is read. BYE or any response other than OK or PREAUTH leaves
			// Error.
			this.mParser.ParseOneResponse(this.mSocket);
			this.mCommandStatus = Imap4StatusCode.Error;
			if (this.mResponses.Count > 0 && (this.mResponses[0] is OkResponse || this.mResponses[0] is PreauthResponse))
				this.mCommandStatus = Imap4StatusCode.Ok;
		}

		/// <summary>Closes the connection.</summary>
		public void Disconnect()
		{
			if (this.mSocket != null)
				this.mSocket.Close();
			this.mSocket = null;
		}

		/// <summary>Closes the connection.</summary>
		public void Dispose()
		{
			Disconnect();
		}
		#endregion

		#region Commands
		/// <summary>LOGIN; user name and password are sent as given (callers quote them).</summary>
		public void Login(string user, string password)
		{
			Command("LOGIN " + user + " " + password);
		}

		/// <summary>SELECT a mailbox.</summary>
		public void Select(string mailbox)
		{
			Command("SELECT " + Name(mailbox));
		}

		/// <summary>EXAMINE a mailbox (select read-only).</summary>
		public void Examine(string mailbox)
		{
			Command("EXAMINE " + Name(mailbox));
		}

		/// <summary>CREATE a mailbox.</summary>
		public void Create(string mailbox)
		{
			Command("CREATE " + Name(mailbox));
		}

		/// <summary>DELETE a mailbox.</summary>
		public void Delete(string mailbox)
		{
			Command("DELETE " + Name(mailbox));
		}

		/// <summary>RENAME a mailbox.</summary>
		public void Rename(string mailbox, string newName)
		{
			Command("RENAME " + Name(mailbox) + " " + Name(newName));
		}

		/// <summary>STATUS of a mailbox; items as given, e.g. "(MESSAGES UNSEEN)".</summary>
		public void Status(string mailbox, string items)
		{
			Command("STATUS " + Name(mailbox) + " " + items);
		}

		/// <summary>LIST the mailboxes under a reference matching a pattern (% and * wildcards).</summary>
		public void List(string reference, string pattern)
		{
			// The reference is only quoted. The pattern is also encoded, and a % or * in it forces
			// quoting.
			Command("LIST " + Imap4Utility.QuoteIfNecessary(reference) + " " + Name(pattern));
		}

		/// <summary>FETCH a message set, e.g. "1,3:5"; items as given.</summary>
		public void Fetch(string messageSet, string items)
		{
			Command("FETCH " + messageSet + " " + items);
		}

		/// <summary>FETCH the messages first to last (a first below 1 starts at 1).</summary>
		public void Fetch(int first, int last, string items)
		{
			Fetch(Range(first, last), items);
		}

		/// <summary>UID FETCH one message.</summary>
		public void UidFetch(int uid, string items)
		{
			UidFetch(uid.ToString(), items);
		}

		/// <summary>UID FETCH the UIDs first to last (a first below 1 starts at 1).</summary>
		public void UidFetch(int first, int last, string items)
		{
			UidFetch(Range(first, last), items);
		}

		/// <summary>UID FETCH a UID set.</summary>
		public void UidFetch(string uidSet, string items)
		{
			Command("UID FETCH " + uidSet + " " + items);
		}

		/// <summary>UID STORE flags, e.g. ("1:3", "+FLAGS.SILENT", "(\\Deleted)").</summary>
		public void UidStore(string uidSet, string name, string flags)
		{
			Command("UID STORE " + uidSet + " " + name + " " + flags);
		}

		/// <summary>UID STORE flags of one message.</summary>
		public void UidStore(int uid, string name, string flags)
		{
			UidStore(uid.ToString(), name, flags);
		}

		/// <summary>UID COPY to a mailbox (callers quote it).</summary>
		public void UidCopy(string uidSet, string mailbox)
		{
			// Unquoting first keeps a quoted name from being quoted twice: both "\"Sent Items\""
			// and "Sent Items" are sent as "\"Sent Items\"".
			Command("UID COPY " + uidSet + " " + Name(Imap4Utility.Unquote(mailbox)));
		}

		/// <summary>SEARCH with a charset; an empty criteria searches ALL.</summary>
		public void Search(string charset, string criteria)
		{
			Command("SEARCH " + SearchArgs(charset, criteria));
		}

		/// <summary>UID SEARCH with a charset; an empty criteria searches ALL.</summary>
		public void UidSearch(string charset, string criteria)
		{
			Command("UID SEARCH " + SearchArgs(charset, criteria));
		}

		/// <summary>
		/// APPEND a message from a stream; flags (e.g. "(\\Seen)") and date are left out when empty.
		/// The literal is sent once the server asks for it.
		/// </summary>
		public void Append(string mailbox, string flags, string date, Stream message)
		{
			// The whole message is buffered first because the literal length {n} must be sent
			// before the data.
			MemoryStream data = new MemoryStream();
			byte[] buffer = new byte[8192];
			int n;
			while ((n = message.Read(buffer, 0, buffer.Length)) > 0)
				data.Write(buffer, 0, n);

			StringBuilder command = new StringBuilder("APPEND " + Name(mailbox));
			if (flags != null && flags.Length > 0)
				command.Append(" " + flags);
			// A date that does not start with a quote is wrapped in quotes.
			if (date != null && date.Length > 0)
				command.Append(date.StartsWith("\"") ? " " + date : " \"" + date + "\"");
			command.Append(" {" + data.Length + "}");
			Command(command.ToString());

			// If the server answers NO or BAD instead of a continuation, the literal is never sent
			// and CommandStatus keeps that answer.
			int last = this.mResponses.Count - 1;
			if (last >= 0 && this.mResponses[last] is ContinuationResponse)
			{
				// The continuation is removed so the responses end with the tagged result.
				// ReadResponses does not clear the list, so untagged responses received before it
				// remain.
				this.mResponses.RemoveAt(last);
				Write(data.ToArray());
				// CRLF ends the APPEND command line that the literal is part of.
				Write(Encoding.ASCII.GetBytes("\r\n"));
				ReadResponses();
			}
		}

		/// <summary>NOOP: collects pending responses.</summary>
		public void Noop()
		{
			Command("NOOP");
		}

		/// <summary>CLOSE the selected mailbox (expunging deleted messages).</summary>
		public void Close()
		{
			Command("CLOSE");
		}

		/// <summary>LOGOUT.</summary>
		public void Logout()
		{
			Command("LOGOUT");
		}
		#endregion

		#region Implementation
		/// <summary>Called by the parser for each response.</summary>
		internal void AppendResponse(Response response)
		{
			this.mResponses.Add(response);
		}

		// A mailbox name quoted if needed, in modified UTF-7 (RFC 3501 5.1.3)
		private static string Name(string name)
		{
			// Runs of characters outside space..'~' become '&', then the base64 of their UTF-16BE
			// bytes with ',' for '/' and no padding, then '-'. A literal '&' becomes "&-". For
			// example "ä" is 00 E4, base64 "AOQ=", giving "&AOQ-".
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				int start = i;
				// Both halves of a surrogate pair fall outside the range, so a pair is never split
				// between runs.
				while (i < name.Length && (name[i] < ' ' || name[i] > '~'))
					i++;
				if (i > start)
				{
					byte[] utf16 = Encoding.BigEndianUnicode.GetBytes(name.Substring(start, i - start));
					result.Append("&" + Convert.ToBase64String(utf16).TrimEnd('=').Replace('/', ',') + "-");
				}
				if (i < name.Length)
					result.Append(name[i] == '&' ? "&-" : name[i].ToString());
			}
			return Imap4Utility.QuoteIfNecessary(result.ToString());
		}

		/// <summary>Decodes a modified UTF-7 mailbox name.</summary>
		internal static string DecodeName(string name)
		{
			StringBuilder result = new StringBuilder();
			// An '&' with no later '-' is kept literally, and "&-" gives '&'.
			for (int i = 0; i < name.Length; i++)
			{
				int end = name.IndexOf('-', i);
				if (name[i] != '&' || end < 0)
					result.Append(name[i]);
				else if (end == i + 1)
					result.Append('&');
				else
				{
					string base64 = name.Substring(i + 1, end - i - 1).Replace(',', '/');
					// Restores the padding Name removed, rounding up to a multiple of four: "AOQ"
					// (3) becomes "AOQ=" and 6 characters get two '='.
					base64 = base64.PadRight((base64.Length + 3) / 4 * 4, '=');
					result.Append(Encoding.BigEndianUnicode.GetString(Convert.FromBase64String(base64)));
				}
				// Jumps to the '-'; the loop's increment then moves past it.
				if (name[i] == '&' && end >= 0)
					i = end;
			}
			return result.ToString();
		}

		private static string Range(int first, int last)
		{
			// A first below 1 is raised to 1, so (0, 10) gives "1:10". last is used as given.
			return Math.Max(first, 1) + ":" + last;
		}

		private static string SearchArgs(string charset, string criteria)
		{
			// Null, empty or whitespace-only criteria become ALL.
			return "CHARSET " + charset + " " + (criteria == null || criteria.Trim().Length == 0 ? "ALL" : criteria);
		}

		// Sends a tagged command and reads the responses up to the tagged one (or a continuation)
		private void Command(string command)
		{
			// Cleared and set to Error before the socket check, so an early return never shows the
			// previous command's responses or status.
			this.mResponses.Clear();
			this.mCommandStatus = Imap4StatusCode.Error;
			if (this.mSocket == null)
				return;
			// Tags run A0001, A0002 and so on; past 9999 the format simply grows, e.g. A10000.
			// Connect does not reset the counter.
			string line = "A" + (++this.mTagNumber).ToString("0000") + " " + command;
			if (TraceOutput.Enabled)
			{
				// Masks the password. The offset skips the tag and "LOGIN " to find the space
				// after the user name, so "A0003 LOGIN bob secret" is traced as "A0003 LOGIN bob
				// ****".
				Trace.WriteLine("C: " + (command.StartsWith("LOGIN ") ? line.Substring(0, line.IndexOf(' ', line.Length - command.Length + 6)) + " ****" : line));
				Trace.Flush();
			}
			try
			{
				Write(Encoding.UTF8.GetBytes(line + "\r\n"));
			}
			catch (IOException)
			{
				// A failed write leaves status Error and no responses.
				return;
			}
			ReadResponses();
		}

		private void ReadResponses()
		{
			// The status comes from the last response only. A parse failure, or a last response
			// that is not OK, NO, BAD or a continuation, leaves Error.
			this.mCommandStatus = Imap4StatusCode.Error;
			if (this.mParser.ParseAllResponses(this.mSocket) != Imap4Parser.S_OK || this.mResponses.Count == 0)
				return;
			object last = this.mResponses[this.mResponses.Count - 1];
			// A continuation counts as Ok so Append can go on to send its literal.
			if (last is OkResponse || last is ContinuationResponse)
				this.mCommandStatus = Imap4StatusCode.Ok;
			else if (last is NoResponse)
				this.mCommandStatus = Imap4StatusCode.No;
			else if (last is BadResponse)
				this.mCommandStatus = Imap4StatusCode.Bad;
		}

		private void Write(byte[] data)
		{
			this.mSocket.Write(data, 0, data.Length);
		}
		#endregion
	}
}
