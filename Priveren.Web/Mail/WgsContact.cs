namespace Priveren.Web.Mail
{
	using System;
	using System.Text;
	


	/// <summary>
	/// Summary description for WgsContact.
	/// Defines methods an class that may implement to utilize the contact 
	/// functionality of the Mail class.
	/// </summary>
	[Serializable]
		public class WgsContact : IContact, IAddress, System.Runtime.Serialization.ISerializable
	{
		#region Internal Definitions
		/// <summary>
		/// Flags to indicate which parts of WgsContact have changed
		/// </summary>
		[Flags()]
			internal enum ChangedFlags
		{
			NothingChanged			= 0x0000,
			NameChanged				= 0x0001,
			EmailAddressChanged		= 0x0002,
			FirstNameChanged		= 0x0004,
			LastNameChanged			= 0x0008,
			JobTitleChanged			= 0x0010,
			DepartmentChanged		= 0x0020,
			CompanyChanged			= 0x0040,
			NoteChanged				= 0x0080,
			AddressesChanged		= 0x0100,
			PhoneNumbersChanged		= 0x0200,
			DistributionListChanged	= 0x0400,
			RecipientsChanged		= 0x0800,

			/// <summary>
			/// 0x7D = 0x01|0x04|0x08|0x10|0x20|0x40: Name, FirstName, LastName, JobTitle,
			/// Department and Company, the fields saveContact writes to the Contacts row.
			/// EmailAddressChanged and NoteChanged are not in it.
			/// </summary>
			ContactChangedMask		= 0x007D,
			/// <summary>
			/// These single-bit masks equal their flag and select one group of detail rows each.
			/// </summary>
			AddressesChangedMask	= 0x0100,
			EmailAddressChangedMask	= 0x0002,
			PhoneNumbersChangedMask	= 0x0200,
			RecipientsChangedMask	= 0x0800
		};
		#endregion

		#region Internal Variables
		/// <summary>
		/// Internal locations for variables
		/// </summary>
		internal int id;
		/// <summary>
		/// Strings start empty so CompareTo in the setters never runs on a null field. Assigning
		/// null still throws NullReferenceException, at value.Length.
		/// </summary>
		internal string name = string.Empty;
		internal string emailAddress = string.Empty;
		internal bool distributionList = false;
		internal string firstName = string.Empty;
		internal string lastName = string.Empty;
		internal string jobTitle = string.Empty;
		internal string department = string.Empty;
		internal string company = string.Empty;
		internal string note = string.Empty;
		internal System.Collections.ArrayList addresses = null;
		internal System.Collections.ArrayList phoneNumbers = null;
		internal System.Collections.ArrayList recipients = null;
		internal int emailAddressId = 0;
		/// <summary>
		/// Set by the setters and the set methods; saveContact skips the contact while this is
		/// NothingChanged.
		/// </summary>
		internal ChangedFlags changed = ChangedFlags.NothingChanged;
		#endregion
		
		#region Constructor/Destructor Method(s)
		/// <param name="id"></param>
		public WgsContact( int id )
		{
			this.id = id;
		}
		#endregion
		
		#region Public Accessor Methods
		public string DisplayName
		{
			get
			{
				return name;
			}
			set
			{
				// The flag is set only when the value differs. The comparison uses the untruncated
				// value, so reassigning the same 300-character name keeps 255 characters and marks
				// the field changed again.
				if( name.CompareTo( value ) != 0 )
				{
					name = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.NameChanged;
				}
			}
		} // end definition ... DisplayName

		public string EmailAddress
		{
			get
			{
				// For a distribution list the stored address is ignored, and the recipients'
				// addresses are joined with commas instead.
				if(distributionList == false)
					return emailAddress;
				else
				return getDistributionListAddresses();
			}
			set
			{
				if( emailAddress.CompareTo( value ) != 0 )
				{
					emailAddress = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.EmailAddressChanged;
				}
			}
		} // end defintion ... EmailAddress

		public int Id 
		{
			get 
			{
				return id;
			}
		}
		
		public bool DistributionList
		{
			get
			{
				return distributionList;
			}
			set
			{
				if( distributionList != value )
				{
					distributionList = value;
					changed |= ChangedFlags.DistributionListChanged;
				}
			}
		} // end defintion ... DistributionList
		
		public string FirstName
		{
			get
			{
				return firstName;
			}
			set
			{
				if( firstName.CompareTo( value ) != 0 )
				{
					// First and last names are cut to 50 characters, the other text fields to 255.
					firstName = value.Length <= 50 ? value : value.Substring( 0, 50 );
					changed |= ChangedFlags.FirstNameChanged;
				}
			}
		} // end definition ... FirstName
		
		public string LastName
		{
			get
			{
				return lastName;
			}
			set
			{
				if( lastName.CompareTo( value ) != 0 )
				{
					lastName = value.Length <= 50 ? value : value.Substring( 0, 50 );
					changed |= ChangedFlags.LastNameChanged;
				}
			}
		} // end definiton ... LastName

		public string JobTitle
		{
			get
			{
				return jobTitle;
			}
			set
			{
				if( jobTitle.CompareTo( value ) != 0 )
				{
					jobTitle = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.JobTitleChanged;
				}
			}
		} // end definition ... JobTitle

		public string Department
		{
			get
			{
				return department;
			}
			set
			{
				if( department.CompareTo( value ) != 0 )
				{
					department = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.DepartmentChanged;
				}
			}
		} // end definition ... Department

		public string CompanyName
		{
			get
			{
				return company;
			}
			set
			{
				if( company.CompareTo( value ) != 0 )
				{
					company = value.Length <= 255 ? value : value.Substring( 0, 255 );
					changed |= ChangedFlags.CompanyChanged;
				}
			}
		} // end definition ... CompanyName

		public string Note
		{
			get
			{
				return note;
			}
			set
			{
				if( note.CompareTo( value ) != 0 )
				{
					// Note is neither truncated nor covered by ContactChangedMask.
					note = value;
					changed |= ChangedFlags.NoteChanged;
				}
			}
		} // end definition ... Note

		/// <summary>
		/// Null until setAddress or getContacts adds an address, so callers should use
		/// getAddressCount rather than Count.
		/// </summary>
		public System.Collections.ArrayList Addresses
		{
			get
			{
				return addresses;
			}
		}// end definition ... Addresses

		/// <summary>
		/// Returns the count of addresses.
		/// </summary>
		/// <returns>The number of the items.</returns>
		public int getAddressCount()
		{
			if(Addresses != null)
				return addresses.Count;
			else
				return 0;
		}

		/// <summary>
		/// Returns an array of address names.
		/// </summary>
		/// <returns>A string array containing the name of each address.</returns>
		public string[]	getAddressNames()
		{
			// Returns null rather than an empty array when there are no addresses.
			string[]	ret = null;

			if ((addresses != null) && (addresses.Count > 0))
			{
				ret = new String[addresses.Count];
				for (int i = 0; i < addresses.Count; i++)
					ret[i] = ((WgsPostalAddress) addresses[i]).Name;
			}

			return ret;
		}

		/// <summary>
		/// Returns an address with the specified name.
		/// </summary>
		/// <param name="name">The name of the address.</param>
		public IPostalAddress getAddress(string name)
		{
			if (Addresses != null)
			{
				for (int i = 0; i < addresses.Count; i++)
				{
					// CompareTo is culture-sensitive and the first match wins. A null name never
					// matches, because Name.CompareTo(null) is positive.
					if (((WgsPostalAddress) addresses[i]).Name.CompareTo(name) == 0)
						return (WgsPostalAddress) addresses[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Sets the address which has the specified name.
		/// </summary>
		public void setAddress(string name, string street,
							   string city, string state,
							   string country, string postalCode)
		{
			if (addresses == null)
				addresses = new System.Collections.ArrayList();

			// An existing entry is updated in place and keeps its Id, which saveContact uses to
			// choose between update and insert.
			WgsPostalAddress retAddress = (WgsPostalAddress) getAddress(name);
			if (retAddress != null)
			{
				retAddress.Street = street;
				retAddress.City = city;
				retAddress.State = state;
				retAddress.Country = country;
				retAddress.PostalCode = postalCode;
			}
			else
			{
				retAddress = new WgsPostalAddress();
				retAddress.Name = name;
				retAddress.Street = street;
				retAddress.City = city;
				retAddress.State = state;
				retAddress.Country = country;
				retAddress.PostalCode = postalCode;

				// AddressesChanged is set below even when the new values equal the old ones.
				addresses.Add(retAddress);
			}

			// Set changed flag
			changed |= ChangedFlags.AddressesChanged;
		} // end defintion ... setAddress

		public System.Collections.ArrayList PhoneNumbers
		{
			get
			{
				return phoneNumbers;
			}
		}// end definition ... PhoneNumbers

		/// <summary>
		/// Returns the count of phone numbers.
		/// </summary>
		/// <returns>The number of the items.</returns>
		public int getPhoneNumberCount()
		{
			if(PhoneNumbers != null)
				return phoneNumbers.Count;
			else
				return 0;
		}//WgsContact..getPhoneNumberCount

		/// <summary>
		/// Returns an array of phone number names.
		/// </summary>
		/// <returns>A string array containing the name of each phone number.</returns>
		public string[]	getPhoneNumberNames()
		{
			string[]	ret = null;
			if ((phoneNumbers != null) && (phoneNumbers.Count > 0))
			{
				ret = new String[phoneNumbers.Count];
				for (int i = 0; i < phoneNumbers.Count; i++)
					ret[i] = ((WgsPhoneNumber) phoneNumbers[i]).Name;
			}
			return ret;
		}//getPhoneNumberNames

		/// <summary>
		/// Returns a phone number with the specified name.
		/// </summary>
		/// <param name="name">The name of the phone number.</param>
		public IPhoneNumber getPhoneNumber(string name)
		{
			if (phoneNumbers != null)
			{
				for (int i = 0; i < phoneNumbers.Count; i++)
				{
					if (((WgsPhoneNumber) phoneNumbers[i]).Name.CompareTo(name) == 0)
						return (WgsPhoneNumber) phoneNumbers[i];
				}
			}

			return null;
		}//getPhoneNumber

		/// <summary>
		/// Sets the phone number which has the specified name.
		/// </summary>
		public void setPhoneNumber(string name, string number)
		{
			if (phoneNumbers == null)
				phoneNumbers = new System.Collections.ArrayList();

			// Same rule as setAddress: matched by name and updated in place, otherwise appended.
			WgsPhoneNumber retNumber = (WgsPhoneNumber) getPhoneNumber(name);
			if (retNumber != null)
			{
				retNumber.Number = number;
			}
			else
			{
				retNumber = new WgsPhoneNumber();
				retNumber.Name = name;
				retNumber.Number = number;

				phoneNumbers.Add(retNumber);
			}

			// Set changed flag
			changed |= ChangedFlags.PhoneNumbersChanged;
		}//setPhoneNumber

		public System.Collections.ArrayList Recipients
		{
			get
			{
				return recipients;
			}
		}// end defintion ... Recipients
		
		/// <summary>
		/// Returns the list of Email Addresses concatenated with a comma delimiter.
		/// Used for distributionList = true
		/// </summary>
		/// <returns>string containing the Email Addresses</returns>
		public string getDistributionListAddresses()
		{
			return getDistributionListAddresses( ',' );
		} // end definition ... getDistributionListAddresses

		/// <summary>
		/// Returns the list of Email Addresses concatenated with the provided delimiter.
		/// Used for distributionList = true
		/// </summary>
		/// <returns>string containing the Email Addresses</returns>
		public string getDistributionListAddresses( char delimiter )
		{
			// Returns null when this is not a distribution list, and an empty string when there
			// are no recipients. Empty addresses are skipped, so "a@x", "", "b@y" give "a@x,b@y".
			string ret = null;
			if(distributionList == true)
			{
				StringBuilder addresses = new StringBuilder();
									
				if(recipients != null)
				{
					foreach(WgsRecipient temp in recipients)
					{
						if(temp.address.Length > 0)
						{
							if(addresses.Length > 0)
								addresses.Append(delimiter);				
							addresses.Append(temp.address);
						}
					}
				}//if(recipients != null)
				
				ret = addresses.ToString();	
			}//if(distributionList == true)
			return ret;
		} // end definition ... getDistributionListAddresses
	
		/// <summary>
		/// Only DisplayName and EmailAddress are restored. Id is 0, the other fields take their
		/// initial values and changed is NothingChanged, so a restored contact looks new to
		/// saveContact.
		/// </summary>
		public WgsContact(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
		{
			name = info.GetString("DisplayName");
			emailAddress = info.GetString("EmailAddress");
		}

		public void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
		{

			info.AddValue("DisplayName" , name);
			info.AddValue("EmailAddress" , emailAddress);
		}
		#endregion
	} // end definition ... class WgsContact

	#region ContactFolder

	/// <summary>
	/// Defines the contact folder.
	/// </summary>
	[Serializable]
	public class WgsContactFolder : IContactFolder, System.Runtime.Serialization.ISerializable
	{
		private int id;
		private String name;
		private int parent;

		public WgsContactFolder(int id, String name, int parent)
		{
			this.id = id;
			this.name = name;
			this.parent = parent;
		}//WgsContactFolder

		// Accessors
		public int Id
		{
			get { return id; }
		}//Id

		public String Name
		{
			get { return name; }
		}//Name

		public int Parent
		{
			get { return parent; }
		}//Parent
					
		/// <summary>
		/// The keys must match those written by GetObjectData below.
		/// </summary>
		public WgsContactFolder(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
		{
			id = info.GetInt32("Id");
			name = info.GetString("Name");
			parent = info.GetInt32("Parent");
		}

		public void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
		{
			info.AddValue("Id" , id);
			info.AddValue("Name" , name);
			info.AddValue("Parent" , parent);
		}
	}//WgsContactFolder
	#endregion
}
