using System.Data;

namespace Priveren.Web.Controls
{
	/// <summary>
	/// Simple builder used to map a DataSet into the appropriate DataViewAdapter
	/// </summary>
	public class DataSetAdapterBuilder : AdapterBuilder
	{
		private DataViewAdapter _adapter;
		/// <summary>
		/// Creates a new instance of a DataViewAdapter out of the underlying DataSet, exposed through 
		/// Source
		/// </summary>
		private DataViewAdapter ViewAdapter
		{
			get
			{
				// The adapter is built once and cached, so assigning a new Source afterwards does
				// not change Adapter.
				if(_adapter == null)
				{
					DataSet ds = (DataSet)Source;
					// Only the first table's DefaultView is used, and a DataSet with no tables
					// throws.
					_adapter = new DataViewAdapter(ds.Tables[0].DefaultView);
				}
				return _adapter;
			}
		}
		/// <summary>
		/// If you need an easy route to get to the normalized version of data, you can use the Adapter property.
		/// </summary>
		public override IDataSourceAdapter Adapter
		{ get { return ViewAdapter; } }
	}
}
