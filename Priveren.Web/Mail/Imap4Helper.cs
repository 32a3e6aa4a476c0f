using Elnovik.Base;
using Elnovik.Mail;
using Elnovik.Mime;
using System;
using System.Data;
using System.Resources;
using System.Text;
using Priveren.Web.Common;
using Priveren.Web.Resources;

namespace Priveren.Web.Mail
{
	public class Imap4Helper
	{
		public Imap4Helper()
		{
		}

		///<summary>
		///Quotes a value as an IMAP quoted string
		///</summary>
		internal static string QuoteString(string value)
		{
			// A null value is sent as the empty quoted string.
			if(value == null)
				return "\"\"";
			// Backslashes are doubled before quotes are escaped. In the other order, the backslash
			// added before each quote would be doubled as well. Example: a"b\ becomes "a\"b\\".
			return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

        /// <summary>
        /// The input must not be null and is trimmed before parsing.
        /// </summary>
        public static System.DateTime ConvertStringToDateTime(string dateTime)
        {
            string datestring = dateTime.Trim();
            Elnovik.Mime.DateTime datetime = new Elnovik.Mime.DateTime(new ByteString(datestring));
            datetime.Parse();

            // The fields are read as the sender's local time. Subtracting Zone as minutes gives
            // UTC, e.g. 10:00 with Zone 120 gives 08:00. The result has Kind Unspecified, which
            // ToLocalTime treats as UTC.
            System.DateTime t = new System.DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, datetime.Second);
            t = t.AddMinutes(-datetime.Zone);
            return t;
        }

		public static bool GetNewMessages(IMailSource ms, string Folder)
		{
			Imap4Folder f = (Imap4Folder)ms.GetFolder(Folder);

			return f.CheckForNewMessages();
		}

		/// <summary>
		/// Builds the MsgList table from FETCH responses for the given sequence numbers, one row
		/// per FETCH response in the order they arrive.
		/// </summary>
		public DataSet GetMessageListBySequenceNumber(Imap4Client client, int[] arrSeqNumbers)
		{
			// Create a DataSet to contain the messages 
			DataSet dsMessages = new DataSet();
			// Create the DataTable that will contain the list of messages
			DataTable dtMessages = CreateMessageListDataTable();

			if(arrSeqNumbers==null || arrSeqNumbers.Length < 1)
			{
				dsMessages.Tables.Add(dtMessages);
				return dsMessages;
			}
			int nArrSize = arrSeqNumbers.Length;
			// Numbers go out in batches of at most 1500 per FETCH. For example, 3200 numbers give
			// batches of 1500, 1500 and 200. The inner loop advances i, and that ends the outer
			// loop.
			int pageSize = 1500;
			int i = 0;
			while(i < nArrSize)
			{
				int remainingNum = nArrSize - i;
				int pageMessagenum; 
				if(remainingNum > pageSize)
					pageMessagenum = pageSize;
				else
					pageMessagenum = remainingNum;
				string messageSet = "";
				for(int j = 0; j < pageMessagenum; j++)
				{
					if(messageSet.Length > 0)
						messageSet = messageSet + ",";
					messageSet = messageSet + arrSeqNumbers[i];
					i++;
				}
				// Rows are taken from the responses right after each FETCH, before the next batch
				// is sent.
				client.Fetch(messageSet, "(UID FLAGS INTERNALDATE RFC822.SIZE ENVELOPE BODYSTRUCTURE)");
				// Go through fetch responses
				for(int j=0; j<client.NumResponses; j++) 
				{
					Response oResponse = client.ResponseAt(j);
					if(oResponse is FetchResponse)
					{
						// Without an envelope, Subject, Date and From stay empty, and only SeqNo,
						// size, flags and attachments are set.
						FetchResponse oFetchResponse = (FetchResponse) oResponse;
						// Create the datarow
						DataRow drMessage = dtMessages.NewRow();

						// The SeqNo column holds the UID from the response.
						drMessage["SeqNo"] = oFetchResponse.Uid;
					
						// Size in kilobytes, always one more than the whole kilobytes: 500 bytes
						// gives 1, 2048 gives 3, 0 gives 1.
						long size = oFetchResponse.Rfc822Size / 1024 + 1;
						string szSize = size.ToString();
						drMessage["Size"] = szSize;
					
						// Set the subject
						if(oFetchResponse.Envelope!=null)
						{
							drMessage["Subject"] = oFetchResponse.Envelope.Subject;
							// Set the date
							drMessage["Date"] = ConvertStringToDateTime(oFetchResponse.Envelope.Date).ToLocalTime().ToString("G");
						
							// Set the "From" address
							if (oFetchResponse.Envelope.From.Length > 0)
							{
								// A null first sender leaves From empty; only an empty sender list
								// gives "Unknown".
								if (oFetchResponse.Envelope.From[0] != null)
								{
									// The display name is preferred; without one the sender shows
									// as mailbox@domain. DisplayName must not be null here.
									if(oFetchResponse.Envelope.From[0].DisplayName.Length > 0)
										drMessage["From"] = oFetchResponse.Envelope.From[0].DisplayName;
									else
										drMessage["From"] = oFetchResponse.Envelope.From[0].MailboxName + "@" + oFetchResponse.Envelope.From[0].Domain;
								}
							}
							else
								drMessage["From"] = "Unknown";
						}

						// Set the Flags	
						drMessage["Flags"] = GetFlags(oFetchResponse);
					
						// Set the Attachments	
						if(HasAttachments(oFetchResponse)) 
						{
							drMessage["Attachments"] = "attachment";
						}
						else 
						{
							drMessage["Attachments"] = " ";
						}			
						// Add the row to the table
						dtMessages.Rows.Add(drMessage);
					}	
				}
			}
			// Add the table to the DataSet
			dsMessages.Tables.Add(dtMessages);
			return dsMessages;
		}

        public DataSet DataSetFromMessageList(IMailSource ms, string Folder)
        {
			Imap4Folder f = (Imap4Folder)ms.GetFolder(Folder);

			return f.GetMessagesAsDataSet();
        }

		///<summary>
		///Creates a new DataTable for messages
		///</summary>
        private static DataTable CreateMessageListDataTable()
        {
			// Create a new DataTable.
			DataTable dtMessages = new DataTable("MsgList");
			
			// Define a new columns 
			DataColumn dtColumn = new DataColumn();
			dtColumn.DataType= Type.GetType("System.Int32");
			dtColumn.ColumnName= "SeqNo";
			dtColumn.Caption="Sequence Number";
			dtColumn.ReadOnly=true;

			// Add column 'SeqNo' to the DataTable.
			dtMessages.Columns.Add(dtColumn);

			// Define a new columns 
			dtColumn = new DataColumn();
			dtColumn.DataType= Type.GetType("System.String");
			dtColumn.ColumnName= "Flags";
			dtColumn.Caption="&nbsp;";
			dtColumn.ReadOnly=true;

			// Add column 'Flags' to the DataTable.
			dtMessages.Columns.Add(dtColumn);

			// Define a new columns 
			dtColumn = new DataColumn();
			dtColumn.DataType= Type.GetType("System.String");
			dtColumn.ColumnName= "Attachments";
			dtColumn.Caption="&nbsp;";
			dtColumn.ReadOnly=true;

			// Add column 'Attachments' to the DataTable.
			dtMessages.Columns.Add(dtColumn);

			// Define a new columns 
			dtColumn = new DataColumn();
			dtColumn.DataType= Type.GetType("System.String");
			dtColumn.ColumnName= "From";
			dtColumn.Caption="From";
			dtColumn.ReadOnly=true;

			// Add column 'From' to the DataTable.
			dtMessages.Columns.Add(dtColumn);

			// Define a new columns 
			dtColumn = new DataColumn();
			dtColumn.DataType= Type.GetType("System.String");
			dtColumn.ColumnName= "Subject";
			dtColumn.Caption="Subject";
			dtColumn.ReadOnly=true;
			
			// Add column 'Subject' to the DataTable.
			dtMessages.Columns.Add(dtColumn);

			// Define a new columns 
			dtColumn = new DataColumn();
			dtColumn.DataType= Type.GetType("System.DateTime");
			dtColumn.ColumnName= "Date";
            dtColumn.Caption = ResourceText.GetString("MsgListReceived");
			dtColumn.ReadOnly=true;

			// Add column 'Date' to the DataTable.
			dtMessages.Columns.Add(dtColumn);

			// Define a new columns 
			dtColumn = new DataColumn();
			dtColumn.DataType= Type.GetType("System.Int32");
			dtColumn.ColumnName= "Size";
            dtColumn.Caption = ResourceText.GetString("MsgListSize");
			dtColumn.ReadOnly=true;

			// Add column 'Size' to the DataTable.
			dtMessages.Columns.Add(dtColumn);
			
			return dtMessages;
		}

		///<summary>
		///Gets a string containing message flags to display in a list
		///</summary>
		internal string GetFlags(FetchResponse oResponse)
		{
			// Each flag found adds its name and a comma, e.g. answered and unseen gives
			// "\Answered,unread,". With no flags object the result is "", so such a message is not
			// marked unread.
			string szFlags = "";
			if(oResponse.Flags!=null)
			{
				if (oResponse.Flags.HasFlag("\\answered"))
					szFlags += "\\Answered,";
				if (oResponse.Flags.HasFlag("\\deleted"))
					szFlags += "\\Deleted,";
				if (oResponse.Flags.HasFlag("\\draft"))
					szFlags += "\\Draft,";
				if (oResponse.Flags.HasFlag("\\flagged"))
					szFlags += "\\Flagged,";
				if (!oResponse.Flags.HasFlag("\\seen"))
					szFlags += "unread,";
			}
			return szFlags;
		}

		///<summary>
		///HasAttachments(): Check if the message has attachments
		///</summary>
		internal bool HasAttachments(FetchResponse oResponse)
		{
			bool hasAttach = false;
			BodyStructureData bodyStruct = oResponse.BodyStructure;
			if (bodyStruct != null)
			{
				int nNumParts = 0;
				hasAttach = HasAttachments(bodyStruct, ref nNumParts);
			}
			return hasAttach;
		}
		///<summary>
		///HasAttachments(): Check if the message has attachments
		///</summary>
		private bool HasAttachments(BodyStructureData bodyStruct, ref int NumParts)
		{
			bool hasAttach = false;
			// NumParts counts the leaf parts visited so far across the whole tree. A leaf counts
			// as an attachment only if its Content-Type has a non-empty name parameter and it is
			// either not text or not the first leaf. So a text first leaf, the body, never counts.
			// Example: text/plain then application/pdf with name=a.pdf gives true.
			if(bodyStruct.NumBodyParts == 0)
			{
				//if another part exists and this one is not text
				//then this is an attachment
				bool notTextPart = string.Compare(bodyStruct.MediaType, "text", true) !=0;
				if(NumParts > 0 || notTextPart)
				{
					for(int j = 0; j < bodyStruct.NumContentTypeParams; j++)
					{
						if(string.Compare(bodyStruct.ContentTypeParam(j).Name, "name", true) == 0)
						{
							if(bodyStruct.ContentTypeParam(j).Value.Length > 0)
								hasAttach = true;
							// Only the first name parameter is looked at.
							break;
						}
					}
				}
				NumParts++;
			}
			else
			{
				int nPartCount = bodyStruct.NumBodyParts;
				for (int i=0; i < nPartCount; i++) 
				{
					BodyStructureData subBodyStruct = bodyStruct.BodyPart(i);
					hasAttach = HasAttachments(subBodyStruct, ref NumParts);
					if(hasAttach)
						break;
				}
			}
			return hasAttach;
		}

		/// <summary>
		/// sourceMailbox is looked up case-insensitively in the cached folder list; GetFolder
		/// returns null when no listed folder has that name.
		/// </summary>
		public void Copy(IMailSource ms, string sourceMailbox, string destMailBox, string seqNoExpr)
		{
			// Access the Source mailbox.
			Imap4Folder sourceFolder = (Imap4Folder)ms.GetFolder(sourceMailbox);
			// Copy the message from source mailbox to destination mailbox
			sourceFolder.CopyMessage(destMailBox, seqNoExpr);
		}

		public void Move(IMailSource ms, string sourceMailbox, string destMailBox, string seqNoExpr)
		{
			// Access the Source mailbox.
			Imap4Folder sourceFolder = (Imap4Folder)ms.GetFolder(sourceMailbox);
			// Move the message from source mailbox to destination mailbox
			sourceFolder.MoveMessage(destMailBox, seqNoExpr);
		}

		public void Delete(IMailSource ms, string Mailbox, string SeqNo)
		{
			// Access the Source mailbox.
			Imap4Folder sourceFolder = (Imap4Folder)ms.GetFolder(Mailbox);
			// Delete the message from the mailbox
			sourceFolder.DeleteMessage(SeqNo);
		}

		/// <summary>
		/// Fetches the header of the message with this UID, or of part partreference (e.g. "2"
		/// gives BODY[2.HEADER]). partreference must not be null. Returns the first body section
		/// received, or null when there is none.
		/// </summary>
		public static byte[] GetMessageHeaderPart(IUser user, string mailbox, int sequencenumber, string partreference)
		{
			if(user == null)
			{
				throw (new CustomException("Invalid User"));
			}

			Imap4Client client = new Imap4Client();
			client.Connect(user.Server, user.Port);
			// Everything after Connect runs inside try, so the connection is closed on every
			// return and on errors after Connect.
			try
			{
			client.Login(user.Username, QuoteString(user.Password));
			client.Select(mailbox);
			string partdata = "";
			if(partreference.Length==0)
				partdata = "(BODY[HEADER])";
			else
				partdata = "(BODY[" + partreference + ".HEADER])";
			
			client.UidFetch(sequencenumber, partdata);
			for(int j = 0; j < client.NumResponses; j++)
			{
				Response oResponse = client.ResponseAt(j);
				if(oResponse is FetchResponse)
				{
					FetchResponse oFetchResponse = (FetchResponse) oResponse;
					// Get the structure of the body
					if(oFetchResponse.BodySection != null) 
					{
						// Return the header part
                        return oFetchResponse.BodySection.Content.Data;
					}
				}	
			}
			// If body structure could not be retrieved, return a null
			return null;
			}
			finally
			{
				client.Disconnect();
				client.Dispose();
			}
		}

		/// <summary>
		/// Fetches a part of the message with this UID; an empty part reference fetches TEXT, the
		/// body without headers. Content is decoded only for quoted-printable or base64 (in any
		/// case); other or empty encodings return the raw bytes.
		/// </summary>
		public static byte[] GetMessageBodyPart(IUser user, string mailbox, int sequencenumber, string partreference, string encoding)
		{
			if(user == null)
			{
				throw (new CustomException("Invalid User"));
			}

			Imap4Client client = new Imap4Client();
			client.Connect(user.Server, user.Port);
			try
			{
			client.Login(user.Username, QuoteString(user.Password));
			client.Select(mailbox);
			if(partreference.Length==0)
				partreference = "TEXT";

			string fetchItem = "(BODY[" + partreference + "])";
			client.UidFetch(sequencenumber, fetchItem);
			for(int j = 0; j < client.NumResponses; j++)
			{
				Response oResponse = client.ResponseAt(j);
				if(oResponse is FetchResponse)
				{
					FetchResponse oFetchResponse = (FetchResponse) oResponse;
					// Get the structure of the body
					if(oFetchResponse.BodySection != null) 
					{
						// If we detect encoding type, use it to decode else just return the given data			
						if(encoding != null && encoding.Length>0)
						{
							ByteString bodyData = ByteString.Empty;
							if(string.Compare(encoding, "quoted-printable" , true)==0)
							{
								bodyData = (new QuotedPrintableDecoder()).Decode(oFetchResponse.BodySection.Content);
							}
							else if(string.Compare(encoding, "base64" , true)==0)
							{
								bodyData = (new Base64Decoder()).Decode(oFetchResponse.BodySection.Content);
							}
							else
							{
								bodyData = oFetchResponse.BodySection.Content;
							}
							// The result holds exactly bodyData.Length bytes.
							byte[] byteData = new byte[bodyData.Length];
							Array.Copy(bodyData.Data, 0, byteData, 0, bodyData.Length);
													// Return the decoded body part
							return byteData;
						}
						else
							return oFetchResponse.BodySection.Content.Data;
					}
				}	
			}
			// If body structure could not be retrieved, return a null
			return null;
			}
			finally
			{
				client.Disconnect();
				client.Dispose();
			}
		}


		/// <summary>
		/// Fetches BODY[], the whole message, and parses it into the MessageHelper. If no body
		/// section comes back, the helper is returned unparsed; if several come back, each one is
		/// parsed in turn.
		/// </summary>
		public MessageHelper GetCompleteMessage(IUser user, string mailbox, int sequencenumber)
		{
			if(user == null)
			{
				throw (new CustomException("Invalid User"));
			}

			MessageHelper message = new MessageHelper(user, mailbox , sequencenumber);
			Imap4Client client = new Imap4Client();
			client.Connect(user.Server, user.Port);
			try
			{
			client.Login(user.Username, QuoteString(user.Password));
			client.Select(mailbox);
			client.UidFetch(sequencenumber, "BODY[]");
			for(int j = 0; j < client.NumResponses; j++)
			{
				Response oResponse = client.ResponseAt(j);
				if(oResponse is FetchResponse)
				{
					FetchResponse oFetchResponse = (FetchResponse) oResponse;
					// Get the structure of the body
					if(oFetchResponse.BodySection != null) 
					{
						message.Parse(oFetchResponse.BodySection.Content.Data);
					}
				}	
			}

			}
			finally
			{
				client.Disconnect();
				client.Dispose();
			}
			return message;
		}
	}
}
