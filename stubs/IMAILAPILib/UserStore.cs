// Stand-in for the IMail server's COM API (IMAILAPILib): where the stand-in keeps a user's
// account (imailuser.xml in the user's TopDirectory), how a new password reaches the IMAP
// server's passwd-file, and the list under its collections.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace IMAILAPILib
{
	/// <summary>
	/// The file imailuser.xml in a user's folder: one part (element) each for the account, the
	/// auto responders, the vacation and the delivery rules; each value a child element.
	/// </summary>
	internal class UserStore
	{
		#region Fields

		private static readonly object Lock = new object();
		private string path;

		#endregion

		internal UserStore(string topDirectory)
		{
			this.path = Path.Combine(topDirectory, "imailuser.xml");
		}

		#region Methods

		/// <summary>Reads a part of the file: null when it was never written.</summary>
		internal XmlElement Read(string name)
		{
			lock (Lock)
			{
				if (!File.Exists(this.path))
				{
					return null;
				}
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.PreserveWhitespace = true;
				doc.Load(this.path);
				return (XmlElement) doc.DocumentElement.SelectSingleNode(name);
			}
		}

		/// <summary>Writes a part made by NewPart, in place of what the file held of it.</summary>
		internal void Write(XmlElement part)
		{
			lock (Lock)
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.PreserveWhitespace = true;
				if (File.Exists(this.path))
				{
					doc.Load(this.path);
				}
				else
				{
					doc.AppendChild(doc.CreateElement("imailuser"));
				}
				XmlNode node = doc.ImportNode(part, true);
				XmlNode old = doc.DocumentElement.SelectSingleNode(part.Name);
				if (old != null)
				{
					doc.DocumentElement.ReplaceChild(node, old);
				}
				else
				{
					doc.DocumentElement.AppendChild(node);
				}
				Directory.CreateDirectory(Path.GetDirectoryName(this.path));
				doc.Save(this.path);
			}
		}

		/// <summary>A new, empty part to fill and Write.</summary>
		internal static XmlElement NewPart(string name)
		{
			return new XmlDocument().CreateElement(name);
		}

		/// <summary>Adds a child element to a part and gives it.</summary>
		internal static XmlElement Add(XmlElement parent, string name)
		{
			return (XmlElement) parent.AppendChild(parent.OwnerDocument.CreateElement(name));
		}

		/// <summary>Adds a value to a part.</summary>
		internal static void Set(XmlElement part, string name, string value)
		{
			Add(part, name).InnerText = value;
		}

		/// <summary>A value of a part: "" when missing.</summary>
		internal static string Get(XmlElement part, string name)
		{
			XmlNode node = part.SelectSingleNode(name);
			return node == null ? "" : node.InnerText;
		}

		#endregion
	}

	/// <summary>
	/// The IMAP server's (Dovecot's) passwd-file: lines user:{SCHEME}password:... .
	/// </summary>
	internal class PasswdFile
	{
		private static readonly object Lock = new object();

		/// <summary>
		/// Sets the password of the line of the user (written as user or user@domain), in place so
		/// that the file keeps its owner and mode.
		/// </summary>
		internal static void SetPassword(string file, string user, string domain, string password)
		{
			if (file == null || file.Length == 0)
			{
				throw new InvalidOperationException("The domain " + domain + " names no passwd-file (registry value PasswdFile).");
			}
			if (password.IndexOfAny(new char[] { ':', '\r', '\n' }) != -1)
			{
				throw new ArgumentException("A password can't hold ':' or a line break.");
			}
			lock (Lock)
			{
				string[] lines = File.ReadAllLines(file);
				bool found = false;
				for (int i = 0; i < lines.Length; i++)
				{
					string[] fields = lines[i].Split(':');
					if (fields.Length > 1 && (string.Compare(fields[0], user, true) == 0 ||
						string.Compare(fields[0], user + "@" + domain, true) == 0))
					{
						fields[1] = "{PLAIN}" + password;
						lines[i] = string.Join(":", fields);
						found = true;
					}
				}
				if (!found)
				{
					throw new InvalidOperationException("The user " + user + " is not in " + file + ".");
				}
				// Dovecot re-reads the file at most once a second, when its mtime (in whole seconds) or size
				// has changed: give it a later mtime than it had and let that second pass, so that the next
				// login sees the new password.
				long second = TimeSpan.TicksPerSecond;
				long before = File.GetLastWriteTimeUtc(file).Ticks / second;
				File.WriteAllLines(file, lines);
				File.SetLastWriteTimeUtc(file, new DateTime(Math.Max(DateTime.UtcNow.Ticks / second, before + 1) * second, DateTimeKind.Utc));
				System.Threading.Thread.Sleep(1050 - DateTime.UtcNow.Millisecond);
			}
		}
	}

	/// <summary>
	/// A list counted from 1, as COM collections are: the items of the stand-in's collections.
	/// </summary>
	internal class ItemList
	{
		/// <summary>The items.</summary>
		protected ArrayList items = new ArrayList();

		public int Count
		{
			get { return this.items.Count; }
		}

		/// <summary>The item at a position from 1 (number or numeric string), or null.</summary>
		public object Item(object index)
		{
			int i = Convert.ToInt32(index);
			if (i < 1 || i > this.items.Count)
			{
				return null;
			}
			return this.items[i - 1];
		}

		public void Add(object item)
		{
			this.items.Add(item);
		}

		public void Remove(object index)
		{
			this.items.RemoveAt(Convert.ToInt32(index) - 1);
		}

		public void Swap(int index1, int index2)
		{
			object item = this.items[index1 - 1];
			this.items[index1 - 1] = this.items[index2 - 1];
			this.items[index2 - 1] = item;
		}

		/// <summary>The position of an item from 1; 0 when not in the list.</summary>
		internal int IndexOf(object item)
		{
			return this.items.IndexOf(item) + 1;
		}
	}
}
