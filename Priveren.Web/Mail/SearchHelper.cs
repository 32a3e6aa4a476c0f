/*
 * Searches one IMAP mailbox for a user and returns the matches as a DataSet.
 * GetSearchedMessageList logs in with a quoted password, selects the mailbox, gets the matching
 * numbers from GetSearchResult and passes them to Imap4Helper, closing the connection however the
 * call ends.
 */
namespace Priveren.Web.Mail{
	using System;
	using System.Data;
	using Elnovik.Mail;
	using Elnovik.Mime;
	using Priveren.Web.Common;

	/// <summary>
	/// Summary description for SearchHelper.
	/// </summary>
	public class SearchHelper
	{
		public DataSet GetSearchedMessageList(IUser user, string mailbox, string charset, string criteria)
		{
			if (user == null)
				throw(new CustomException("Invalid User"));

			if (mailbox == null || mailbox.Length == 0)
				mailbox = "INBOX";
			if (charset == null || charset.Length == 0)
				charset = "US-ASCII";
			if (criteria == null || criteria.Length == 0)
				criteria = "";

			Imap4Client client = new Imap4Client();
			client.Connect(user.Server, user.Port);
			try
			{
			// The password is sent as a quoted string so spaces and quotes in it reach the server
			// intact.
			client.Login(user.Username, QuoteImapString(user.Password));
			client.Select(mailbox);

			int[] matches = GetSearchResult(client, charset, criteria);

			DataSet list = new DataSet();
			Imap4Helper imap4Helper = new Imap4Helper();
			list = imap4Helper.GetMessageListBySequenceNumber(client, matches);

			client.Logout();
			return list;
			}
			finally
			{
				// This runs on failure too, so a failed login or select still drops and frees the
				// connection; Logout is sent only on success.
				client.Disconnect();
				client.Dispose();
			}
		}

		protected int[] GetSearchResult(Imap4Client client, string charset, string criteria)
		{
			if (charset == null || charset.Length == 0)
				charset = "US-ASCII";
			if (criteria == null || criteria.Length == 0)
				criteria = "";

			int[] matches = new int[0];

			client.Search(charset, criteria);
			// Matches are read only when the command ends Ok. Otherwise, or with no
			// SearchResponse, the empty array is returned, and if several SearchResponses arrive
			// the last one wins.
			if (client.CommandStatus == Imap4StatusCode.Ok)
			{
				int len = client.NumResponses;
				for (int i=0; i<len; ++i)
				{
					Response response = client.ResponseAt(i);
					if (response is SearchResponse)
					{
						SearchResponse sr = (SearchResponse)response;
						
						int num = sr.NumMatches;
						matches = new int[num];
						for (int j=0; j<num; ++j)
							matches[j] = sr.Match(j);
					}
				}
			}

			return matches;
		}

		private static string QuoteImapString(string value)
		{
			if (value == null)
				return "\"\"";
			// Backslashes are doubled before quotes are escaped so the new escapes are not doubled
			// again: a"b\ becomes "a\"b\\".
			return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}
	}
}
