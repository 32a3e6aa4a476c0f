/*
 * Drives the compose page over HTTP, posting its multipart form as a browser does, then checks the
 * result through message lists, previews and the compose page itself. Form builds each post from
 * the hidden inputs of the page last loaded plus given name, value pairs, and stores the returned
 * page back in the Browser, so each Form call builds on the page the previous call returned. Input
 * and Editor read values from that page, and Find opens a fresh session for a user to search a
 * folder.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Priveren.Tests.MessageListTests;

namespace Priveren.Tests
{
	/// <summary>Compose and send (composemsg.aspx, SuccessMsg.aspx), over HTTP as a browser does.</summary>
	public class ComposeTests
	{
		/// <summary>The value of the page's input called name.</summary>
		private static string Input(Browser b, string name)
		{
			// The pattern skips over quoted attribute values, so a '>' inside a value does not end
			// the tag early.
			Match m = Regex.Match(b.Html, "<input\\b(?:[^>\"]|\"[^\"]*\")*\\bname=\"" + Regex.Escape(name) + "\"(?:[^>\"]|\"[^\"]*\")*>");
			// When no input or no value attribute matches, the unmatched group's Value is "", so a
			// missing input reads as "".
			return HttpUtility.HtmlDecode(Regex.Match(m.Value, "\\bvalue=\"([^\"]*)\"").Groups[1].Value);
		}

		/// <summary>POSTs compose's multipart form back: its hidden inputs but those given, the fields, and the
		/// file input with file ("": none chosen).</summary>
		private static void Form(Browser b, string file, byte[] data, params string[] fields)
		{
			// "----" plus 32 hex digits of a new Guid, too long and random to turn up in the field
			// values.
			string boundary = "----" + Guid.NewGuid().ToString("N");
			StringBuilder s = new StringBuilder();
			foreach (Match input in Regex.Matches(b.Html, "<input\\b(?:[^>\"]|\"[^\"]*\")*type=\"hidden\"(?:[^>\"]|\"[^\"]*\")*>"))
			{
				string name = Regex.Match(input.Value, "\\bname=\"([^\"]*)\"").Groups[1].Value;
				// A name found at an even index is a field name given by the caller, so its hidden
				// input is dropped for the given value. For example, "__EVENTTARGET" at index 12
				// gives 12 % 2 == 0 and is skipped, while an absent name gives -1 % 2 == -1 and is
				// kept.
				if (Array.IndexOf(fields, name) % 2 == 0)
					continue;
				s.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"\r\n\r\n" + Input(b, name) + "\r\n");
			}
			for (int i = 0; i + 1 < fields.Length; i += 2)
				s.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fields[i] + "\"\r\n\r\n" + fields[i + 1] + "\r\n");
			// The file part is always sent, and an empty filename stands for no file chosen.
			s.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"htmlInputFile\"; filename=\"" + file + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
			MemoryStream body = new MemoryStream();
			// The file bytes are written raw between the UTF-8 head and tail, so binary data is
			// not passed through a text encoding.
			byte[] head = Encoding.UTF8.GetBytes(s.ToString()), tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
			body.Write(head, 0, head.Length);
			body.Write(data, 0, data.Length);
			body.Write(tail, 0, tail.Length);
			using (HttpWebResponse response = Request(b, "composemsg.aspx", "multipart/form-data; boundary=" + boundary, body.ToArray()))
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				// Storing the response here lets the next Form, Input or Editor call read the
				// hidden fields of this page.
				b.Url = response.ResponseUri;
				b.Html = reader.ReadToEnd();
			}
		}

		/// <summary>The text of the message editor.</summary>
		private static string Editor(Browser b)
		{
			// Singleline lets the message span lines, and the textarea content is HTML-decoded
			// back to the editor's text.
			return HttpUtility.HtmlDecode(Regex.Match(b.Html, "<textarea name=\"txtMessage\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline).Groups[1].Value);
		}

		/// <summary>The subjects in user's folder matching the search.</summary>
		private static string[] Find(string user, string folder, string search)
		{
			Browser b = Open(user, folder);
			Forms.Submit(b, "__EVENTTARGET", "lnkGo", "txtSearchKey", search);
			// Each row's third cell is compared with the subject elsewhere in these tests, and the
			// second cell is used as the sequence number.
			return Rows(b).ConvertAll(r => r[2]).ToArray();
		}

		[Fact]
		public void SentMessageArrivesWithCcAndFileAndIsCopiedToSent()
		{
			string subject = "send " + Tag();
			byte[] data = Encoding.ASCII.GetBytes("the attached text");
			Browser b = Open("alice", "INBOX");
			b.Get("composemsg.aspx");
			// The same fields go into both posts, so the second post still carries the recipients
			// and body. The check boxes carry the ucWebPanel$ prefix because WebPanel is a naming
			// container.
			string[] fields = { "txtTo", "bob@example.test", "txtCC", "alice@example.test", "txtSubject", subject, "txtMessage", "<p>hello <b>bob</b></p>",
				"ucWebPanel$chkShowCc", "on", "ucWebPanel$chkSaveSent", "on" };
			Form(b, "note.txt", data, Append(fields, "lbAddFile", "Insert File"));
			Assert.Contains("note.txt", Input(b, "hdnAttachLabel"));
			// This post sends no file, so the attachment must come from the earlier Insert File
			// post.
			Form(b, "", new byte[0], Append(fields, "__EVENTTARGET", "lnkSend"));
			Assert.Contains("location.replace('SuccessMsg.aspx?closewindow=false')", b.Html);

			// bob receives it as To, alice as Cc, and alice's Sent folder holds a copy because of
			// chkSaveSent.
			Assert.Equal(new[] { subject }, Find("bob", "INBOX", subject));
			Assert.Equal(new[] { subject }, Find("alice", "INBOX", subject));
			Assert.Equal(new[] { subject }, Find("alice", "Sent", subject));
			Browser bob = Open("bob", "INBOX");
			bob.Get("PreviewMsg.aspx?Folder=INBOX&SeqNum=" + Rows(bob).Find(r => r[2] == subject)[1]);
			Assert.Contains("note.txt", bob.Text("ucPreviewMsg_lblAttachments"));
			Assert.Contains("<b>bob</b>", bob.Text("ucPreviewMsg_lblMessage"));
		}

		[Fact]
		public void ReplyQuotesTheOriginalAndMarksItAnswered()
		{
			string subject = "orig " + Tag();
			Mail(null, null, subject);
			Browser b = Open("alice", "INBOX");
			string seq = Rows(b).Find(r => r[2] == subject)[1];
			b.Get("composemsg.aspx?action=reply&folder=INBOX&seqnum=" + seq);
			Assert.Contains("bob@example.test", Input(b, "hdnTo"));
			Assert.Equal("RE: " + subject, Input(b, "hdnSubject"));
			Assert.Contains("body of " + subject, Editor(b));

			// the page's script shows the hidden To and Subject in their boxes; Send posts them back
			Form(b, "", new byte[0], "txtTo", Input(b, "hdnTo"), "txtSubject", Input(b, "hdnSubject"), "txtMessage", Editor(b), "__EVENTTARGET", "lnkSend");
			Assert.Contains("SuccessMsg.aspx", b.Html);
			Assert.Equal(new[] { "RE: " + subject }, Find("bob", "INBOX", subject));
			b.Get("MsgList.aspx");
			// The lookahead keeps the match inside one table row, the row whose cell holds the
			// replied message's sequence number.
			Assert.Contains("answered.gif", Regex.Match(b.Html, "<tr id=\"uwgMsgListr_\\d+\"(?:(?!</tr>).)*>" + seq + "</td>.*?</tr>", RegexOptions.Singleline).Value);
		}

		[Fact]
		public void DraftIsSavedAndReopensInCompose()
		{
			string subject = "draft " + Tag();
			Browser b = Open("alice", "INBOX");
			b.Get("composemsg.aspx");
			Form(b, "", new byte[0], "txtTo", "bob@example.test", "txtSubject", subject, "txtMessage", "<p>draft text</p>", "__EVENTTARGET", "lnkSaveDraft");
			Assert.Equal(new[] { subject }, Find("alice", "Drafts", subject));

			b.Get("MsgList.aspx?folder=Drafts");
			b.Get("composemsg.aspx?SEQNO=" + Rows(b).Find(r => r[2] == subject)[1]);
			Assert.Equal("bob@example.test", Input(b, "hdnTo"));
			Assert.Equal(subject, Input(b, "hdnSubject"));
			// Trim tolerates whitespace around the text inside the textarea.
			Assert.Equal("<p>draft text</p>", Editor(b).Trim());
		}

		[Fact]
		public void FileNotInsertedIsNotSent()
		{
			string subject = "noinsert " + Tag();
			Browser b = Open("alice", "INBOX");
			b.Get("composemsg.aspx");
			string[] fields = { "txtTo", "bob@example.test", "txtSubject", subject, "txtMessage", "text" };
			Form(b, "", new byte[0], Append(fields, "lbAddFile", "Insert File"));
			Assert.Equal("", Input(b, "hdnAttachLabel"));
			// Here a file is chosen but was never inserted, so Send must report the error and
			// deliver nothing.
			Form(b, "chosen.txt", new byte[] { 65 }, Append(fields, "__EVENTTARGET", "lnkSend"));
			Assert.Equal("File not attached. Browse for your file again, and click the Insert File button.", b.Text("lblError1"));
			Assert.Empty(Find("bob", "INBOX", subject));
		}

		/// <summary>
		/// Returns a new array, leaving fields unchanged for reuse in a later post.
		/// </summary>
		private static string[] Append(string[] fields, params string[] more)
		{
			string[] all = new string[fields.Length + more.Length];
			fields.CopyTo(all, 0);
			more.CopyTo(all, fields.Length);
			return all;
		}
	}
}
