/*
 * Exercises the web mail's message list over HTTP. Mail is injected through the SMTP server on
 * port 2525, the session is opened in the order the main window uses, and rows are scraped from
 * the grid's HTML. Each test marks its subjects with a random tag and filters by it, since the
 * inbox keeps mail from earlier runs and other tests. Mail, Tag and Open are shared with the grid
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>Message list, search, delete/move/copy, read, download, over HTTP as a browser does.</summary>
	public class MessageListTests
	{
		/// <summary>Mails from bob to alice through the SMTP server, one per subject; the last one with a file when given.</summary>
		internal static void Mail(string file, byte[] data, params string[] subjects)
		{
			// Authenticates as the sending account; the attachment, when given, goes on the last
			// message only.
			SmtpClient smtp = new SmtpClient("127.0.0.1", 2525);
			smtp.Credentials = new NetworkCredential("bob", "bob-pw");
			for (int i = 0; i < subjects.Length; i++)
			{
				MailMessage m = new MailMessage("bob@example.test", "alice@example.test", subjects[i], "body of " + subjects[i]);
				if (file != null && i == subjects.Length - 1)
					m.Attachments.Add(new Attachment(new System.IO.MemoryStream(data), file));
				smtp.Send(m);
			}
			// Delivery is asynchronous, so the fixed 1.5 second wait gives the server time before
			// the caller lists the inbox.
			System.Threading.Thread.Sleep(1500);
		}

		/// <summary>Logs in and opens the folder list and a message list, as the main window does.</summary>
		internal static Browser Open(string user, string folder)
		{
			// Passwords follow the convention of the user name plus "-pw". The folder list is
			// loaded before the message list, in the main window's order.
			Browser b = Forms.LogIn(user, user + "-pw");
			b.Get("FolderList.aspx");
			b.Get("MsgList.aspx?folder=" + folder);
			return b;
		}

		/// <summary>The grid's rows on the page: [row attributes, sequence number, subject].</summary>
		internal static List<string[]> Rows(Browser b)
		{
			List<string[]> rows = new List<string[]>();
			// Captures the row's attributes, the cell whose id ends in _0 (sequence number) and
			// the one ending in _4 (subject). The alternation lets quoted attribute values hold
			// '>' before the subject cell's tag closes.
			foreach (Match m in Regex.Matches(b.Html, "<tr id=\"uwgMsgListr_\\d+\"([^>]*)>.*?_0\"[^>]*>(\\d+)</td>.*?_4\"(?:[^>\"]|\"[^\"]*\")*>(.*?)</td>", RegexOptions.Singleline))
				rows.Add(new string[] { m.Groups[1].Value, m.Groups[2].Value, HttpUtility.HtmlDecode(m.Groups[3].Value) });
			return rows;
		}

		private static List<string> Subjects(Browser b)
		{
			return Rows(b).ConvertAll(r => r[2]);
		}

		/// <summary>A request in b's session (its cookies); POSTs body when given.</summary>
		internal static HttpWebResponse Request(Browser b, string path, string contentType, byte[] body)
		{
			HttpWebRequest request = WebRequest.CreateHttp(new Uri(b.Url, path));
			// Sharing the browser's cookie container keeps the request in the logged-in session.
			request.CookieContainer = b.Cookies;
			if (body != null)
			{
				request.Method = "POST";
				request.ContentType = contentType;
				using (System.IO.Stream s = request.GetRequestStream())
					s.Write(body, 0, body.Length);
			}
			return (HttpWebResponse)request.GetResponse();
		}

		internal static string Tag()
		{
			return Guid.NewGuid().ToString("N").Substring(0, 10);
		}

		[Fact]
		public void ListShowsUnreadBoldPagesAndSorts()
		{
			string tag = Tag();
			string[] subjects = new string[11];
			for (int i = 0; i < subjects.Length; i++)
				subjects[i] = tag + " " + (char)('a' + i);
			Mail(null, null, subjects);
			Browser b = Open("alice", "INBOX");
			// New mail is unread, so each tagged row on the first page carries the NewMessageRow
			// style.
			List<string[]> page1 = Rows(b).FindAll(r => r[2].StartsWith(tag));
			Assert.All(page1, r => Assert.Contains("NewMessageRow", r[0]));
			Assert.Contains("bob@example.test", b.Html);

			// the 11 newest are on the first two pages of 10, each once
			Forms.Submit(b, "__EVENTTARGET", "PagerGrid$Page$Next");
			List<string> both = page1.ConvertAll(r => r[2]);
			both.AddRange(Subjects(b).FindAll(x => x.StartsWith(tag)));
			both.Sort();
			Assert.Equal(subjects, both.ToArray());

			Forms.Submit(b, "__EVENTTARGET", "uwgMsgList", "__EVENTARGUMENT", "Sort:0_4");
			List<string> sorted = Subjects(b);
			// The sign of first versus last sets the direction, so the check passes for ascending
			// or descending order. With first before last, order is negative, and every adjacent
			// comparison must then be zero or negative.
			int order = string.Compare(sorted[0], sorted[sorted.Count - 1], StringComparison.CurrentCultureIgnoreCase);
			for (int i = 1; i < sorted.Count; i++)
				Assert.True(string.Compare(sorted[i - 1], sorted[i], StringComparison.CurrentCultureIgnoreCase) * order >= 0, string.Join(" | ", sorted));
		}

		[Fact]
		public void FormKeepsTheNameItsScriptsUse()
		{
			Browser b = Open("alice", "INBOX");
			Assert.Contains("<form name=\"Form1\"", b.Html);
		}

		[Fact]
		public void PageLinksSelectorAndNothingToPage()
		{
			string tag = Tag();
			string[] subjects = new string[11];
			for (int i = 0; i < subjects.Length; i++)
				subjects[i] = tag + " " + i;
			Mail(null, null, subjects);
			Browser b = Open("alice", "INBOX");
			string first = Subjects(b)[0];
			Forms.Submit(b, "__EVENTTARGET", "PagerGrid$Page$2");
			Assert.DoesNotContain(first, Subjects(b));
			Assert.Contains("<option selected=\"selected\" value=\"2\">", b.Html);
			Assert.Matches("<select name=\"PagerGrid\\$Page\\$PageSelector\" onchange=\"[^\"]*__doPostBack", b.Html);

			// a search that finds nothing shows no pager, and the next one lists its matches
			Forms.Submit(b, "__EVENTTARGET", "lnkGo", "txtSearchKey", "none " + tag);
			Assert.DoesNotContain("PagerGrid_Page_1", b.Html);
			Assert.DoesNotContain("PagerGrid_Page_PageCount", b.Html);
			// Search matches substrings, so tag plus " 1" finds both " 1" and " 10" among the
			// subjects 0 to 10.
			Forms.Submit(b, "__EVENTTARGET", "lnkGo", "txtSearchKey", tag + " 1");
			Assert.Equal(new[] { tag + " 1", tag + " 10" }, Subjects(b).ToArray());
		}

		[Fact]
		public void SearchesFindOnlyMatches()
		{
			string tag = Tag();
			Mail(null, null, tag + " one", tag + " two", "other " + Tag());
			Browser b = Open("alice", "INBOX");
			Forms.Submit(b, "__EVENTTARGET", "lnkGo", "txtSearchKey", tag);
			Assert.Equal(new[] { tag + " one", tag + " two" }, Subjects(b).ToArray());

			// The advanced search fills only its subject field and reports a result count; an
			// empty result shows a script alert instead.
			Forms.Submit(b, "ucSearch$btnSearch", "Search", "ucSearch$txtSubject", tag + " two");
			Assert.Equal(new[] { tag + " two" }, Subjects(b).ToArray());
			Assert.Equal("Total Results Found: 1", b.Text("ucSearch_lblResults"));

			Forms.Submit(b, "ucSearch$btnSearch", "Search", "ucSearch$txtSubject", "none " + tag);
			Assert.Empty(Subjects(b));
			Assert.Contains("alert(\"No messages found.\")", b.Html);
		}

		[Fact]
		public void DeleteMoveAndCopyPutTheRowsInTheirFolders()
		{
			string tag = Tag();
			Mail(null, null, "del " + tag, "mv " + tag, "cp " + tag);
			// the folders moved and copied to, as compose makes them on first use (NO where they stand)
			Elnovik.Mail.Imap4Client imap = new Elnovik.Mail.Imap4Client();
			imap.Connect("127.0.0.1", 1143);
			imap.Login("alice", "\"alice-pw\"");
			imap.Create("Drafts");
			imap.Create("Sent");
			imap.Logout();
			Browser b = Open("alice", "INBOX");
			// Each action selects its row by its position on the current page and posts a fresh
			// form, which is why the list is reloaded between actions.
			Forms.Submit(b, "__EVENTTARGET", "lnkDelete", "hdnDelete", "yes", "uwgMsgList", Forms.SelectRow(Subjects(b).IndexOf("del " + tag)));
			b.Get("MsgList.aspx");
			Forms.Submit(b, "btnMoveMsgMove", "Move", "drpMoveToFolder", "Drafts", "uwgMsgList", Forms.SelectRow(Subjects(b).IndexOf("mv " + tag)));
			b.Get("MsgList.aspx");
			Forms.Submit(b, "btnMoveMsgCopy", "Copy", "drpMoveToFolder", "Sent", "uwgMsgList", Forms.SelectRow(Subjects(b).IndexOf("cp " + tag)));

			// A copy leaves the original in place, so INBOX keeps only the copied message, while
			// deleted mail lands in Deleted.
			foreach (string[] expect in new[] { new[] { "INBOX", "cp " }, new[] { "Deleted", "del " }, new[] { "Drafts", "mv " }, new[] { "Sent", "cp " } })
			{
				b.Get("MsgList.aspx?folder=" + expect[0]);
				Forms.Submit(b, "__EVENTTARGET", "lnkGo", "txtSearchKey", tag);
				Assert.Equal(new[] { expect[1] + tag }, Subjects(b).ToArray());
			}
		}

		[Fact]
		public void PreviewShowsTheMessageMarksItReadAndItsFileDownloads()
		{
			string tag = Tag();
			// The bytes include zero, high values, CR and LF, so the download must come back byte
			// for byte without text conversion.
			byte[] data = new byte[] { 0, 1, 2, 200, 255, 10, 13 };
			Mail("data.bin", data, "read " + tag);
			Browser b = Open("alice", "INBOX");
			string seq = Rows(b).Find(r => r[2] == "read " + tag)[1];

			b.Get("PreviewMsg.aspx?Folder=INBOX&SeqNum=" + seq);
			Assert.Equal("bob@example.test", b.Text("ucPreviewMsg_lblFrom"));
			Assert.Equal("read " + tag, b.Text("ucPreviewMsg_lblSubject"));
			Assert.StartsWith("body of read " + tag, b.Text("ucPreviewMsg_lblMessage"));
			// The link is HTML-decoded because its query string is escaped inside the href.
			string link = HttpUtility.HtmlDecode(Regex.Match(b.Html, "href='(DownLoad.aspx[^']*)'").Groups[1].Value);

			Assert.Contains("<br>Subject: read " + tag + "<br>", b.Html);

			b.Get("MsgList.aspx");
			// Opening the preview marks the message read, so its row loses the unread style.
			Assert.DoesNotContain("NewMessageRow", Rows(b).Find(r => r[2] == "read " + tag)[0]);

			using (HttpWebResponse response = Request(b, link, null, null))
			using (System.IO.MemoryStream body = new System.IO.MemoryStream())
			{
				response.GetResponseStream().CopyTo(body);
				Assert.Equal("attachment; filename=data.bin", response.Headers["Content-disposition"]);
				Assert.Equal(data, body.ToArray());
			}

			// Angle brackets in the subject must be HTML-escaped in both the list and the preview
			// body.
			string brackets = "to <carol@example.test> " + tag;
			Mail(null, null, brackets);
			b.Get("MsgList.aspx");
			Assert.Contains(">to &lt;carol@example.test&gt; " + tag + "</td>", b.Html);
			b.Get("PreviewMsg.aspx?Folder=INBOX&SeqNum=" + Rows(b).Find(r => r[2] == brackets)[1]);
			Assert.Contains(">body of to &lt;carol@example.test&gt; " + tag, b.Html);
		}
	}
}
