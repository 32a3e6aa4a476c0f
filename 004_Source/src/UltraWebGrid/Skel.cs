using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
}
namespace Infragistics.WebUI.UltraWebGrid.WebResources { internal class DHTMLRes { } }
namespace Infragistics.WebUI.UltraWebGrid.Serialization { }
namespace Infragistics.WebUI.UltraWebGrid.Resizing { }
namespace Infragistics.WebUI.UltraWebGrid.PageRenderers { }
namespace Infragistics.WebUI.UltraWebGrid.Internal { }
namespace Infragistics.WebUI.UltraWebGrid.ExcelExport { }
namespace Infragistics.WebUI.UltraWebGrid.Automation { }
