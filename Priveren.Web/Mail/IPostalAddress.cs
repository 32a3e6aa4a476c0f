namespace Priveren.Web.Mail {
	/// <summary>
	/// A postal address of a contact.
	/// </summary>
	public interface IPostalAddress {
		/// <summary>
		/// Every part is a plain string; none is parsed.
		/// </summary>
		string Street { get; }
		string City { get; }
		string State { get; }
		string Country { get; }
		string PostalCode { get; }
	}
}
