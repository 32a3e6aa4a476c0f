using System.Web;
using Infragistics.WebUI.UltraWebGrid;
using Priveren.Web.Client;

namespace Priveren.Web.Controls
{
	// ====================================================================================
	/// <summary>
	/// Interface implemented by objects that supply sorted, paged data.
	/// </summary>
	// ====================================================================================
	public interface IDataSourceAdapter
	{
		// Members

		int TotalCount
		{ get; }

		void SortView( int col, string direction );

		/// <summary>
		/// start and end are 1-based, inclusive row numbers, which is how Pager.BindParent passes
		/// them.
		/// </summary>
		object GetPagedData( int start, int end );
	}
}
