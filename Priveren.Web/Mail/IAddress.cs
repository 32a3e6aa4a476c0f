namespace Priveren.Web.Mail {
	/// <summary>
	/// Basic address interface - simplifies the provision of a contact source by
	/// abstracting away address book storage for an address record.
	/// </summary>
	public interface IAddress {
		/// <summary>
		/// Both members are settable, so implementations must accept edits after creation.
		/// </summary>
		string DisplayName { get; set; }
		string EmailAddress { get; set; }
	}
}
