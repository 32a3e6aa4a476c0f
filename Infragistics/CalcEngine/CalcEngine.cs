using System;
using System.Collections;

namespace Infragistics.WebUI.CalcEngine
{
	// The references of the calc network that the grid exposes. The grid works with no
	// calc manager: the engine that parses and evaluates formulas is not part of this assembly.

	#region Interfaces

	/// <summary>
	/// A reference to an element (grid, band, column, row, cell ...) of the calc network.
	/// </summary>
	public interface IUltraCalcReference
	{
		/// <summary>The absolute name of the reference.</summary>
		string AbsoluteName { get; }
		/// <summary>The name of the element within its parent.</summary>
		string ElementName { get; }
	}

	/// <summary>
	/// A control that takes part in a calc network.
	/// </summary>
	public interface IUltraCalcParticipant
	{
	}

	/// <summary>
	/// The calc manager that holds the references and formulas of the participants.
	/// </summary>
	public interface IUltraCalcManager
	{
		/// <summary>Adds the reference to the network.</summary>
		void AddReference(IUltraCalcReference reference);
		/// <summary>Removes the reference from the network.</summary>
		void RemoveReference(IUltraCalcReference reference);
	}

	/// <summary>
	/// An object that has a formula.
	/// </summary>
	public interface IFormulaProvider
	{
		/// <summary>The participant that owns the formula.</summary>
		IUltraCalcParticipant Participant { get; }
		/// <summary>The reference of the formula's owner.</summary>
		IUltraCalcReference Reference { get; }
		/// <summary>The calc manager, if any.</summary>
		IUltraCalcManager CalcManager { get; }
	}

	#endregion Interfaces

	#region ResolveReferenceType

	/// <summary>How a reference is resolved against a context.</summary>
	public enum ResolveReferenceType
	{
		/// <summary>Resolved as written.</summary>
		AbsoluteReference,
		/// <summary>Resolved relative to the context.</summary>
		RelativeReference
	}

	#endregion ResolveReferenceType

	#region RefTuple

	/// <summary>
	/// One part (name and scope) of a parsed reference.
	/// </summary>
	public class RefTuple
	{
		/// <summary>The kind of element a tuple names.</summary>
		public enum RefType { Identifier, Parent, Summary }

		/// <summary>The scope given to a tuple.</summary>
		public enum RefScope { ImplicitContext, ForcedUltraGridBandContext, RelativeRowIndex, StandardRowIndex, StringIndex, All }

		/// <summary>
		/// The constructor sets only the name. The others keep these values: Identifier,
		/// ImplicitContext, 0, null and false.
		/// </summary>
		private string name;
		private RefType type = RefType.Identifier;
		private RefScope scope = RefScope.ImplicitContext;
		private int scopeIndex;
		private string scopeID;
		private bool marked;

		/// <summary>Creates a tuple of the name.</summary>
		public RefTuple(string name)
		{
			this.name = name;
		}

		/// <summary>The name of the tuple.</summary>
		public string Name { get { return this.name; } }
		/// <summary>The kind of element named.</summary>
		public RefType Type { get { return this.type; } }
		/// <summary>The scope of the tuple.</summary>
		public RefScope Scope { get { return this.scope; } }
		/// <summary>The row index of the scope.</summary>
		public int ScopeIndex { get { return this.scopeIndex; } }
		/// <summary>The string index of the scope.</summary>
		public string ScopeID { get { return this.scopeID; } }
		/// <summary>Whether the tuple is marked.</summary>
		public bool Marked { get { return this.marked; } }

		/// <summary>Returns the name.</summary>
		public override string ToString()
		{
			return this.name;
		}
	}

	#endregion RefTuple

	#region RefParser

	/// <summary>
	/// A reference split into its tuples ("//grid/band/column" gives three).
	/// </summary>
	public class RefParser : IEnumerable
	{
		private ArrayList tuples = new ArrayList();
		private bool isRelative;
		private string text;

		/// <summary>Splits the reference text into tuples.</summary>
		public RefParser(string text)
		{
			// A null text is treated as empty. A text is absolute only if it starts with "//".
			this.text = text == null ? string.Empty : text;
			this.isRelative = !this.text.StartsWith("//");
			// Empty parts are dropped, so "//grid/band/column" gives three tuples and "a//b" gives
			// two. A slash escaped with "\" still splits here.
			foreach (string part in this.text.Split('/'))
			{
				if (part.Length > 0)
					this.tuples.Add(new RefTuple(part));
			}
		}

		/// <summary>Whether the reference is relative.</summary>
		public bool IsRelative { get { return this.isRelative; } }

		/// <summary>The last tuple, or null.</summary>
		public RefTuple LastTuple
		{
			// Null when the text had no non-empty part, e.g. "" or "//".
			get { return this.tuples.Count == 0 ? null : (RefTuple)this.tuples[this.tuples.Count - 1]; }
		}

		/// <summary>Returns an enumerator of the tuples.</summary>
		public IEnumerator GetEnumerator()
		{
			return this.tuples.GetEnumerator();
		}

		/// <summary>Returns the reference text.</summary>
		public override string ToString()
		{
			return this.text;
		}

		/// <summary>Escapes the characters that have a meaning in a reference.</summary>
		public static string EscapeString(string text, bool escapeAll)
		{
			if (text == null)
				return null;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in text)
			{
				// The characters / \ ( ) [ ] and , are always escaped. With escapeAll, every
				// character that isn't a letter or digit is escaped too. Example: "a/b c" gives
				// "a\/b c", or "a\/b\ c" with escapeAll.
				if (c == '/' || c == '\\' || c == '(' || c == ')' || c == '[' || c == ']' || c == ',' || (escapeAll && !char.IsLetterOrDigit(c)))
					sb.Append('\\');
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	#endregion RefParser

	#region RefBase

	/// <summary>
	/// Base class of the references of a participant.
	/// </summary>
	public abstract class RefBase : IUltraCalcReference
	{
		/// <summary>The parent reference.</summary>
		public abstract RefBase BaseParent { get; }

		/// <summary>The name of the element within its parent.</summary>
		public abstract string ElementName { get; }

		/// <summary>Whether the element of the reference is gone.</summary>
		public virtual bool IsDisposedReference
		{
			get { return false; }
		}

		/// <summary>The absolute name: the parent's name, a slash and the element name.</summary>
		public virtual string AbsoluteName
		{
			get
			{
				RefBase parent = this.BaseParent;
				// A reference with no parent gets "//" in front, which marks it absolute for
				// RefParser. Example: root "grid" gives "//grid", and its child "band" gives
				// "//grid/band".
				return (parent == null ? "/" : parent.AbsoluteName) + "/" + this.ElementName;
			}
		}

		/// <summary>The parsed absolute name.</summary>
		public virtual RefParser ParsedReference
		{
			// A new parser is built on every call, from the current AbsoluteName.
			get { return new RefParser(this.AbsoluteName); }
		}

		/// <summary>Finds every element of the name.</summary>
		public virtual IUltraCalcReference FindAll(string name)
		{
			return this.FindItem(name);
		}

		/// <summary>Finds the child element of the name.</summary>
		public virtual IUltraCalcReference FindItem(string name)
		{
			// The base never returns null here. It returns an error whose message is the name
			// itself. The index overloads below fall back to this and ignore the index.
			return new UltraCalcReferenceError(name, name);
		}

		/// <summary>Finds the child element of the name at the string index.</summary>
		public virtual IUltraCalcReference FindItem(string name, string index)
		{
			return this.FindItem(name);
		}

		/// <summary>Finds the child element of the name at the row index.</summary>
		public virtual IUltraCalcReference FindItem(string name, int index, bool isRelative)
		{
			return this.FindItem(name);
		}

		/// <summary>Finds the summary of the name.</summary>
		public virtual IUltraCalcReference FindSummaryItem(string name)
		{
			// Unlike FindItem, a summary that isn't found is null rather than an error.
			return null;
		}

		/// <summary>Resolves the reference against this one: the base gives it back as it is.</summary>
		public virtual IUltraCalcReference ResolveReference(IUltraCalcReference reference, ResolveReferenceType referenceType)
		{
			// The reference comes back unchanged, whatever referenceType is.
			return reference;
		}
	}

	#endregion RefBase

	#region RefUnAnchored

	/// <summary>
	/// A reference written relative to no element, wrapping the reference it names.
	/// </summary>
	public class RefUnAnchored : RefBase
	{
		private RefBase wrapped;

		/// <summary>Wraps the reference.</summary>
		public RefUnAnchored(RefBase wrapped)
		{
			// Every member reads wrapped, so it must not be null.
			this.wrapped = wrapped;
		}

		/// <summary>The wrapped reference.</summary>
		public RefBase WrappedReference { get { return this.wrapped; } }

		/// <summary>The relative reference.</summary>
		public RefParser RelativeReference { get { return new RefParser(this.wrapped.ElementName); } }

		/// <summary>The wrapped reference's parent.</summary>
		public override RefBase BaseParent { get { return this.wrapped.BaseParent; } }

		/// <summary>The wrapped reference's element name.</summary>
		public override string ElementName { get { return this.wrapped.ElementName; } }

		/// <summary>Equal to the wrapped reference.</summary>
		public override bool Equals(object obj)
		{
			// Another RefUnAnchored is unwrapped first, so two wrappers of the same reference are
			// equal. The comparison itself is done by wrapped.Equals.
			return obj == (object)this || this.wrapped.Equals(obj is RefUnAnchored ? ((RefUnAnchored)obj).wrapped : obj);
		}

		/// <summary>The wrapped reference's hash code.</summary>
		public override int GetHashCode()
		{
			// This matches the wrapped hash so that equal objects hash alike, as Equals requires.
			return this.wrapped.GetHashCode();
		}
	}

	#endregion RefUnAnchored

	#region UltraCalcReferenceError

	/// <summary>
	/// A reference that could not be resolved, with the reason.
	/// </summary>
	public class UltraCalcReferenceError : IUltraCalcReference
	{
		private string name;
		private string message;

		/// <summary>Creates the error of the reference name.</summary>
		public UltraCalcReferenceError(string name, string message)
		{
			this.name = name;
			this.message = message;
		}

		/// <summary>Why the reference failed.</summary>
		public string Message { get { return this.message; } }
		/// <summary>The reference name.</summary>
		public string AbsoluteName { get { return this.name; } }
		/// <summary>The reference name.</summary>
		public string ElementName { get { return this.name; } }
	}

	#endregion UltraCalcReferenceError
}
