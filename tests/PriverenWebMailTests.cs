/*
 * Tests the Priveren.Web mail layer directly rather than through pages. Users are validated with
 * Imap4Validator, folders come from Imap4MailSource, and messages are built with Imap4Message and
 * then appended over IMAP or sent through SMTP. Each test makes its subject unique with a GUID and
 * finds it again by searching, polling while delivery completes.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using Priveren.Web.Common;
using Priveren.Web.Mail;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>
	/// The mail layer (Priveren.Web) against the hosts of scripts/hosts.sh: Dovecot IMAP on 1143, Postfix on 2525.
	/// </summary>
	public class PriverenWebMailTests
	{
		private const string Server = "127.0.0.1";
		private const int Port = 1143;

		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets a fresh request context and
		/// in-process session on HttpContext.Current before any resource text is read.
		/// </summary>
		public PriverenWebMailTests()
		{
			// ResourceText reads the language from the Session of the current request
			HttpContext context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
			SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
				new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
			HttpContext.Current = context;
		}

		private static IUser LogIn(string name, string password)
		{
			IUser user = new Imap4User();
			user.Server = Server;
			user.Port = Port;
			user.Username = name;
			user.Password = password;
			// Validation must succeed before the user is used; ValidLoginGivesTheUser shows that
			// it also fills user.User.
			Assert.True(new Imap4Validator().ValidateUser(user));
			return user;
		}

		/// <summary>A new message from alice to bob with a unique subject.</summary>
		private static Imap4Message Compose(string subject, string body)
		{
			Imap4Message message = new Imap4Message();
			message.From = new Imap4Address("Alice", "alice@example.test");
			message.AddToAddress(new Imap4Address("Bob", "bob@example.test"));
			message.Subject = subject;
			message.IsPlainText = true;
			message.Body = body;
			return message;
		}

		/// <summary>The UID of the message with the subject in the folder, waiting for delivery.</summary>
		private static int Find(IUser user, string folder, string subject)
		{
			for (int i = 0; i < 40; i++)
			{
				// Polls up to 40 times at 250 ms, about 10 seconds, and returns the SeqNo column
				// of the first row, which GetMessage takes; it throws if the subject never
				// appears.
				DataSet found = new SearchHelper().GetSearchedMessageList(user, folder, null, "SUBJECT \"" + subject + "\"");
				if (found.Tables["MsgList"].Rows.Count > 0)
					return (int) found.Tables["MsgList"].Rows[0]["SeqNo"];
				Thread.Sleep(250);
			}
			throw new Exception("not found: " + subject);
		}

		[Fact]
		public void ValidLoginGivesTheUser()
		{
			IUser user = LogIn("alice", "alice-pw");
			Assert.NotNull(user.User);
			Assert.True(Directory.Exists(user.User.TopDirectory));
		}

		[Fact]
		public void WrongPasswordIsRefused()
		{
			IUser user = new Imap4User();
			user.Server = Server;
			user.Port = Port;
			user.Username = "alice";
			user.Password = "wrong";
			Assert.False(new Imap4Validator().ValidateUser(user));
		}

		[Fact]
		public void FolderListHoldsInbox()
		{
			IMailSource source = new Imap4MailSource(LogIn("alice", "alice-pw"));
			Assert.NotNull(source.GetFolder("INBOX"));
			Assert.Contains(source.Folders.ToArray(), f => ((IMailFolder) f).Name == "INBOX");
		}

		[Fact]
		public void FolderListsItsMessagesAsMsgListDataSet()
		{
			IUser user = LogIn("alice", "alice-pw");
			IMailFolder inbox = new Imap4MailSource(user).GetFolder("INBOX");
			string subject = "list " + Guid.NewGuid().ToString("N");
			// One message is appended already seen and one with no flags, so the Flags column must
			// mark only the second as unread.
			inbox.AppendMessage("(\\Seen)", null, Compose(subject, "hello").Content);
			inbox.AppendMessage("()", null, Compose(subject + " unread", "hello").Content);

			DataTable list = inbox.Messages.Tables["MsgList"];
			// The GUID keeps the subject free of quotes, so it fits the Select filter's quoted
			// literal. Single holds because no other message carries that subject.
			DataRow[] read = list.Select("Subject = '" + subject + "'");
			DataRow[] unread = list.Select("Subject = '" + subject + " unread'");
			Assert.Single(read);
			Assert.Equal("Alice", read[0]["From"]);
			Assert.DoesNotContain("unread", (string) read[0]["Flags"]);
			Assert.Contains("unread", (string) unread[0]["Flags"]);
		}

		[Fact]
		public void MessageWithAttachmentReadsBackWithBodyAndAttachment()
		{
			IUser user = LogIn("alice", "alice-pw");
			IMailFolder inbox = new Imap4MailSource(user).GetFolder("INBOX");
			string subject = "attach " + Guid.NewGuid().ToString("N");
			Imap4Message message = Compose(subject, "see the file\r\nbye");
			// A text attachment makes the message multipart, and the read-back must still report
			// it as plain text with the body intact.
			IAttachment file = new Imap4Attachment("notes.txt", "text/plain", "", "");
			file.Content = Encoding.ASCII.GetBytes("line one\r\nline two\r\n");
			message.AddAttachment(file);
			inbox.AppendMessage("()", null, message.Content);

			IMessage read = inbox.GetMessage(Find(user, "INBOX", subject));
			Assert.Equal(subject, read.Subject);
			Assert.True(read.IsPlainText);
			Assert.Contains("see the file\r\nbye", read.Body);
			Assert.True(read.HasAttachments);
			IAttachment attachment = (IAttachment) read.Attachments[0];
			Assert.Equal("notes.txt", attachment.Name);
			// The attachment's bytes are fetched separately through its part reference, not taken
			// from the Attachments list entry.
			Assert.Equal("line one\r\nline two\r\n", Encoding.ASCII.GetString(read.GetAttachment(attachment.PartReference).Content));
		}

		[Fact]
		public void SentMessageArrivesAndItsContentAppendsTheSame()
		{
			IUser alice = LogIn("alice", "alice-pw");
			string subject = "send " + Guid.NewGuid().ToString("N");
			Imap4Message message = Compose(subject, "<p>Hi Bob</p>");
			message.IsPlainText = false;
			// An HTML body and a Cc to the sender's own address check that both survive sending.
			message.AddCcAddress(new Imap4Address("", "alice@example.test"));
			message.Send(alice);

			IUser bob = LogIn("bob", "bob-pw");
			IMessage received = new Imap4MailSource(bob).GetFolder("INBOX").GetMessage(Find(bob, "INBOX", subject));
			Assert.Equal("Alice", received.From.DisplayName);
			Assert.Equal("bob@example.test", ((IAddress) received.To[0]).EmailAddress);
			Assert.Contains("<p>Hi Bob</p>", received.Body);
			Assert.False(received.IsPlainText);

			IMailSource source = new Imap4MailSource(alice);
			// Sent is created only when it is missing, so the test works on a fresh mailbox and on
			// one left by earlier runs.
			if (source.GetFolder("Sent") == null)
				source.CreateFolder("Sent");
			// Appending the same Content that was sent must read back with the same subject and
			// body as the delivered copy, so the message is composed the same way for both paths.
			source.GetFolder("Sent").AppendMessage("(\\Seen)", null, message.Content);
			IMessage sent = source.GetFolder("Sent").GetMessage(Find(alice, "Sent", subject));
			Assert.Equal(received.Subject, sent.Subject);
			Assert.Equal(received.Body, sent.Body);
			Assert.Equal("alice@example.test", ((IAddress) sent.Cc[0]).EmailAddress);
		}
	}
}
