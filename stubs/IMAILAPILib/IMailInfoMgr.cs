// Stand-in for the IMail server's COM API (IMAILAPILib): a user's auto responders (information
// manager, one item per folder) and vacation message. They are kept, not acted on: answering
// mail is the IMail server's own work.
using System;
using System.Xml;

namespace IMAILAPILib
{
	#region Interfaces

	/// <summary>
	/// A user's auto responders.
	/// </summary>
	public interface IMailInfoMgrCollection
	{
		/// <summary>The number of items.</summary>
		int Count { get; }
		/// <summary>The item at a position from 1 (IMailInfoMgrItem), or null.</summary>
		object Item(object index);
		/// <summary>A new item, not yet in the collection.</summary>
		object CreateInfoMgrItem();
		/// <summary>Adds an item made by CreateInfoMgrItem.</summary>
		void Add(object item);
	}

	/// <summary>
	/// The auto responder of a folder ("main" is the INBOX).
	/// </summary>
	public interface IMailInfoMgrItem
	{
		/// <summary>The folder.</summary>
		string Name { get; set; }
		/// <summary>Whether it answers.</summary>
		bool Enable { get; set; }
		/// <summary>Where mail of the folder is forwarded to.</summary>
		string ForwardAddress { get; set; }
		/// <summary>The answer.</summary>
		string ForwardMessage { get; set; }
		/// <summary>Saves the collection's items.</summary>
		void Update();
	}

	/// <summary>
	/// A user's vacation message.
	/// </summary>
	public interface IMailUserVacation
	{
		/// <summary>Whether it answers.</summary>
		bool Enable { get; set; }
		/// <summary>The message ("" when disabled).</summary>
		string Message { get; set; }
		/// <summary>Forgets whom it answered.</summary>
		void DeleteRecipients();
		/// <summary>Saves it.</summary>
		void Update();
	}

	#endregion

	/// <summary>
	/// The auto responders, as kept in the part "infomgr" of the user's file.
	/// </summary>
	internal class IMailInfoMgrCollectionClass : ItemList, IMailInfoMgrCollection
	{
		private UserStore store;

		internal IMailInfoMgrCollectionClass(UserStore store)
		{
			this.store = store;
			XmlElement part = store.Read("infomgr");
			if (part != null)
			{
				foreach (XmlElement node in part.SelectNodes("item"))
				{
					IMailInfoMgrItemClass item = new IMailInfoMgrItemClass(this);
					item.Name = UserStore.Get(node, "Name");
					item.Enable = UserStore.Get(node, "Enable") == "true";
					item.ForwardAddress = UserStore.Get(node, "ForwardAddress");
					item.ForwardMessage = UserStore.Get(node, "ForwardMessage");
					this.items.Add(item);
				}
			}
		}

		public object CreateInfoMgrItem()
		{
			return new IMailInfoMgrItemClass(this);
		}

		/// <summary>Writes the items to the user's file.</summary>
		internal void Save()
		{
			XmlElement part = UserStore.NewPart("infomgr");
			foreach (IMailInfoMgrItemClass item in this.items)
			{
				XmlElement node = UserStore.Add(part, "item");
				UserStore.Set(node, "Name", item.Name);
				UserStore.Set(node, "Enable", item.Enable ? "true" : "false");
				UserStore.Set(node, "ForwardAddress", item.ForwardAddress);
				UserStore.Set(node, "ForwardMessage", item.ForwardMessage);
			}
			this.store.Write(part);
		}
	}

	/// <summary>
	/// The auto responder of a folder.
	/// </summary>
	internal class IMailInfoMgrItemClass : IMailInfoMgrItem
	{
		private IMailInfoMgrCollectionClass owner;
		private string name = "";
		private bool enable;
		private string forwardAddress = "";
		private string forwardMessage = "";

		internal IMailInfoMgrItemClass(IMailInfoMgrCollectionClass owner)
		{
			this.owner = owner;
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public bool Enable
		{
			get { return this.enable; }
			set { this.enable = value; }
		}

		public string ForwardAddress
		{
			get { return this.forwardAddress; }
			set { this.forwardAddress = value; }
		}

		public string ForwardMessage
		{
			get { return this.forwardMessage; }
			set { this.forwardMessage = value; }
		}

		public void Update()
		{
			this.owner.Save();
		}
	}

	/// <summary>
	/// The vacation message, as kept in the part "vacation" of the user's file.
	/// </summary>
	internal class IMailUserVacationClass : IMailUserVacation
	{
		private UserStore store;
		private bool enable;
		private string message = "";

		internal IMailUserVacationClass(UserStore store)
		{
			this.store = store;
			XmlElement part = store.Read("vacation");
			if (part != null)
			{
				this.enable = UserStore.Get(part, "Enable") == "true";
				this.message = UserStore.Get(part, "Message");
			}
		}

		public bool Enable
		{
			get { return this.enable; }
			set { this.enable = value; }
		}

		public string Message
		{
			get { return this.message; }
			set { this.message = value; }
		}

		/// <summary>The stand-in sends no answers, so it has no one to forget.</summary>
		public void DeleteRecipients()
		{
		}

		/// <summary>Saves it; a disabled vacation keeps no message (the options page reads an empty message as disabled).</summary>
		public void Update()
		{
			if (!this.enable)
			{
				this.message = "";
			}
			XmlElement part = UserStore.NewPart("vacation");
			UserStore.Set(part, "Enable", this.enable ? "true" : "false");
			UserStore.Set(part, "Message", this.message);
			this.store.Write(part);
		}
	}
}
