// Namespaces that the grid's files name in using directives; the types of the grid's
// persistence, resizing, page renderers, Excel export and automation features are not part of
// this assembly, so they are declared empty.

namespace Infragistics.WebUI.UltraWebGrid.WebResources
{
	/// <summary>The grid's DHTML resources (aliased RS by the grid, which reads none of them).</summary>
	internal sealed class DHTMLRes
	{
		/// <summary>
		/// Private and empty: nothing creates it; it exists only so the RS alias names a type.
		/// </summary>
		private DHTMLRes()
		{
		}
	}
}

namespace Infragistics.WebUI.UltraWebGrid.Serialization
{
}

namespace Infragistics.WebUI.UltraWebGrid.Resizing
{
}

namespace Infragistics.WebUI.UltraWebGrid.PageRenderers
{
}

namespace Infragistics.WebUI.UltraWebGrid.Internal
{
}

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
}

namespace Infragistics.WebUI.UltraWebGrid.Automation
{
}
