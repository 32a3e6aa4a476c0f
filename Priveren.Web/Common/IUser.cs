//////REQUIRED BLOCK
using IMAILAPILib;
//////END BLOCK REQUIRED

namespace Priveren.Web.Common
{
	/// <summary>
	/// Summary description for IUser.
	/// </summary>
	public interface IUser
	{
		////Server's name
		string Server
		{
			get;
			set;
		}

		////Server's port
		int Port
		{
			get;
			set;
		}

		////Username
		string Username
		{
			get;
			set;
		}

		////Password
		string Password
		{
			get;
			set;
		}

		////Session
		IMAILAPILib.IMailSession Session
		{
			// Session and User hold IMAILAPILib objects, so every implementer depends on that
			// library.
			get;
			set;
		}

		////User
		IMAILAPILib.IMailUser User
		{
			get;
			set;
		}
	}
}
