using System.Web.UI;

namespace Priveren.Web.Controls
{
	/// <summary>
	/// The LayoutContainer is a stock Control class that provides two things, first it encapsulates
	/// the layout logic provided by the <see cref="Pager"/> control through the implemented ITemplate
	/// interface.  Second, it provides a simple ID of "Page" to the parent <see cref="Pager"/> control that the
	/// ITemplate will be instantiated within.
	/// </summary>
	public class LayoutContainer : Control, INamingContainer
	{
		/// <summary>
		/// No params constructor provided for the .Net Framework
		/// </summary>
		public LayoutContainer()
		{ ID = "Page"; }
	}
}
