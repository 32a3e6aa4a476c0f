// Stands in for Elnovik.Mime (outside library): DateTime, an RFC 2822 date-time, the members the project calls.
using System;
using System.Text.RegularExpressions;
using Elnovik.Base;

namespace Elnovik.Mime
{
	/// <summary>
	/// An RFC 2822 date-time "[ddd, ]d mmm yyyy hh:mm[:ss] zone"; Zone in minutes east of UTC.
	/// </summary>
	public class DateTime
	{
		#region Fields
		private static readonly Regex DATE = new Regex(@"(\d{1,2})\s+([A-Za-z]{3})\w*\s+(\d{2,4})\s+(\d{1,2}):(\d{2})(?::(\d{2}))?\s*([+-]\d{4}|[A-Za-z]+)?");
		private const string MONTHS = "JANFEBMARAPRMAYJUNJULAUGSEPOCTNOVDEC";
		private const string ZONES = "EST-5EDT-4CST-6CDT-5MST-7MDT-6PST-8PDT-7";

		private ByteString mString;
		private int mYear = 1, mMonth = 1, mDay = 1, mHour, mMinute, mSecond, mZone;
		#endregion

		/// <summary>A date-time to be parsed.</summary>
		public DateTime(ByteString str)
		{
			this.mString = str;
		}

		#region Properties
		/// <summary>The year (1 if it could not be parsed).</summary>
		public int Year { get { return this.mYear; } }
		/// <summary>The month, 1 to 12.</summary>
		public int Month { get { return this.mMonth; } }
		/// <summary>The day of the month.</summary>
		public int Day { get { return this.mDay; } }
		/// <summary>The hour.</summary>
		public int Hour { get { return this.mHour; } }
		/// <summary>The minute.</summary>
		public int Minute { get { return this.mMinute; } }
		/// <summary>The second.</summary>
		public int Second { get { return this.mSecond; } }
		/// <summary>The offset from UTC in minutes.</summary>
		public int Zone { get { return this.mZone; } }
		#endregion

		/// <summary>Parses the text; fields stay at 0001-01-01 00:00:00 +0000 if it is no date.</summary>
		public void Parse()
		{
			Match m = DATE.Match(this.mString.ToString());
			int month = m.Success ? MONTHS.IndexOf(m.Groups[2].Value.ToUpper()) : -1;
			if (month < 0 || month % 3 != 0)
				return;
			this.mDay = int.Parse(m.Groups[1].Value);
			this.mMonth = month / 3 + 1;
			this.mYear = int.Parse(m.Groups[3].Value);
			if (m.Groups[3].Value.Length == 2)
				this.mYear += this.mYear < 50 ? 2000 : 1900;
			this.mHour = int.Parse(m.Groups[4].Value);
			this.mMinute = int.Parse(m.Groups[5].Value);
			this.mSecond = m.Groups[6].Success ? int.Parse(m.Groups[6].Value) : 0;
			string zone = m.Groups[7].Value.ToUpper();
			if (zone.Length == 5 && (zone[0] == '+' || zone[0] == '-'))
			{
				int hhmm = int.Parse(zone.Substring(1));
				this.mZone = (zone[0] == '-' ? -1 : 1) * (hhmm / 100 * 60 + hhmm % 100);
			}
			else if (zone.Length == 3 && ZONES.IndexOf(zone) >= 0)
				this.mZone = int.Parse(ZONES.Substring(ZONES.IndexOf(zone) + 3, 2)) * 60;
		}
	}
}
