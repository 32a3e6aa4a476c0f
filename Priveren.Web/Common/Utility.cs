using System.Runtime.InteropServices;
using System.Text;
using System;

namespace Priveren.Web.Common
{
	/// <summary>
	/// Summary description for Utility.
	/// </summary>
	public class Utility
	{
		// we need to create a wrapper api for final release component objects so that COM callable wrappers 
		// used in a .net application are decremented.
		public static int FinalReleaseComObject(object o)
		{
			// Releases repeatedly until the wrapper's reference count reaches zero. The result is
			// therefore always 0 once the loop ends.
			int iRef           = Marshal.ReleaseComObject(o);
			while (iRef != 0)
				iRef           = Marshal.ReleaseComObject(o);

			return iRef;		       	
		}

		public static bool IsNumeric(object value) 
		{
			try 
			{
				Convert.ToDouble(value.ToString());
				return true;
			} 
			catch (FormatException) 
			{
				return false;
			}
		}

		#region Injecting javascript to set html element styles
		//Description: used in injecting javascript before sending(response.writing) to browser
		//Parameters : sTagName, id of tag,
		//Parameters : sStyle, the style controlling the option
		//Parameters : sOption, the setting of the option: hidden visible In Table Table Cell
		//Returns	 : a string containing a javascript block for serializing to a browser and affecting style options
		//Date		 : Sep 16 00
		public static string SetStyle(string sTagName, string sStyle, string sOption)
		{
			// using a string builder object
			// we are going to create the javascript we want in the response
			// 
			StringBuilder sb = new StringBuilder("");
            sb.Append("<script language=\"javascript\">");
            sb.Append(Environment.NewLine);
            // Tag name and option value are escaped for a double-quoted JavaScript string. sStyle
            // is inserted as given.
            sb.AppendFormat("document.getElementById(\"{0}\").{1} = \"{2}\";",
                EncodeJavascriptString(sTagName), sStyle, EncodeJavascriptString(sOption));
            sb.Append(Environment.NewLine);
			sb.Append("</script>");
			return sb.ToString();
		}//end function
		#endregion

		#region Injecting javascript to display alert and causing the client to pause for user input
		//Description: used in injecting javascript before sending (response.write) to IE
		//Parameters : sMessage, message to display
		//Returns	 : a string containing a javascript block for serializing to a browser and displaying an alert
		//Date		 : Sep 16 00
		public static string DisplayJavascriptAlert(string sMessage)
		{
			// using a string builder object
			// we are going to create the javascript we want in the response
			// 
			StringBuilder sb = new StringBuilder("");
            sb.Append("<script language=\"javascript\">");
            sb.Append(Environment.NewLine);
            // The message is escaped so quotes and line breaks cannot end the alert string early.
            sb.AppendFormat("alert(\"{0}\")", EncodeJavascriptString(sMessage));
            sb.Append(Environment.NewLine);
			sb.Append("</script>");
			return sb.ToString();
		}//end function

		// escapes text for use inside a quoted javascript string within an html script block
		public static string EncodeJavascriptString(string value)
		{
			// Null becomes an empty string rather than throwing.
			if (value == null)
				return string.Empty;

			StringBuilder sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '"': sb.Append("\\\""); break;
					case '\'': sb.Append("\\'"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < 0x20 || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
							sb.AppendFormat("\\u{0:x4}", (int)c);
						else
							sb.Append(c);
						break;
				}
			}
			return sb.ToString();
		}
		#endregion

		#region To remove the white space and add the space
		/// <summary>
		/// Spaces directly after a line break become &amp;nbsp; so browsers keep them. Example:
		/// "ab\r\n  c" becomes "ab&lt;br&gt;&amp;nbsp;&amp;nbsp;c".
		/// </summary>
		public static string GetHTMLString(string textString)
		{
			string htmlString = textString.Replace("\r\n","<br>").ToString();
			int stringLength = htmlString.Length;
			string returnString = htmlString;
			int count = 0;
			int extra = 0;
			while(count < stringLength)
			{
				int pos = htmlString.IndexOf("<br>",count);
				if(pos > 1)
				{
					int nextPos = 0;
					int countSpace = 0;
					int length = 0;

					length = pos+4;
					nextPos = length;
					if(nextPos<stringLength)
					{
						string nextString = htmlString.Substring(nextPos,1);
						
						while(nextString.Equals(" ") && (nextPos + 1) < stringLength)
						{
							countSpace++;
							nextPos++;
							nextString = htmlString.Substring(nextPos,1);
						}
						
						if(countSpace > 0)
						{
							// Each replaced space grows the string by 5 characters (" " to
							// "&nbsp;"). extra*5 shifts positions into returnString past earlier
							// replacements.
							returnString = returnString.Remove(length+(extra*5),countSpace);
							for(int i=0;i<countSpace;i++)
							{
								returnString = returnString.Insert(length+(extra*5),"&nbsp;");
								length = length+6;
							}
						}
					}
					count = pos+countSpace+1;
					extra = extra + countSpace;
				}
				else
				{
					count = count + 1;
				}
			}
			return returnString;
		}
		#endregion

		#region To Refine email address
		public static string RefineEmailAddress(string address)
		{
			try
			{
				if(address.IndexOf("<")>-1)
				{
					int addressStart = address.IndexOf("<")+1;
					int addressEnd = address.IndexOf(">");
					int addressLength = addressEnd - addressStart;
					return address.Substring(addressStart,addressLength);
				}
				else
				{
					return address;
				}
			}
			catch(Exception)
			{
				return address;
			}
		}
		#endregion
	}
}
