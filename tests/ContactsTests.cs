/*
 * Tests the contact pages over HTTP: adding, editing, deleting and picking contacts for compose.
 * Each test logs alice in and reaches her Contacts folder through the link in the folder list. New
 * contacts get last names built from DateTime.Now.Ticks and are found again by their "last, first"
 * link to ContactEdit.aspx, whose id query value the tests reuse.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>Contacts in WorkgroupShare, over HTTP as a browser does.</summary>
	public class ContactsTests
	{
		/// <summary>Logs alice in and opens her Contacts folder from the contact tree in the folder list.</summary>
		internal static Browser OpenContacts()
		{
			Browser b = Forms.LogIn("alice", "alice-pw");
			b.Get("FolderList.aspx");
			// The folder's id comes from the first Contacts.aspx?cf= link on the folder list.
			Match folder = Regex.Match(b.Html, "Contacts\\.aspx\\?cf=(\\d+)");
			Assert.True(folder.Success, "the contact tree links the Contacts folder");
			b.Get("Contacts.aspx?cf=" + folder.Groups[1].Value);
			return b;
		}

		/// <summary>Adds Ann last through New on the list; returns her id from the list shown after.</summary>
		private static string Add(Browser b, string last)
		{
			// New opens the edit form, and Save posts it back and returns to the list that the
			// link is then read from.
			Forms.Submit(b, "__EVENTTARGET", "lnkNew");
			Forms.Submit(b, "__EVENTTARGET", "lnkSave", "txtFirstName", "Ann", "txtLastName", last,
				"txtEmailAddress", last + "@example.test", "txtHomePhone", "555-0101",
				"txtHomeStreet", "1 Main St", "txtHomeCity", "Oslo", "txtHomePostalCode", "0150", "txtHomeCountry", "Norway");
			Match edit = Regex.Match(b.Html, "ContactEdit\\.aspx\\?id=(\\d+)\">" + last + ", Ann");
			Assert.True(edit.Success, last + " is listed");
			return edit.Groups[1].Value;
		}

		[Fact]
		public void AddedContactKeepsCountryAndPostalCodeInTheirPlaces()
		{
			Browser b = OpenContacts();
			string id = Add(b, "Add" + DateTime.Now.Ticks);
			Assert.Contains("555-0101", b.Html);
			b.Get("ContactEdit.aspx?id=" + id);
			// Country and postal code are checked one by one, so values stored in each other's
			// fields fail the test.
			Assert.Equal("Norway", Forms.Value(b, "txtHomeCountry"));
			Assert.Equal("0150", Forms.Value(b, "txtHomePostalCode"));
		}

		[Fact]
		public void TextInAnyLanguageIsKept()
		{
			Browser b = OpenContacts();
			// The ü puts a non-ASCII character through save and reload, and the response must be
			// declared as UTF-8.
			string last = "Müller" + DateTime.Now.Ticks;
			string id = Add(b, last);
			b.Get("ContactEdit.aspx?id=" + id);
			Assert.Equal(last, Forms.Value(b, "txtLastName"));
			using (System.Net.HttpWebResponse response = MessageListTests.Request(b, "Contacts.aspx", null, null))
				Assert.Equal("text/html; charset=utf-8", response.ContentType);
		}

		[Fact]
		public void EditedContactKeepsTheChanges()
		{
			Browser b = OpenContacts();
			string id = Add(b, "Edit" + DateTime.Now.Ticks);
			b.Get("ContactEdit.aspx?id=" + id);
			// Only these fields are changed on this post; the reload below shows what was stored.
			Forms.Submit(b, "__EVENTTARGET", "lnkSave", "txtJobTitle", "Pilot", "txtBusCountry", "Sweden", "txtBusPostalCode", "11122");
			b.Get("ContactEdit.aspx?id=" + id);
			Assert.Equal("Pilot", Forms.Value(b, "txtJobTitle"));
			Assert.Equal("Sweden", Forms.Value(b, "txtBusCountry"));
			Assert.Equal("11122", Forms.Value(b, "txtBusPostalCode"));
		}

		[Fact]
		public void DeleteAfterYesRemovesAndNoKeeps()
		{
			Browser b = OpenContacts();
			string last = "Del" + DateTime.Now.Ticks;
			string id = Add(b, last);
			b.Get("ConfirmDelete.aspx?id=" + id);
			// No must leave the contact listed, and Yes must redirect back to Contacts.aspx with
			// the contact gone.
			Forms.Submit(b, "btnNo", "No");
			Assert.Contains(last, b.Html);
			b.Get("ConfirmDelete.aspx?id=" + id);
			Forms.Submit(b, "btnYes", "Yes");
			Assert.EndsWith("/Contacts.aspx", b.Url.AbsolutePath);
			Assert.DoesNotContain(last, b.Html);
		}

		/// <summary>The e-mail addresses that the edit pages of the listed contacts called last, first show, in order.</summary>
		internal static string[] Emails(Browser b, string last, string first)
		{
			// The closing '<' stops a first name such as "Ann" from also matching a longer one
			// like "Anna".
			MatchCollection links = Regex.Matches(b.Html, "ContactEdit\\.aspx\\?id=(\\d+)\">" + last + ", " + first + "<");
			string[] emails = new string[links.Count];
			for (int i = 0; i < links.Count; i++)
			{
				b.Get("ContactEdit.aspx?id=" + links[i].Groups[1].Value);
				emails[i] = Forms.Value(b, "txtEmailAddress");
			}
			// Sorting makes the result independent of the order in which the list shows the
			// contacts.
			Array.Sort(emails);
			return emails;
		}

		[Fact]
		public void SameNamedContactsKeepTheirOwnEmailAndBracesList()
		{
			Browser b = OpenContacts();
			string last = "Twin" + DateTime.Now.Ticks;
			foreach (string which in new string[] { "one", "two" })
			{
				Forms.Submit(b, "__EVENTTARGET", "lnkNew");
				Forms.Submit(b, "__EVENTTARGET", "lnkSave", "txtFirstName", "Ann", "txtLastName", last,
					"txtEmailAddress", which + last + "@example.test", "txtCompName", "{Twins}");
			}
			Assert.Contains("{Twins}", b.Html);
			Assert.Equal(new string[] { "one" + last + "@example.test", "two" + last + "@example.test" }, Emails(b, last, "Ann"));
		}

		[Fact]
		public void PickedContactsFillToAndCc()
		{
			Browser b = OpenContacts();
			string to = "To" + DateTime.Now.Ticks, cc = "Cc" + DateTime.Now.Ticks;
			Add(b, to);
			Add(b, cc);
			b.Get("ContactsAddCompose.aspx");
			// Each pick selects one grid row before pressing To or Cc; the boxes then hold the
			// address followed by ';'.
			Forms.Submit(b, "btnTo", "To ->", "uwgContactsList", Forms.SelectRow(Row(b, to)));
			Forms.Submit(b, "btnCc", "Cc ->", "uwgContactsList", Forms.SelectRow(Row(b, cc)));
			Assert.Equal(to + "@example.test;", Forms.Value(b, "txtTo"));
			Assert.Equal(cc + "@example.test;", Forms.Value(b, "txtCc"));
		}

		/// <summary>The grid row of the contact last on the pick page.</summary>
		private static int Row(Browser b, string last)
		{
			// The row number is taken from the id of the grid cell whose iv attribute begins with
			// the contact's address, last followed by '@'.
			return int.Parse(Regex.Match(b.Html, "uwgContactsListrc_(\\d+)_1\"[^>]* iv=\"" + last + "@").Groups[1].Value);
		}
	}
}
