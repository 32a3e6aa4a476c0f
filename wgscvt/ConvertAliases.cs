/*
 * Copies the address-book entries of IMail users into the WorkgroupShare database over ODBC.
 * Domain folders are found under a registry key, and each user's aliases.txt file is read line by
 * line. Lines in quotes become contacts and lines in brackets become distribution lists. All
 * methods share one open connection, plus the current user's ID, Contacts folder ID and folder
 * name, which are held in static fields. Main must call initialize, then parseCommandLine, then
 * processDomains, because the flags have to be set before any output or database work starts.
 */
using System;
using System.IO;
using System.Threading;
using System.Data.Odbc;
using Microsoft.Win32;

namespace Priveren.Web.Utility
{
   /// <summary>
   /// This class handles IP Email addresses.
   /// </summary>
   class ConvertAliases
   {
      /// <summary>
      /// ODBC data source name; processDomains opens a single connection with it, and every command
      /// in the run uses that connection.
      /// </summary>
      private static string ConnectionString = "DSN=WorkgroupShare";
      /// <summary>
      /// Key under HKEY_LOCAL_MACHINE whose subkey names are taken as domain names.
      /// </summary>
      private static string IMailDomainsKey = @"SOFTWARE\Priveren\IMail\Domains";
      private static string UsersFolder = @"users";
      private static string AliasesFileName = @"aliases.txt";
      /// <summary>
      /// Option flags; initialize clears them and parseCommandLine only ever sets them to true.
      /// </summary>
      private static bool silent;
      private static bool test;
      private static bool   sql;
      /// <summary>
      /// Opened at the start of processDomains and closed in its finally block; commands only
      /// borrow it and never close it.
      /// </summary>
      private static OdbcConnection connection;
      /// <summary>
      /// Zero means the current user's rows have not been looked up yet; processDomains resets it
      /// to 0 for each user directory, and the first alias line for that user loads it.
      /// </summary>
      private static int userId;
      /// <summary>
      /// Set together with userId by setUserInformation, so for the current user the three values
      /// always describe the same Contacts folder.
      /// </summary>
      private static int folderId;
      /// <summary>
      /// The folder's name is written as OwnerTable in EmailAddresses and Recipients rows, and the
      /// duplicate check in addEmailAddress compares against that same name.
      /// </summary>
      private static string folderName;

      /// <summary>
      /// Puts every flag into its off state so that parseCommandLine only needs to switch options
      /// on.
      /// </summary>
      private static void initialize()
      {
         ConvertAliases.silent = false;
         ConvertAliases.test   = false;
         ConvertAliases.sql    = false;
      }

      /// <summary>
      /// Handles each argument in turn; CompareTo must return 0, so letter case matters and an
      /// argument like "/SILENT" is rejected.
      /// </summary>
      private static void parseCommandLine(string[] args)
      {
         foreach (string arg in args)
         {
            if ((arg.CompareTo("/silent") == 0) ||
                (arg.CompareTo("-silent") == 0))
            {
               ConvertAliases.silent = true;
            }
            else if ((arg.CompareTo("/test") == 0) ||
                     (arg.CompareTo("-test") == 0))
            {
               ConvertAliases.test = true;
            }
            else if ((arg.CompareTo("/sql") == 0) ||
                     (arg.CompareTo("-sql") == 0))
            {
               ConvertAliases.sql = true;
            }
            else if ((arg.CompareTo("/?") == 0) ||
                     (arg.CompareTo("-?") == 0) ||
                     (arg.CompareTo("?") == 0))
            {
               // Prints the help text and ends the process with exit code 0, so no domain is
               // processed and any later arguments are never read.
               Console.WriteLine("Usage: WGSCVT [options]");
               Console.WriteLine("    /silent - do not display console messages");
               Console.WriteLine("    /test - do not update WorkgroupShare database");
               Console.WriteLine("    /sql - output sql to console");
               Console.WriteLine("    /? - display this message");
               Environment.Exit(0);
            }
            else
            {
               // Any unknown argument ends the whole run with exit code -1 before the database is
               // opened.
               Console.WriteLine("Invalid option - {0}", arg);
               Environment.Exit(-1);
            }
         }
      }
      /// <summary>
      /// Writes a console line unless /silent was given.
      /// </summary>
      private static void message(string value)
      {
         if (ConvertAliases.silent == false)
         {
            Console.WriteLine(value);
         }
      }
      /// <summary>
      /// Formatted form of message; it is also silenced by /silent.
      /// </summary>
      private static void message(string format, params object[] arg)
      {
         if (ConvertAliases.silent == false)
         {
            Console.WriteLine(format, arg);
         }
      }

      /// <summary>
      /// Echoes a statement when /sql is set; it goes through message, so /silent also hides this
      /// output.
      /// </summary>
      private static void _sql(string value)
      {
         if (ConvertAliases.sql == true)
         {
            ConvertAliases.message("[SQL] {0}", value);
         }
      }

      private static string getAliasesPath(string directory, string user)
      {
         return Path.Combine(directory, ConvertAliases.UsersFolder, user, ConvertAliases.AliasesFileName);
      }

      /// <summary>
      /// Finds or creates the Users row whose login is user, "@", domain. It then finds or creates
      /// that user's Contacts folder and stores the ID, folder ID and folder name in the shared
      /// fields. ODBC binds "?" markers by position, so each Add call must stay in the same order
      /// as the markers in its statement.
      /// </summary>
      private static void setUserInformation(string domain, string user)
      {
         string loginName = string.Format("{0}@{1}", user, domain);
         using (OdbcCommand command = new OdbcCommand())
         {
            command.Connection = ConvertAliases.connection;
            command.CommandText = "select [ID] from Users where LoginName = ?";
            ConvertAliases._sql(command.CommandText);
            command.Parameters.Add("LoginName", loginName);
            // ExecuteScalar returns null when no row matches, which sends control to the insert
            // branch.
            object id = command.ExecuteScalar();
            if (id != null)
            {
               ConvertAliases.userId = (int) id;
            }
            else
            {
               // After the insert, the new ID is read back by selecting on the same values; the
               // Name and LoginName parameters just added also fill the two markers of the select
               // at 121.
               command.CommandText = "insert into Users ([Name], LoginName, WorkgroupShareUser) values (?, ?, -1)";
               ConvertAliases._sql(command.CommandText);
               command.Parameters.Clear();
               command.Parameters.Add("Name", user);
               command.Parameters.Add("LoginName", loginName);
               command.ExecuteNonQuery();
               command.CommandText = "select [ID] from Users where [Name] = ? and LoginName = ? and WorkgroupShareUser = -1";
               ConvertAliases._sql(command.CommandText);
               ConvertAliases.userId = (int) command.ExecuteScalar();
            }

            // The Owner parameter added here is reused unchanged by whichever of the two following
            // statements runs.
            command.CommandText = "select count(*) from Folders where Owner = ? and ItemTable = 'Contacts'";
            ConvertAliases._sql(command.CommandText);
            command.Parameters.Clear();
            command.Parameters.Add("Owner", ConvertAliases.userId);
            if (Convert.ToInt32(command.ExecuteScalar()) > 0)
            {
               // When several system top-level Contacts folders exist, the first one by name is
               // used.
               command.CommandText = "select [ID] from Folders where Owner = ? and ItemTable = 'Contacts' and SystemFolder = -1 and Parent = 0 order by [Name]";
               ConvertAliases._sql(command.CommandText);
               ConvertAliases.folderId = (int) command.ExecuteScalar();
            }
            else
            {
               // Creates a system Contacts folder for a user who has none, then reads back its ID
               // with the same Owner parameter.
               command.CommandText = "insert into Folders ([Name], Owner, ItemTable, SystemFolder) values ('Contacts', ?, 'Contacts', -1)";
               ConvertAliases._sql(command.CommandText);
               command.ExecuteNonQuery();
               command.CommandText = "select [ID] from Folders where [Name] = 'Contacts' and Owner = ? and ItemTable = 'Contacts' and SystemFolder = -1";
               ConvertAliases._sql(command.CommandText);
               ConvertAliases.folderId = (int) command.ExecuteScalar();
            }

            // The folder's name is read back from its ID, because later rows store the name rather
            // than the ID.
            command.CommandText = "select [Name] from Folders where [ID] = ?";
            ConvertAliases._sql(command.CommandText);
            command.Parameters.Clear();
            command.Parameters.Add("ID", ConvertAliases.folderId);
            ConvertAliases.folderName = (string) command.ExecuteScalar();
         }
      }

      /// <summary>
      /// Adds one contact with a single Email-1 address unless the current folder already has a
      /// contact with the same FileAs and address. The same name with a different address therefore
      /// produces a second contact.
      /// </summary>
      private static void addEmailAddress(string name, string emailAddress)
      {
         using (OdbcCommand command = new OdbcCommand())
         {
            command.Connection = ConvertAliases.connection;
            command.CommandText = "select distinct 1 from Contacts C, EmailAddresses E where Owner = ? and Folder = ? and FileAs = ? and DistList = 0 and Messageclass = 'IPM.Contact' and E.[Name] = 'Email-1' and OwnerTable = (select [Name] from Folders where [ID] = C.Folder) and E.OwnerID = C.[ID] and Address = ?";
            ConvertAliases._sql(command.CommandText);
            command.Parameters.Add("Owner", ConvertAliases.userId);
            command.Parameters.Add("Folder", ConvertAliases.folderId);
            command.Parameters.Add("FileAs", name);
            command.Parameters.Add("Address", emailAddress);
            object exist = command.ExecuteScalar();
            if (exist == null)
            {
               // The contact and its address row are committed together; if any statement fails,
               // both are rolled back and the exception goes on to processDomains.
               OdbcTransaction transaction = ConvertAliases.connection.BeginTransaction();
               command.Transaction = transaction;
               try
               {
                  string firstName;
                  string lastName;
                  // A comma means the name is "Last, First"; otherwise the first space splits it
                  // as "First Rest". For example, "B, A" gives first "A" and last "B", and "A B C"
                  // gives first "A" and last "B C". A name with neither character becomes the
                  // first name with an empty last name.
                  int idx = name.IndexOf(',');
                  if (idx == -1)
                  {
                     idx = name.IndexOf(' ');
                     if (idx >= 0)
                     {
                        firstName = name.Substring(0, idx).Trim();
                        lastName  = name.Substring(idx + 1).Trim();
                     }
                     else
                     {
                        firstName = name;
                        lastName  = string.Empty;
                     }
                  }
                  else
                  {
                     lastName  = name.Substring(0, idx).Trim();
                     firstName = name.Substring(idx + 1).Trim();
                  }
                  command.CommandText = "insert into Contacts ([Name], Owner, Folder, Created, Modified, FileAs, DistList, FirstName, LastName, MessageClass) values (?, ?, ?, Now(), Now(), ?, 0, ?, ?, 'IPM.Contact')";
                  ConvertAliases._sql(command.CommandText);
                  command.Parameters.Clear();
                  command.Parameters.Add("Name", name);
                  command.Parameters.Add("Owner", ConvertAliases.userId);
                  command.Parameters.Add("Folder", ConvertAliases.folderId);
                  command.Parameters.Add("FileAs", name);
                  command.Parameters.Add("FirstName", firstName);
                  command.Parameters.Add("LastName", lastName);
                  command.ExecuteNonQuery();
                  // Several contacts can share these values, so max(ID) picks the one just
                  // inserted; the six parameters added for the insert fill the six markers here in
                  // the same order.
                  command.CommandText = "select max([ID]) from Contacts where [Name] = ? and Owner = ? and Folder = ? and FileAs = ? and DistList = 0 and FirstName = ? and LastName = ? and MessageClass = 'IPM.Contact'";
                  ConvertAliases._sql(command.CommandText);
                  int contactId = (int) command.ExecuteScalar();
                  // The address is stored in the Email-1 slot, which is the slot the duplicate
                  // check at 159 looks for.
                  command.CommandText = "insert into EmailAddresses ([Name], OwnerTable, OwnerID, Address) values ('Email-1', ?, ?, ?)";
                  ConvertAliases._sql(command.CommandText);
                  command.Parameters.Clear();
                  command.Parameters.Add("OwnerTable", ConvertAliases.folderName);
                  command.Parameters.Add("OwnerID", contactId);
                  command.Parameters.Add("Address", emailAddress);
                  command.ExecuteNonQuery();
                  transaction.Commit();
               }
               catch (Exception exc)
               {
                  transaction.Rollback();
                  throw exc;
               }
            }
            else
            {
               ConvertAliases.message("Email address {0} already exists", emailAddress);
            }
         }
      }

      /// <summary>
      /// Parses a line of the form "Name" followed by one separator character and then the address.
      /// For example, for "Name" addr the closing quote is at index 5, so the name is Substring(1,
      /// 4) = Name and the address is Substring(7) = addr. The line must contain a closing quote.
      /// </summary>
      private static void processEmailAddress(string domain, 
                                              string user, 
                                              string address)
      {
         // The user and folder are loaded only when an alias line is found, so users without
         // entries get no rows. This call runs before the /test check, so a missing user or folder
         // is created even in test mode.
         if (ConvertAliases.userId == 0)
         {
            ConvertAliases.message("Retrieving user information from database...");
            ConvertAliases.setUserInformation(domain, user);
         }

         int idx = address.IndexOf('"', 1);
         string name         = address.Substring(1,        idx - 1);
         string emailAddress = address.Substring(idx + 2);
         // Addresses longer than 255 characters are skipped without any message, in test mode as
         // well.
         if (emailAddress.Length <= 255)
         {
            if (ConvertAliases.test == false)
            {
               ConvertAliases.message("Adding email address {0} - {1} to database...", name, emailAddress);
               ConvertAliases.addEmailAddress(name, emailAddress);
            }
            else
            {
               ConvertAliases.message("Email address {0} - {1}", name, emailAddress);
            }
         }
      }

      /// <summary>
      /// Adds a distribution-list contact, plus one Recipients row for each comma-separated
      /// address, unless a list with this name already exists in the current folder. The contact
      /// and its recipients are committed or rolled back as one transaction.
      /// </summary>
      private static void addDistributionList(string name, 
                                              string emailAddresses)
      {
         using (OdbcCommand command = new OdbcCommand())
         {
            command.Connection = ConvertAliases.connection;
            command.CommandText = "select distinct 1 from Contacts C where Owner = ? and Folder = ? and Name = ? and DistList = -1 and Messageclass = 'IPM.DistList'";
            ConvertAliases._sql(command.CommandText);
            command.Parameters.Add("Owner", ConvertAliases.userId);
            command.Parameters.Add("Folder", ConvertAliases.folderId);
            command.Parameters.Add("Name", name);
            object exist = command.ExecuteScalar();
            if (exist == null)
            {
               OdbcTransaction transaction = ConvertAliases.connection.BeginTransaction();
               command.Transaction = transaction;
               try
               {
                  command.CommandText = "insert into Contacts ([Name], Owner, Folder, Created, Modified, DistList, MessageClass) values (?, ?, ?, Now(), Now(), -1, 'IPM.DistList')";
                  ConvertAliases._sql(command.CommandText);
                  command.Parameters.Clear();
                  command.Parameters.Add("Name", name);
                  command.Parameters.Add("Owner", ConvertAliases.userId);
                  command.Parameters.Add("Folder", ConvertAliases.folderId);
                  command.ExecuteNonQuery();
                  // The ID is read back by name, owner and folder; the existence check just before
                  // the insert keeps that combination unique for rows this code creates.
                  command.CommandText = "select [ID] from Contacts where [Name] = ? and Owner = ? and Folder = ? and DistList = -1 and MessageClass = 'IPM.DistList'";
                  ConvertAliases._sql(command.CommandText);
                  int contactId = (int) command.ExecuteScalar();
                  // The split does not trim entries, so "a, b" yields "a" and " b", and the space
                  // is stored as part of the address.
                  string[] addresses = emailAddresses.Split(new char[] { ',' });
                  foreach (string address in addresses)
                  {
                     // Entries longer than 255 characters are left out without a message, while
                     // the rest of the list is still stored.
                     if (address.Length <= 255)
                     {
                        command.CommandText = "insert into Recipients (Created, Modified, Address, OwnerTable, OwnerID) values (Now(), Now(), ?, ?, ?)";
                        ConvertAliases._sql(command.CommandText);
                        command.Parameters.Clear();
                        command.Parameters.Add("Address", address);
                        command.Parameters.Add("OwnerTable", ConvertAliases.folderName);
                        command.Parameters.Add("OwnerID", contactId);
                        command.ExecuteNonQuery();
                     }
                  }
                  transaction.Commit();
               }
               catch (Exception exc)
               {
                  transaction.Rollback();
                  throw exc;
               }
            }
            else
            {
               ConvertAliases.message("Distribution list {0} already exists", name);
            }
         }
      }

      /// <summary>
      /// Parses a line of the form [Name] followed by one separator character and then the address
      /// list. For example, for [Team] a,b the bracket is at index 5, so the name is "Team" and the
      /// list is "a,b". A closing bracket must be present.
      /// </summary>
      private static void processDistributionList(string domain, 
                                                  string user, 
                                                  string list)
      {
         if (ConvertAliases.userId == 0)
         {
            ConvertAliases.message("Retrieving user information from database...");
            ConvertAliases.setUserInformation(domain, user);
         }

         int idx = list.IndexOf(']', 1);
         string name   = list.Substring(1,        idx - 1);
         string emails = list.Substring(idx + 2);
         if (ConvertAliases.test == false)
         {
            ConvertAliases.message("Adding distibution list {0} - {1} to database...", name, emails);
            ConvertAliases.addDistributionList(name, emails);
         }
         else
         {
            ConvertAliases.message("Distribution list {0} - {1}", name, emails);
         }
      }

      /// <summary>
      /// Does nothing when the user has no aliases file. Lines that start with neither a quote nor
      /// a bracket are ignored.
      /// </summary>
      private static void processAliases(string domain, 
                                         string directory, 
                                         string user)
      {
         ConvertAliases.message("Checking for email addresses...");
         string aliasesFilePath = ConvertAliases.getAliasesPath(directory, user);
         if (File.Exists(aliasesFilePath))
         {
            ConvertAliases.message("Processing email addresses...");
            using (StreamReader reader = new StreamReader(aliasesFilePath))
            {
               string address;
               while ((address = reader.ReadLine()) != null)
               {
                  if (address.StartsWith("\"") == true)
                  {
                     ConvertAliases.processEmailAddress(domain, user, address);
                  }
                  else if (address.StartsWith("[") == true)
                  {
                     ConvertAliases.processDistributionList(domain, user, address);
                  }
                  // Gives up the rest of the thread's time slice between lines.
                  Thread.Sleep(0);
               }
            }
         }
      }

      /// <summary>
      /// Returns the process exit code: 0 when every domain was processed, and 1 when any exception
      /// occurred. An exception stops the remaining domains and users, but rows already committed
      /// stay in the database.
      /// </summary>
      private static int processDomains()
      {
         // The field is cleared first so the finally block closes only a connection created in
         // this call.
         ConvertAliases.connection = null;
         try
         {
            ConvertAliases.connection = new OdbcConnection(ConvertAliases.ConnectionString);
            ConvertAliases.connection.Open();

            ConvertAliases.message("Opening the IMAIL domain database...");
            RegistryKey key = null;
            try
            {
               key = Registry.LocalMachine.OpenSubKey(ConvertAliases.IMailDomainsKey);
               if (key != null)
               {
                  ConvertAliases.message("Retrieving domain names...");
                  string[] domains = key.GetSubKeyNames();
                  ConvertAliases.message("Verifying domains...");
                  foreach (string domain in domains)
                  {
                     RegistryKey domainKey = null;
                     try
                     {
                        domainKey = key.OpenSubKey(domain);
                        if (domainKey != null)
                        {
                           // Only domains without an "Official" value are processed.
                           if (domainKey.GetValue("Official") == null)
                           {
                              // TopDir holds the domain's base folder; user folders are expected
                              // in its users subfolder, and a missing users folder throws and ends
                              // the run.
                              string directory = (string) domainKey.GetValue("TopDir");
                              if (directory != null)
                              {
                                 ConvertAliases.message("Processing domain {0}...", domain);
                                 ConvertAliases.message("Retrieving domain users...");
                                 string[] userDirectories = Directory.GetDirectories(Path.Combine(directory, ConvertAliases.UsersFolder));
                                 ConvertAliases.message("Verifying users...");
                                 foreach (string userDirectory in userDirectories)
                                 {
                                    // The directory's last name segment is used as the user name
                                    // in both the login and the file path.
                                    string user = Path.GetFileName(userDirectory);
                                    ConvertAliases.message("Processing user {0}...", user);
                                    // Clears the previous user's ID so the next alias line loads
                                    // this user's own rows.
                                    ConvertAliases.userId = 0;
                                    ConvertAliases.processAliases(domain, directory, user);
                                 }
                              }
                           }
                        }
                     }
                     finally
                     {
                        if (domainKey != null)
                        {
                           domainKey.Close();
                        }
                     }
                  }
               }
            }
            finally
            {
               if (key != null)
               {
                  key.Close();
               }
            }
            // Printed only when every domain finished without an exception.
            ConvertAliases.message("done.");
         }
         catch(Exception exc)
         {
            ConvertAliases.message("Error: {0}", exc.Message);
            return 1;
         }
         finally
         {
            // Runs on both success and failure, so the connection is closed even after an error.
            if (ConvertAliases.connection != null)
            {
               ConvertAliases.connection.Close();
            }
         }

         return 0;
      }

      /// <summary>
      /// This is the constructor for the ConvertAliases class.
      /// </summary>
      public ConvertAliases()
      {
      }

      /// <summary>
      /// This is the main entry point for the application.
      /// </summary>
      /// <param name="args">
      /// An array of arguments passed to the application.
      /// </param>
      /// <returns>
      /// The application's exit code.
      /// </returns>
      [STAThread]
      private static int Main(string[] args)
      {
         // The flags must be reset before parseCommandLine runs, and parsing must finish before
         // processDomains, which uses silent, sql and test throughout.
         ConvertAliases.initialize();
         ConvertAliases.parseCommandLine(args);
         // The value from processDomains becomes the process exit code.
         return ConvertAliases.processDomains();
      }
   } // ConvertAliases
} // Priveren.Web.Utility
