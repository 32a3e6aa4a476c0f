using System;
using System.Collections;
using System.Web.Mail;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Design;
using Microsoft.Win32;
using System.Reflection.Emit;
using System.Data;
using System.Data.OleDb;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region XmlHTTPResponse Class
	/// <summary>
	/// Represents the current state of the response to an asyncronous request to the
	/// grid's XMLHTTP service.
	/// </summary>
	public class XmlHTTPResponse
	{
		/// <summary>
		/// A text response to send back to the client
		/// </summary>
		private string statusMessage;

		/// <summary>
		/// A string value that can be used to identify the reqeust boundle
		/// </summary>
		private string tag;

		/// <summary>
		/// How the Status Message should be processed on the client - success or error
		/// </summary>
		private XmlHTTPResponseStatus responseStatus;

		/// <summary>
		/// Reference to the row that triggered the request
		/// </summary>
		private UltraGridRow row = null;

		/// <summary>
		/// Can set to true to cancel the response 
		/// </summary>
		private bool cancel = false;

		/// <summary>
		/// Initializes a new instance of the XmlHTTPResponse class
		/// </summary>
		internal XmlHTTPResponse()
		{
			// Set the default status message to the standard Asyncronous text
			statusMessage = SR.GetString("LS_XmlHTTPResponseDefaultStatusMessage");
		}

		/// <summary>
		/// A text response to send back to the client
		/// </summary>
		public string StatusMessage
		{
			// Starts as the localized default from the resources until a handler replaces it.
			get
            {
                return statusMessage;
            }
			set
			{
				statusMessage = value;
			}
		}

		/// <summary>
		/// A string value that can be used to identify the reqeust boundle
		/// </summary>
		public string Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// How the Status Message should be processed on the client - success or error
		/// </summary>
		[DefaultValue(XmlHTTPResponseStatus.Success)]
		public XmlHTTPResponseStatus ResponseStatus
		{
			get
			{
				return responseStatus;
			}
			set
			{
				responseStatus = value;
			}
		}

		/// <summary>
		/// Reference to the row that triggered the request
		/// </summary>
		public UltraGridRow Row
		{
			get
			{
				return row;
			}
			set
			{
				row = value;
			}
		}

		/// <summary>
		/// Can set to true to cancel the response 
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}
	#endregion

	#region ChangedCellPair

	/// <summary>
	/// ChangedCellPair encapsulates the pair of Cell and the associated ChangedValue
	/// </summary>
	public class ChangedCellPair
	{
		private UltraGridCell cell = null;
		private string changedValue = null;

		/// <summary>
		/// Default constructor
		/// </summary>
		public ChangedCellPair()
		{
		}
		/// <summary>
		/// Initializes a new instance of the ChangedCellPair class
		/// </summary>
		public ChangedCellPair(UltraGridCell cell, string changedValue)
		{
			this.cell = cell;
			this.changedValue = changedValue;
		}

		public UltraGridCell Cell
		{
			get
			{
				return cell;
			}
			set
			{
				cell = value;
			}
		}

		public string ChangedValue
		{
			get
			{
				return changedValue;
			}
			set
			{
				changedValue = value;
			}
		}
	}
	#endregion ChangedCellPair

	#region InvalidCellsEnumerator

	/// <summary>
	/// InvalidCellEnumerator encapsulates the enumerator used to move through the collection of invalid cells
	/// </summary>
	public class InvalidCellsEnumerator : IEnumerator
	{
		private ChangedCellPair chCellPair = null;
		private UltraWebGrid grid = null;

		/// <summary>
		/// Initializes a new instancec of the InvalidCellsEnumerators class.
		/// </summary>
		public InvalidCellsEnumerator(UltraWebGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>
		/// Maves to the next invalid cell in the collection
		/// </summary>
		/// <returns>Returns true if there is a next cell, false otherwise</returns>
		public bool MoveNext()
		{
			// The first call takes index 0. Each later call finds the current pair by reference
			// and steps past it, so every step is a linear scan of the list.
			if ( chCellPair == null )
			{
				if ( grid.invalidChangedCellPairs.Count == 0 )
					return false;

				chCellPair = (ChangedCellPair) grid.invalidChangedCellPairs[0] ;
			}
			else
			{
				for ( int i=0; i < grid.invalidChangedCellPairs.Count; i++ )
				{
					if ( grid.invalidChangedCellPairs[i] == chCellPair )
					{
						if ( i < grid.invalidChangedCellPairs.Count - 1 )
						{
							chCellPair = (ChangedCellPair) grid.invalidChangedCellPairs[i+1];
							break;
						}
						else
						{
							// Clearing the current pair makes the next MoveNext start again from
							// the first pair. Example: for [a, b, c] the calls yield a, b, c, then
							// false, then a again.
							chCellPair = null;
							return false;
						}
					}

				}
			}
			return true;
		}
        Object System.Collections.IEnumerator.Current
        {
            get
            {
                return chCellPair;
            }
        }

        /// <summary>
        /// Null before the first MoveNext, after Reset and after the last pair.
        /// </summary>
        public ChangedCellPair Current
        {
            get
            {
                return chCellPair;
            }
        }

        public void Reset()
        {
            chCellPair = null;
        }
    }
    #endregion InvalidCellsEnumerator
}
