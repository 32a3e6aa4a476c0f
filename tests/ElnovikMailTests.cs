/*
 * Runs the Elnovik.Mail IMAP and SMTP clients against the local mail servers. The ports come from
 * scripts/hosts.sh and the two accounts from scripts/users.txt. Each test opens its own
 * connection. The helpers Login, Find and Listed wrap the pattern the tests repeat: issue one
 * command, then inspect the status or the responses it left on the client. Folder names and
 * subjects carry a random suffix so runs don't collide, and the IMAP tests delete the folders they
 * create.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Elnovik.Mail;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>Elnovik.Mail's IMAP and SMTP clients against the Dovecot and Postfix of scripts/hosts.sh.</summary>
	public class ElnovikMailTests
	{
		private static readonly string Hosts = File.ReadAllText(Path.Combine(Repo.Root, "scripts", "hosts.sh"));
		/// <summary>
		/// Each port is the digits after its assignment in the script; without a match, Group 1 is
		/// empty and int.Parse throws while the class initialises.
		/// </summary>
		private static readonly int ImapPort = int.Parse(Regex.Match(Hosts, @"IMAP_PORT=(\d+)").Groups[1].Value);
		private static readonly int SmtpPort = int.Parse(Regex.Match(Hosts, @"SMTP_PORT=(\d+)").Groups[1].Value);
		private static readonly string[][] Users = ReadUsers();

		private static string[][] ReadUsers()
		{
			// "user@domain password" lines
			MatchCollection m = Regex.Matches(File.ReadAllText(Path.Combine(Repo.Root, "scripts", "users.txt")), @"^(\S+)@(\S+)\s+(\S+)", RegexOptions.Multiline);
			return new string[][] { new string[] { m[0].Groups[1].Value, m[0].Groups[2].Value, m[0].Groups[3].Value },
				new string[] { m[1].Groups[1].Value, m[1].Groups[2].Value, m[1].Groups[3].Value } };
		}

		/// <summary>
		/// Logs in with the local part only and the password wrapped in double quotes as an IMAP
		/// quoted string, and asserts OK so no test goes on unauthenticated.
		/// </summary>
		private static Imap4Client Login(string[] user)
		{
			Imap4Client client = new Imap4Client();
			client.Connect("127.0.0.1", ImapPort);
			client.Login(user[0], "\"" + user[2] + "\"");
			Assert.Equal(Imap4StatusCode.Ok, client.CommandStatus);
			return client;
		}

		/// <summary>
		/// Returns the first response of type T left by the last command, or null when there is
		/// none, so a missing response surfaces as a NullReferenceException in the caller.
		/// </summary>
		private static T Find<T>(Imap4Client client) where T : Response
		{
			for (int i = 0; i < client.NumResponses; i++)
				if (client.ResponseAt(i) is T)
					return (T)client.ResponseAt(i);
			return null;
		}

		/// <summary>
		/// Runs LIST "" "*", which replaces the client's responses, so callers check the previous
		/// command's ResponseAt(0) before calling this.
		/// </summary>
		private static bool Listed(Imap4Client client, string name)
		{
			client.List("", "*");
			for (int i = 0; i < client.NumResponses; i++)
				if (client.ResponseAt(i) is ListResponse && ((BaseListResponse)client.ResponseAt(i)).MailboxName == name)
					return true;
			return false;
		}

		[Fact]
		public void WrongPasswordIsRefused()
		{
			Imap4Client client = new Imap4Client();
			client.Connect("127.0.0.1", ImapPort);
			client.Login(Users[0][0], "\"wrong\"");
			Assert.Equal(Imap4StatusCode.No, client.CommandStatus);
			client.Dispose();
		}

		[Fact]
		public void FolderIsCreatedListedRenamedAndDeleted()
		{
			Imap4Client client = Login(Users[0]);
			// The non-ASCII letter and the ampersand make the name depend on IMAP mailbox-name
			// encoding to come back equal from LIST.
			string name = "Elnovik Tëst &" + Guid.NewGuid().ToString("N").Substring(0, 8);
			client.Create(name);
			Assert.True(client.ResponseAt(0) is OkResponse);
			Assert.True(Listed(client, "INBOX") && Listed(client, name));
			client.Rename(name, name + " B");
			Assert.True(client.ResponseAt(0) is OkResponse);
			Assert.False(Listed(client, name));
			client.Delete(name + " B");
			Assert.True(client.ResponseAt(0) is OkResponse);
			Assert.False(Listed(client, name + " B"));
			client.Logout();
			client.Dispose();
		}

		[Fact]
		public void AppendedMessageIsFetchedFlaggedCopiedAndFound()
		{
			Imap4Client client = Login(Users[0]);
			string name = "Elnovik Msg " + Guid.NewGuid().ToString("N").Substring(0, 8);
			client.Create(name);
			client.Create(name + " Copy");
			try
			{
				// The message is pure ASCII, so its character count equals its byte count and can
				// be compared with RFC822.SIZE. The From display name is an RFC 2047 encoded word
				// that the envelope must decode.
				string message = "From: =?utf-8?B?SsO2cmc=?= <jorg@example.test>\r\nTo: a@example.test\r\nSubject: Report\r\n"
					+ "Date: Thu, 10 Dec 2026 18:10:40 +0100\r\nContent-Type: multipart/mixed; boundary=\"b\"\r\n\r\n"
					+ "--b\r\nContent-Type: text/plain\r\n\r\nHello\r\n--b\r\nContent-Type: application/octet-stream; name=\"a.bin\"\r\n"
					+ "Content-Transfer-Encoding: base64\r\n\r\nAAECAw==\r\n--b--\r\n";
				client.Append(name, "(\\Seen)", null, new MemoryStream(Encoding.ASCII.GetBytes(message)));
				Assert.Equal(Imap4StatusCode.Ok, client.CommandStatus);

				client.Select(name);
				client.Fetch(0, Find<ExistsResponse>(client).Number, "(UID FLAGS RFC822.SIZE ENVELOPE BODYSTRUCTURE)");
				FetchResponse fetch = Find<FetchResponse>(client);
				Assert.Equal("Report", fetch.Envelope.Subject);
				Assert.Equal("Jörg", fetch.Envelope.From[0].DisplayName);
				Assert.Equal("jorg@example.test", fetch.Envelope.From[0].MailboxName + "@" + fetch.Envelope.From[0].Domain);
				Assert.Equal(message.Length, fetch.Rfc822Size);
				Assert.True(fetch.Flags.HasFlag("\\seen"));
				Assert.Equal(2, fetch.BodyStructure.NumBodyParts);
				Assert.Equal("a.bin", fetch.BodyStructure.BodyPart(1).ContentTypeParam(0).Value);

				// BODY[2] returns the second MIME part's raw content, still transfer-encoded, so
				// it equals the base64 text that was appended.
				client.UidFetch(fetch.Uid, "(BODY[2])");
				Assert.Equal("AAECAw==", Encoding.ASCII.GetString(Find<FetchResponse>(client).BodySection.Content.Data));

				client.UidStore(fetch.Uid, "+FLAGS", "(\\Flagged)");
				Assert.True(Find<FetchResponse>(client).Flags.HasFlag("\\Flagged"));
				client.UidCopy(fetch.Uid.ToString(), "\"" + name + " Copy\"");
				Assert.True(client.ResponseAt(0) is OkResponse);
				client.Status(name + " Copy", "(MESSAGES)");
				Assert.Equal(1, Find<StatusResponse>(client).Messages);

				client.Search("US-ASCII", "SUBJECT Report");
				Assert.Equal(1, Find<SearchResponse>(client).NumMatches);
				client.Search("US-ASCII", "SUBJECT Nothing");
				Assert.Equal(0, Find<SearchResponse>(client).NumMatches);
				client.Close();
			}
			finally
			{
				// Cleanup runs even when an assertion fails, so the random folders do not pile up
				// on the server.
				client.Delete(name);
				client.Delete(name + " Copy");
				client.Logout();
				client.Dispose();
			}
		}

		[Fact]
		public void SmtpSendsWithAuthAndTheMessageArrives()
		{
			string[] from = Users[0], to = Users[1];
			string subject = "Elnovik smtp " + Guid.NewGuid().ToString("N");
			SmtpClient smtp = new SmtpClient();
			smtp.Connect("127.0.0.1", SmtpPort);
			smtp.Ehlo("127.0.0.1");
			Assert.Equal(250, smtp.ReplyCode);
			smtp.AuthCramMd5(from[0], from[2]);
			Assert.Equal(235, smtp.ReplyCode);
			smtp.MailFrom(from[0] + "@" + from[1], "SIZE=100");
			smtp.RcptTo(to[0] + "@" + to[1], "");
			smtp.Data();
			Assert.Equal(354, smtp.ReplyCode);
			byte[] data = Encoding.ASCII.GetBytes("Subject: " + subject + "\r\n\r\n.dot line\r\n");
			// The body's only line starts with a dot, which SMTP transparency doubles on the wire;
			// the fetch at the end checks that it arrives with a single dot. This call sends all
			// the bytes, and the next sends none with LAST_BLOCK to end the data.
			smtp.SendLines(data, data.Length, SmtpClient.FIRST_BLOCK | SmtpClient.LINES);
			smtp.SendLines(data, 0, SmtpClient.LAST_BLOCK | SmtpClient.LINES);
			Assert.Equal(250, smtp.ReplyCode);
			smtp.Disconnect();

			Imap4Client client = Login(to);
			int matches = 0;
			// Delivery is asynchronous, so the inbox is re-examined up to 40 times at 250 ms,
			// about 10 seconds. Each EXAMINE refreshes the read-only view so that new mail shows
			// up.
			for (int i = 0; i < 40 && matches == 0; i++)
			{
				System.Threading.Thread.Sleep(250);
				client.Examine("INBOX");
				client.Search("US-ASCII", "SUBJECT \"" + subject + "\"");
				matches = Find<SearchResponse>(client).NumMatches;
			}
			Assert.Equal(1, matches);
			// Match(0) is a sequence number from the search; adding an empty string turns it into
			// the string Fetch takes.
			client.Fetch(Find<SearchResponse>(client).Match(0) + "", "(BODY[TEXT])");
			Assert.Equal(".dot line\r\n", Encoding.ASCII.GetString(Find<FetchResponse>(client).BodySection.Content.Data));
			client.Logout();
			client.Dispose();
		}

		[Fact]
		public void SmtpAuthWithWrongPasswordIsRefused()
		{
			SmtpClient smtp = new SmtpClient();
			smtp.Connect("127.0.0.1", SmtpPort);
			smtp.Ehlo("127.0.0.1");
			smtp.AuthPlain(Users[0][0], "wrong");
			Assert.Equal(535, smtp.ReplyCode);
			smtp.Dispose();
		}
	}
}
