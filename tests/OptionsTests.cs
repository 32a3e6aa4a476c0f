/*
 * Saves options through the page's form post-back and checks them after a fresh login. Tests that
 * change the account restore it in a finally block so that later logins keep working.
 */
using Xunit;

namespace Priveren.Tests
{
	/// <summary>The options page, useroptions.aspx, over HTTP as a browser does (as bob, whom no other test logs in as).</summary>
	public class OptionsTests
	{
		private static Browser OpenOptions(string password)
		{
			Browser b = Forms.LogIn("bob", password);
			b.Get("useroptions.aspx");
			return b;
		}

		[Fact]
		public void PreferencesAreKeptAfterANewLogin()
		{
			Browser b = OpenOptions("bob-pw");
			// A null value leaves a checkbox out of the post, which is how an unchecked box
			// submits.
			Forms.Submit(b, "__EVENTTARGET", "lnkSave", "drpMessagesPerPage", "10", "ckShowMessagePreview", null, "DeleteOptions", "rdoPurgeMessage",
				"ckConfirmBeforeDelete", null, "txtForwardAddress", "fwd@example.test", "txtSignature", "Bob\r\nsig");
			// A successful save answers with a script that reloads the main window.
			Assert.Contains("window.top.location='default.aspx'", b.Html);

			try
			{
				b = Forms.LogIn("bob", "bob-pw");
				Assert.EndsWith("/default.aspx", b.Url.AbsolutePath);
				b.Get("FolderList.aspx");
				Assert.Contains("var listPage = 'MsgList.aspx';", b.Html);
				b.Get("useroptions.aspx");
				Assert.Contains("<option selected=\"selected\" value=\"10\">", b.Html);
				Assert.Matches("id=\"rdoPurgeMessage\"[^>]*checked", b.Html);
				Assert.DoesNotMatch("id=\"ckConfirmBeforeDelete\"[^>]*checked", b.Html);
				Assert.Equal("fwd@example.test", Forms.Value(b, "txtForwardAddress"));
				Assert.Contains(">Bob\r\nsig</textarea>", b.Html);
			}
			finally
			{
				b.Get("useroptions.aspx");
				// Turns preview, move-to-Deleted and delete confirmation back on, and clears the
				// forward address and the signature.
				Forms.Submit(b, "__EVENTTARGET", "lnkSave", "drpMessagesPerPage", "10", "ckShowMessagePreview", "on", "DeleteOptions", "rdoMoveToDeleted",
					"ckConfirmBeforeDelete", "on", "txtForwardAddress", "", "txtSignature", "");
			}
		}

		[Fact]
		public void ChangedPasswordLogsInAndTheOldOneNoLonger()
		{
			// of the old one's length, so the passwd-file keeps its size: the page's own new login must see it at once
			Browser b = OpenOptions("bob-pw");
			Forms.Submit(b, "__EVENTTARGET", "lnkSave", "txtNewPwd", "bob-px", "txtPwdRetype", "bob-px");
			try
			{
				Assert.Contains("window.top.location='default.aspx'", b.Html);
				// Straight after the save, the old password must fail and the new one must
				// succeed.
				Assert.EndsWith("/Login.aspx", Forms.LogIn("bob", "bob-pw").Url.AbsolutePath);
				Assert.EndsWith("/default.aspx", Forms.LogIn("bob", "bob-px").Url.AbsolutePath);
			}
			finally
			{
				b = OpenOptions("bob-px");
				// Sets the original password back; the assert after the finally block confirms
				// that this save went through.
				Forms.Submit(b, "__EVENTTARGET", "lnkSave", "txtNewPwd", "bob-pw", "txtPwdRetype", "bob-pw");
			}
			Assert.Contains("window.top.location='default.aspx'", b.Html);
		}

		[Fact]
		public void ADifferentRetypeIsRefused()
		{
			Browser b = OpenOptions("bob-pw");
			Forms.Submit(b, "__EVENTTARGET", "lnkSave", "txtNewPwd", "bob-other", "txtPwdRetype", "bob-othre");
			// A mismatched retype shows the validator's message and leaves the password unchanged,
			// as the later login with the old password shows.
			Assert.Equal("The passwords must match.", b.Text("PasswordCustVal"));
			Assert.EndsWith("/default.aspx", Forms.LogIn("bob", "bob-pw").Url.AbsolutePath);
		}
	}
}
