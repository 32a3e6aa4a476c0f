namespace Priveren.Web.Mail
{
	using System;

	/// <summary>
	/// Summary description for PhoneNumber.
	/// Defines methods an class that may implement to utilize the phone number
	/// functionality of the Mail class.
	/// </summary>
	public class WgsPhoneNumber : IPhoneNumber, System.Runtime.Serialization.ISerializable
	{
		#region Internal Definitions
		/// <summary>
		/// Flags to indicate which parts of WgsPhoneNumber have changed
		/// </summary>
		[Flags()]
			internal enum ChangedFlags
		{
			NothingChanged			= 0x0000,
			NameChanged				= 0x0001,
			NumberChanged			= 0x0002
		};
		#endregion

		#region Internal Variables
		/// <summary>
		/// Internal locations for phone numbers
		/// </summary>
		internal int id;
		internal string name = string.Empty;
		internal string number = string.Empty;
		internal ChangedFlags changed = ChangedFlags.NothingChanged;
		#endregion

		#region Constructor/Destructor Method(s)
		/// <summary>
		/// Id is set only at construction; the parameterless constructor uses 0.
		/// </summary>
		public WgsPhoneNumber( int id )
		{
			this.id = id;
		} // end definition ... WgsPhoneNumber
		public WgsPhoneNumber() : this( 0 )
		{
		} // end definition ... WgsPhoneNumber
		#endregion

		#region Public Accessor Method(s)
		public int Id 
		{
			get 
			{
				return id;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// A null value throws at value.Length because CompareTo(null) is nonzero. The
				// comparison is culture-sensitive, so values it treats as equal leave the field
				// and flags unchanged.
				if( name.CompareTo( value ) != 0 )
				{
					// At most 255 characters are kept; a 300-character value stores its first 255.
					name = value.Length <= 255 ? value : value.Substring( 0, 255 );
					// Flags only accumulate; setting the old value back does not clear them.
					changed |= ChangedFlags.NameChanged;
				}
			}
		} // end definition ... Name

		public string Number
		{
			get
			{
				return number;
			}
			set
			{
				if( number.CompareTo( value ) != 0 )
				{
					number = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.NumberChanged;
				}
			}
		} // end definition ... Number
		#endregion

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
		}

	} // end definition ... class WgsPhoneNumber
} // end definition ... namespace
