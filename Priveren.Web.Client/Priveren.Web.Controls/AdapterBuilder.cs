using System;

namespace Priveren.Web.Controls
{
	/// <summary>
	/// AdapterBuilder is an abstract base class that provides the basic structure for different types of 
	/// adapters.  The difference between AdapterBuilder and the actual IDataSourceAdapter is that 
	/// AdapterBuilder provides the list of logic needed to normalize the various data sources into a IDataSourceAdapter.
	/// IDataSourceAdapter defines the interface for the logical means of accessing a normalized version of 
	/// the underlying data.  For example: DataSetAdapterBuilder maps a DataSet object into a particular IDataSourceAdapter,
	/// DataViewAdapter.
	/// </summary>
	public abstract class AdapterBuilder 
	{
		private object _source;
		/// <summary>
		/// The property <see cref="Adapter"/> returns a concrete adapter, DataViewAdapter, through a 
		/// conversion process that is important to building a usable bridging mechanism between the source and the
		/// <see cref="Pager"/> control.
		/// </summary>
		public abstract IDataSourceAdapter Adapter { get; }
		/// <summary>
		/// Helper function to determine if the Builder has a valid connection to a source.  Can also be used
		/// if the source is updated.
		/// </summary>
		private void CheckForNull()
		{
			if (_source == null)
				throw new NullReferenceException("You must provide a valid source"); 
		}
		/// <summary>
		/// The source that is being associated with this particular instance of an AdapterBuilder.
		/// </summary>
		public virtual object Source
		{
			// Reading Source before a non-null value has been assigned throws
			// NullReferenceException.
			get
			{ CheckForNull(); return _source; }
			// The value is stored before the check, so assigning null throws but still leaves
			// _source null; later reads throw too.
			set
			{ _source = value; CheckForNull(); }
		}
	}
}
