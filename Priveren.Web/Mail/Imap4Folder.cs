/*
 * Presents one IMAP mailbox folder of a user as a sortable message list, cached as an XML file in
 * the user's top directory and held in a DataSet with a "MsgList" table of messages and a
 * "MsgIndex" table holding the next expected UID. GetMessagesAsDataSet is the entry point: it
 * checks the cached file against the server through ValidateIndexDataSet, which fetches new UIDs
 * and prunes vanished ones, or else rebuilds through GetIndexDataSet. That rebuild reads the mail
 * store through the IMAILAPILib COM API first and falls back to IMAP FETCH if anything there
 * fails. Each server operation opens its own connection and tears it down before returning. Move,
 * delete and flag updates edit the matching cached rows and rewrite the XML only when the file
 * already exists.
 */
using System;
using System.Data;
using System.Collections;
using System.Runtime.Serialization;
using System.IO;

using Elnovik.Mail;
using Elnovik.Mime;
using IMAILAPILib;
using Priveren.Web.Common;
using Priveren.Web.Resources;

namespace Priveren.Web.Mail
{
	/// <summary>
	/// Serialization is custom: GetObjectData and the matching constructor persist only the user,
	/// name, delimiter, noinferiors flag and sort settings, so subfolders, the index path and the
	/// cached DataSet do not survive a round trip.
	/// </summary>
	[Serializable]
	public class Imap4Folder : IMailFolder, ISerializable 
	{
		private IUser		_user;
		private string		_name;
		private char		_delimiter;
		private bool		_noinferiors;
		private ArrayList	_subFolders;
		private string		_messageIndexFile;
		/// <summary>
		/// Index into the MsgList column order SeqNo(0), Flags(1), Attachments(2), From(3),
		/// Subject(4), Date(5), Size(6); the default 5 therefore sorts by Date.
		/// </summary>
		private int			_sortColumn;
		private string		_sortDirection;
		/// <summary>
		/// Cached message list; replaced wholesale by GetIndexDataSet and loaded on demand by
		/// ValidateIndexDataSet.
		/// </summary>
		private DataSet		_messageDs;

		public Imap4Flags Flags
		{
			get
			{
				return Imap4Flags.Instance();
			}
		}

		/// <summary>
		/// Leaves _user and _messageIndexFile null, so MessageIndexFile returns null and any server
		/// call fails until a user-backed instance is used.
		/// </summary>
		public Imap4Folder()
		{
			_user = null;
			_name = String.Empty;
			_noinferiors = false;
			_subFolders = new ArrayList();
			// Date column, descending, so the newest messages come first.
			_sortColumn = 5;
			_sortDirection = "Descending";
		}

		public Imap4Folder(IUser user, string name, char delimiter, bool noinferiors)
		{
			_user = user;
			_name = name;
			_delimiter = delimiter;
			_noinferiors = noinferiors;
			_subFolders = new ArrayList();
			_messageIndexFile = String.Format
							(
								@"{0}\{1}.xml",
								_user.User.TopDirectory,
								_name
							);
			_sortColumn = 5;
			_sortDirection = "Descending";
		}

		/// <summary>
		/// _messageIndexFile stays null here; GetMessagesAsDataSet copes because File.Exists(null)
		/// is false, which routes it to GetIndexDataSet, where the path is rebuilt.
		/// </summary>
		public Imap4Folder(SerializationInfo info, StreamingContext ctxt)
		{
			_user  = (IUser)info.GetValue("User", typeof(Imap4User));
			_name = info.GetString("Name");
			_delimiter = info.GetChar("Delimiter");
			_noinferiors = info.GetBoolean("Noinferiors");
			_sortColumn = info.GetInt32("SortColumn");
			_sortDirection = info.GetString("SortDirection");
			_subFolders = new ArrayList();
		}

		/// <summary>
		/// Writes the same six keys the deserialization constructor reads; adding a persisted field
		/// means changing both.
		/// </summary>
		public void GetObjectData( SerializationInfo info, StreamingContext	ctxt)
		{
			info.AddValue("User", _user); 
			info.AddValue("Name", _name); 
			info.AddValue("Delimiter", _delimiter); 
			info.AddValue("Noinferiors", _noinferiors); 
			info.AddValue("SortColumn", _sortColumn); 
			info.AddValue("SortDirection", _sortDirection); 
		}

		public string MessageIndexFile
		{
			get
			{
				// Rebuilds the path only when it is missing and a user is present; a
				// default-constructed folder keeps returning null.
				if ((_messageIndexFile == null || _messageIndexFile.Length == 0) && _user != null)
					_messageIndexFile = String.Format
									(
										@"{0}\{1}.xml",
										_user.User.TopDirectory,
										_name
									);
				return _messageIndexFile;
			}
		}

		public bool Noinferiors
		{
			get{return _noinferiors;}
			set{_noinferiors = value;}
		}

		public int SortColumn
		{
			get{return _sortColumn;}
			set{_sortColumn = value;}
		}

		public string SortDirection
		{
			get{return _sortDirection;}
			set{_sortDirection = value;}
		}

		/// <summary>
		/// Builds a DataView sort expression such as "Date DESC" from the column index. Any
		/// direction other than a case-insensitive "Ascending" sorts descending. It needs
		/// _messageDs loaded and _sortColumn within 0..6, or indexing throws; only DefaultView is
		/// ordered, not the table rows.
		/// </summary>
		public void SortDataSet()
		{
			string sortDir = "DESC";
			if (String.Compare(_sortDirection, "Ascending", true) == 0)
			{
				sortDir = "ASC";
			}

			string sortExpr = String.Format
								(
									"{0} {1}",
									_messageDs.Tables["MsgList"].Columns[_sortColumn].ColumnName,
									sortDir
								);

			_messageDs.Tables["MsgList"].DefaultView.Sort = sortExpr;
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// Each read opens a full connection, sends STATUS with (MESSAGES) and takes the first
		/// StatusResponse; if none arrives the count is 0.
		/// </summary>
		public int Count
		{
			get
			{
				int messageCount = 0;
	
				Imap4Client imap4client = new Imap4Client();

				imap4client.Connect(_user.Server, _user.Port);

				imap4client.Login(_user.Username, QuoteString(_user.Password));		
						
				imap4client.Status(_name, "(MESSAGES)");
	
				for ( int i = 0; i < imap4client.NumResponses; i++ )
				{
					Elnovik.Mail.Response response = imap4client.ResponseAt(i);

					if ( response is StatusResponse ) 
					{
						StatusResponse statusResponse = (StatusResponse) response;

						messageCount = statusResponse.Messages;
						break;
					}
				}

				imap4client.Close();

				// Log out.
				imap4client.Logout();

				// Close the imap4client connection.
				imap4client.Disconnect();

				imap4client.Dispose();

				return messageCount;
			}
		}

		/// <summary>
		/// Same connection cycle as Count, but asks STATUS for (UNSEEN) and returns the first
		/// StatusResponse's Unseen value, or 0 if none arrives.
		/// </summary>
		public int UnreadCount
		{
			get
			{
				int unreadMessageCount = 0;

				Imap4Client imap4client = new Imap4Client();

				imap4client.Connect(_user.Server, _user.Port);

				imap4client.Login(_user.Username, QuoteString(_user.Password));		
						
				imap4client.Status(_name, "(UNSEEN)");
	
				for ( int i = 0; i < imap4client.NumResponses; i++ )
				{
					Elnovik.Mail.Response response = imap4client.ResponseAt(i);

					if ( response is StatusResponse ) 
					{
						StatusResponse statusResponse = (StatusResponse) response;

						unreadMessageCount = statusResponse.Unseen;
						break;
					}
				}

				imap4client.Close();

				// Log out.
				imap4client.Logout();

				// Close the imap4client connection.
				imap4client.Disconnect();

				imap4client.Dispose();

				return unreadMessageCount;
			}
		}

		public char Delimiter
		{
			get
			{
				return _delimiter;
			}
			set
			{
				_delimiter = value;
			}
		}

		public ArrayList SubFolders
		{
			get
			{
				return _subFolders;
			}
		}

		/// <summary>
		/// Every access runs GetMessagesAsDataSet, which contacts the server to validate the cache,
		/// so callers reading repeatedly should keep the returned DataSet.
		/// </summary>
		public DataSet Messages
		{
			get{return GetMessagesAsDataSet();}
		}

		/// <summary>
		/// Produces an IMAP quoted string. Backslashes are doubled before quotes are escaped, so
		/// the backslashes added for quotes are not doubled again: a"b\c becomes "a\"b\\c". Null is
		/// treated as empty, giving "".
		/// </summary>
		private static string QuoteString(string value)
		{
			if (value == null)
				value = String.Empty;

			return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		/// <summary>
		/// Called after a message is opened: finds the row whose SeqNo equals messageIndex, strips
		/// "unread," from its Flags (e.g. "\FLAGGED,unread," becomes "\FLAGGED,") and persists. The
		/// row changes in memory even when the file is absent; any error is swallowed.
		/// </summary>
		private void UpdateXMLFile(int messageIndex)
		{
			DataSet ds = GetMessagesAsDataSet();

			if (ds != null)
			{
				DataTable dtMsgList = ds.Tables["MsgList"];
				for (int i = 0; i < dtMsgList.Rows.Count; i++)
				{
					DataRow row = dtMsgList.Rows[i];
					object sn = row["SeqNo"];
					// The cast requires SeqNo to hold a non-null Int32, which the unique Int32
					// column guarantees for rows built here.
					if ((int)sn == messageIndex)
					{
						try
						{
							string flags = row["Flags"].ToString();
							if (flags.Length > 0 && flags.IndexOf("unread") != -1)
							{
								// remove "unread" flag
								row["Flags"] = flags.Replace("unread,", "");

								if (File.Exists(_messageIndexFile))
								{
									ds.WriteXml(_messageIndexFile);
								}
							}
						}
						catch (Exception) {}
						break;
					}
				}
			}
		}

		/// <summary>
		/// messageIndex is passed to Imap4Message and also matched against the cached SeqNo column.
		/// The local index is touched only when the fetched message reports non-empty flags.
		/// </summary>
		public IMessage GetMessage(int messageIndex)
		{
			Imap4Message message = null;

			message = new Imap4Message(_user, _name, messageIndex);
			message.GetMessageFromServer();

			if (message.Flags.Length > 0)
				UpdateXMLFile(messageIndex);

			return message;
		}

		/// <summary>
		/// messageSequenceList goes straight into UID COPY, so it holds UIDs, not sequence numbers;
		/// the destination name is quoted. Neither the response nor the cache is checked or
		/// updated.
		/// </summary>
		public void CopyMessage(string ToFolderName, string messageSequenceList)
		{
			// Now perform copy
			Imap4Client imap4client = new Imap4Client();

			imap4client.Connect(_user.Server, _user.Port);

			imap4client.Login(_user.Username, QuoteString(_user.Password));		
						
			imap4client.Select(_name);

			// Move doesn't exist so copy message.
			imap4client.UidCopy(messageSequenceList, QuoteString(ToFolderName));

			imap4client.Close();

			imap4client.Logout();

			imap4client.Disconnect();

			imap4client.Dispose();
		}

		/// <summary>
		/// Moves by copying, then marking the originals \Deleted; the cached rows are removed only
		/// when both steps answer OK.
		/// </summary>
		public void MoveMessage(string ToFolderName, string messageSequenceList)
		{
			// First perform copy operation.
			Imap4Client imap4client = new Imap4Client();

			imap4client.Connect(_user.Server, _user.Port);

			imap4client.Login(_user.Username, QuoteString(_user.Password));		
						
			imap4client.Select(_name);

			// Move doesn't exist so copy message.
			imap4client.UidCopy(messageSequenceList, QuoteString(ToFolderName));
			// Only the first response of the copy is examined; anything other than OkResponse
			// skips flagging and leaves the cache as it was.
			if (imap4client.ResponseAt(0) is OkResponse)
			{
				imap4client.UidStore(messageSequenceList, "+FLAGS.Silent", "(\\DELETED)");
				if (imap4client.ResponseAt(0) is OkResponse)
				{
					//
					// Update dataset and persist file.
					//
					DataSet ds = GetMessagesAsDataSet();

					if (ds != null)
					{
						// The list becomes a DataTable filter such as "SeqNo IN (12,15)", so it
						// must be a comma-separated list of integers; an IMAP range like "12:15"
						// is not a valid filter and Select throws.
						string deleteExpr = String.Format
										(
											"SeqNo IN ({0})",
											messageSequenceList
										);

						DataTable dtTable = ds.Tables["MsgList"];
						DataRow[] drArray = dtTable.Select(deleteExpr);
						for (int i = 0; i < drArray.Length; i++)
						{
							dtTable.Rows.Remove(drArray[i]);
						}

						if (File.Exists(_messageIndexFile))
						{
							ds.WriteXml(_messageIndexFile);
						}
					}
				}
			}

			imap4client.Close();

			imap4client.Logout();

			imap4client.Disconnect();

			imap4client.Dispose();
		}
		
		/// <summary>
		/// Marks the given UIDs \Deleted without copying, then drops their rows from the cache when
		/// the first response is OK.
		/// </summary>
		public void DeleteMessage(string messageSequenceList)
		{	
			Imap4Client imap4client = new Imap4Client();

			imap4client.Connect(_user.Server, _user.Port);

			imap4client.Login(_user.Username, QuoteString(_user.Password));		
						
			imap4client.Select(_name);

			imap4client.UidStore(messageSequenceList, "+FLAGS.Silent", "(\\DELETED)");

			if (imap4client.ResponseAt(0) is OkResponse)
			{
				//
				// Update dataset and persist file.
				//
				DataSet ds = GetMessagesAsDataSet();

				if (ds != null)
				{
					string deleteExpr = String.Format
									(
										"SeqNo IN ({0})",
										messageSequenceList
									);

					DataTable dtTable = ds.Tables["MsgList"];
					DataRow[] drArray = dtTable.Select(deleteExpr);
					for (int i = 0; i < drArray.Length; i++)
					{
						dtTable.Rows.Remove(drArray[i]);
					}

					if (File.Exists(_messageIndexFile))
					{
						ds.WriteXml(_messageIndexFile);
					}
				}

			}

			imap4client.Close();

			imap4client.Logout();

			imap4client.Disconnect();

			imap4client.Dispose();
		}

		/// <summary>
		/// APPEND names the target mailbox itself, so no Select or Close is issued. The cache is
		/// left alone; the new message is picked up later when validation sees the server's UIDNEXT
		/// move past the stored value.
		/// </summary>
		public void AppendMessage(string flags, string date, byte[] messageArray)
		{
			Imap4Client imap4client = new Imap4Client();

			MemoryStream inStream;

			imap4client.Connect(_user.Server, _user.Port);

			imap4client.Login(_user.Username, QuoteString(_user.Password));

			inStream = new MemoryStream(messageArray);
						
			imap4client.Append(_name, flags, date, inStream);

			imap4client.Logout();

			imap4client.Disconnect();

			imap4client.Dispose();
		}

		/// <summary>
		/// storeItem is the STORE data item (a leading "-" means removal) and flags a parenthesised
		/// list such as "(\Seen)". Success is judged by CommandStatus rather than the first
		/// response.
		/// </summary>
		public void UpdateMessage(int messageIndex, string storeItem, string flags)
		{
			// selected flags operation
			string selectedFlags = flags.ToString();

			// Now perform operation.
			Imap4Client imap4client = new Imap4Client();

			imap4client.Connect(_user.Server, _user.Port);

			imap4client.Login(_user.Username, QuoteString(_user.Password));		
						
			imap4client.Select(_name);

			imap4client.UidStore(messageIndex, storeItem, selectedFlags);

			if (Imap4StatusCode.Ok == imap4client.CommandStatus )
			{
				//
				// Update dataset and persist file.
				//
				DataSet ds = GetMessagesAsDataSet();

				if (ds != null)
				{
					// find the matching row.
					string selectExpr = String.Format
										(
											"SeqNo IN ({0})",
											messageIndex
										);

					DataTable dtTable = ds.Tables["MsgList"];
					DataRow[] drArray = dtTable.Select(selectExpr);

					foreach (DataRow row in drArray)
					{
						// Removal: each listed flag, plus an optional trailing comma, is stripped
						// case-insensitively. Removing \Seen adds back "unread," once, e.g.
						// "\SEEN,\FLAGGED," with "(\Seen)" becomes "\FLAGGED,unread,".
						if (storeItem.StartsWith("-"))
						{
							string rowFlags = row["Flags"].ToString();
							foreach (string flag in selectedFlags.Trim('(', ')').Split(' '))
							{
								if (flag.Length == 0)
									continue;
								rowFlags = System.Text.RegularExpressions.Regex.Replace(rowFlags, System.Text.RegularExpressions.Regex.Escape(flag) + ",?", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
								if (String.Compare(flag, "\\Seen", true) == 0 && rowFlags.IndexOf("unread,") < 0)
									rowFlags += "unread,";
							}
							row["Flags"] = rowFlags;
							continue;
						}
						// Addition appends the flag text verbatim with a comma, parentheses
						// included. SeqNo is unique, so at most one row matches and the comma is
						// added once.
						selectedFlags += ",";
						row["Flags"] += selectedFlags;
					}

					if (File.Exists(_messageIndexFile))
					{
						ds.WriteXml(_messageIndexFile);
					}
				}
			}
				
			imap4client.Close();

			imap4client.Logout();

			imap4client.Disconnect();

			imap4client.Dispose();
		}

		#region Datatable creation

		/// <summary>
		/// One-column table; ValidateIndexDataSet reads only its first row as the locally known
		/// next UID.
		/// </summary>
		private DataTable CreateMessageIndexTable()
		{
			DataTable dt = new DataTable("MsgIndex");

			// UidNext;
			DataColumn dc = new DataColumn();
			dc.DataType = Type.GetType("System.Int32");
			dc.ColumnName = "UidNext";
			dc.ReadOnly = false;
			dt.Columns.Add(dc);

			return dt;
		}

		/// <summary>
		/// Column order matters because SortColumn indexes it. The captions come from resources;
		/// the two icon columns use the HTML entity &amp;nbsp; so their headers render blank.
		/// </summary>
		private DataTable CreateMessageListDataTable()
		{
			//
			// Create the Table Schema
			// 
			DataTable dt = new DataTable("MsgList");

			// Sequence Num
			DataColumn dc = new DataColumn();
			dc.DataType = Type.GetType("System.Int32");
			dc.ColumnName = "SeqNo";
			dc.Caption = ResourceText.GetString("MsgListSequenceNumber");
			dc.ReadOnly = true;
			// Unique SeqNo makes a second row with the same UID raise ConstraintException, which
			// every caller that adds rows catches, so duplicates are simply dropped.
			dc.Unique = true;
			dt.Columns.Add(dc);

			// Flags;
			dc = new DataColumn();
			dc.DataType = Type.GetType("System.String");
			dc.ColumnName = "Flags";
			dc.Caption = "&nbsp;";
			// Flags is the one editable text column, so UpdateXMLFile and UpdateMessage can change
			// it on existing rows; read-only columns cannot be changed once a row has been added.
			dc.ReadOnly = false;
			dt.Columns.Add(dc);

			// Attachments;
			dc = new DataColumn();
			dc.DataType = Type.GetType("System.String");
			dc.ColumnName = "Attachments";
			dc.Caption = "&nbsp;";
			dc.ReadOnly = true;
			dt.Columns.Add(dc);

			// From
			dc = new DataColumn();
			dc.DataType = Type.GetType("System.String");
			dc.ColumnName = "From";
			dc.Caption = ResourceText.GetString("MsgListFrom");
			dc.ReadOnly = true;
			dt.Columns.Add(dc);

			// Subject
			dc = new DataColumn();
			dc.DataType = Type.GetType("System.String");
			dc.ColumnName = "Subject";
			dc.Caption = ResourceText.GetString("MsgListSubject");
			dc.ReadOnly = true;
			dt.Columns.Add(dc);

			// Date
			dc = new DataColumn();
			dc.DataType = Type.GetType("System.DateTime");
			dc.ColumnName = "Date";
			dc.Caption = ResourceText.GetString("MsgListReceived");
			dc.ReadOnly = true;
			dt.Columns.Add(dc);

			// Size
			dc = new DataColumn();
			dc.DataType = Type.GetType("System.Int32");
			dc.ColumnName = "Size";
			dc.Caption = ResourceText.GetString("MsgListSize");
			dc.ReadOnly = true;
			dt.Columns.Add(dc);
	
			return dt;
		}

		#endregion

		/// <summary>
		/// When the index file exists it is validated against the server and, if that fails,
		/// deleted and rebuilt; otherwise it is built fresh. Login or examine failures inside
		/// validation propagate as CustomException. The result is always sorted before being
		/// returned.
		/// </summary>
		public DataSet GetMessagesAsDataSet()
		{
			// now, let's validate this dataset
			if (File.Exists(_messageIndexFile))
			{
				if (!ValidateIndexDataSet())
				{
					// must have been a problem with this dataset,
					// so delete the XML file and return fresh data.
					File.Delete(_messageIndexFile);
					GetIndexDataSet();
				}
			}
			else
			{
				GetIndexDataSet();
			}

			SortDataSet();

			return _messageDs;
		}

		public bool CheckForNewMessages()
		{
			return true;
		}

		/// <summary>
		/// Tries three sources in order: the cached XML, then the mailbox file through IMAILAPILib,
		/// then IMAP FETCH. Each successful source returns a freshly created DataSet.
		/// </summary>
		private void GetIndexDataSet()
		{
			if (_messageIndexFile == null || _messageIndexFile.Length == 0)
				_messageIndexFile = String.Format
									(
										@"{0}\{1}.xml",
										_user.User.TopDirectory,
										_name
									);

			// Release dataset if already in use
			if (_messageDs != null)
			{
				// The old DataSet is cleared and disposed, so a reference obtained earlier from
				// Messages ends up pointing at an emptied object.
				_messageDs.Clear();
				_messageDs.Dispose();
				_messageDs = null;
			}

			// Change dataset to a new one (so we can clear if there is stale data in it)
			_messageDs = new DataSet();
			DataTable dt = CreateMessageListDataTable();
			DataTable dtIndex = CreateMessageIndexTable();
			_messageDs.Tables.Add(dt);
			_messageDs.Tables.Add(dtIndex);

			// First, See if the message list file exists
			if ( File.Exists(_messageIndexFile) == true )
			{
				try
				{					
					// Reading into the pre-built tables keeps their column types; on success the
					// server is not contacted at all.
					_messageDs.ReadXml(_messageIndexFile);
					return;
				}
				catch (Exception)
				{
					// bad index file, delete it.
					File.Delete(_messageIndexFile);
				}
			}

			// if there was a problem with the cache, then lets get
			// message list directly from the server.
			try
			{		
				IIMailMailboxCollection mailboxes = (IIMailMailboxCollection)_user.User.Mailboxes;
				if (mailboxes == null)
					throw new ApplicationException("Couldn't create mailbox collection");

				string mailboxFileName = _name;
				// The inbox maps to the "main" mailbox file, giving "{TopDirectory}\main.mbx".
				if (String.Compare(mailboxFileName, "inbox", true) == 0)
					mailboxFileName = "main";

				mailboxFileName = _user.User.TopDirectory
							+ @"\" + mailboxFileName + ".mbx";

				// Hierarchy separators become path separators, e.g. folder "Work/Clients" maps to
				// "...\Work\Clients.mbx"; every "/" in the whole path is replaced.
				mailboxFileName = System.Text.RegularExpressions.Regex.Replace(mailboxFileName,"/","\\");

				IIMailMailbox mailbox = (IIMailMailbox)mailboxes.Item(mailboxFileName);
				if (mailbox == null)
					throw new ApplicationException("Couldn't create mailbox");

				// Add UIDNEXT from server to dataset, so we can keep track of
				// the next UID and determine if users are adding/deleting just arriving messages
				int uidNext = mailbox.LastUidl + 1;
				if (uidNext > 0)
				{
					DataRow drIndex = dtIndex.NewRow();
					drIndex["UidNext"] = uidNext;
					dtIndex.Rows.Add(drIndex);
				}

				IIMailMessageCollection messages = (IIMailMessageCollection)mailbox.Messages;
				if (messages == null)
					throw new ApplicationException("Couldn't create message collection");

				foreach (IIMailMessage message in messages)
				{
					DataRow dr = dt.NewRow();
					// SeqNo stores the UID, so it can be compared with UID SEARCH results in
					// _SyncUIDNumbers and used with the UID COPY/STORE commands.
					dr["SeqNo"]	= message.Uidl;
					dr["Attachments"]	= " ";
					dr["Flags"]	= "";
					// Flags becomes a comma-terminated list such as "\FLAGGED,unread,"; a message
					// lacking the read bit gets "unread," instead of "\SEEN,", and that marker is
					// what the other methods add and strip.
					if ((message.Flags & (int)IMailMessageFlags.IMAIL_MESSAGE_ANSWERED) ==
						(int)IMailMessageFlags.IMAIL_MESSAGE_ANSWERED)
					{
						dr["Flags"]	+= "\\ANSWERED,";
					}
					if ((message.Flags & (int)IMailMessageFlags.IMAIL_MESSAGE_FLAGGED) ==
						(int)IMailMessageFlags.IMAIL_MESSAGE_FLAGGED)
					{
						dr["Flags"]	+= "\\FLAGGED,";
					}
					if ((message.Flags & (int)IMailMessageFlags.IMAIL_MESSAGE_DELETED) ==
						(int)IMailMessageFlags.IMAIL_MESSAGE_DELETED)
					{
						dr["Flags"]	+= "\\DELETED,";
					}
					if ((message.Flags & (int)IMailMessageFlags.IMAIL_MESSAGE_READ) ==
						(int)IMailMessageFlags.IMAIL_MESSAGE_READ)
					{
						dr["Flags"]	+= "\\SEEN,";
					}
					else
					{
						dr["Flags"]	+= "unread,";
					}
					if ((message.Flags & (int)IMailMessageFlags.IMAIL_MESSAGE_DRAFT) ==
						(int)IMailMessageFlags.IMAIL_MESSAGE_DRAFT)
					{
						dr["Flags"]	+= "\\DRAFT,";
					}
					if ((message.Flags & (int)IMailMessageFlags.IMAIL_MESSAGE_ATTACHED) ==
						(int)IMailMessageFlags.IMAIL_MESSAGE_ATTACHED)
					{
						dr["Flags"]	+= "\\ATTACHED,";
						dr["Attachments"]	= "attachment";
					}

					double msgSize = (message.Size/1024) + 1;
					string sMsgSize = msgSize.ToString();
					dr["Size"] = sMsgSize;

					// The sender is decoded, then parsed as a mailbox; its display name is
					// preferred, otherwise "local@domain" is shown.
					string s = decodeText(message.From);
					Mailbox m = new Mailbox(new Elnovik.Base.ByteString(s));
					m.Parse();
					if (m.DisplayName.Length > 0) s = m.DisplayName;
					else s = String.Format("{0}@{1}", m.LocalPart, m.Domain);
					dr["From"] = s;
					
					dr["Subject"] = decodeText(message.Subject);
					dr["Date"] = message.Date.ToString("G");
					try
					{
						// A duplicate UID raises ConstraintException because of the unique SeqNo,
						// and that message is skipped.
						dt.Rows.Add(dr);
					}
					catch (ConstraintException){}
				}

				try
				{
					// A failed write is ignored; the in-memory DataSet is still used.
					_messageDs.WriteXml(_messageIndexFile);		
				}
				catch (Exception) {}

			}
			catch (Exception)
			{
				//
				// Can't get information from the API, use
				// standard IMAP4 Commands
				//
				if (_messageDs != null)
				{
					// Any failure on the COM path, even after some rows were added, discards that
					// DataSet and rebuilds everything over IMAP.
					_messageDs.Clear();
					_messageDs.Dispose();
					_messageDs = null;
				}

				// Change dataset to a new one (so we can clear if there is stale data in it)
				_messageDs = new DataSet();
				dt = CreateMessageListDataTable();
				dtIndex = CreateMessageIndexTable();
				_messageDs.Tables.Add(dt);
				_messageDs.Tables.Add(dtIndex);

				Imap4Client imap4client = new Imap4Client();

				imap4client.Connect(_user.Server, _user.Port);

				imap4client.Login(_user.Username, QuoteString(_user.Password));		

				// On login failure the connection is dropped and CustomException is thrown,
				// leaving _messageDs as the new empty DataSet.
				if (Imap4StatusCode.Ok != imap4client.CommandStatus )
				{
					imap4client.Disconnect();
					throw new CustomException(ResourceText.GetString("Imap4LoginFailed"));
				}

				imap4client.Select(_name);

				if (Imap4StatusCode.Ok != imap4client.CommandStatus )
				{
					imap4client.Disconnect();
					throw new CustomException(ResourceText.GetString("Imap4SelectFailed"));
				}

				// Looks for an OK response code "UIDNEXT n"; removing the prefix leaves "n" for
				// Int32.Parse, so any other text remaining in the code makes the parse throw.
				for ( int i = 0; i < imap4client.NumResponses; i++ )
				{
					Elnovik.Mail.Response response = imap4client.ResponseAt(i);
	
					if ( response is OkResponse ) 
					{
						OkResponse okResponse = (OkResponse) response;
		
						String responseCode = okResponse.ResponseCode;
		
						String UIDNEXT = "UIDNEXT ";
						int nRespCodeIndex = responseCode.IndexOf(UIDNEXT);
		
						if (-1 != nRespCodeIndex)
						{
							responseCode = responseCode.Remove(nRespCodeIndex, UIDNEXT.Length);
			
							DataRow drIndex = dtIndex.NewRow();
							drIndex["UidNext"] = Int32.Parse(responseCode);
							dtIndex.Rows.Add(drIndex);
						}
					}
				}

				// If several EXISTS responses arrive, the last one wins.
				int messageCount = 0;
				// determine message count
				for (int i = 0; i < imap4client.NumResponses; i++)
				{
					Elnovik.Mail.Response response = imap4client.ResponseAt(i);
	
					if (response is ExistsResponse) 
					{
						ExistsResponse existsResponse = (ExistsResponse) response;
						messageCount = existsResponse.Number;
					}
				}

				// Fetch UID, Flags, envelope, and structure for the
				// messages contained in the mailbox.
				String rgFetchItems = "(UID RFC822.SIZE FLAGS ENVELOPE BODYSTRUCTURE)";
	
				imap4client.Fetch(0, messageCount, rgFetchItems);
	
				// messageCount tells _ProcessFetchResponses how many rows to expect, so it can
				// send NOOP when fewer FETCH responses have arrived.
				_ProcessFetchResponses(imap4client, messageCount);

				imap4client.Close();

				imap4client.Logout();

				imap4client.Disconnect();

				imap4client.Dispose();
			}
		}

		/// <summary>
		/// Returns true when the cached list matches the server's message count. It loads the cache
		/// from file if nothing is in memory and returns false when that file is missing or
		/// unreadable. It uses EXAMINE (read-only), fetches any UIDs newer than the stored next
		/// UID, and prunes rows the server no longer holds.
		/// </summary>
		private bool ValidateIndexDataSet()
		{
			DataTable dtIndex;
			DataTable dt;

			if (_messageDs == null)
			{
				_messageDs = new DataSet();
				dt = CreateMessageListDataTable();
				dtIndex = CreateMessageIndexTable();
				_messageDs.Tables.Add(dt);
				_messageDs.Tables.Add(dtIndex);

				if (File.Exists(_messageIndexFile))
				{
					try
					{					
						_messageDs.ReadXml(_messageIndexFile);
					}
					catch (Exception)
					{
						// bad index file, delete it.
						File.Delete(_messageIndexFile);
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				dtIndex = _messageDs.Tables["MsgIndex"];
				dt = _messageDs.Tables["MsgList"];
			}

			bool bValid = true;

			Imap4Client imap4client = new Imap4Client();

			imap4client.Connect(_user.Server, _user.Port);

			imap4client.Login(_user.Username, QuoteString(_user.Password));		

			if (Imap4StatusCode.Ok != imap4client.CommandStatus )
			{
				imap4client.Disconnect();
				throw new CustomException(ResourceText.GetString("Imap4LoginFailed"));
			}

			imap4client.Examine(_name);

			if (Imap4StatusCode.Ok != imap4client.CommandStatus )
			{
				imap4client.Disconnect();
				throw new CustomException(ResourceText.GetString("Imap4SelectFailed"));
			}

			int serverUidNext = 0;
			int messageCount = 0;

			for ( int i = 0; i < imap4client.NumResponses; i++ )
			{
				Elnovik.Mail.Response response = imap4client.ResponseAt(i);
	
				if ( response is OkResponse ) 
				{
					OkResponse okResponse = (OkResponse) response;
		
					String responseCode = okResponse.ResponseCode;
		
					String UIDNEXT = "UIDNEXT ";
					int nRespCodeIndex = responseCode.IndexOf(UIDNEXT);
		
					if (-1 != nRespCodeIndex)
					{
						responseCode = responseCode.Remove(nRespCodeIndex, UIDNEXT.Length);
						serverUidNext = Int32.Parse(responseCode);
					}
				}
				else if (response is ExistsResponse)
				{
					ExistsResponse existsResponse = (ExistsResponse) response;
					messageCount = existsResponse.Number;
				}
			}

			int localUidNext = 0;
			// An empty MsgIndex gets a row with 0, so the fetch below starts from UID 0.
			if (dtIndex.Rows.Count == 0)
			{
				DataRow drIndex = dtIndex.NewRow();
				drIndex["UidNext"] = localUidNext;
				dtIndex.Rows.Add(drIndex);
			}

			if (DBNull.Value != dtIndex.Rows[0]["UidNext"])
			{
				localUidNext = (int)(dtIndex.Rows[0]["UidNext"]);
			}

			//
			// Get any info that we're lacking from the server
			//
			if (localUidNext < serverUidNext)
			{
				String rgFetchItems = "(UID RFC822.SIZE FLAGS ENVELOPE BODYSTRUCTURE)";
	
				imap4client.UidFetch(localUidNext, serverUidNext, rgFetchItems);
	
				_ProcessFetchResponses(imap4client, serverUidNext - localUidNext);
			}

			// Pruning only removes rows, so a cache holding fewer rows than the server reports
			// stays invalid and GetMessagesAsDataSet rebuilds it.
			if (_messageDs.Tables["MsgList"].Rows.Count != messageCount)
			{
				_SyncUIDNumbers(imap4client, messageCount);
				// double check
				bValid = (_messageDs.Tables["MsgList"].Rows.Count == messageCount);
			}

			if (!bValid)
			{
				// double check once again
				bValid = (_messageDs.Tables["MsgList"].Rows.Count == messageCount);
			}

			imap4client.Close();

			imap4client.Logout();

			imap4client.Disconnect();

			imap4client.Dispose();

			return bValid;
		}

		/// <summary>
		/// Turns each FETCH response that carries an envelope into a MsgList row. When fewer rows
		/// than expected were found, it sends NOOP and scans every response the client then holds.
		/// Rows whose UID is already present hit the unique constraint and are skipped, leaving the
		/// existing row unchanged. Ends by rewriting the index file, ignoring errors.
		/// </summary>
		private void _ProcessFetchResponses(Imap4Client _client, int mailCount)
		{
			DataTable dt = _messageDs.Tables["MsgList"];
			
			int msgCount = 0;
			for ( int i = 0; i < _client.NumResponses; i++ )
			{
				Elnovik.Mail.Response response = _client.ResponseAt(i);

				if ( response is FetchResponse)
				{
					if (((FetchResponse)response).Envelope != null)
					{
						Imap4Message message = new Imap4Message();
						message.ParseFetchResponse((FetchResponse)response, _user, _name);

						DataRow dr = dt.NewRow();
						dr["SeqNo"]	= message.Reference;
						dr["Flags"]	= message.Flags;
						// Size is kept in kilobytes as bytes/1024 + 1; with integral division 3000
						// bytes gives 3 and anything under 1024 gives 1.
						dr["Size"] = message.Size/1024 + 1;
						if (message.HasAttachments == true)
						{
							dr["Attachments"]	= "attachment";
						}
						else
						{
							dr["Attachments"]	= " ";
						}
						if (message.From != null)
						{
							if (message.From.DisplayName.Length > 0)
							{
								dr["From"] = message.From.DisplayName;
							}
							else
							{
								dr["From"] = message.From.EmailAddress;
							}
						}
						dr["Subject"] = message.Subject;
						dr["Date"] = message.Date.ToString("G");
						msgCount++;
						try
						{
							dt.Rows.Add(dr);
						}
						catch (ConstraintException){}
					}
				}
			}

			//
			// Some IMAP4 servers, like Exchange, don't immediately send responses
			// back to the client, as per specification.  So, we'll Noop the server
			// to get them all caught up.
			//
			if (msgCount < mailCount)
			{
				_client.Noop();

				msgCount = 0;
				// The second pass restarts from the first response, so rows added in the first
				// pass are met again and skipped by the constraint.
				for (; msgCount < _client.NumResponses; msgCount++)
				{
					Elnovik.Mail.Response response = _client.ResponseAt(msgCount);
				
					if ( response is FetchResponse)
					{
						if (((FetchResponse)response).Envelope != null)
						{
							Imap4Message message = new Imap4Message();
							message.ParseFetchResponse((FetchResponse)response, _user, _name);

							DataRow dr = dt.NewRow();
							dr["SeqNo"]	= message.Reference;
							dr["Flags"]	= message.Flags;
							dr["Size"] = message.Size/1024 + 1;
							if (message.HasAttachments == true)
							{
								dr["Attachments"]	= "attachment";
							}
							else
							{
								dr["Attachments"]	= " ";
							}
							if (message.From != null)
							{
								if (message.From.DisplayName.Length > 0)
								{
									dr["From"] = message.From.DisplayName;
								}
								else
								{
									dr["From"] = message.From.EmailAddress;
								}
							}
							dr["Subject"] = message.Subject;
							dr["Date"] = message.Date.ToString("G");
							try
							{
								dt.Rows.Add(dr);
							}
							catch (ConstraintException){}
						}
					}
				}
			}

			try
			{
				_messageDs.WriteXml(_messageIndexFile);		
			}
			catch (Exception) {}
		}

		/// <summary>
		/// Removes cached rows whose UID no longer exists on the server, using UID SEARCH over 1:*.
		/// If the search fails or yields no SearchResponse, the UID list stays empty and every row
		/// is removed.
		/// </summary>
		private void _SyncUIDNumbers(Imap4Client _client, int mailCount)
		{
			DataTable dt = _messageDs.Tables["MsgList"];
			if (dt.Rows.Count == mailCount)
				return;

			int[]	uidNumbers   = new int[0];

			// search the server for the message id number
			_client.UidSearch("US-ASCII", "1:*");

			if ( Imap4StatusCode.Ok == _client.CommandStatus )
			{
				for ( int i = 0; i < _client.NumResponses; i++ )
				{
					Elnovik.Mail.Response response = _client.ResponseAt(i);
	
					if ( response is Elnovik.Mail.SearchResponse ) 
					{
						Elnovik.Mail.SearchResponse searchResponse =
						(Elnovik.Mail.SearchResponse) response;
			
						uidNumbers = new int[searchResponse.NumMatches];
				
						for ( int j = 0; j < searchResponse.NumMatches; j++ )
						{
							uidNumbers[j] = searchResponse.Match(j);
						}
						break;
					}
				}
			}

			// Walks backwards so RemoveAt does not shift rows not yet visited; BinarySearch
			// assumes the server listed UIDs in ascending order.
			for (int i = dt.Rows.Count - 1; i >= 0; i--)
			{
				int SN = (int)(dt.Rows[i]["SeqNo"]);
				int matchIndex = Array.BinarySearch(uidNumbers, SN);
				if (matchIndex < 0)
				{
					// remove from list
					dt.Rows.RemoveAt(i);
				}
			}

			try
			{
				_messageDs.WriteXml(_messageIndexFile);
			}
			catch (Exception) {}
		}

		#region decodeText
		/// <summary>
		/// Decodes a header value that may carry an encoded word: it parses the value as a field,
		/// takes its body and decodes it with the encoded word's charset into Unicode text. An
		/// empty body is returned as is; any failure, such as an unknown charset, returns the input
		/// unchanged.
		/// </summary>
		private string decodeText(string inText)
		{
			try
			{
				Field field = new Field(new Elnovik.Base.ByteString(inText));

				field.Parse();
				string outText = field.FieldBody.ToString();

				if (outText.Length == 0)
				{
					return outText;
				}

				// Make a Elnovik ByteString from the raw data.
				Elnovik.Base.ByteString bs = new Elnovik.Base.ByteString(outText);

				// Make an encoded word from the ByteString.
				EncodedWord ew = new EncodedWord(bs);
		
				// Decode/parse the encoded word.
				ew.Parse();

				// Convert a byte array, with an offset and count,
				// from the original charset to a UTF16 char array.
				System.Text.Decoder dec =
					System.Text.Encoding.GetEncoding(ew.Charset).GetDecoder();
				// The character count covers the whole field body held in bs, decoded with the
				// encoded word's charset, not just the encoded word's payload.
				int charCount = dec.GetCharCount ( 
					bs.Data , 
					bs.Offset, 
					bs.Length );
				char[] CharText = new char[charCount];
			
				dec.GetChars ( 
					bs.Data, 
					bs.Offset, 
					bs.Length, 
					CharText, 
					0 );
				// bs is the Elnovik ByteString object that we parsed above.

				// Now convert the UTF16 char into a Elnovik::Base::ByteString.
				string unicodeText = new string(CharText);
					
				// Create an unencoded text node from the UTF16 char array.
				Elnovik.Mime.Text txt =  new Elnovik.Mime.Text( new Elnovik.Base.ByteString(unicodeText, ew.Charset));
				// The decoded characters are wrapped again with the same charset, and Text's parse
				// yields the final Unicode string.
				txt.Parse();
		
				return txt.UnicodeText;
			}
			catch (Exception) {}

			return inText;
		}

		#endregion
	}
}
