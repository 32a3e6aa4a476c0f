using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Priveren.Tests
{
	/// <summary>
	/// A browser's part for the tests: GETs pages of the running program and POSTs a form back with
	/// the hidden fields of the page last loaded (__VIEWSTATE, __EVENTVALIDATION ...), keeping cookies.
	/// </summary>
	internal class Browser
	{
		/// <summary>The program's address (scripts/hosts.sh).</summary>
		public const string BaseUrl = "http://127.0.0.1:8080/";

		/// <summary>The session's cookies.</summary>
		internal readonly CookieContainer Cookies = new CookieContainer();

		/// <summary>The last page's HTML.</summary>
		public string Html = "";

		/// <summary>The last page's address, after redirects.</summary>
		public Uri Url;

		/// <summary>GETs path (relative to BaseUrl); returns the HTML.</summary>
		public string Get(string path)
		{
			return Send(WebRequest.CreateHttp(new Uri(new Uri(BaseUrl), path)));
		}

		/// <summary>POSTs the last page's hidden fields (but those given) and the given name, value pairs to path.</summary>
		public string Post(string path, params string[] fields)
		{
			StringBuilder body = new StringBuilder();
			foreach (Match input in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
			{
				string name = Attribute(input.Value, "name");
				// Fields alternate name, value, so a name that is given sits at an even index and
				// its hidden field is left out. A name not given yields -1, and -1 % 2 is -1, so
				// that field is kept.
				if (name != null && Array.IndexOf(fields, name) % 2 != 0)
					body.Append(HttpUtility.UrlEncode(name)).Append('=').Append(HttpUtility.UrlEncode(Attribute(input.Value, "value") ?? "")).Append('&');
			}
			// A trailing name with no value is dropped.
			for (int i = 0; i + 1 < fields.Length; i += 2)
				body.Append(HttpUtility.UrlEncode(fields[i])).Append('=').Append(HttpUtility.UrlEncode(fields[i + 1])).Append('&');

			// The path resolves against the page last loaded, as a form's action does. BaseUrl is
			// used only before any page.
			HttpWebRequest request = WebRequest.CreateHttp(new Uri(Url ?? new Uri(BaseUrl), path));
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			byte[] data = Encoding.UTF8.GetBytes(body.ToString());
			using (Stream s = request.GetRequestStream())
				s.Write(data, 0, data.Length);
			return Send(request);
		}

		/// <summary>The inner text of the element with the given id in the last page, "" if empty, null if none.</summary>
		public string Text(string id)
		{
			Match m = Regex.Match(Html, "<(\\w+)[^>]*\\bid=\"" + Regex.Escape(id) + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[2].Value) : null;
		}

		private static string Attribute(string tag, string name)
		{
			Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		private string Send(HttpWebRequest request)
		{
			request.CookieContainer = Cookies;
			// Url records the address after redirects, so a Post that follows resolves against the
			// final page.
			request.AllowAutoRedirect = true;
			request.Timeout = 60000;
			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException e) when (e.Response != null)
			{
				response = (HttpWebResponse)e.Response;
			}
			using (response)
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				Url = response.ResponseUri;
				Html = reader.ReadToEnd();
			}
			return Html;
		}
	}
}
