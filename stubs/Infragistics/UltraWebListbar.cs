// Stand-in for Infragistics' UltraWebListbar.UltraWebListbar (list bar web control), not in the first
// commit and served by no registry: a control that renders what the markup puts inside it.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebListbar
{
	/// <summary>
	/// A list bar: a block rendering the controls it holds.
	/// </summary>
	[ParseChildren(false), PersistChildren(true)]
	public class UltraWebListbar : WebControl
	{
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}
	}
}
