/*
 * Loads the toolbar and button example pages in a new Browser and checks what they render and how
 * they answer a postback.
 */
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>The UltraWebToolbar and WebButton example pages over HTTP.</summary>
	public class ToolbarTests
	{
		[Fact]
		public void ClickingAToolbarButtonSaysWhich()
		{
			Browser b = new Browser();
			b.Get("examples/Toolbar.aspx");
			// the postback the rendered link of the second button makes
			Match link = Regex.Match(HttpUtility.HtmlDecode(b.Html), "__doPostBack\\('([^']*)','([^']*)'\\)\">Forward</a>");
			Assert.True(link.Success);
			Forms.Submit(b, "__EVENTTARGET", link.Groups[1].Value, "__EVENTARGUMENT", link.Groups[2].Value);
			Assert.Equal("Clicked: Forward", b.Text("lblClicked"));
		}

		[Fact]
		public void ButtonShowsItsTextAndAppearance()
		{
			Browser b = new Browser();
			b.Get("examples/Button.aspx");
			// The whole input tag is compared as rendered, so any change in the order of its
			// attributes or styles fails the test.
			Assert.Contains("<input id=\"btnSend\" type=\"submit\" style=\"background-color:Navy;width:120px;height:28px;color:White;text-align:left;\" name=\"btnSend\" value=\"Send\"", b.Html);
		}
	}
}
