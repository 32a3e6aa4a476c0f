/*
 * Runs the built wgscvt.exe through Repo.Run against aliases.txt files under data/imail/users,
 * then checks its exit code, its output and the contacts it stores. Addresses and list names end
 * in the current ticks, so runs never collide with earlier imports.
 */
using System;
using System.IO;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>wgscvt, the aliases importer, run as a user runs it.</summary>
	public class WgscvtTests
	{
		/// <summary>
		/// The Debug net48 build output must exist before these tests run.
		/// </summary>
		private static readonly string Exe = Path.Combine(Repo.Root, "wgscvt", "bin", "Debug", "net48", "wgscvt.exe");

		/// <summary>Writes an aliases.txt of two contacts and a list, unique to this run, in a test user's folder
		/// (TopDir/users/wgstest, TopDir as the hosts' registry gives it); returns the folder and the suffix.</summary>
		private static string WriteAliases(out string id)
		{
			id = DateTime.Now.Ticks.ToString();
			string dir = Path.Combine(Repo.Root, "data", "imail", "users", "wgstest");
			Directory.CreateDirectory(dir);
			// The quoted name keeps the comma in "Doe, John" within one name, and the bracketed
			// list names both contacts, comma-separated.
			File.WriteAllText(Path.Combine(dir, "aliases.txt"), "\"Carol Smith\" carol" + id + "@example.org\n"
				+ "\"Doe, John\" john" + id + "@example.org\n[List" + id + "] carol" + id + "@example.org,john" + id + "@example.org\n");
			return dir;
		}

		[Fact]
		public void ImportAddsContactsAndListOnceOnly()
		{
			string id, output;
			string dir = WriteAliases(out id);
			try
			{
				Assert.Equal(0, Repo.Run(Exe, "", out output));
				Assert.Contains("Adding email address Doe, John - john" + id + "@example.org", output);
				// A second run over the same file reports each entry as already there instead of
				// adding it again.
				Assert.Equal(0, Repo.Run(Exe, "", out output));
				Assert.Contains("Email address carol" + id + "@example.org already exists", output);
				Assert.Contains("Email address john" + id + "@example.org already exists", output);
				Assert.Contains("Distribution list List" + id + " already exists", output);
			}
			finally
			{
				// The folder is removed even on failure, so later runs do not import it again.
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void TestOptionWritesNothing()
		{
			string id, output;
			string dir = WriteAliases(out id);
			try
			{
				Assert.Equal(0, Repo.Run(Exe, "/test", out output));
				Assert.Contains("Distribution list List" + id + " - carol" + id, output);
				// A real run after /test finds nothing already there, showing /test stored
				// nothing.
				Assert.Equal(0, Repo.Run(Exe, "", out output));
				Assert.DoesNotContain("carol" + id + "@example.org already exists", output);
				Assert.DoesNotContain("List" + id + " already exists", output);
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void SameNamedAliasesKeepTheirOwnAddress()
		{
			string id = DateTime.Now.Ticks.ToString(), output;
			string file = Path.Combine(Repo.Root, "data", "imail", "users", "alice", "aliases.txt");
			// Both aliases share one display name but have different addresses.
			File.WriteAllText(file, "\"Carol Twin" + id + "\" one" + id + "@example.org\n\"Carol Twin" + id + "\" two" + id + "@example.org\n");
			try
			{
				Assert.Equal(0, Repo.Run(Exe, "", out output));
			}
			finally
			{
				File.Delete(file);
			}
			// The file is deleted before this check; the contacts must hold both addresses under
			// the shared name.
			Assert.Equal(new string[] { "one" + id + "@example.org", "two" + id + "@example.org" },
				ContactsTests.Emails(ContactsTests.OpenContacts(), "Twin" + id, "Carol"));
		}

		[Fact]
		public void UnknownOptionExitsMinusOne()
		{
			string output;
			// A status of -1 reads as 255 once only its low byte is kept.
			Assert.Equal(255, Repo.Run(Exe, "/bogus", out output));
		}
	}
}
