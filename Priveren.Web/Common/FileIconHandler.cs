/*
 * Maps a file extension to an icon image URL in two independent ways. The first overload loads an
 * XML file under the given base path and takes the filename attribute of the first fileinfo
 * element with a fileextn child equal to the lowercased extension. If none is found, it uses the
 * first genericfile text instead, then prefixes the first baseurl text. The second overload needs
 * no file: it switches on the extension, case-sensitively, under a fixed relative folder.
 */
using System;
using System.Xml.XPath;

namespace Priveren.Web.Common
{
	/// <summary>
	/// Summary description for FileIconHandler.
	/// </summary>
	public class FileIconHandler
	{
		////Gets file icon image
		public string GetFileIconImageUrl(string serverBasePath,string fileExtn) 
		{

			string xmlFilePath	      =	serverBasePath + "/xmls/fileicon.xml";
			string	fileName	      = "";
            string imagePath          = "";


			if(fileExtn != null)
			{
				// Only lowercase fileextn values in the XML can ever match.
				fileExtn = fileExtn.ToLower();
			}
			else
			{
				fileExtn = "";
			}
						
			XPathDocument doc         = new XPathDocument(xmlFilePath);
				
			XPathNavigator nav        = doc.CreateNavigator();
			
			XPathNodeIterator iterator = nav.Select("//fileinfo");
			bool found = false;
			// The found flag ends the outer loop after the first match, because the break only
			// leaves the inner loop.
			while(!found && iterator.MoveNext())
			{
				XPathNavigator nav2 = iterator.Current;
				XPathNodeIterator extnIterator = nav2.Select("fileextn");
				while(extnIterator.MoveNext())
				{
					if(extnIterator.Current.Value == fileExtn)
					{
						fileName = nav2.GetAttribute("filename","");
						found = true;
						break;
					}
				}
			}
			
			// This is also reached when a matching entry has no filename attribute, since
			// GetAttribute then returns an empty string.
			if (fileName.Length <= 0)
			{
				iterator = nav.Select("//genericfile");
				while(iterator.MoveNext())
				{
					XPathNavigator nav2 = iterator.Current;
					fileName = nav2.Value;
					break;
				}
			}

            iterator = nav.Select("//baseurl");
            while (iterator.MoveNext())
            {
                XPathNavigator nav2 = iterator.Current;
                imagePath = nav2.Value;
                break;
            }

			// With baseurl "icons/" and filename "pdf.gif", the result is "icons/pdf.gif". Without
			// a baseurl element, only the file name is returned.
			return imagePath + fileName;
		}

		////Gets file icon image
		public string GetFileIconImageUrl(string fileExtn) 
		{
            string returnFileStr = "images/fileicons/";

			////assigning the returnFileStr based on the fileExtn.
			switch(fileExtn)
			{
				case "txt":
				case "text":
					returnFileStr = returnFileStr + "txt.gif";
					break;
				case "pdf":
					returnFileStr = returnFileStr + "pdf.gif";
					break;
				case "jpg":
				case "gif":
				case "jpeg":
				case "bmp":
					returnFileStr = returnFileStr + "gif.gif";
					break;
				case "ppt":
					returnFileStr = returnFileStr + "ppt.gif";
					break;
				case "doc":
					returnFileStr = returnFileStr + "doc.gif";
					break;
				case "zip":
					returnFileStr = returnFileStr + "zip.gif";
					break;
				default:
					returnFileStr = returnFileStr + "generic.gif";
					break;
			}

			////return the string.
			return returnFileStr;
				
		}
			
	}
}
