using System.Data;

namespace Priveren.Web.Controls
{
	/// <summary>
	/// Simple builder used to map a DataTable into the appropriate DataViewAdapter
	/// </summary>
	public class DataTableAdapterBuilder : AdapterBuilder
	{
		private DataViewAdapter _adapter;
		/// <summary>
		/// Creates a new instance of a DataViewAdapter out of the underlying DataTable, exposed through 
		/// Source
		/// </summary>
		private DataViewAdapter ViewAdapter
		{
			get
			{
				// The adapter is built once and cached. A Source that is not a DataTable throws
				// InvalidCastException on first access.
				if(_adapter == null)
				{
					DataTable dt = (DataTable)Source;
					_adapter = new DataViewAdapter(dt.DefaultView);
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
