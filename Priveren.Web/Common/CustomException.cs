using System;

namespace Priveren.Web.Common
{
	/// <summary>
	/// Summary description for CustomException.
	/// </summary>
	public class CustomException : ApplicationException
	{
		////Variable
		private string displayMessage;
			
		////Default Constructor
		public CustomException()
			: base()
		{
		}

		////Constructor with Display message as parameter
		public CustomException(string DisplayMessage)
			: base()
		{
			// Kept apart from Message: the base is built without text, so Message stays the
			// framework default.
			displayMessage = DisplayMessage;
		}

		////To display the DisplayMessage
		public string DisplayMessage
		{
			get
			{
				return displayMessage;
			}

			set
			{
				displayMessage = value;
			}
		}
	}
}
