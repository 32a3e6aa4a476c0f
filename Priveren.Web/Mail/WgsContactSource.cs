/*
 * Stores one user's contacts in an ODBC data source, and on construction finds or creates that
 * user's row and a default contact folder. Each method opens its own connection, runs
 * parameterised commands with positional ? markers, and closes everything in a finally block.
 * Reading a folder is two-pass: one query fills the contact rows, then the same command is reused
 * per contact to load postal addresses, phone numbers and the first email address, or the members
 * of a distribution list. Saving writes only the fields whose change flags are set, inside one
 * transaction. Street text is quoted-printable encoded on write and decoded on read.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Runtime.Serialization;
using System.Text;

using Elnovik.Base;
using Elnovik.Mime;
using IMAILAPILib;
using Priveren.Web.Common;

namespace Priveren.Web.Mail {
	/// <summary>
	/// Database resident contact storage.
	/// </summary>
	[Serializable]
	public class WgsContactSource:IContactSource, ISerializable {
		/// <summary>
		/// Every connection is opened by DSN name, so the database and driver come from the
		/// machine's ODBC configuration.
		/// </summary>
		const string connectionString = "DSN=WorkgroupShare";

		/// <summary>
		/// ID of the current user's row in Users, set once by the constructor and used as the Owner
		/// value in every folder and contact query.
		/// </summary>
		private int userId;

		/// <summary>
		/// Constructor - takes user object and performs initialisation of Contact Source as well
		/// as locating the ID for the current user.
		/// </summary>
		public WgsContactSource(IUser user) {
			// Declared outside the try so the finally block can release whatever was created
			// before a failure.
			OdbcConnection connection = null;
			OdbcCommand command = null;
			
			// Retrieve user ID from database - create if don't exist.
			try {
				connection = new OdbcConnection(connectionString);
				connection.Open();
				
				// The user is matched on the mail address of the IUser's User object, not on the
				// username.
				command = new OdbcCommand("select [ID] from Users where LoginName = ?", connection);
				// OdbcCommand binds parameters by position for each ? marker; the names passed to
				// Add are only labels, so the order of the Add calls must match the order of the
				// markers.
				command.Parameters.Add("LoginName", user.User.MailAddress);
				
				// ExecuteScalar returns null when no row matches, which leads into the branch that
				// creates the user.
				Object Result = command.ExecuteScalar();
				if (Result != null)
					userId = (int) Result;
				else {
					// The -1 written to WorkgroupShareUser is the same literal the following
					// select filters on to find the new row.
					command.CommandText = "insert into Users ([Name], LoginName, WorkgroupShareUser) values (?, ?, -1)";
					command.Parameters.Clear();
					// Name gets the IUser's Username while LoginName gets the mail address, so the
					// lookup above will match this row next time.
					command.Parameters.Add("Name", user.Username);
					command.Parameters.Add("LoginName", user.User.MailAddress);
					command.ExecuteNonQuery();
					
					// The new ID is read back by selecting on the same name, login and flag values
					// just inserted; the two parameters are reused as they stand.
					command.CommandText = "select [ID] from Users where [Name] = ? and LoginName = ? and WorkgroupShareUser = -1";
					// The cast requires the ID column to come back as a 32-bit integer.
					userId = (int) command.ExecuteScalar();
				}
				
				// Each user must own at least one contact folder; when the count is 0 a folder
				// named Contacts is inserted with SystemFolder set to -1.
				command.CommandText = "select count(*) from Folders where Owner = ? and ItemTable = 'Contacts'";
				// The count query has a single marker, so the earlier parameters are replaced by
				// Owner alone; the insert that follows reuses this same parameter.
				command.Parameters.Clear();
				command.Parameters.Add("Owner", userId);
				// Convert.ToInt32 is used rather than a cast because the driver may return a count
				// as a numeric type other than Int32.
				if (Convert.ToInt32(command.ExecuteScalar()) == 0) {
					command.CommandText = "insert into Folders ([Name], Owner, ItemTable, SystemFolder) values ('Contacts', ?, 'Contacts', -1)";
					command.ExecuteNonQuery();
				}
			} finally {
				// The command is disposed before its connection is closed; the null checks cover a
				// failure before either object was created.
				if (command != null)
					command.Dispose();
				if (connection != null)
					connection.Close();			
			}
		}
		
		/// <summary>
		/// Count the number of contact folders for this user.
		/// </summary>
		public int getFolderCount() {
			OdbcConnection connection = null;
			OdbcCommand command = null;
			
			try {
				connection = new OdbcConnection(connectionString);
				connection.Open();
				
				// Counts only folders whose ItemTable is Contacts, the same filter getFolders and
				// the constructor use.
				command = new OdbcCommand("select count(*) from Folders where Owner = ? and ItemTable = 'Contacts'", connection);
				command.Parameters.Add("Owner", userId);
				
				// Returning inside the try still runs the finally block, so the connection is
				// closed after the count is read.
				return Convert.ToInt32(command.ExecuteScalar());
			} finally {
				if (command != null)
					command.Dispose();
				if (connection != null)
					connection.Close();			
			}
		}
		
		/// <summary>
		/// Returns an IContact object suitable for use when creating a new contact.
		/// </summary>
		public IContact createNewContact() {
			// saveContact and deleteContact treat an Id of 0 or less as not yet stored, so this
			// contact will be inserted on its first save.
			return new WgsContact(0);
		}
		
		/// <summary>
		/// Parses s as a MIME encoded word with the EncodedWord class and returns its decoded text;
		/// getContacts applies this to each stored Address1 value.
		/// </summary>
		public string decodeQuotedPrintable(string s) {
			ByteString bs = new ByteString(s);
			EncodedWord ew = new EncodedWord(bs);

			ew.Parse();

			return ew.DecodedText.ToString();
		}

		/// <summary>
		/// Returns s unchanged when every character is printable ASCII (32 to 126); otherwise the
		/// whole string, not just the offending characters, is assembled into one Q-encoded word in
		/// ISO-8859-1. For example "Main St" comes back as is, while a street containing an
		/// accented letter or a tab is encoded in full.
		/// </summary>
		public string encodeQuotedPrintable(string s) {
			for (int i = 0; i < s.Length; i++) {
				// The first character outside 32..126 decides the case and the method returns at
				// once, so later characters are not examined.
				if (s[i] < (char) 32 || s[i] > (char) 126) {
					ByteString bs = new ByteString(s);
					// A new EncodedWord is filled with the raw text, the charset and the Q
					// encoding type, and Assemble builds the encoded string from them.
					EncodedWord ew = new EncodedWord();
					ew.DecodedText = bs;
					ew.Charset = "ISO-8859-1";
					ew.EncodingType = 'Q';

					ew.Assemble();

					return ew.String.ToString();
				}
			}
			// Reached only when no character needed encoding, which includes the empty string.
			return s;
		}
		
		/// <summary>
		/// Builds one WgsContactFolder per Contacts folder the user owns, in whatever order the
		/// database returns them, since the query has no order by.
		/// </summary>
		public System.Collections.ArrayList getFolders() {
			OdbcConnection connection = null;
			OdbcCommand command = null;
			OdbcDataReader reader = null;
			
			try {
				connection = new OdbcConnection(connectionString);
				connection.Open();
				
				command = new OdbcCommand("select [ID], [Name], Parent from Folders where Owner = ? and ItemTable = 'Contacts'", connection);
				command.Parameters.Add("Owner", userId);
				
				reader = command.ExecuteReader(CommandBehavior.SingleResult);
				System.Collections.ArrayList Result = new System.Collections.ArrayList();
				// ID, Name and Parent are read without IsDBNull checks, so each must be non-null
				// in every returned row.
				while (reader.Read())
					Result.Add(new WgsContactFolder(reader.GetInt32(reader.GetOrdinal("ID")), reader.GetString(reader.GetOrdinal("Name")), reader.GetInt32(reader.GetOrdinal("Parent"))));
				return Result;
			} finally {
				// Reader, command and connection are released in the reverse order of their
				// creation.
				if (reader != null)
					reader.Close();
				if (command != null)
					command.Dispose();
				if (connection != null)
					connection.Close();			
			}
		}
		
		public System.Collections.ArrayList getContacts(int folderId) {
			OdbcConnection connection = null;
			OdbcCommand command = null;
			OdbcDataReader reader = null;
			
			try {
				connection = new OdbcConnection(connectionString);
				connection.Open();
				
				// Rows arrive sorted by last name, first name and name, and that is the order of
				// the returned list.
				command = new OdbcCommand("select [ID], [Name], JobTitle, Company, FileAs, Department, DistList, FirstName, LastName from Contacts where Owner = ? and Folder = ? order by LastName, FirstName, [Name]", connection);
				command.Parameters.Add("Owner", userId);
				command.Parameters.Add("Folder", folderId);
				
				reader = command.ExecuteReader();
				System.Collections.ArrayList result = new System.Collections.ArrayList();
				while (reader.Read()) {
					// Fields are assigned directly on the WgsContact; a null column leaves its
					// field at whatever WgsContact initialises it to.
					WgsContact contact = new WgsContact(reader.GetInt32(reader.GetOrdinal("ID")));
					int ordinalNumber = reader.GetOrdinal("Name");
					if (!reader.IsDBNull(ordinalNumber))
						contact.name = reader.GetString(ordinalNumber);
					// DistList is read without a null check and decides which columns are loaded:
					// a distribution list keeps only its Name.
					contact.distributionList = reader.GetBoolean(reader.GetOrdinal("DistList"));
					if (!contact.distributionList) {
						ordinalNumber = reader.GetOrdinal("FirstName");
						if (!reader.IsDBNull(ordinalNumber))
							contact.firstName = reader.GetString(ordinalNumber);
						ordinalNumber = reader.GetOrdinal("LastName");
						if (!reader.IsDBNull(ordinalNumber))
							contact.lastName = reader.GetString(ordinalNumber);
						ordinalNumber = reader.GetOrdinal("JobTitle");
						if (!reader.IsDBNull(ordinalNumber))
							contact.jobTitle = reader.GetString(ordinalNumber);
						ordinalNumber = reader.GetOrdinal("Department");
						if (!reader.IsDBNull(ordinalNumber))
							contact.department = reader.GetString(ordinalNumber);
						ordinalNumber = reader.GetOrdinal("Company");
						if (!reader.IsDBNull(ordinalNumber))
							contact.company = reader.GetString(ordinalNumber);
						// A non-null FileAs replaces the Name read earlier as the contact's
						// display name.
						ordinalNumber = reader.GetOrdinal("FileAs");
						if (!reader.IsDBNull(ordinalNumber))
							contact.name = reader.GetString(ordinalNumber);
						// When the chosen name is empty it is built as "Last, First", with the
						// comma only when both parts exist; e.g. LastName "Smith" and FirstName
						// "Ann" give "Smith, Ann", while only FirstName "Ann" gives "Ann".
						if (contact.name.Length == 0) {
							StringBuilder sb = new StringBuilder();
							if (contact.LastName.Length > 0)
								sb.Append(contact.LastName);
							if (contact.FirstName.Length > 0) {
								if (sb.Length > 0)
									sb.Append(", ");
								sb.Append(contact.FirstName);
							}
							contact.name = sb.ToString();
						}
					}
					result.Add(contact);
				}
				
				// Retrieve addresses, phone numbers and email addresses
				// and the members of distribution lists by resubmitting the
				// same command and looping through the results
				// for each contact in the list.
				foreach (WgsContact contact in result) {
					// The previous reader must be closed before the same command runs again on
					// this connection; for the first contact this closes the main contact reader.
					reader.Close();
					if (!contact.distributionList) {
						// Detail rows link to a contact through OwnerTable, holding the folder's
						// Name found via the folder ID, and OwnerID, holding the contact ID.
						command.CommandText = "select A.[ID], A.[Name], Address1, Town, County, Country, Postcode from Folders F, Addresses A where F.[ID] = ? and OwnerTable = F.[Name] and OwnerID = ?";
						// The folder and contact parameters set here are reused unchanged by the
						// phone and email queries below, which have the same two markers in the
						// same order.
						command.Parameters.Clear();
						command.Parameters.Add("Folder", folderId);
						command.Parameters.Add("Owner", contact.Id);
						reader = command.ExecuteReader();
						while (reader.Read()) {
							WgsPostalAddress address = new WgsPostalAddress(reader.GetInt32(reader.GetOrdinal("ID")));
							int ordinalNumber = reader.GetOrdinal("Name");
							// An address row with a null Name is skipped entirely, not just its
							// name.
							if (!reader.IsDBNull(ordinalNumber)) {
								address.name = reader.GetString(ordinalNumber);
								ordinalNumber = reader.GetOrdinal("Address1");
								if (!reader.IsDBNull(ordinalNumber))
									address.address = decodeQuotedPrintable(reader.GetString(ordinalNumber));
								ordinalNumber = reader.GetOrdinal("Town");
								if (!reader.IsDBNull(ordinalNumber))
									address.city = reader.GetString(ordinalNumber);
								ordinalNumber = reader.GetOrdinal("County");
								if (!reader.IsDBNull(ordinalNumber))
									address.state = reader.GetString(ordinalNumber);
								ordinalNumber = reader.GetOrdinal("Country");
								if (!reader.IsDBNull(ordinalNumber))
									address.country = reader.GetString(ordinalNumber);
								ordinalNumber = reader.GetOrdinal("Postcode");
								if (!reader.IsDBNull(ordinalNumber))
									address.postalCode = reader.GetString(ordinalNumber);
								// The addresses list is created only when the first named address
								// is found.
								if (contact.addresses == null)
									contact.addresses = new System.Collections.ArrayList();
								contact.addresses.Add(address);
							}
						}
						reader.Close();
						// Runs with the folder and contact parameters left from the address query.
						command.CommandText = "select P.[ID], P.[Name], [Number] from Folders F, PhoneNumbers P where F.[ID] = ? and OwnerTable = F.[Name] and OwnerID = ?";
						reader = command.ExecuteReader();
						while (reader.Read()) {
							WgsPhoneNumber phone = new WgsPhoneNumber(reader.GetInt32(reader.GetOrdinal("ID")));
							int ordinalNumber = reader.GetOrdinal("Name");
							// As with addresses, a phone row with a null Name is not loaded.
							if (!reader.IsDBNull(ordinalNumber)) {
								phone.name = reader.GetString(ordinalNumber);
								ordinalNumber = reader.GetOrdinal("Number");
								if (!reader.IsDBNull(ordinalNumber))
									phone.number = reader.GetString(ordinalNumber);
								if (contact.phoneNumbers == null)
									contact.phoneNumbers = new System.Collections.ArrayList();
								contact.phoneNumbers.Add(phone);
							}
						}
						reader.Close();
						// Only a row named Email-1 is read, and only the first match since the
						// reader is advanced once; its ID is kept so saveContact can update that
						// row instead of inserting another.
						command.CommandText = "select E.[ID], Address from Folders F, EmailAddresses E where F.[ID] = ? and OwnerTable = F.[Name] and OwnerID = ? and E.[Name] = 'Email-1'";
						reader = command.ExecuteReader();
						if (reader.Read()) {
							contact.emailAddressId = reader.GetInt32(reader.GetOrdinal("ID"));
							int ordinalNumber = reader.GetOrdinal("Address");
							if (!reader.IsDBNull(ordinalNumber))
								contact.emailAddress = reader.GetString(ordinalNumber);
						}
						reader.Close();
					} else {
						// Distribution lists load their members from Recipients through the same
						// folder and owner link; unlike addresses and phone numbers, a recipient
						// with a null Name is still added.
						command.CommandText = "select R.[ID], R.[Name], Address from Folders F, Recipients R where F.[ID] = ? and OwnerTable = F.[Name] and OwnerID = ?";
						command.Parameters.Clear();
						command.Parameters.Add("Folder", folderId);
						command.Parameters.Add("Owner", contact.Id);
						reader = command.ExecuteReader();
						while (reader.Read()) {
							WgsRecipient recipient = new WgsRecipient(reader.GetInt32(reader.GetOrdinal("ID")));
							int ordinalNumber = reader.GetOrdinal("Name");
							if (!reader.IsDBNull(ordinalNumber))
								recipient.name = reader.GetString(ordinalNumber);
							ordinalNumber = reader.GetOrdinal("Address");
							if (!reader.IsDBNull(ordinalNumber))
								recipient.address = reader.GetString(ordinalNumber);
							if (contact.recipients == null)
								contact.recipients = new System.Collections.ArrayList();
							contact.recipients.Add(recipient);
						}
						reader.Close();
					}
				}
				return result;
			} finally {
				// reader always refers to the most recently opened reader, so this closes the one
				// that was open when an exception was thrown.
				if (reader != null)
					reader.Close();
				if (command != null)
					command.Dispose();
				if (connection != null)
					connection.Close();			
			}
		}

		/// <summary>
		/// Writes a WgsContact's pending changes in one transaction: an existing contact (Id &gt;
		/// 0) gets updates of only its flagged columns plus an update or insert of each changed
		/// detail row, while a new one is inserted, given its new ID and has all its detail rows
		/// inserted. A contact of another IContact type, or with no change flags set, causes no
		/// database work.
		/// </summary>
		public void saveContact(IContact contact, int folderId) {
			// Distribution lists are not saved.
			if (contact.DistributionList)
				return;

			// The as test is needed because change flags exist only on WgsContact; every later
			// cast to WgsContact relies on it.
			if ((contact as WgsContact) != null && ((WgsContact) contact).changed != 0) {
				WgsContact.ChangedFlags changed = ((WgsContact) contact).changed;
				OdbcConnection connection = null;
				OdbcCommand command = null;

				try {
					connection = new OdbcConnection(connectionString);
					connection.Open();

					// Look up the folder name, which is the owner table of the contact's details.
					command = new OdbcCommand("select [Name] from Folders where [ID] = ?", connection);
					command.Parameters.Add("ID", folderId);
					// ToString on the result requires the folder to exist; the name becomes the
					// OwnerTable of every detail row written below.
					string contactFolder = command.ExecuteScalar().ToString();

					// The folder lookup runs before the transaction begins; ADO.NET requires the
					// command's Transaction to be set while a local transaction is open on its
					// connection.
					OdbcTransaction transaction = connection.BeginTransaction();
					command.Transaction = transaction;

					try {
						// Removes the folder ID parameter so each statement below starts with an
						// empty parameter list.
						command.Parameters.Clear();

						if (contact.Id > 0) {
							// This is an existing contact - update only what has changed.
							if ((changed & WgsContact.ChangedFlags.ContactChangedMask) != 0) {
								StringBuilder sqlString = new StringBuilder();
								// The SET list begins with Modified = Now() and gets one "column =
								// ?" per flagged field, with each parameter added in marker order.
								// With only CompanyChanged and LastNameChanged set it becomes
								// "update Contacts set Modified = Now(), Company = ?, LastName = ?
								// where [ID] = ?" with CompanyName, LastName and Id as parameters.
								sqlString.Append("update Contacts set Modified = Now(), ");
								bool sqlNeedComma = false;
								if ((changed & WgsContact.ChangedFlags.JobTitleChanged) != 0) {
									sqlString.Append("JobTitle = ?");
									command.Parameters.Add("JobTitle", contact.JobTitle);
									sqlNeedComma = true;
								}
								if ((changed & WgsContact.ChangedFlags.CompanyChanged) != 0) {
									if (sqlNeedComma)
										sqlString.Append(", ");
									sqlString.Append("Company = ?");
									command.Parameters.Add("Company", contact.CompanyName);
									sqlNeedComma = true;
								}
								// DisplayName goes to FileAs, the column getContacts prefers for
								// the contact's name.
								if ((changed & WgsContact.ChangedFlags.NameChanged) != 0) {
									if (sqlNeedComma)
										sqlString.Append(", ");
									sqlString.Append("FileAs = ?");
									command.Parameters.Add("FileAs", contact.DisplayName);
									sqlNeedComma = true;
								}
								if ((changed & WgsContact.ChangedFlags.DepartmentChanged) != 0) {
									if (sqlNeedComma)
										sqlString.Append(", ");
									sqlString.Append("Department = ?");
									command.Parameters.Add("Department", contact.Department);
									sqlNeedComma = true;
								}
								if ((changed & WgsContact.ChangedFlags.FirstNameChanged) != 0) {
									if (sqlNeedComma)
										sqlString.Append(", ");
									sqlString.Append("FirstName = ?");
									command.Parameters.Add("FirstName", contact.FirstName);
									sqlNeedComma = true;
								}
								if ((changed & WgsContact.ChangedFlags.LastNameChanged) != 0) {
									if (sqlNeedComma)
										sqlString.Append(", ");
									sqlString.Append("LastName = ?");
									command.Parameters.Add("LastName", contact.LastName);
								}
								sqlString.Append(" where [ID] = ?");
								// The ID parameter is added last to match the where marker at the
								// end of the statement.
								command.Parameters.Add("ID", contact.Id);
								
								command.CommandText = sqlString.ToString();
								command.ExecuteNonQuery();
								// Clearing keeps these parameters out of the next statement.
								command.Parameters.Clear();
							}

							// Update or insert the postal addresses
							if ((changed & WgsContact.ChangedFlags.AddressesChanged) != 0) {
								// Only addresses with their own change flags are written: one with
								// Id > 0 gets an update of its flagged columns, any other is
								// inserted and its new ID stored on the object.
								System.Collections.ArrayList addresses = ((WgsContact) contact).Addresses;
								foreach (WgsPostalAddress address in addresses) {
									if (address.changed != 0) {
										if (address.Id > 0) {
											StringBuilder sqlString = new StringBuilder();
											sqlString.Append("update Addresses set ");
											bool sqlNeedComma = false;
											if ((address.changed & WgsPostalAddress.ChangedFlags.NameChanged) != 0) {
												sqlString.Append("[Name] = ?");
												command.Parameters.Add("Name", address.Name);
												sqlNeedComma = true;
											}
											if ((address.changed & WgsPostalAddress.ChangedFlags.AddressChanged) != 0) {
												if (sqlNeedComma)
													sqlString.Append(", ");
												sqlString.Append("Address1 = ?");
												// The street is encoded before storage, and
												// getContacts decodes it on read.
												command.Parameters.Add("Address1", encodeQuotedPrintable(address.Street));
												sqlNeedComma = true;
											}
											if ((address.changed & WgsPostalAddress.ChangedFlags.CityChanged) != 0) {
												if (sqlNeedComma)
													sqlString.Append(", ");
												sqlString.Append("Town = ?");
												command.Parameters.Add("Town", address.City);
												sqlNeedComma = true;
											}
											if ((address.changed & WgsPostalAddress.ChangedFlags.CountyChanged) != 0) {
												if (sqlNeedComma)
													sqlString.Append(", ");
												sqlString.Append("County = ?");
												command.Parameters.Add("County", address.State);
												sqlNeedComma = true;
											}
											if ((address.changed & WgsPostalAddress.ChangedFlags.CountryChanged) != 0) {
												if (sqlNeedComma)
													sqlString.Append(", ");
												sqlString.Append("Country = ?");
												command.Parameters.Add("Country", address.Country);
												sqlNeedComma = true;
											}
											if ((address.changed & WgsPostalAddress.ChangedFlags.PostalCodeChanged) != 0) {
												if (sqlNeedComma)
													sqlString.Append(", ");
												sqlString.Append("PostCode = ?");
												command.Parameters.Add("PostCode", address.PostalCode);
											}
											sqlString.Append(" where [ID] = ?");
											command.Parameters.Add("ID", address.Id);

											command.CommandText = sqlString.ToString();
											command.ExecuteNonQuery();
											command.Parameters.Clear();
										} else {
											// A new address is linked by folder name as OwnerTable
											// and contact ID as OwnerID, the same link getContacts
											// reads.
											command.CommandText = "insert into Addresses ([Name], OwnerTable, OwnerID, Address1, Town, County, Country, PostCode) values (?, ?, ?, ?, ?, ?, ?, ?)";
											command.Parameters.Add("Name", address.Name);
											command.Parameters.Add("OwnerTable", contactFolder);
											command.Parameters.Add("OwnerID", contact.Id);
											command.Parameters.Add("Address1", encodeQuotedPrintable(address.Street));
											command.Parameters.Add("Town", address.City);
											command.Parameters.Add("County", address.State);
											command.Parameters.Add("Country", address.Country);
											command.Parameters.Add("PostCode", address.PostalCode);
											command.ExecuteNonQuery();

											// The select reuses all eight insert parameters in the
											// same order to find the row just written and learn
											// its ID.
											command.CommandText = "select [ID] from Addresses where [Name] = ? and OwnerTable = ? and OwnerID = ? and Address1 = ? and Town = ? and County = ? and Country = ? and PostCode = ?";
											// The cast requires ExecuteScalar to return an Int32
											// ID.
											int addressId = (int) command.ExecuteScalar();
											// With its ID stored, a later save of this address
											// takes the update path.
											address.id = addressId;
											command.Parameters.Clear();
										}
									}
								}
							}

							// Update or insert the email address
							if ((changed & WgsContact.ChangedFlags.EmailAddressChanged) != 0) {
								// emailAddressId is set by getContacts or an earlier save when an
								// Email-1 row exists; 0 or less leads to an insert.
								if (((WgsContact) contact).emailAddressId > 0) {
									command.CommandText = "update EmailAddresses set Address = ? where [ID] = ?";
									command.Parameters.Add("Address", contact.EmailAddress);
									command.Parameters.Add("ID", ((WgsContact) contact).emailAddressId);
									command.ExecuteNonQuery();
									command.Parameters.Clear();
								} else {
									// The row is always named Email-1, the only email row
									// getContacts reads back.
									command.CommandText = "insert into EmailAddresses ([Name], OwnerTable, OwnerID, Address) values ('Email-1', ?, ?, ?)";
									command.Parameters.Add("OwnerTable", contactFolder);
									command.Parameters.Add("OwnerID", contact.Id);
									command.Parameters.Add("Address", contact.EmailAddress);
									command.ExecuteNonQuery();

									// Reuses the insert's three parameters to read back the new
									// row's ID.
									command.CommandText = "select [ID] from EmailAddresses where [Name] = 'Email-1' and OwnerTable = ? and OwnerID = ? and Address = ?";
									int emailAddressId = (int) command.ExecuteScalar();
									((WgsContact) contact).emailAddressId = emailAddressId;
									command.Parameters.Clear();
								}
							}

							// Update or insert the phone numbers
							if ((changed & WgsContact.ChangedFlags.PhoneNumbersChanged) != 0) {
								// Phone numbers follow the same rule as addresses: only entries
								// with change flags are written, either updated by ID or inserted
								// and given their new ID.
								System.Collections.ArrayList phoneNumbers = ((WgsContact) contact).PhoneNumbers;
								foreach (WgsPhoneNumber phoneNumber in phoneNumbers) {
									if (phoneNumber.changed != 0) {
										if (phoneNumber.Id > 0) {
											StringBuilder sqlString = new StringBuilder();
											sqlString.Append("update PhoneNumbers set ");
											bool sqlNeedComma = false;
											if ((phoneNumber.changed & WgsPhoneNumber.ChangedFlags.NameChanged) != 0) {
												sqlString.Append("[Name] = ?");
												command.Parameters.Add("Name", phoneNumber.Name);
												sqlNeedComma = true;
											}
											if ((phoneNumber.changed & WgsPhoneNumber.ChangedFlags.NumberChanged) != 0) {
												if (sqlNeedComma)
													sqlString.Append(", ");
												sqlString.Append("[Number] = ?");
												command.Parameters.Add("Number", phoneNumber.Number);
											}
											sqlString.Append(" where [ID] = ?");
											command.Parameters.Add("ID", phoneNumber.Id);

											command.CommandText = sqlString.ToString();
											command.ExecuteNonQuery();
											command.Parameters.Clear();
										} else {
											command.CommandText = "insert into PhoneNumbers ([Name], OwnerTable, OwnerID, [Number]) values (?, ?, ?, ?)";
											command.Parameters.Add("Name", phoneNumber.Name);
											command.Parameters.Add("OwnerTable", contactFolder);
											command.Parameters.Add("OwnerID", contact.Id);
											command.Parameters.Add("Number", phoneNumber.Number);
											command.ExecuteNonQuery();

											// Selecting on all four inserted values locates the
											// new row's ID.
											command.CommandText = "select [ID] from PhoneNumbers where [Name] = ? and OwnerTable = ? and OwnerID = ? and [Number] = ?";
											int phoneNumberId = (int) command.ExecuteScalar();
											phoneNumber.id = phoneNumberId;
											command.Parameters.Clear();
										}
									}
								}
							}
						} else {
							// This is a new contact
							if ((changed & WgsContact.ChangedFlags.ContactChangedMask) != 0) {
								// The new row gets DistList 0, MessageClass IPM.Contact, Created
								// and Modified set to Now(), and every editable field, not only
								// the flagged ones.
								command.CommandText = "insert into Contacts (Owner, Folder, Created, Modified, JobTitle, Company, Department, DistList, FirstName, LastName, MessageClass, FileAs) values (?, ?, Now(), Now(), ?, ?, ?, 0, ?, ?, 'IPM.Contact', ?)";
								command.Parameters.Add("Owner", userId);
								command.Parameters.Add("Folder", folderId);
								command.Parameters.Add("JobTitle", contact.JobTitle);
								command.Parameters.Add("Company", contact.CompanyName);
								command.Parameters.Add("Department", contact.Department);
								command.Parameters.Add("FirstName", contact.FirstName);
								command.Parameters.Add("LastName", contact.LastName);
								command.Parameters.Add("FileAs", contact.DisplayName);
								command.ExecuteNonQuery();
								
								// The new ID is taken as the highest contact ID for this user and
								// folder, read inside the same transaction.
								command.CommandText = "select max([ID]) from Contacts where Owner = ? and Folder = ?";
								command.Parameters.Clear();
								command.Parameters.Add("Owner", userId);
								command.Parameters.Add("Folder", folderId);
								// Convert.ToInt32 accepts the max() result even when the driver
								// returns it as another numeric type.
								int contactId = Convert.ToInt32(command.ExecuteScalar());
								((WgsContact) contact).id = contactId;
								command.Parameters.Clear();
							}
							// For a new contact every address in the list is inserted, whatever
							// its own change flags are.
							if ((changed & WgsContact.ChangedFlags.AddressesChanged) != 0) {
								System.Collections.ArrayList addresses = ((WgsContact) contact).Addresses;
								foreach (WgsPostalAddress address in addresses) {
									command.CommandText = "insert into Addresses ([Name], OwnerTable, OwnerID, Address1, Town, County, Country, PostCode) values (?, ?, ?, ?, ?, ?, ?, ?)";
									command.Parameters.Add("Name", address.Name);
									command.Parameters.Add("OwnerTable", contactFolder);
									command.Parameters.Add("OwnerID", contact.Id);
									command.Parameters.Add("Address1", encodeQuotedPrintable(address.Street));
									command.Parameters.Add("Town", address.City);
									command.Parameters.Add("County", address.State);
									command.Parameters.Add("Country", address.Country);
									command.Parameters.Add("PostCode", address.PostalCode);
									command.ExecuteNonQuery();
									
									command.CommandText = "select [ID] from Addresses where [Name] = ? and OwnerTable = ? and OwnerID = ? and Address1 = ? and Town = ? and County = ? and Country = ? and PostCode = ?";
									int addressId = (int) command.ExecuteScalar();
									address.id = addressId;
									command.Parameters.Clear();
								}
							}
							// A new contact's email is inserted as its Email-1 row whenever the
							// email flag is set.
							if ((changed & WgsContact.ChangedFlags.EmailAddressChanged) != 0) {
								command.CommandText = "insert into EmailAddresses ([Name], OwnerTable, OwnerID, Address) values ('Email-1', ?, ?, ?)";
								command.Parameters.Add("OwnerTable", contactFolder);
								command.Parameters.Add("OwnerID", contact.Id);
								command.Parameters.Add("Address", contact.EmailAddress);
								command.ExecuteNonQuery();
								
								command.CommandText = "select [ID] from EmailAddresses where [Name] = 'Email-1' and OwnerTable = ? and OwnerID = ? and Address = ?";
								int emailAddressId = (int) command.ExecuteScalar();
								((WgsContact) contact).emailAddressId = emailAddressId;
								command.Parameters.Clear();
							}
							// Every phone number is inserted, as for addresses.
							if ((changed & WgsContact.ChangedFlags.PhoneNumbersChanged) != 0) {
								System.Collections.ArrayList phoneNumbers = ((WgsContact) contact).PhoneNumbers;
								foreach (WgsPhoneNumber phoneNumber in phoneNumbers) {
									command.CommandText = "insert into PhoneNumbers ([Name], OwnerTable, OwnerID, [Number]) values (?, ?, ?, ?)";
									command.Parameters.Add("Name", phoneNumber.Name);
									command.Parameters.Add("OwnerTable", contactFolder);
									command.Parameters.Add("OwnerID", contact.Id);
									command.Parameters.Add("Number", phoneNumber.Number);
									command.ExecuteNonQuery();
									
									command.CommandText = "select [ID] from PhoneNumbers where [Name] = ? and OwnerTable = ? and OwnerID = ? and [Number] = ?";
									int phoneNumberId = (int) command.ExecuteScalar();
									phoneNumber.id = phoneNumberId;
									command.Parameters.Clear();
								}
							}
						}
						// Commit is reached only when every statement succeeded; any exception
						// rolls back all writes of this save and is rethrown to the caller.
						transaction.Commit();
					} catch (Exception e) {
						transaction.Rollback();
						throw e;
					}
				} finally {
					if (command != null)
						command.Dispose();
					if (connection != null)
						connection.Close();			
				}
			}
		}

		/// <summary>
		/// Removes a stored WgsContact and its detail rows in one transaction; other IContact types
		/// and contacts with Id 0 or less are ignored.
		/// </summary>
		public void deleteContact(IContact contact) {
			if ((contact as WgsContact) != null && contact.Id > 0) {
				OdbcConnection connection = null;
				OdbcCommand command = null;

				try {
					connection = new OdbcConnection(connectionString);
					connection.Open();

					// The folder name is found through the contact's own Folder column, because it
					// is the OwnerTable key of the detail rows; if the contact row is missing,
					// ExecuteScalar returns null and ToString throws.
					command = new OdbcCommand("select F.[Name] from Folders F, Contacts C where C.[ID] = ? and F.[ID] = C.Folder", connection);
					command.Parameters.Add("ID", contact.Id);
					string contactFolder = command.ExecuteScalar().ToString();

					OdbcTransaction transaction = connection.BeginTransaction();
					command.Transaction = transaction;

					try {
						// Detail rows are deleted before the Contacts row, and the following
						// deletes share the two parameters set here.
						command.CommandText = "delete from PhoneNumbers where OwnerTable = ? and OwnerID = ?";
						command.Parameters.Clear();
						command.Parameters.Add("OwnerTable", contactFolder);
						command.Parameters.Add("OwnerID", contact.Id);
						command.ExecuteNonQuery();

						command.CommandText = "delete from EmailAddresses where OwnerTable = ? and OwnerID = ?";
						command.ExecuteNonQuery();

						command.CommandText = "delete from Addresses where OwnerTable = ? and OwnerID = ?";
						command.ExecuteNonQuery();

						// Recipients are removed only for distribution lists, the only contacts
						// getContacts loads them for.
						if (contact.DistributionList) {
							command.CommandText = "delete from Recipients where OwnerTable = ? and OwnerID = ?";
							command.ExecuteNonQuery();
						}

						// The last delete has a single marker, so the parameters are replaced by
						// the contact ID alone.
						command.CommandText = "delete from Contacts where [ID] = ?";
						command.Parameters.Clear();
						command.Parameters.Add("ID", contact.Id);
						command.ExecuteNonQuery();

						// As in saveContact, all deletes commit together or are rolled back
						// together before the exception is rethrown.
						transaction.Commit();
					}
					catch (Exception e) {
						transaction.Rollback();
						throw e;
					}
				}
				finally {
					if (command != null)
						command.Dispose();
					if (connection != null)
						connection.Close();
				}
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
		}
	}
}
