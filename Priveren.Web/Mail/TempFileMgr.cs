/*
 * Hands out paths inside the application's temp folder and deletes each one on Dispose. It must be
 * called during a web request, since it uses HttpContext.Current.
 */
namespace Priveren.Web.Mail{
	using System;
	using System.IO;
	using System.Collections;
	using System.Web;
	/// <summary>
	/// Summary description for TempFileMgr.
	/// </summary>
	public class TempFileMgr : IDisposable
	{
		private System.Collections.ArrayList _files;
		public TempFileMgr()
		{
			_files = new ArrayList();
		}
		public void Dispose()
		{
			for(int i=0; i<_files.Count; i++)
			{
				string filename = (string)_files[i];
				File.Delete(filename);
			}
		}
		public string GetTempFile(string filename)
		{
			string path = "~/temp/";
			path = HttpContext.Current.Server.MapPath(path);
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);

			string baseDir = Path.GetFullPath(path);
			// The trailing separator stops a sibling folder whose name begins with temp from
			// passing the prefix test.
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseDir += Path.DirectorySeparatorChar;

			string fullPath = Path.GetFullPath(path + filename);
			// Names that resolve outside the folder or to the folder itself, such as ..\x.txt, are
			// rejected. The prefix compare ignores case.
			if (fullPath.Length <= baseDir.Length ||
				String.Compare(fullPath, 0, baseDir, 0, baseDir.Length, true) != 0)
				throw new ArgumentException("Invalid temporary file name.", "filename");

			path = fullPath;
			_files.Add(path);
			return path;
		}
	}
}
