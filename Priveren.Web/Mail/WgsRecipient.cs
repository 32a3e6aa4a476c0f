namespace Priveren.Web.Mail
{
	using System;

	/// <summary>
	/// Summary description for Recipient.
	/// Defines methods an class that may implement to utilize the recipient
	/// functionality of the Mail class.
	/// </summary>
	public class WgsRecipient : IRecipient, System.Runtime.Serialization.ISerializable
	{
		#region Internal Definitions
		/// <summary>
		/// Flags to indicate which parts of WgsRecipient have changed
		/// </summary>
		[Flags()]
			internal enum ChangedFlags
		{
			NothingChanged			= 0x0000,
			NameChanged				= 0x0001,
			AddressChanged			= 0x0002
		};
		#endregion

		#region Internal Variables
		/// <summary>
		/// Internal locations for addresses
		/// </summary>
		internal int id;
		internal string name = string.Empty;
		internal string address = string.Empty;
		internal ChangedFlags changed = ChangedFlags.NothingChanged;
		#endregion

		#region Constructor/Destructor Method(s)
		/// <summary>
		/// Id is set only here; the parameterless constructor passes 0.
		/// </summary>
		public WgsRecipient( int id )
		{
			this.id = id;
		} // definition ... WgsRecipient
		public WgsRecipient() : this( 0 )
		{
		} // definition ... WgsRecipient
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
				// A null value throws at value.Length because CompareTo(null) is nonzero. Values
				// equal under culture-sensitive comparison change nothing.
				if( name.CompareTo( value ) != 0 )
				{
					name = value.Length <= 255 ? value : value.Substring( 0, 255 );
					// Flags only accumulate; setting the old name back keeps NameChanged.
					changed |= ChangedFlags.NameChanged;
				}
			}
		} // end defintion ... Name

		public string Address
		{
			get
			{
				return address;
			}
			set
			{
				if( address.CompareTo( value ) != 0 )
				{
					// Addresses longer than 255 characters are cut to their first 255 without
					// error.
					address = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.AddressChanged;
				}
			}
		} // end defintion ... Address
		#endregion
		
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
		}
	} // end definition ... class WgsRecipient
} // end definition ... namespace
