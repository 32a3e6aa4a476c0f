namespace Priveren.Web.Mail
{
	using System;
	

	/// <summary>
	/// Summary description for Address.
	/// Defines methods an class that may implement to utilize the postal address
	/// functionality of the Mail class.
	/// </summary>
	public class WgsPostalAddress : IPostalAddress, System.Runtime.Serialization.ISerializable
	{
		#region Internal Definitions
		/// <summary>
		/// Flags to indicate which parts of WgsPostalAddress have changed
		/// </summary>
		[Flags()]
			internal enum ChangedFlags
		{
			/// <summary>
			/// One bit per field, so several changes combine in the changed field.
			/// </summary>
			NothingChanged			= 0x0000,
			NameChanged				= 0x0001,
			AddressChanged			= 0x0002,
			CityChanged				= 0x0004,
			CountyChanged			= 0x0008,
			CountryChanged			= 0x0010,
			PostalCodeChanged		= 0x0020
		};
		#endregion

		#region Internal Variables
		/// <summary>
		/// Internal locations for addresses
		/// </summary>
		internal int id;
		internal string name = string.Empty;
		internal string address = string.Empty;
		internal string city = string.Empty;
		internal string state = string.Empty;
		internal string country = string.Empty;
		internal string postalCode = string.Empty;
		internal ChangedFlags changed = ChangedFlags.NothingChanged;
		#endregion

		#region Constructor/Destructor Method(s)
		/// <summary>
		/// Id has no setter; the parameterless constructor gives 0.
		/// </summary>
		public WgsPostalAddress( int id )
		{
			this.id = id;
		} // end definition ... WgsPostalAddress
		public WgsPostalAddress() : this( 0 )
		{
		} // end definition ... WgsPostalAddress
		#endregion


		#region Public Accessor Methods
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
				// As in each setter here, a null value throws at value.Length, culture-equal
				// values change nothing, and longer values are cut to 255 characters.
				if( name.CompareTo( value ) != 0 )
				{
					name = value.Length <= 255 ? value : value.Substring( 0, 255 );
					// Flags only accumulate; restoring an earlier value leaves them set.
					changed |= ChangedFlags.NameChanged;
				}
			}
		} // end definition ... Name

		/// <summary>
		/// Street reads and writes the address field and flags AddressChanged.
		/// </summary>
		public string Street
		{
			get
			{
				return address;
			}
			set
			{
				if( address.CompareTo( value ) != 0 )
				{
					address = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.AddressChanged;
				}
			}
		} // end definition ... Street

		public string City
		{
			get
			{
				return city;
			}
			set
			{
				if( city.CompareTo( value ) != 0 )
				{
					city = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.CityChanged;
				}
			}
		} // end defintion ... City

		public string State
		{
			get
			{
				return state;
			}
			set
			{
				if( state.CompareTo( value ) != 0 )
				{
					state = value.Length <= 255 ? value : value.Substring( 0, 255 );
					// State changes are recorded under CountyChanged, since there is no separate
					// state flag.
					changed |= ChangedFlags.CountyChanged;
				}
			}
		} // end definition ... State

		public string Country
		{
			get
			{
				return country;
			}
			set
			{
				if( country.CompareTo( value ) != 0 )
				{
					country = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.CountryChanged;
				}
			}
		} // end definition ... Country

		public string PostalCode
		{
			get
			{
				return postalCode;
			}
			set
			{
				if( postalCode.CompareTo( value ) != 0 )
				{
					postalCode = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.PostalCodeChanged;
				}
			}
		} // end defintion ... PostalCode
		#endregion
		
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
		}

	}
}
