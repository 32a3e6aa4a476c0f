/*
 * Keeps the page's scroll offsets across postbacks by adding two hidden form fields and emitting a
 * startup script. The script records the window's horizontal and vertical scroll offsets into
 * those fields whenever the user scrolls, clicks or presses a key. The fields post back with the
 * form, so their values return on the next request. When that response loads, the script scrolls
 * the window back to the stored offsets. Render requires the control to sit inside a server form,
 * since the fields only round-trip as part of that form.
 */
using System;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web;


namespace Priveren.Web.Client
{
	/// <summary>
	/// Keeps the page's scroll position across postbacks
	/// </summary>
	public class RetainScrollPos : System.Web.UI.Control
	{
		
		/// <summary>
		/// Adds the hidden scroll fields and registers the scroll script
		/// </summary>
		/// <param name="e">the event arguement</param>
		protected override void OnInit(EventArgs e)
		{
			// Each hidden input keeps its posted value across the postback, which is how the
			// offsets survive from one request to the next.
			HtmlInputHidden xScroll = new HtmlInputHidden();
			xScroll.ID = "scrollLeft";

			HtmlInputHidden yScroll = new HtmlInputHidden();
			yScroll.ID = "scrollTop";

			// The fields are added as children before their ClientID is read below, so the ids
			// written into the script include any naming-container prefix and match the rendered
			// elements.
			this.Controls.Add(xScroll);
			this.Controls.Add(yScroll);

			StringBuilder sbScript = new StringBuilder("");

			sbScript.Append("<script language=\"javascript\">");
            sbScript.Append(System.Environment.NewLine);

			sbScript.Append("<!--");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("function AllBrowsersGetLocation()");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("{");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("  var scrollX, scrollY;");
			sbScript.Append(System.Environment.NewLine);

			// In the document.all branch, the offset comes from documentElement, falling back to
			// body when that value is zero or missing. For example, if documentElement.scrollLeft
			// is 0 and body.scrollLeft is 120, scrollX becomes 120. Other browsers read
			// pageXOffset and pageYOffset.
			sbScript.Append("  if (document.all)");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append("  {");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("    if (!document.documentElement.scrollLeft)");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("      scrollX = document.body.scrollLeft;");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("    else");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("      scrollX = document.documentElement.scrollLeft;");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("    if (!document.documentElement.scrollTop)");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("      scrollY = document.body.scrollTop;");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("    else");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("      scrollY = document.documentElement.scrollTop;");
			sbScript.Append(System.Environment.NewLine);


			sbScript.Append("  }");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("  else");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("  {");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("    scrollX = window.pageXOffset;");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("    scrollY = window.pageYOffset;");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("  }");
			sbScript.Append(System.Environment.NewLine);

			// The fields are reached through a form named Form1, so the page's form must carry
			// that name for the values to be stored and read.
			sbScript.AppendFormat("  document.Form1.{0}.value = scrollX;", xScroll.ClientID);
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.AppendFormat("  document.Form1.{0}.value = scrollY;", yScroll.ClientID);
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("}");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("function AllBrowsersGotoLocation()");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("{");
			sbScript.Append(System.Environment.NewLine);

			sbScript.AppendFormat("  var x = document.Form1.{0}.value;", xScroll.ClientID);
			sbScript.Append(System.Environment.NewLine);

			sbScript.AppendFormat("  var y = document.Form1.{0}.value;", yScroll.ClientID);
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("  window.scrollTo(x, y);");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("}");
			sbScript.Append(System.Environment.NewLine);
			sbScript.Append(System.Environment.NewLine);
			
			// Restoring happens once, on load. Recording is repeated on every scroll, click and
			// keypress, so the fields hold the latest offsets when the form is submitted.
			sbScript.Append("window.onload = AllBrowsersGotoLocation;");
			sbScript.Append(System.Environment.NewLine);
			
			sbScript.Append("window.onscroll = AllBrowsersGetLocation;");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("window.onclick = AllBrowsersGetLocation;");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("window.onkeypress = AllBrowsersGetLocation;");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("// -->");
			sbScript.Append(System.Environment.NewLine);

			sbScript.Append("</script>");
			sbScript.Append(System.Environment.NewLine);
			
			// Startup scripts are keyed, so only the first registration under this key is emitted
			// if the control appears more than once on a page.
			this.Page.RegisterStartupScript("RetainScrollPosScript", sbScript.ToString());
		}

		/// <summary>
		/// Renders positions
		/// </summary>
		/// <param name="htwWriter">Writer of type HtmlTextWriter</param>
		protected override void Render(HtmlTextWriter htwWriter)
		{
			// This throws unless the control is inside a runat=server form. Outside such a form,
			// the hidden fields would not post back.
			this.Page.VerifyRenderingInServerForm(this);
			base.Render(htwWriter);
		}
	}
}
