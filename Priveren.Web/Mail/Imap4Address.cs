/*
 * Represents one mail address as a display name plus an address string, built either by parsing
 * with the Mailbox and AddressList types or by assigning both parts directly. ParseAddressList
 * turns a whole header value into a list of these objects. Custom serialization stores just the
 * two strings under fixed keys, which the serialization constructor reads back.
 */
using System;
using System.Collections;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Elnovik.Base;
using Elnovik.Mime;
using Elnovik.Mail;

namespace Priveren.Web.Mail {
    /// <summary>
    /// Summary description for Imap4Address.
    /// </summary>
    [Serializable]
    public class Imap4Address : IAddress, ISerializable 
    {
        private string _displayname = null;
        private string _emailaddress = null;

	    #region Constructor
	    /// <summary>
	    /// Both fields start empty rather than null, so ToString on a default instance gives ""
	    /// &lt;&gt;.
	    /// </summary>
	    public Imap4Address() {
            _displayname = string.Empty;
            _emailaddress = string.Empty;
	    }
       
        /// <summary>
        /// Always joins local part and domain with "@", so an address with an empty domain ends in
        /// a trailing "@"; ParseAddressList adds the "@" only when a domain exists.
        /// </summary>
        public Imap4Address(string address) 
        {
            Mailbox mailAddr = new Mailbox(new ByteString(address));
            mailAddr.Parse();
            _displayname = mailAddr.DisplayName;
            _emailaddress = mailAddr.LocalPart + "@" +  mailAddr.Domain;           
        }

        public Imap4Address(string displayname, string emailaddress) 
        {
            _displayname = displayname;
            _emailaddress = emailaddress;
        }

        /// <summary>
        /// Reads the same two keys that GetObjectData writes; renaming a key on only one side
        /// breaks deserialization of stored data.
        /// </summary>
        public Imap4Address(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) 
        {
            this._displayname = (string)info.GetValue("DisplayName", typeof(System.String));
            this._emailaddress = (string)info.GetValue("EmailAddress", typeof(System.String));			
        }
	    #endregion

        /// <summary>
        /// Parse an RFC 822 (or RFC 2822?) AddressList type/format and ""expand"" all
        /// the groups.
        /// </summary>
        /// <param name="addressList">An AddressList.</param>
        /// <returns>A list of addresses.</returns>
        public static ArrayList ParseAddressList(string addressList) {
            // Quickie fix for CR# 2.0G.440
            addressList = addressList.Replace(';', ',');        
              
            ArrayList results = new ArrayList();
            AddressList list = new AddressList(new ByteString(addressList));
            list.Parse();
            for (int i = 0; i < list.NumAddresses; i++) 
            {
                // Each entry is cast to Mailbox, so an entry of any other type throws
                // InvalidCastException.
                Mailbox mailAddr = (Mailbox)list.AddressAt(i);

                string correctedEmailAddress = mailAddr.LocalPart;
                if (mailAddr.Domain.Length > 0)
                {
                    correctedEmailAddress += "@" + mailAddr.Domain;
                }

                results.Add(new Imap4Address(mailAddr.DisplayName, correctedEmailAddress));
            }
            return results;
       }

        #region ISerializable Members
        // Implement this method to serialize data. The method is called 
        // on serialization.
        /// <summary>
		/// Serializer for the Imap4Address object implements ISerializable.
		/// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) 
        {
            // Use the AddValue method to specify serialized values.
            info.AddValue("DisplayName", this._displayname, typeof(System.String));
            info.AddValue("EmailAddress", this._emailaddress, typeof(System.String));
        }
        #endregion

        public override string ToString() 
        {
            return string.Format("\"{0}\" <{1}>", _displayname, _emailaddress);
        }

        #region Properties

        public string DisplayName {
            get {
                return _displayname;
            }
            set {
                _displayname = value;
            }
        }

        public string EmailAddress {
            get {
                return  _emailaddress;
            }
            set {
                _emailaddress = value;
            }
        }
        #endregion
    }
}
