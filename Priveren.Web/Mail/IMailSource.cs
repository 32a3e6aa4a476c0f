/*
 * Declares a user's mail store: its folder list, finding, creating, deleting and renaming folders
 * by name, and sending a message.
 */
using System.Collections;
using Priveren.Web.Common;

namespace Priveren.Web.Mail {
	public interface IMailSource {
		IUser User { get; set; }

		ArrayList Folders { get; }

		bool DoesFolderExist(string folderName);
		IMailFolder GetFolder(string folderName);
		void SendMessage(IMessage message);
		void DeleteFolder(string folderName);
		void CreateFolder(string folderName);
		void RenameFolder(string oldFolderName, string newFolderName);
	}
}
