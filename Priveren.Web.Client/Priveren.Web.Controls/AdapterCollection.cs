using System;
using System.Collections;

namespace Priveren.Web.Controls
{
	/// <summary>
	/// The AdapterCollection forms a list of hash tables associating an object with a Type key.  Basically, lets us
	/// plug a new adapter in the <see cref="Pager"/> for handling new types of data sources.
	/// </summary>	
	public class AdapterCollection : DictionaryBase
	{
		/// <summary>
		/// Entries are keyed by Type.FullName, so types with the same full name from different
		/// assemblies share one slot. A null Type throws here.
		/// </summary>
		private string GetKey(Type key)
		{ return key.FullName; }

		/// <summary>
		/// Construct an <see cref="AdapterCollection"/>
		/// </summary>
		public AdapterCollection() {}
		/// <summary>
		/// Add an adapter of <b>value</b> into <see cref="AdapterCollection"/> with the proper <b>key</b> Type.  Here you would
		/// normally have an <see cref="AdapterBuilder"/> passed in for the value.
		/// </summary>
		/// <param name="key">The Type to associate with the adapter</param>
		/// <param name="value">The adapter to be associated with the key</param>
		public void Add(Type key, AdapterBuilder value) { Dictionary.Add(GetKey(key),value); }
		/// <summary>
		/// Check to see if an adapter is associated with a particular key.
		/// </summary>
		/// <param name="key">The type to check for</param>
		/// <returns>true or false depending if the key is in the collection</returns>
		public bool Contains(Type key) { return Dictionary.Contains(GetKey(key)); }
		/// <summary>
		/// Removes an adapter associated with a key.
		/// </summary>
		/// <param name="key">The type used to remove an associated adapter</param>
		public void Remove(Type key) { Dictionary.Remove(GetKey(key)); }		
		/// <summary>
		/// The Adapter can be gotten/set from/to the DictionaryBase with an indexer.
		/// </summary>
		public AdapterBuilder this[Type key]
		{
			// An unregistered Type yields null, since the cast of a missing Hashtable entry
			// succeeds.
			get { return (AdapterBuilder)Dictionary[GetKey(key)]; }
			// Unlike Add, which throws ArgumentException on a duplicate key, the setter silently
			// replaces an existing entry.
			set { Dictionary[GetKey(key)] = value; }
		}
	}
}
