namespace Infragistics.WebUI.Shared.Util
{
	using System;
	using System.Web.UI;

	/// <summary>
	/// Resolves the urls of images and scripts the controls use and registers their script files
	/// with the page.
	/// </summary>
	public sealed class ClientScript
	{
		/// <summary>
		/// Only static members; no instance is made.
		/// </summary>
		private ClientScript()
		{
		}

		/// <summary>
		/// The url as the browser reaches it from the control's page ("~/" and relative urls
		/// are resolved against the control).
		/// </summary>
		public static string ResolveUrl(string url, Control control)
		{
			// A null or empty url, or a null control, is given back unchanged.
			if (url == null || url.Length == 0 || control == null)
				return url;
			if (url.StartsWith("/") || url.IndexOf("://") > 0)
				return url;
			// Control.ResolveUrl turns "~/" and relative paths into paths from the application
			// root.
			return control.ResolveUrl(url);
		}

		/// <summary>The image directory as an url ending with '/'.</summary>
		public static string ResolveImageDirectory(string directory, Control control)
		{
			// An empty directory gives an empty string, so a file name appended to it is used
			// alone.
			if (directory == null || directory.Length == 0)
				return string.Empty;
			string dir = ResolveUrl(directory, control);
			// "/images" becomes "/images/"; "/images/" is kept as it is.
			return dir.EndsWith("/") ? dir : dir + "/";
		}

		/// <summary>Registers the script file shared by the controls (once per page).</summary>
		public static void RegisterCommonScriptResource(Page page, string fileName)
		{
			if (page == null || fileName == null || fileName.Length == 0)
				return;
			// The type and key are fixed, so only the first file registered on a page is included;
			// later calls with another file name add nothing.
			page.ClientScript.RegisterClientScriptInclude(typeof(ClientScript), "ig_shared", fileName);
		}

		/// <summary>
		/// Registers a control's script file under the key: the file name set on the control,
		/// else the script named in the script directory, else the default path.
		/// </summary>
		public static void ResolveAndRegisterClientScriptInclude(string defaultPath, string scriptDirectory, string fileName, string scriptName, Control control, string key)
		{
			if (control == null || control.Page == null)
				return;
			// The file name set on the control wins, then the script directory plus scriptName,
			// then defaultPath.
			string path = fileName;
			if (path == null || path.Length == 0)
				path = scriptDirectory != null && scriptDirectory.Length > 0 ? ResolveImageDirectory(scriptDirectory, control) + scriptName : defaultPath;
			// Registered under the control's type and the key, so each pair is included once per
			// page.
			control.Page.ClientScript.RegisterClientScriptInclude(control.GetType(), key, ResolveUrl(path, control));
		}
	}
}

namespace Infragistics.WebUI.Shared.Resources
{
}

namespace Infragistics.Shared
{
}
