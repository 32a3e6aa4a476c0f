namespace Priveren.Web.Mail {
	/// <summary>
	/// A recipient of a distribution list.
	/// </summary>
	public interface IRecipient {
	}
}
