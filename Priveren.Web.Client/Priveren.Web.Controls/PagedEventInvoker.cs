namespace Priveren.Web.Controls
{
	// ====================================================================================
	/// <summary>
	/// Defines the list of buttons that can raise the paged event.
	/// </summary>
	// ====================================================================================
	public enum PagedEventInvoker
	{
		Next	= 0,
		Previous	= 1,
		First	= 2,
		Last	= 3,
		/// <summary>
		/// Pager is the value GoToPage puts on every PageChanged it raises.
		/// </summary>
		Pager	= 4
	}
}
