/*
 * Declares how contacts are created, listed per folder, saved into a folder and deleted, plus
 * quoted-printable conversion of strings for storage.
 */
namespace Priveren.Web.Mail {
	/// <summary>
	/// Abstraction for a contact source.
	/// </summary>
	public interface IContactSource {
		IContact createNewContact();
		
		System.Collections.ArrayList getFolders();
		System.Collections.ArrayList getContacts(int folderId);
		void saveContact(IContact contact, int folderId);
		void deleteContact(IContact contact);
		
		string decodeQuotedPrintable(string s);
		string encodeQuotedPrintable(string s);
	}
}
