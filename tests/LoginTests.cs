using System.IO;
using System.Xml;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>Jobs 2 and 3: log in, the main window, log out, over HTTP as a browser does.</summary>
	public class LoginTests
	{
		[Fact]
		public void GoodLoginOpensTheMainWindow()
		{
			Browser b = Forms.LogIn("alice", "alice-pw");
			Assert.EndsWith("/default.aspx", b.Url.AbsolutePath);
			Assert.Contains("name=\"folderlist\"", b.Html);
			b.Get("toolbar1.aspx");
			Assert.Equal("alice", b.Text("ucToolbar_lblUserInfo"));
			b.Get("FolderList.aspx");
			Assert.Contains("folderNames[1] = 'INBOX';", b.Html);
		}

		[Fact]
		public void WrongPasswordStaysOnLoginWithMessage()
		{
			Browser b = Forms.LogIn("alice", "wrong");
			Assert.EndsWith("/Login.aspx", b.Url.AbsolutePath);
			Assert.Equal("Invalid Username/Password.", b.Text("lblStatus"));
		}

		[Fact]
		public void LabelsAndLanguagesComeFromTheResource()
		{
			XmlDocument strings = new XmlDocument();
			strings.Load(Path.Combine(Repo.Root, "008_ImailWebResources/src/Priveren/Imail.Web.Resources/Strings.resx"));
			Browser b = new Browser();
			b.Get("Login.aspx");
			foreach (string key in new string[] { "lblUsername", "lblPassword", "lblLanguage" })
				Assert.Equal(strings.SelectSingleNode("/root/data[@name='" + key + "']/value").InnerText, b.Text(key));
			Assert.Contains("value=\"" + strings.SelectSingleNode("/root/data[@name='btnLogin']/value").InnerText + "\"", b.Html);
			Assert.Contains(">" + strings.SelectSingleNode("/root/data[@name='en-US']/value").InnerText + "</option>", b.Html);
		}

		[Fact]
		public void LogoutEndsTheSession()
		{
			Browser b = Forms.LogIn("alice", "alice-pw");
			b.Get("Logout.aspx");
			b.Get("default.aspx");
			Assert.EndsWith("/Login.aspx", b.Url.AbsolutePath);
		}
	}
}
