/*
 * Supplies the IMAP flag strings used by the mail code together with an image path for each flag,
 * held in one lazily created shared instance. On first use, Instance builds the object, and
 * _LoadData then looks up each flag's image path in an Imap4Flags.xml file in the application base
 * directory. Two of the keys, UNREAD and NOFLAG, are not IMAP system flags and serve only as
 * lookup keys here.
 */
using System;
using System.Runtime;
using System.Xml;

namespace Priveren.Web.Mail
{
    /// <summary>
    /// Summary description for Imap4Flags.
    /// </summary>
    public class Imap4Flags
    {
        /// <summary>
        /// Each literal "\\Seen" is the string \Seen, the IMAP system flag with its leading
        /// backslash.
        /// </summary>
        private static string _seen = "\\Seen";
        private static string _answered = "\\Answered";
        private static string _flagged = "\\Flagged";
        private static string _deleted = "\\Deleted";
        private static string _draft = "\\Draft";
        private static string _unread = "UNREAD";
        private static string _noFlag = "NOFLAG";

        private static Imap4Flags _instance = null;
        private string _seenImage = null;
        private string _answeredImage = null;
        private string _flaggedImage = null;
        private string _deletedImage = null;
        private string _draftImage = null;
        private string _unreadImage = null;
        private string _noFlagImage = null;

        protected Imap4Flags() 
        {
        }

        /// <summary>
        /// Because _instance is assigned before _LoadData runs, an exception while loading leaves a
        /// cached instance whose image paths stay null, and later calls return it without retrying
        /// the load.
        /// </summary>
        public static Imap4Flags Instance() 
        {
            if (_instance == null) 
            {
                _instance = new Imap4Flags();
                _instance._LoadData();
            }
            return _instance;
        }

        protected void _LoadData()
        {
            // The XML element name is the flag without its backslash, upper-cased: \Seen becomes
            // SEEN and \Answered becomes ANSWERED.
            _seenImage = GetImagePath(_seen.Remove(0, 1).ToUpper());
            _answeredImage = GetImagePath(_answered.Remove(0, 1).ToUpper());
            _flaggedImage = GetImagePath(_flagged.Remove(0, 1).ToUpper());
            _deletedImage = GetImagePath(_deleted.Remove(0, 1).ToUpper());
            _draftImage = GetImagePath(_draft.Remove(0, 1).ToUpper());
            // UNREAD is already upper case, so ToUpper leaves it unchanged; NOFLAG is passed as
            // is.
            _unreadImage = GetImagePath(_unread.ToUpper());
            _noFlagImage = GetImagePath(_noFlag);
        }

        private string GetImagePath(string flag)
        {
            // The file is loaded and parsed anew on every call, seven times per _LoadData, and a
            // missing or malformed file throws out through Instance.
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "Imap4Flags.xml";
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the document from fetching external resources such as a
            // referenced DTD.
            doc.XmlResolver = null;
            doc.Load(fileName);

            // Only the first element with the flag's tag name is used; if there is none, the image
            // path is an empty string.
            XmlNodeList list = doc.GetElementsByTagName(flag);
            if (list.Count > 0)
            {
                XmlNode node = list.Item(0);
                if (node != null)
                {
                    return node.InnerText;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public string Seen {
            get {
                return _seen;
            }
        }

        public string Answered {
            get {
                return _answered;
            }
        }

        public string Flagged {
            get {
                return _flagged;
            }
        }

        public string Deleted {
            get {
                return _deleted;
            }
        }

        public string Draft {
            get {
                return _draft;
            }
        }

        public string Unread {
            get {
                return _unread;
            }
        }

        public string Blank {
            get {
                return _noFlag;
            }
        }

        public string SeenImage {
            get {
                return _seenImage;
            }
        }

        public string AnsweredImage {
            get {
                return _answeredImage;
            }
        }

        public string FlaggedImage {
            get {
                return _flaggedImage;
            }
        }

        public string DeletedImage {
            get {
                return _deletedImage;
            }
        }

        public string DraftImage {
            get {
                return _draftImage;
            }
        }

        public string UnreadImage {
            get {
                return _unreadImage;
            }
        }

        public string BlankImage {
            get {
                return _noFlagImage;
            }
        }
    }
}
