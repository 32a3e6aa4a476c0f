using System;
using System.Data;

namespace Priveren.Web.Controls
{
	/// <summary>
	/// The DataViewAdapter provides the needed DataViewAdapterBuilder provided by the <see cref="Pager"/>.
	/// Because most data sources can be converted into a DataView object, this fits the Adapter role perfectly.
	/// Additionally, this lets us handle sorting with much more ease and with some added responsiveness.
	/// </summary>
	internal class DataViewAdapter : IDataSourceAdapter
	{
		private DataView _view;		
	
		/// <summary>
		/// Initialize the DataViewAdapter with a DataView object
		/// </summary>
		/// <param name="view">The DataView object that we'll be using to get the appropriate data from.</param>
		internal DataViewAdapter(DataView view) { _view = view; }
		/// <summary>
		/// Get the total number of records in the underlying DataView
		/// </summary>
		public int TotalCount
		{ get { return (_view != null) ? _view.Count : 0; } }
		/// <summary>
		/// Sort the view by column and direction
		/// </summary>
		/// <param name="col">The index of the column to sort by</param>
		/// <param name="direction">String of "Ascending" or "Descending"</param>
		public void SortView(int col, string direction)
		{
			// The clone only supplies the column name; the sort is set on the shared view, so
			// later GetPagedData calls return rows in this order.
			DataTable newTable = _view.Table.Clone();
			string dir = "DESC";
			// The comparison ignores case, and any direction other than "Ascending" sorts
			// descending.
			if(String.Compare(direction,"Ascending",true) == 0)
				dir = "ASC";
		
			string sortString = string.Format("{0} {1}",newTable.Columns[col].ColumnName,dir);
			_view.Sort = sortString;
		}
		/// <summary>
		/// Page the data to the client.  Allows for the displaying of high volume datasets without 
		/// the details of setting up system level pagers.
		/// </summary>
		/// <param name="start">The row of the table that we are to start retrieving from</param>
		/// <param name="end">The last row to grab</param>
		/// <returns>A partial version of the underlying DataView's table</returns>
		public object GetPagedData(int start, int end)
		{			
			// Clone copies the schema without rows, so an empty view still yields an empty table
			// with the same columns.
			DataTable newTable = _view.Table.Clone();

			if (TotalCount > 0)
			{
				// start and end are 1-based and inclusive, and end is capped at TotalCount: with
				// 25 rows, (21, 30) copies view rows 21 to 25 in the view's current sort order.
				for(int i = start; i <= end && i <= TotalCount; i ++)
					newTable.ImportRow(_view[i - 1].Row);
			}

			return newTable;
		}
	}
}
