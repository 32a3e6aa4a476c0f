/*
 * Describes one message attachment by name, content type, encoding and a part reference, with the
 * raw bytes held separately in Content. Both value constructors leave Content null, so the bytes
 * must be assigned through the property after construction. Custom serialization writes only the
 * four strings, so an attachment that has been serialized and deserialized comes back with Content
 * null.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Text;

namespace Priveren.Web.Mail {
    /// <summary>
    /// Summary description for Imap4Attachment.
    /// </summary>
    [Serializable]
    public class Imap4Attachment : IAttachment, ISerializable
    {
	    #region Constructor
        private string _name = null;
        /// <summary>
        /// Stays null until Content is set, and is not part of the serialized form.
        /// </summary>
        private byte[] _content = null;
        private string _contenttype = null;
        private string _encoding = null;
        /// <summary>
        /// Reference string kept and serialized alongside the other metadata; nothing in this class
        /// interprets it.
        /// </summary>
        private string _partreference = null;

	    public Imap4Attachment() {
            _name = string.Empty;
            _content = null;
            _contenttype = string.Empty;
            _encoding = string.Empty;
            _partreference = string.Empty;
	    }

        public Imap4Attachment(string name, string contenttype, string encoding, string partreference) {
            _name = name;
            _content = null;
            _contenttype = contenttype;
            _encoding = encoding;
            _partreference = partreference;
        }

        public Imap4Attachment(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) 
        {
            this._name = (string)info.GetValue("Name", typeof(System.String));
            // Content is reset to null because GetObjectData never writes it; callers that need
            // the bytes must assign them again.
            this._content = null;
            this._contenttype = (string)info.GetValue("ContentType", typeof(System.String));
            this._encoding = (string)info.GetValue("Encoding", typeof(System.String));
            this._partreference = (string)info.GetValue("PartReference", typeof(System.String));
        }
	    #endregion

        #region ISerializable Members
        // Implement this method to serialize data. The method is called 
        // on serialization.
        /// <summary>
		/// Serializer for the Imap4Attachment object implements ISerializable.
		/// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) 
        {
            // Use the AddValue method to specify serialized values.
			info.AddValue("Name", this._name, typeof(System.String));
            // Keys here must match those read by the serialization constructor; Content is left
            // out, so the attachment bytes add nothing to the serialized form.
            info.AddValue("ContentType", this._contenttype, typeof(System.String));          
			info.AddValue("Encoding", this._encoding, typeof(System.String));
            info.AddValue("PartReference", this._partreference,typeof(System.String));
        }
        #endregion

        #region Properties

        public string PartReference {
            get {
                return _partreference;
            }
            set {
                _partreference = value;
            }
        }

        public string Name {
            get {
                return _name;
            }
            set {
                _name = value;
            }
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so changes a caller makes to it affect this
        /// attachment.
        /// </summary>
        public byte[] Content {
            get {
                return _content;
            }
            set {
                _content = value;
            }
        }

        public string ContentType {
            get {
                return _contenttype;
            }
            set {
                _contenttype = value;
            }
        }

        public string Encoding {
            get {
                return _encoding;
            }
            set {
                _encoding = value;
            }
        }

        #endregion
    }
}
