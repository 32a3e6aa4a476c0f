/*
 * Serves one user's IMAP account as a mail source, keeping a cached tree of Imap4Folder objects
 * that lookups walk. The tree is listed from the server on first use, and again whenever it is
 * empty. Each server operation opens its own client, logs in with the quoted password, runs one
 * command and disconnects. Create, delete and rename reload the tree afterwards, and delete and
 * rename also delete or move the folder's local index file. Only the user is serialized, so a
 * restored instance rebuilds the tree when next asked.
 */
using System;
using System.Collections;
using System.Resources;
using System.IO;
using System.Runtime.Serialization;
using Elnovik.Mail;
using IMAILAPILib;
using Priveren.Web.Resources;
using Priveren.Web.Common;

namespace Priveren.Web.Mail
{
	[Serializable()]
	public class Imap4MailSource : IMailSource, System.Runtime.Serialization.ISerializable
	{
		private IUser _user;
		
		/// <summary>
		/// Top-level folders; each Imap4Folder holds its children in SubFolders, and null or empty
		/// means the tree has not been loaded.
		/// </summary>
		private ArrayList _folderArray;

		public Imap4MailSource()
		{
			_user = null;
		}

		public Imap4MailSource(IUser user)
		{
			_user = user;
		}

		/// <summary>
		/// Restores only the user, leaving _folderArray null, so the next Folders or GetFolder call
		/// lists folders from the server again.
		/// </summary>
		public Imap4MailSource(SerializationInfo info, StreamingContext ctxt)
		{
			_user = (IUser)info.GetValue("User", typeof(Imap4User));
		}

		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("User", _user);
		}

		///<summary>
		///Gets the folders
		///</summary>
		///
		private ArrayList GetFolderList()
		{
			if(_user == null) 
				throw (new CustomException("Invalid User"));
			
			Elnovik.Mail.Imap4Client client = new Elnovik.Mail.Imap4Client();
				client.Connect(_user.Server, _user.Port);
				client.Login(_user.Username, Imap4Helper.QuoteString(_user.Password));
			// create a new folder array
			_folderArray = new ArrayList();
			// Load the folders
			LoadFolders(client, "%", _folderArray);

			// Logout
			client.Logout();
			// Disconnect
			client.Disconnect();
			//Close Client
			client.Dispose();

			return _folderArray;
		}

		
		///<summary>
		///Load folders
		///</summary>
		private void LoadFolders(Elnovik.Mail.Imap4Client _client, string pattern, ArrayList folderArray)
		{
			// A "%" pattern matches one hierarchy level only, so deeper levels come from recursion
			// with Name + Delimiter + "%", e.g. "Work/%" for folder "Work" with delimiter "/".
			// Noselect entries are not added, so their children are never listed.
			_client.List("", pattern);
			for(int j=0;j<_client.NumResponses;j++)
			{
				Response oResponse = _client.ResponseAt(j);
				if (oResponse is ListResponse)
				{
					ListResponse oListResponse = (ListResponse) oResponse;
					if (!(oListResponse as BaseListResponse).Noselect)
					{
						IMailFolder folder = new Imap4Folder(_user, (oListResponse as BaseListResponse).MailboxName, (oListResponse as BaseListResponse).Delimiter, (oListResponse as BaseListResponse).Noinferiors);
						folderArray.Add(folder);
					}
				}
			}
			// Only folders without Noinferiors are descended into, since those cannot contain
			// children.
			for(int i=0; i<folderArray.Count; i++)
			{
				Imap4Folder folder = (Imap4Folder)folderArray[i];
				if(folder!=null && !(folder as Imap4Folder).Noinferiors)
				{
					LoadFolders(_client, (folder).Name + (folder).Delimiter + "%", (folder).SubFolders);
				}
			}
		}
		
		/// <summary>
		/// Depth-first, case-insensitive search that returns the first match in pre-order, or null
		/// if none. A null or empty name means INBOX.
		/// </summary>
		private IMailFolder FindFolderByName(string folderName, ArrayList folderArray)
		{
			IMailFolder targetFolder = null;
			if(folderName==null || folderName.Length==0)
				folderName = "INBOX";
			for(int i=0; i<folderArray.Count; i++)
			{
				Imap4Folder folder = (Imap4Folder)folderArray[i];
				if(string.Compare(folder.Name, folderName, true)==0)
					return folder;
				else
				{
					if(!folder.Noinferiors)
					{
						targetFolder = FindFolderByName(folderName, folder.SubFolders);
						if(targetFolder!=null)
							return targetFolder;
					}
				}
			}
			return null;
		}
		
		public IUser User
		{
			get{ return _user; }
			set
			{
				_user = value;
			}
		}
		
		/// <summary>
		/// Lazy load; an account with no selectable folders keeps the list empty and is listed
		/// again on every access.
		/// </summary>
		public ArrayList Folders
		{
			get
			{
				if(_folderArray==null || _folderArray.Count==0)
					return GetFolderList();
				else
					return _folderArray;
			}
		}

		/// <summary>
		/// EXAMINE opens the folder read-only, and the result is true only when that command's
		/// status is Ok.
		/// </summary>
		public bool DoesFolderExist(string folderName)
		{
			bool ret = false;
			Elnovik.Mail.Imap4Client client = new Elnovik.Mail.Imap4Client();
			client.Connect(_user.Server, _user.Port);
			client.Login(_user.Username, Imap4Helper.QuoteString(_user.Password));
			client.Examine(folderName);
			try
			{
				if(client.CommandStatus == Imap4StatusCode.Ok)
					ret = true;
			}
			finally
			{
				// Logout
				client.Logout();
				// Disconnect
				client.Disconnect();
				//Close Client
				client.Dispose();
			}
			return ret;
		}

		/// <summary>
		/// Uses the same lazy load as Folders and returns null for a name not in the cached tree.
		/// </summary>
		public IMailFolder GetFolder(string folderName)
		{
			if(_folderArray==null || _folderArray.Count==0)
				GetFolderList();
			return FindFolderByName(folderName, _folderArray);
		}
		
		/// <summary>
		/// Sending is a no-op; the message is ignored.
		/// </summary>
		public void SendMessage(IMessage message)
		{
			// Not supported
		}

		/// <summary>
		/// Only the first response is checked for OK; otherwise its response text is thrown and the
		/// cache is left as it was.
		/// </summary>
		public void DeleteFolder(string folderName)
		{
			if (_user == null) 
				throw (new CustomException("Invalid User"));
			Elnovik.Mail.Imap4Client client = new Elnovik.Mail.Imap4Client();
			client.Connect(_user.Server, _user.Port);
			client.Login(_user.Username, Imap4Helper.QuoteString(_user.Password));
			client.Delete(folderName);
			if (!(client.ResponseAt(0) as Response is OkResponse))
			{
				client.Disconnect();
				throw (new CustomException((client.ResponseAt(0) as BaseStatusResponse).ResponseText));
			}
			
			// Close mailbox and logout to apply folder deletion
			client.Close();
			client.Logout();
			// Disconnect
			client.Disconnect();
			//Close Client
			client.Dispose();
			
			
			// Remove the local folder index
			Imap4Folder folder = (Imap4Folder) GetFolder(folderName);
			// The lookup above still finds the deleted folder because the cache is reloaded only
			// afterwards. File errors are swallowed so a missing or locked index does not block
			// the reload.
			try
			{
				if(File.Exists(folder.MessageIndexFile))
					File.Delete(folder.MessageIndexFile);
			}
			catch(Exception)
			{
			}
			
			//update folders
			GetFolderList();
		}

		public void CreateFolder(string folderName)
		{
			if (_user == null) 
				throw (new CustomException("Invalid User"));
			
			Elnovik.Mail.Imap4Client client = new Elnovik.Mail.Imap4Client();
			client.Connect(_user.Server, _user.Port);
			client.Login(_user.Username, Imap4Helper.QuoteString(_user.Password));
			client.Create(folderName);
			if (!(client.ResponseAt(0) as Response is OkResponse))
			{
				client.Disconnect();
				throw (new CustomException((client.ResponseAt(0) as BaseStatusResponse).ResponseText));
			}
			
			// Close mailbox and logout to apply folder creation
			client.Close();
			client.Logout();
			// Disconnect
			client.Disconnect();
			//Close Client
			client.Dispose();
			
			//update folders
			GetFolderList();
		}
		
		public void RenameFolder(string oldFolderName, string newFolderName)
		{
			if (_user == null) 
				throw (new CustomException("Invalid User"));
			
			Elnovik.Mail.Imap4Client client = new Elnovik.Mail.Imap4Client();
			client.Connect(_user.Server, _user.Port);
			client.Login(_user.Username, Imap4Helper.QuoteString(_user.Password));
			client.Rename(oldFolderName, newFolderName);
			if (!(client.ResponseAt(0) as Response is OkResponse))
			{
				client.Disconnect();
				throw (new CustomException((client.ResponseAt(0) as BaseStatusResponse).ResponseText));
			}

			// Close mailbox and logout to apply folder rename
			client.Close();
			client.Logout();
			// Disconnect
			client.Disconnect();
			//Close Client
			client.Dispose();

			// Rename the local folder index
			Imap4Folder folder = (Imap4Folder) GetFolder(oldFolderName);
			// The new index path is TopDirectory\newFolderName.xml, e.g. C:\mail and "Archive"
			// give C:\mail\Archive.xml.
			string newIndex = string.Format(@"{0}\{1}.xml",((_user.User as IIMailUser).TopDirectory), newFolderName);
			try
			{
				// The file is moved only when the new path resolves under TopDirectory, so a name
				// containing "..\" that escapes it leaves the index in place.
				if(IsInsideDirectory((_user.User as IIMailUser).TopDirectory, newIndex) && File.Exists(folder.MessageIndexFile))
					File.Move(folder.MessageIndexFile,newIndex);
			}
			catch(Exception)
			{
			}
			GetFolderList();
		}

		/// <summary>
		/// Both paths are made absolute and compared as a case-insensitive prefix. The trailing
		/// separator keeps C:\mail from matching C:\mailbox\x.xml, and an empty directory becomes
		/// the root of the current drive.
		/// </summary>
		private static bool IsInsideDirectory(string directory, string path)
		{
			string basePath = Path.GetFullPath(string.IsNullOrEmpty(directory) ? @"\" : directory);
			if(!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				basePath += Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}		
	}
}
