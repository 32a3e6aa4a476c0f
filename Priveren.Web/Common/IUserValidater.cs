namespace Priveren.Web.Common
{
	/// <summary>
	/// Summary description for IUserValidater.
	/// </summary>
	public interface IUserValidater
	{
		/// <summary>
		/// Implementations decide the criteria; callers only get a pass or fail flag.
		/// </summary>
		bool ValidateUser(IUser user);
	}
}
