/*
 * Converts between .NET values and their IMAP wire forms: it quotes and unquotes strings and reads
 * or writes the parts of a date-time. Each of the three Parse methods skips leading spaces and
 * reads a fixed pattern into its out parameters. Each returns the index just past what it
 * consumed, or 0 at the first mismatch. ToDateString writes the whole date, time and zone from a
 * DateTime and a separately given offset.
 */
using System;
using System.Text;

namespace Elnovik.Mail
{
        /// <summary>
        /// The Imap4Utility class implements various static methods
        /// to convert to and from Imap4 (RFC3501) names for various
        /// data encodings and values.
        /// </summary>
        
        public class Imap4Utility
        {
                private static readonly char[] QCHARS = new char[] { '\\', '\"' };
                /// <summary>
                /// Any of these characters makes QuoteIfNecessary quote the string.
                /// </summary>
                private static readonly char[] MUSTQUOTE = new char[] { ' ', '"', '%', '(', ')', '*', '\\', '{' };
                /// <summary>
                /// Index 0 is January; ParseDate adds one to the matching index, and ToDateString
                /// subtracts one from DateTime.Month.
                /// </summary>
                private static readonly string[] MONTHS = new string[] {
                        "Jan", "Feb", "Mar",   "Apr",   "May",   "Jun",
                        "Jul", "Aug", "Sep",   "Oct",   "Nov",   "Dec"
                };

                // Quote a string for IMAP4
                internal static string QuoteIfNecessary(string str)
                {
                        // A quoted string cannot hold CR or LF, so such input is rejected instead
                        // of being sent; str must not be null.
                        if (str.IndexOfAny(new char[] { '\r', '\n' }) >= 0)
                                throw new ArgumentException("Line break characters are not allowed in an IMAP4 string", "str");
                        string result = str;

                        // An empty string is quoted too, since an atom needs at least one
                        // character, so empty input returns two double quotes.
                        if (str.IndexOfAny(MUSTQUOTE) >= 0 || str.Length == 0)
                        {
                                StringBuilder builder = new StringBuilder(str.Length + 10);
                                builder.Append('\"');
                                for (int i = 0; i < str.Length; i++)
                                {
                                        char c = str[i];
                                        // Backslash and double quote each get a backslash in
                                        // front: the text a b becomes "a b", and a"b becomes
                                        // "a\"b".
                                        if (c == '\\' || c == '\"')
                                                builder.Append('\\');
                                        builder.Append(c);
                                }
                                builder.Append('\"');
                                result = builder.ToString();
                        }
                        return result;
                }

                // Remove quotes from a IMAP4 quoted string
                internal static string Unquote(string str)
                {
                        string result = str;

                        // A string that does not both start and end with a double quote, including
                        // a lone quote, comes back unchanged.
                        if (str.Length >= 2 && str.StartsWith("\"") && str.EndsWith("\""))
                        {
                                StringBuilder buffer = new StringBuilder(str.Length);
                                for (int index = 1; index < str.Length - 1; index++)
                                {
                                        char c = str[index];
                                        // Each backslash is dropped and the character after it is
                                        // kept, so "a\"b" gives a"b.
                                        if (c != '\\')
                                                buffer.Append(c);
                                        else if (index < str.Length - 1)
                                        {
                                                ++index;
                                                c = str[index];
                                                buffer.Append(c);
                                        }
                                }
                                result = buffer.ToString();
                        }
                        return result;
                }

                // Parse the RFC3501 date-time in an INTERNALDATE response
                //  date-time (Time & zone NOT included)
                //      "24-May-1999"
                //      " 5-Aug-1999"
                private static int ParseDate
                        (
                        string aDate,
                        out int aYear,
                        out int aMonth,
                        out int aDay
                        )
                {
                        // Outputs are zeroed first; on failure, fields parsed before the mismatch
                        // keep their values.
                        aDay = 0; aMonth = 0; aYear = 0;

                        int i = 0; int n; char c;
                        // Skipping leading spaces accepts the space-padded day in " 5-Aug-1999". A
                        // string too short for the pattern makes the indexer throw
                        // IndexOutOfRangeException.
                        do
                        {
                                c = aDate[i++];
                        } while (c == ' ');

                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;
                        aDay = n;

                        // The second digit is optional; without it, the byte just read must be the
                        // '-'.
                        c = aDate[i++];
                        n = c - '0';
                        if (0 <= n && n <= 9)
                        {
                                aDay *= 10;
                                aDay += n;
                                c = aDate[i++];
                        }
                        if (c != '-')
                                return 0;

                        char[] mchars = new char[3];
                        c = aDate[i++];
                        if (!(('A' <= c && c <= 'Z') || ('a' <= c && c <= 'z')))
                                return 0;

                        int j = 0;
                        mchars[j++] = c;
                        c = aDate[i++];
                        if (!(('A' <= c && c <= 'Z') || ('a' <= c && c <= 'z')))
                                return 0;

                        mchars[j++] = c;
                        c = aDate[i++];
                        if (!(('A' <= c && c <= 'Z') || ('a' <= c && c <= 'z')))
                                return 0;

                        mchars[j++] = c;
                        string month = new string(mchars);

                        // The three letters are matched ignoring case, so MAY and may both give 5.
                        for (j = 0; j < 12; j++)
                        {
                                if (String.Compare(month, MONTHS[j], true) == 0)
                                {
                                        aMonth = j + 1;
                                        break;
                                }
                        }
                        if (aMonth <= 0)
                                return 0;

                        c = aDate[i++];
                        if (c != '-')
                                return 0;

                        c = aDate[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;

                        // The year must be exactly four digits, built from the thousands down.
                        aYear = n * 1000;

                        c = aDate[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;

                        aYear += n * 100;

                        c = aDate[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;

                        aYear += n * 10;

                        c = aDate[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;

                        aYear += n;

                        // i is now just past the last year digit: "24-May-1999" returns 11, and so
                        // does " 5-Aug-1999".
                        return i;
                }

                // Parse the RFC3501 time-of-day in an INTERNALDATE response
                //  time 
                //      "18:23:52"
                private static int ParseTime
                        (
                        string aTime,
                        out int aHour,
                        out int aMinute,
                        out int aSecond
                        )
                {
                        // Tens digits are limited to 0-2 for hours and 0-5 for minutes and
                        // seconds, and units to 0-9. "18:23:52" sets 18, 23 and 52 and returns 8;
                        // any mismatch returns 0.
                        aHour = 0; aMinute = 0; aSecond = 0;

                        int i = 0; int n; char c;
                        do
                        {
                                c = aTime[i++];
                        } while (c == ' ');

                        n = c - '0';
                        if (!(0 <= n && n <= 2))
                                return 0;
                        aHour = n * 10;

                        c = aTime[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;
                        aHour += n;

                        c = aTime[i++];
                        if (c != ':')
                                return 0;

                        c = aTime[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 5))
                                return 0;
                        aMinute = n * 10;

                        c = aTime[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;
                        aMinute += n;

                        c = aTime[i++];
                        if (c != ':')
                                return 0;

                        c = aTime[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 5))
                                return 0;
                        aSecond = n * 10;

                        c = aTime[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;
                        aSecond += n;

                        return i;
                }

                // Parse the zone RFC3501
                // map zone (-01700) to minutes(-1020) representing
                // min away from GMT
                private static int ParseZone
                        (
                        string aZone,
                        out int aMinutes
                        )
                {
                        // The sign is required, and hours and minutes are two digits each, with
                        // the same tens limits as ParseTime.
                        aMinutes = 0;

                        int c, n;
                        int sign = 1;
                        int hours = 0;
                        int mins = 0;
                        int i = 0;
                        do
                        {
                                c = aZone[i++];
                        } while (c == ' ');

                        if (c != '+' && c != '-')
                                return 0;

                        if (c == '-') sign = -1;

                        c = aZone[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 2))
                                return 0;
                        hours = n * 10;

                        c = aZone[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;
                        hours += n;

                        c = aZone[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 5))
                                return 0;
                        mins = n * 10;

                        c = aZone[i++];
                        n = c - '0';
                        if (!(0 <= n && n <= 9))
                                return 0;
                        mins += n;

                        // "+0130" gives 90 and "-0500" gives -300; either returns 5.
                        aMinutes = sign * ((hours * 60) + mins);
                        return i;
                }

                /// <summary>
                /// Format the time according to RFC3501
                /// </summary>
                /// <param name="dateTime">A value from DateTime.Now.</param>
                /// <param name="zone">The offset of the time from UTC.</param>
                /// <returns>A string in the format of: "d-mmm-yyyy hh:mm:ss +zzzz"</returns>
                /// <remarks>
                /// <para>
                /// This method implements the date-time format defined
                /// in RFC3501 section 9.
                /// </para>
                /// <para>
                /// The syntax of time format in Rfc3501 is "d-mmm-yyyy hh:mm:ss +hhmm"
                /// </para>
                /// </remarks>
                public static string ToDateString
                        (
                        DateTime dateTime,
                        TimeSpan zone
                        )
                {
                        int n;
                        char c;
                        // Builds the string digit by digit. zone is not taken from dateTime, so
                        // the caller must pass the offset that matches it: 5 Aug 1999 18:23:52
                        // with a five-hour negative offset gives " 5-Aug-1999 18:23:52 -0500".
                        StringBuilder buffer = new StringBuilder(32);

                        n = dateTime.Day;
                        // Days below 10 get a leading space, the padded form that ParseDate
                        // accepts.
                        if (n >= 10)
                        {
                                c = (char)('0' + ((n / 10) % 10));
                                buffer.Append(c);
                        }
                        else
                                buffer.Append(' ');

                        c = (char)('0' + (n % 10));
                        buffer.Append(c);
                        buffer.Append('-');

                        n = dateTime.Month;
                        if (n < 1 || 12 < n)
                                throw new Exception("Invalid month");
                        buffer.Append(MONTHS[n - 1]);
                        buffer.Append('-');

                        n = dateTime.Year;

                        // Only the last four digits of the year are written.
                        c = (char)('0' + ((n / 1000) % 10));
                        buffer.Append(c);

                        c = (char)('0' + ((n / 100) % 10));
                        buffer.Append(c);

                        c = (char)('0' + ((n / 10) % 10));
                        buffer.Append(c);

                        c = (char)('0' + ((n / 1) % 10));
                        buffer.Append(c);

                        buffer.Append(' ');

                        n = dateTime.Hour;
                        c = (char)('0' + ((n / 10) % 10));
                        buffer.Append(c);
                        c = (char)('0' + ((n / 1) % 10));
                        buffer.Append(c);
                        buffer.Append(':');

                        n = dateTime.Minute;
                        c = (char)('0' + ((n / 10) % 10));
                        buffer.Append(c);
                        c = (char)('0' + ((n / 1) % 10));
                        buffer.Append(c);
                        buffer.Append(':');

                        n = dateTime.Second;
                        c = (char)('0' + ((n / 10) % 10));
                        buffer.Append(c);
                        c = (char)('0' + ((n / 1) % 10));
                        buffer.Append(c);
                        buffer.Append(' ');

                        // TotalMinutes is truncated toward zero, and a negative offset is written
                        // as '-' with its absolute value: -90 minutes gives -0130, and 330 minutes
                        // gives +0530.
                        n = (int)zone.TotalMinutes;
                        if (n < 0)
                        {
                                buffer.Append('-');
                                n = 0 - n;
                        }
                        else
                                buffer.Append('+');

                        c = (char)('0' + ((n / 60 / 10) % 10));
                        buffer.Append(c);
                        c = (char)('0' + ((n / 60 / 1) % 10));
                        buffer.Append(c);

                        c = (char)('0' + ((n % 60 / 10) % 10));
                        buffer.Append(c);
                        c = (char)('0' + ((n % 60 / 1) % 10));
                        buffer.Append(c);

                        return buffer.ToString();
                }
        }
}
