/*
 * Drives the login page, main window and logout over HTTP. It also checks that the login page's
 * labels and each [Localize] field of the web pages match the English resource file. The resource
 * tests read Strings.resx as XML and look up entries by their name attribute.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Xml;
using Priveren.Web.Resources;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>Log in, the main window, log out, over HTTP as a browser does.</summary>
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

			// another user's failed login puts no wait on the next good one (all come from 127.0.0.1)
			Forms.LogIn("bob", "wrong");
			// Another account fails to log in first; the good login must then finish within 2
			// seconds, so a delay after failed logins from the same address must not reach a
			// different user.
			DateTime start = DateTime.Now;
			Assert.EndsWith("/default.aspx", Forms.LogIn("alice", "alice-pw").Url.AbsolutePath);
			Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(2), "the good login waited " + (DateTime.Now - start));
		}

		[Fact]
		public void LabelsAndLanguagesComeFromTheResource()
		{
			XmlDocument strings = new XmlDocument();
			strings.Load(Path.Combine(Repo.Root, "Priveren.Web/Resources/Strings.resx"));
			Browser b = new Browser();
			b.Get("Login.aspx");
			foreach (string key in new string[] { "lblUsername", "lblPassword", "lblLanguage" })
				Assert.Equal(strings.SelectSingleNode("/root/data[@name='" + key + "']/value").InnerText, b.Text(key));
			Assert.Contains("value=\"" + strings.SelectSingleNode("/root/data[@name='btnLogin']/value").InnerText + "\"", b.Html);
			Assert.Contains(">" + strings.SelectSingleNode("/root/data[@name='en-US']/value").InnerText + "</option>", b.Html);
		}

		/// <summary>
		/// Nothing is localised while the language is the DefaultLanguage (en-US, a server under
		/// LANG=en_US.UTF-8), so each [Localize] control of a page or user control that localises
		/// carries its resource's English text in its markup (Login's labels and button among them).
		/// </summary>
		[Fact]
		public void LocalizedControlsCarryTheirTextInTheMarkup()
		{
			XmlDocument strings = new XmlDocument();
			strings.Load(Path.Combine(Repo.Root, "Priveren.Web/Resources/Strings.resx"));
			Assembly client = Assembly.LoadFrom(Path.Combine(Repo.Root, "web/bin/Priveren.Web.Client.dll"));
			string wrong = "";
			// The pattern matches .aspx and .ascx files. Each file is tied to its code-behind type
			// through the Inherits attribute, loaded from the client assembly, and files whose
			// type isn't found are skipped.
			foreach (string file in Directory.GetFiles(Path.Combine(Repo.Root, "web"), "*.as?x"))
			{
				string markup = File.ReadAllText(file);
				Match inherits = Regex.Match(markup, "Inherits=\"([^\"]+)\"");
				Type type = inherits.Success ? client.GetType(inherits.Groups[1].Value) : null;
				LocalizeAttribute root = type == null ? null : (LocalizeAttribute)Attribute.GetCustomAttribute(type, typeof(LocalizeAttribute));
				// A class-level Localize with Mode None opts the whole page out.
				if (type == null || (root != null && root.Mode == LocalizeAttribute.LocalizeMode.None))
					continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				{
					if (!field.IsDefined(typeof(LocalizeAttribute), false) || typeof(UserControl).IsAssignableFrom(field.FieldType))
						continue;
					// The control's text is its Text attribute plus, unless the tag closes itself,
					// the text up to the next tag.
					Match m = Regex.Match(markup, "(<[\\w:]+\\s[^>]*\\bid=\"" + field.Name + "\"[^>]*>)([^<]*)");
					string text = Regex.Match(m.Groups[1].Value, "\\bText=\"([^\"]*)\"").Groups[1].Value + (m.Groups[1].Value.EndsWith("/>") ? "" : m.Groups[2].Value);
					string key = ((LocalizeAttribute)Attribute.GetCustomAttribute(field, typeof(LocalizeAttribute))).ResourceName ?? field.Name;
					XmlNode value = strings.SelectSingleNode("/root/data[@name='" + key + "']/value");
					// Without a resource entry the markup must hold some text; with one, the
					// trimmed, HTML-decoded markup text must equal it. Mismatches are gathered so
					// that one run reports them all.
					if (value == null ? text.Trim().Length == 0 : value.InnerText != System.Web.HttpUtility.HtmlDecode(text.Trim()))
						wrong += Path.GetFileName(file) + ": " + field.Name + " '" + text.Trim() + "' " + (value == null ? "" : value.InnerText) + "\n";
				}
			}
			Assert.True(wrong.Length == 0, wrong);
		}

		[Fact]
		public void LogoutEndsTheSession()
		{
			Browser b = Forms.LogIn("alice", "alice-pw");
			b.Get("Logout.aspx");
			// After logout the session no longer authenticates, so the main page sends the browser
			// back to Login.aspx.
			b.Get("default.aspx");
			Assert.EndsWith("/Login.aspx", b.Url.AbsolutePath);
		}
	}
}
