/*
 * Declares a mail folder with message counts, a hierarchy delimiter and subfolders, its messages
 * exposed as a sortable DataSet, and operations that fetch or update a message by index or delete,
 * copy and move messages named by a sequence-list string.
 */
using System.Collections;
using System.Data;

namespace Priveren.Web.Mail {
	public interface IMailFolder {
		string Name { get; set; }
		int Count  { get; }
		int UnreadCount { get; }
		char Delimiter { get; set; }
		
		int SortColumn { get; set; }
		string SortDirection { get; set; }
		void SortDataSet();

		ArrayList SubFolders { get; }
		DataSet Messages { get; }
		
		IMessage GetMessage(int messageIndex);
		
		void DeleteMessage(string messageSequenceList);
		void CopyMessage(string ToFolderName, string messageSequenceList);
		void MoveMessage(string ToFolderName, string messageSequenceList);
		void AppendMessage(string flags, string date, byte[] messageArray);
		void UpdateMessage(int messageIndex, string name, string flags);
	}
}
