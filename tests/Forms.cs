using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

namespace Priveren.Tests
{
	/// <summary>
	/// Submits the last page's form as a browser does: every field with its current value (text, hidden,
	/// checked boxes, selected options, text areas), the given ones changed; a null value leaves a field
	/// out (an unchecked box). A link button's click is "__EVENTTARGET", its id.
	/// </summary>
	internal static class Forms
	{
		/// <summary>Logs user in through Login.aspx.</summary>
		public static Browser LogIn(string user, string password)
		{
			Browser b = new Browser();
			b.Get("Login.aspx");
			b.Post("Login.aspx", "txtUsername", user, "txtPassword", password, "ddlLanguage", "en-US", "btnLogin", "Log In");
			return b;
		}

		/// <summary>Posts the form back to the page's own address with the given fields changed.</summary>
		public static string Submit(Browser b, params string[] changes)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(b.Html, "<input[^>]*>", RegexOptions.IgnoreCase))
			{
				// An input without a type counts as text, as browsers treat it.
				string type = (Attr(m.Value, "type") ?? "text").ToLower();
				string name = Attr(m.Value, "name");
				bool on = Regex.IsMatch(m.Value, "\\bchecked\\b", RegexOptions.IgnoreCase);
				// Unchecked boxes and radios, buttons and submits are left out. A button is posted
				// only when it is passed in changes.
				if (name != null && (type == "text" || type == "hidden" || type == "password" || (type == "checkbox" || type == "radio") && on))
					form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
			}
			foreach (Match m in Regex.Matches(b.Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
				form[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
			foreach (Match m in Regex.Matches(b.Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
			{
				// With no option marked selected, the first option is posted, as a browser does.
				Match o = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*>", RegexOptions.IgnoreCase);
				if (!o.Success)
					o = Regex.Match(m.Groups[2].Value, "<option[^>]*>", RegexOptions.IgnoreCase);
				if (o.Success)
					form[m.Groups[1].Value] = Attr(o.Value, "value");
			}
			// changes holds name/value pairs. A trailing name without a value is ignored, and a
			// null value removes the field.
			for (int i = 0; i + 1 < changes.Length; i += 2)
				if (changes[i + 1] == null)
					form.Remove(changes[i]);
				else
					form[changes[i]] = changes[i + 1];

			List<string> fields = new List<string>();
			foreach (KeyValuePair<string, string> f in form)
			{
				fields.Add(f.Key);
				fields.Add(f.Value);
			}
			string url = b.Url.PathAndQuery;
			// Html is cleared before posting, so nothing read afterwards comes from the page just
			// submitted.
			b.Html = "";
			return b.Post(url, fields.ToArray());
		}

		/// <summary>A grid's posted state selecting its row n (as the grid's client script posts it).</summary>
		public static string SelectRow(int n)
		{
			return System.Uri.EscapeDataString("<DisplayLayout><StateChanges><StateChange Type=\"SelectedRows\" Level=\"" + n + "\" Value=\"true\"></StateChange></StateChanges></DisplayLayout>");
		}

		/// <summary>The value of the input field called name in the last page.</summary>
		public static string Value(Browser b, string name)
		{
			Match m = Regex.Match(b.Html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>", RegexOptions.IgnoreCase);
			// Returns null when no such field exists, and "" when the field has no value
			// attribute.
			return m.Success ? Attr(m.Value, "value") ?? "" : null;
		}

		private static string Attr(string tag, string name)
		{
			// Values are HTML-decoded to the text that a browser would submit.
			Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
		}
	}
}
