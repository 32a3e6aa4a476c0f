namespace Priveren.Web.Mail {
	/// <summary>
	/// Contact folder interface - simplifies the provision of a contact source
	/// by abstracting away address book storage for an address book.
	/// </summary>
	public interface IContactFolder {
		/// <summary>
		/// The value IContactSource passes as folderId to getContacts and saveContact.
		/// </summary>
		int Id { get; }
		string Name { get; }
		int Parent { get; }
	}
}
