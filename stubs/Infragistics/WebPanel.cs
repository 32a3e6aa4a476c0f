// Stand-in for Infragistics' Misc.WebPanel (panel web control), not in the first commit and served by
// no registry: a container, a naming container of the controls the markup puts in it, so that
// ComposeMessage finds its check boxes with FindControl.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.Misc
{
	/// <summary>
	/// A panel rendering the controls it holds.
	/// </summary>
	[ParseChildren(false), PersistChildren(true)]
	public class WebPanel : WebControl, INamingContainer
	{
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}
	}
}
