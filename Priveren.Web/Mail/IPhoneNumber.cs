namespace Priveren.Web.Mail {
	/// <summary>
	/// A telephone number of a contact.
	/// </summary>
	public interface IPhoneNumber {
		/// <summary>
		/// The number as stored, without any formatting applied.
		/// </summary>
		string Number { get; }
	}
}
