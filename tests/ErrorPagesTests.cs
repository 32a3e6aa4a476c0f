/*
 * Logs in, then requests a non-numeric sequence number and pages that don't exist, and checks
 * where the application's error handling redirects.
 */
using Xunit;

namespace Priveren.Tests
{
	/// <summary>An unhandled error shows Error.aspx, a missing page FileNotFound.aspx.</summary>
	public class ErrorPagesTests
	{
		[Fact]
		public void UnhandledErrorShowsErrorPageWithItsMessage()
		{
			Browser b = Forms.LogIn("alice", "alice-pw");
			// A non-numeric SeqNum makes parsing fail, and the page shows .NET's FormatException
			// message.
			b.Get("PreviewMsg.aspx?Folder=INBOX&SeqNum=abc");
			Assert.EndsWith("/Error.aspx", b.Url.AbsolutePath);
			Assert.Contains("Input string was not in a correct format.", b.Html);
		}

		[Fact]
		public void MissingPageShowsFileNotFound()
		{
			Browser b = Forms.LogIn("alice", "alice-pw");
			b.Get("NoSuchPage.aspx");
			Assert.EndsWith("/FileNotFound.aspx", b.Url.AbsolutePath);
			b.Get("help/nosuch.htm");
			Assert.Equal("/FileNotFound.aspx", b.Url.AbsolutePath);
		}
	}
}
