namespace Priveren.Web.Mail {
	/// <summary>
	/// Contact interface - simplifies the provision of a contact source by
	/// abstracting away address book storage for a contact record.
	/// </summary>
	public interface IContact : IAddress {
		/// <summary>
		/// Id has no setter, so callers cannot change a contact's identity.
		/// </summary>
		int Id { get; }
		bool DistributionList { get; set; }
		string FirstName { get; set; }
		string LastName { get; set; }
		string JobTitle { get; set; }
		string Department { get; set; }
		string CompanyName { get; set; }
		string Note { get; set; }
		
		/// <summary>
		/// These names are the keys that getAddress and setAddress take, one entry per name.
		/// </summary>
		string[] getAddressNames();
		IPostalAddress getAddress(string name);
		void setAddress(string name, string street, string city, string state, string country, string postalCode);
		
		string[] getPhoneNumberNames();
		IPhoneNumber getPhoneNumber(string name);
		void setPhoneNumber(string name, string number);
	}
}
