// Stand-in for the IMail server's COM API (IMAILAPILib): a user's delivery rules and their
// conditions, counted from 1. The rules are kept in order by Update(), not acted on: sorting
// mail as it arrives is the IMail server's own work.
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

namespace IMAILAPILib
{
	#region Interfaces

	/// <summary>
	/// A user's delivery rules.
	/// </summary>
	public interface IIMailDeliveryRuleCollection
	{
		/// <summary>The number of rules.</summary>
		int Count { get; }
		/// <summary>The rule at a position from 1 (IMailDeliveryRule), or null.</summary>
		object Item(object index);
		/// <summary>The rule at a position from 1, or null.</summary>
		[IndexerName("Rule")]
		object this[object index] { get; }
		/// <summary>A new rule, not yet in the collection.</summary>
		object CreateDeliveryRule();
		/// <summary>Adds a rule made by CreateDeliveryRule at the end.</summary>
		void Add(object rule);
		/// <summary>Removes the rule at a position from 1.</summary>
		void Remove(object index);
		/// <summary>Swaps two rules by their positions.</summary>
		void Swap(int index1, int index2);
		/// <summary>Saves the rules, with their conditions, in their order.</summary>
		void Update();
	}

	/// <summary>
	/// A user's delivery rules (coclass interface).
	/// </summary>
	public interface IMailDeliveryRuleCollection : IIMailDeliveryRuleCollection
	{
	}

	/// <summary>
	/// A delivery rule: what is done (Action 0 move to mailbox, 1 forward, 2 delete, 3 copy,
	/// 4 bounce) with the mail that meets its conditions.
	/// </summary>
	public interface IIMailDeliveryRule
	{
		/// <summary>Position in the collection, from 1.</summary>
		int Index { get; }
		/// <summary>The rule's name.</summary>
		string Name { get; set; }
		/// <summary>What is done.</summary>
		int Action { get; set; }
		/// <summary>The mailbox or address.</summary>
		string Destination { get; set; }
		/// <summary>The conditions as text.</summary>
		string ConditionString { get; }
		/// <summary>The conditions (IIMailDeliveryRuleConditionCollection).</summary>
		object Conditions { get; }
		/// <summary>Saves the collection that holds it.</summary>
		void Update();
	}

	/// <summary>
	/// A delivery rule (coclass interface).
	/// </summary>
	public interface IMailDeliveryRule : IIMailDeliveryRule
	{
	}

	/// <summary>
	/// The conditions of a rule: tests, with AND / OR conditions between them.
	/// </summary>
	public interface IIMailDeliveryRuleConditionCollection
	{
		/// <summary>The number of conditions.</summary>
		int Count { get; }
		/// <summary>The condition at a position from 1 (IIMailDeliveryRuleCondition), or null.</summary>
		object Item(object index);
		/// <summary>The condition at a position from 1, or null.</summary>
		[IndexerName("Condition")]
		object this[object index] { get; }
		/// <summary>A new condition, not yet in the collection.</summary>
		object CreateDeliveryRuleCondition();
		/// <summary>Adds a condition made by CreateDeliveryRuleCondition at the end.</summary>
		void Add(object condition);
		/// <summary>Removes the condition at a position from 1.</summary>
		void Remove(object index);
		/// <summary>Swaps two conditions by their positions.</summary>
		void Swap(int index1, int index2);
	}

	/// <summary>
	/// A condition: SearchString (not) found in a field (SearchLocation 0 from, 1 subject,
	/// 2 sender, 3 to, 4 body, 5 header), or "AND" / "OR" between two conditions.
	/// </summary>
	public interface IIMailDeliveryRuleCondition
	{
		/// <summary>Position in the collection, from 1.</summary>
		int Index { get; }
		/// <summary>Whether the field must contain the text (else must not).</summary>
		bool Contains { get; set; }
		/// <summary>Whether case counts.</summary>
		bool MatchCase { get; set; }
		/// <summary>The field.</summary>
		int SearchLocation { get; set; }
		/// <summary>The text, or AND / OR.</summary>
		string SearchString { get; set; }
	}

	#endregion

	/// <summary>
	/// The delivery rules, as kept in the part "rules" of the user's file.
	/// </summary>
	internal class IMailDeliveryRuleCollectionClass : ItemList, IMailDeliveryRuleCollection
	{
		private UserStore store;

		internal IMailDeliveryRuleCollectionClass(UserStore store)
		{
			this.store = store;
			XmlElement part = store.Read("rules");
			if (part != null)
			{
				foreach (XmlElement node in part.SelectNodes("rule"))
				{
					IMailDeliveryRuleClass rule = new IMailDeliveryRuleClass(this);
					rule.Name = UserStore.Get(node, "Name");
					rule.Action = int.Parse(UserStore.Get(node, "Action"));
					rule.Destination = UserStore.Get(node, "Destination");
					rule.conditions.Load(node);
					this.items.Add(rule);
				}
			}
		}

		[IndexerName("Rule")]
		public object this[object index]
		{
			get { return this.Item(index); }
		}

		public object CreateDeliveryRule()
		{
			return new IMailDeliveryRuleClass(this);
		}

		public void Update()
		{
			XmlElement part = UserStore.NewPart("rules");
			foreach (IMailDeliveryRuleClass rule in this.items)
			{
				XmlElement node = UserStore.Add(part, "rule");
				UserStore.Set(node, "Name", rule.Name);
				UserStore.Set(node, "Action", rule.Action.ToString());
				UserStore.Set(node, "Destination", rule.Destination);
				rule.conditions.Save(node);
			}
			this.store.Write(part);
		}
	}

	/// <summary>
	/// A delivery rule.
	/// </summary>
	internal class IMailDeliveryRuleClass : IMailDeliveryRule
	{
		#region Fields

		/// <summary>Field names of SearchLocation, for ConditionString.</summary>
		private static readonly string[] Fields = new string[] { "From", "Subject", "Sender", "To", "Body", "Header" };

		private IMailDeliveryRuleCollectionClass owner;
		private string name = "";
		private int action;
		private string destination = "";
		internal IMailDeliveryRuleConditionCollectionClass conditions = new IMailDeliveryRuleConditionCollectionClass();

		#endregion

		internal IMailDeliveryRuleClass(IMailDeliveryRuleCollectionClass owner)
		{
			this.owner = owner;
		}

		#region IIMailDeliveryRule Members

		public int Index
		{
			get { return this.owner.IndexOf(this); }
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public int Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		public string Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}

		/// <summary>The conditions as text, e.g. From contains "a" AND Subject does not contain "b".</summary>
		public string ConditionString
		{
			get
			{
				StringBuilder text = new StringBuilder();
				for (int i = 1; i <= this.conditions.Count; i++)
				{
					IIMailDeliveryRuleCondition condition = (IIMailDeliveryRuleCondition) this.conditions.Item(i);
					if (text.Length > 0)
					{
						text.Append(" ");
					}
					if (condition.SearchString == "AND" || condition.SearchString == "OR")
					{
						text.Append(condition.SearchString);
					}
					else
					{
						int field = condition.SearchLocation;
						text.Append(field >= 0 && field < Fields.Length ? Fields[field] : field.ToString());
						text.Append(condition.Contains ? " contains \"" : " does not contain \"");
						text.Append(condition.SearchString).Append("\"");
					}
				}
				return text.ToString();
			}
		}

		public object Conditions
		{
			get { return this.conditions; }
		}

		public void Update()
		{
			this.owner.Update();
		}

		#endregion
	}

	/// <summary>
	/// The conditions of a rule, kept in the rule's element of the user's file.
	/// </summary>
	internal class IMailDeliveryRuleConditionCollectionClass : ItemList, IIMailDeliveryRuleConditionCollection
	{
		[IndexerName("Condition")]
		public object this[object index]
		{
			get { return this.Item(index); }
		}

		public object CreateDeliveryRuleCondition()
		{
			return new IMailDeliveryRuleConditionClass(this);
		}

		/// <summary>Reads the conditions of a rule's element.</summary>
		internal void Load(XmlElement rule)
		{
			foreach (XmlElement node in rule.SelectNodes("condition"))
			{
				IMailDeliveryRuleConditionClass condition = new IMailDeliveryRuleConditionClass(this);
				condition.Contains = UserStore.Get(node, "Contains") == "true";
				condition.MatchCase = UserStore.Get(node, "MatchCase") == "true";
				condition.SearchLocation = int.Parse(UserStore.Get(node, "SearchLocation"));
				condition.SearchString = UserStore.Get(node, "SearchString");
				this.items.Add(condition);
			}
		}

		/// <summary>Writes the conditions into a rule's element.</summary>
		internal void Save(XmlElement rule)
		{
			foreach (IMailDeliveryRuleConditionClass condition in this.items)
			{
				XmlElement node = UserStore.Add(rule, "condition");
				UserStore.Set(node, "Contains", condition.Contains ? "true" : "false");
				UserStore.Set(node, "MatchCase", condition.MatchCase ? "true" : "false");
				UserStore.Set(node, "SearchLocation", condition.SearchLocation.ToString());
				UserStore.Set(node, "SearchString", condition.SearchString);
			}
		}
	}

	/// <summary>
	/// A condition of a rule.
	/// </summary>
	internal class IMailDeliveryRuleConditionClass : IIMailDeliveryRuleCondition
	{
		private IMailDeliveryRuleConditionCollectionClass owner;
		private bool contains = true;
		private bool matchCase;
		private int searchLocation;
		private string searchString = "";

		internal IMailDeliveryRuleConditionClass(IMailDeliveryRuleConditionCollectionClass owner)
		{
			this.owner = owner;
		}

		public int Index
		{
			get { return this.owner.IndexOf(this); }
		}

		public bool Contains
		{
			get { return this.contains; }
			set { this.contains = value; }
		}

		public bool MatchCase
		{
			get { return this.matchCase; }
			set { this.matchCase = value; }
		}

		public int SearchLocation
		{
			get { return this.searchLocation; }
			set { this.searchLocation = value; }
		}

		public string SearchString
		{
			get { return this.searchString; }
			set { this.searchString = value; }
		}
	}
}
