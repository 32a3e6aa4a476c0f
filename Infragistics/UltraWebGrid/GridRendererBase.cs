/*
 * Renders a grid layout as an HTML table. VisitObjects drives the whole pass: it optionally opens
 * a scrolling div, opens the table with the frame style, writes band 0's header row, then writes
 * every top-level row (recursing into expanded children) or a no-data row, and finally writes the
 * footers, whose totals come from ColumnFooterSummary. Each row's style is built by layering
 * merges onto a fresh style. Derived renderers plug in through RenderBeforeTable, RowAttributes,
 * SortLink and RenderColumnArray. The layout and its fixed-header flag are captured once in the
 * constructor and shared by every step.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region GridRendererBase

	/// <summary>
	/// Draws a grid as an HTML table: the headers of the visible columns (a click on a sortable
	/// header posts "Sort:band_column" back), a row per row with the ids the client script and the
	/// pages address (name + "r_" + row level, name + "rc_" + row level + "_" + column), the
	/// layout's styles and the no-data message. Derived renderers add what their browser level needs.
	/// </summary>
	internal abstract class GridRendererBase : Infragistics.WebUI.Shared.RendererBase
	{
		#region Constants

		/// <summary>
		/// Wraps every attribute value. Text taken from cell titles, cell values and sort links is
		/// attribute-encoded before it goes inside these quotes.
		/// </summary>
		internal const string QUOTE = "\"";
		internal const string COMMA = ",";
		internal const string DASH = "-";
		protected const string cellButtonClassStr = "cb";
		protected const string selectedColumnItemClassStr = "sc";
		protected const string selectedColumnHeaderClassStr = "sh";
		protected const string valueListClassStr = "vl";
		protected const string headDivFix = "hf";
		protected const string footDivFix = "ff";
		protected const string cellDivFix = "cf";

		#endregion Constants

		#region Variables

		/// <summary>
		/// The layout whose grid, bands, rows and styles every render step reads. It is set only in
		/// the constructor.
		/// </summary>
		protected UltraGridLayout lo;
		/// <summary>
		/// Copied at construction, so a later change to layout.UseFixedHeaders is not seen by this
		/// renderer.
		/// </summary>
		protected bool useFixedHeaders;

		#endregion Variables

		protected GridRendererBase(UltraGridLayout layout)
		{
			this.lo = layout;
			this.useFixedHeaders = layout.UseFixedHeaders;
		}

		#region Abstract and virtual members

		/// <summary>Writes the client array of the band's columns.</summary>
		protected abstract void RenderColumnArray(int bandNo);

		/// <summary>Writes the script that describes the grid to the client.</summary>
		public virtual void RenderSpecificJavaScript()
		{
		}

		/// <summary>Writes what comes before the table (hidden fields ...).</summary>
		protected virtual void RenderBeforeTable()
		{
		}

		/// <summary>The attributes of a row's tr beyond id and style.</summary>
		protected virtual string RowAttributes(UltraGridRow row)
		{
			return string.Empty;
		}

		/// <summary>The link of a sortable header.</summary>
		protected virtual string SortLink(UltraGridColumn column)
		{
			// Without a page there is no postback script, so the link falls back to "#". Otherwise
			// band 0, column 3 posts the argument "Sort:0_3".
			return this.lo.Grid.Page == null ? "#" : this.lo.Grid.Page.ClientScript.GetPostBackClientHyperlink(this.lo.Grid, "Sort:" + column.Band.Index + "_" + column.Index);
		}

		#endregion Abstract and virtual members

		#region Rendering

		/// <summary>Writes the grid.</summary>
		public override void VisitObjects(HtmlTextWriter output)
		{
			UltraWebGrid grid = this.lo.Grid;
			// Runs before the div and table open, so whatever it writes lands outside the table.
			this.RenderBeforeTable();
			// A set Height wraps the table in a scrolling div, and the div gets a width only when
			// Width is also set. The closing div below is guarded by the same test, so the tags
			// stay balanced.
			if (!grid.Height.IsEmpty)
				this.iwl("<div id=" + QUOTE + this.lo.Name + "_div" + QUOTE + " style=" + QUOTE + "overflow:auto;height:" + grid.Height.ToString(CultureInfo.InvariantCulture)
					+ (grid.Width.IsEmpty ? "" : ";width:" + grid.Width.ToString(CultureInfo.InvariantCulture)) + QUOTE + ">");
			this.iw("<table id=" + QUOTE + this.lo.Name + "_main" + QUOTE + " cellspacing=" + QUOTE + this.lo.CellSpacingDefault + QUOTE + " cellpadding=" + QUOTE + this.lo.CellPaddingDefault + QUOTE);
			// The two classes are joined with a space and trimmed, so a lone class gets no stray
			// space.
			if (grid.CssClass.Length > 0 || this.lo.FrameStyle.CssClass.Length > 0)
				this.w(" class=" + QUOTE + (grid.CssClass + " " + this.lo.FrameStyle.CssClass).Trim() + QUOTE);
			string style = this.writeStyles(this.lo.FrameStyle, "");
			if (!grid.Width.IsEmpty)
				style += "width:" + grid.Width.ToString(CultureInfo.InvariantCulture) + ";";
			// Any value but Separate, NotSet included, renders as collapse.
			style += "border-collapse:" + (this.lo.BorderCollapseDefault == BorderCollapse.Separate ? "separate" : "collapse") + ";";
			if (this.lo.TableLayout == TableLayout.Fixed)
				style += "table-layout:fixed;";
			this.wl(" style=" + QUOTE + style + QUOTE + ">");
			this.indent();
			// Headers and footers come from band 0 only; child rows get no header row of their
			// own.
			UltraGridBand band = this.lo.Bands.Count > 0 ? this.lo.Bands[0] : null;
			// Headers show unless the setting resolves to No, so NotSet shows them, while footers
			// below need an explicit Yes.
			if (band != null && band.ColHeadersVisibleResolved != ShowMarginInfo.No)
				this.RenderHeaders(band);
			// With no band or no top-level rows, the no-data row takes the rows' place; headers
			// were still written if a band exists.
			if (band == null || this.lo.Rows.Count == 0)
				this.RenderNoData(band);
			else
			{
				foreach (UltraGridRow row in this.lo.Rows)
					this.RenderRow(row);
			}
			if (band != null && band.ColFootersVisibleResolved == ShowMarginInfo.Yes)
				this.RenderFooters(band);
			this.outdent();
			this.iwl("</table>");
			if (!grid.Height.IsEmpty)
				this.iwl("</div>");
		}

		/// <summary>Writes the header row of the band's visible columns.</summary>
		protected virtual void RenderHeaders(UltraGridBand band)
		{
			this.iwl("<tr id=" + QUOTE + this.lo.Name + "_hdr" + QUOTE + ">");
			this.indent();
			foreach (UltraGridColumn column in band.Columns)
			{
				GridItemStyle style = column.Header.StyleMerged;
				this.iw("<th id=" + QUOTE + this.lo.Name + "c_" + band.Index + "_" + column.Index + QUOTE);
				if (style.CssClass.Length > 0)
					this.w(" class=" + QUOTE + style.CssClass + QUOTE);
				string css = this.writeStyles(style, "") + AlignStyle(style);
				if (!column.Width.IsEmpty)
					css += "width:" + column.Width.ToString(CultureInfo.InvariantCulture) + ";overflow:hidden;";
				if (column.Hidden)
					css += "display:none;";
				this.w(" style=" + QUOTE + css + QUOTE + ">");
				// A null or empty HeaderText falls back to the column's Key.
				string caption = column.HeaderText == null || column.HeaderText.Length == 0 ? column.Key : column.HeaderText;
				HeaderClickAction action = column.Header.ClickActionResolved;
				// Only the two sort actions wrap the caption in a link. Ascending and Descending
				// append an up or down arrow, and the other indicator values append nothing.
				if (action == HeaderClickAction.SortSingle || action == HeaderClickAction.SortMulti)
				{
					this.w("<a href=" + QUOTE + HttpUtility.HtmlAttributeEncode(this.SortLink(column)) + QUOTE + " style=" + QUOTE + "color:inherit;text-decoration:none" + QUOTE + ">" + caption);
					if (column.SortIndicator == SortIndicator.Ascending)
						this.w("&nbsp;&#9650;");
					else if (column.SortIndicator == SortIndicator.Descending)
						this.w("&nbsp;&#9660;");
					this.w("</a>");
				}
				else
					this.w(caption);
				this.wl("</th>");
			}
			this.outdent();
			this.iwl("</tr>");
		}

		/// <summary>Writes a row (and its expanded child rows).</summary>
		protected virtual void RenderRow(UltraGridRow row)
		{
			// Returning here also skips the row's children, since the recursion comes at the end
			// of this method.
			if (row.Hidden)
				return;
			UltraGridBand band = row.Band;
			// The level string keys every id of the row: the tr is name + "r_" + level and each
			// cell is name + "rc_" + level + "_" + position.
			string level = row.GetRowLevel(false);
			// Order matters, because MergeWith only fills settings still unset. The row's own
			// style therefore beats the selected style, which beats the alternate style, which
			// beats the band's row style.
			GridItemStyle style = new GridItemStyle();
			if (row.HasStyle)
				style.CopyFrom(row.Style);
			if (row.Selected)
			{
				GridItemStyle selected = band.SelectedRowStyleMerged;
				style.MergeWith(selected);
				// When the selected style gives neither a back color nor a class, a fixed blue
				// background with white text keeps the selection visible.
				if (selected.BackColor.IsEmpty && selected.CssClass.Length == 0)
				{
					style.BackColor = Color.FromArgb(0x31, 0x6A, 0xC5);
					style.ForeColor = Color.White;
				}
			}
			// The alternate style applies only when the band or the layout default defines one and
			// the row reports itself alternate.
			if ((band.HasRowAlternateStyle || this.lo.HasRowAlternateStyleDefault) && row.IsAlternate())
				style.MergeWith(band.RowAlternateStyleMerged);
			style.MergeWith(band.RowStyleMerged);
			this.iw("<tr id=" + QUOTE + this.lo.Name + "r_" + level + QUOTE);
			if (style.CssClass.Length > 0)
				this.w(" class=" + QUOTE + style.CssClass + QUOTE);
			string css = this.writeStyles(style, "");
			if (!row.Height.IsEmpty)
				css += "height:" + row.Height.ToString(CultureInfo.InvariantCulture) + ";";
			this.w(" style=" + QUOTE + css + QUOTE + this.RowAttributes(row) + ">");
			// Cells are paired with columns by position, so row.Cells needs an entry for each
			// column position of the band.
			for (int i = 0; i < band.Columns.Count; i++)
			{
				UltraGridColumn column = band.Columns[i];
				UltraGridCell cell = row.Cells[i];
				this.w("<td id=" + QUOTE + this.lo.Name + "rc_" + level + "_" + i + QUOTE);
				GridItemStyle cellStyle = cell.StyleMerged;
				if (cellStyle.CssClass.Length > 0)
					this.w(" class=" + QUOTE + cellStyle.CssClass + QUOTE);
				string cellCss = this.writeStyles(cellStyle, "") + AlignStyle(cellStyle);
				if (!cellStyle.Wrap)
					cellCss += "white-space:nowrap;";
				// The column's width itself is written on the header th; cells only clip overflow.
				if (!column.Width.IsEmpty)
					cellCss += "overflow:hidden;";
				if (column.Hidden)
					cellCss += "display:none;";
				if (cellCss.Length > 0)
					this.w(" style=" + QUOTE + cellCss + QUOTE);
				if (cell.Title != null && cell.Title.Length > 0)
					this.w(" title=" + QUOTE + HttpUtility.HtmlAttributeEncode(cell.Title) + QUOTE);
				object value = cell.Value;
				// iv carries the raw value in invariant culture, so 1.5 is always "1.5" whatever
				// the server culture. Null and DBNull give an empty attribute.
				this.w(" iv=" + QUOTE + (value == null || value is DBNull ? string.Empty : HttpUtility.HtmlAttributeEncode(Convert.ToString(value, CultureInfo.InvariantCulture))) + QUOTE + ">");
				string text = column.ConvertToBrowserFriendly(cell.Text);
				// An empty display text becomes a non-breaking space, so the cell is never empty.
				this.w(text == null || text.Length == 0 ? "&nbsp;" : text);
				this.w("</td>");
			}
			this.wl("</tr>");
			// Children are written right after their parent's tr and only when it is expanded,
			// each through its own band's columns.
			if (row.Expanded && row.HasChildRows)
			{
				foreach (UltraGridRow child in row.Rows)
					this.RenderRow(child);
			}
		}

		/// <summary>Writes the no-data message in a row across the columns.</summary>
		protected virtual void RenderNoData(UltraGridBand band)
		{
			// The colspan is at least 1, even with no band or zero columns. The message is
			// HTML-encoded.
			int span = band == null ? 1 : Math.Max(1, band.Columns.Count);
			this.iwl("<tr><td colspan=" + QUOTE + span + QUOTE + ">" + HttpUtility.HtmlEncode(this.lo.NoDataMessage) + "</td></tr>");
		}

		/// <summary>Writes the footer row of the band.</summary>
		protected virtual void RenderFooters(UltraGridBand band)
		{
			this.iw("<tr id=" + QUOTE + this.lo.Name + "_ftr" + QUOTE + ">");
			foreach (UltraGridColumn column in band.Columns)
			{
				GridItemStyle style = column.FooterStyleMerged;
				string css = this.writeStyles(style, "") + AlignStyle(style);
				if (column.Hidden)
					css += "display:none;";
				this.w("<td style=" + QUOTE + css + QUOTE + ">");
				// Unless Total is Text, the summary is appended to the caption. For example,
				// Caption "Total: " with a Sum over 2 and 3 gives "Total: 5", and the whole
				// caption is then encoded.
				string caption = column.HasFooter ? column.Footer.Caption : null;
				if (column.HasFooter && column.Footer.Total != SummaryInfo.Text)
					caption = (caption == null ? string.Empty : caption) + ColumnFooterSummary(this.lo.Rows, column, column.Footer.Total);
				this.w(caption == null || caption.Length == 0 ? "&nbsp;" : HttpUtility.HtmlEncode(caption));
				this.w("</td>");
			}
			this.wl("</tr>");
		}

		#endregion Rendering

		#region Writers

		internal void siw(string t)
		{
			this.iw(t);
		}

		internal void swl(string t)
		{
			this.wl(t);
		}

		/// <summary>Writes the css of one attribute (height, width, color ...) of the style.</summary>
		internal void writeStyle(System.Web.UI.WebControls.Style style, string attribute)
		{
			// Attributes not listed write nothing, and both "background" and "background-color"
			// write background-color.
			switch (attribute)
			{
				case "height":
					if (!style.Height.IsEmpty)
						this.w("height:" + style.Height.ToString(CultureInfo.InvariantCulture) + ";");
					break;
				case "width":
					if (!style.Width.IsEmpty)
						this.w("width:" + style.Width.ToString(CultureInfo.InvariantCulture) + ";");
					break;
				case "color":
					if (!style.ForeColor.IsEmpty)
						this.w("color:" + this.writeColor(style.ForeColor) + ";");
					break;
				case "background":
				case "background-color":
					if (!style.BackColor.IsEmpty)
						this.w("background-color:" + this.writeColor(style.BackColor) + ";");
					break;
			}
		}

		/// <summary>The color as six hex digits (RRGGBB).</summary>
		internal string tohex(int argb)
		{
			return tohex(argb, null);
		}

		/// <summary>The color as six hex digits (RRGGBB), appended to the builder when one is given.</summary>
		internal static string tohex(int argb, StringBuilder sb)
		{
			// The mask drops alpha and X6 pads to six digits. White's ARGB 0xFFFFFFFF gives
			// "FFFFFF", and pure green 0x00FF00 gives "00FF00".
			string hex = (argb & 0xFFFFFF).ToString("X6", CultureInfo.InvariantCulture);
			if (sb != null)
				sb.Append(hex);
			return hex;
		}

		private static string AlignStyle(GridItemStyle style)
		{
			string css = string.Empty;
			if (style.HorizontalAlign != HorizontalAlign.NotSet)
				css += "text-align:" + style.HorizontalAlign.ToString().ToLower(CultureInfo.InvariantCulture) + ";";
			if (style.VerticalAlign != VerticalAlign.NotSet)
				css += "vertical-align:" + (style.VerticalAlign == VerticalAlign.Middle ? "middle" : style.VerticalAlign.ToString().ToLower(CultureInfo.InvariantCulture)) + ";";
			return css;
		}

		#endregion Writers

		#region Static helpers

		/// <summary>Joins the strings in the builder and returns the result.</summary>
		internal static string concat(StringBuilder sb, params string[] parts)
		{
			foreach (string part in parts)
				sb.Append(part);
			// Returns the builder's whole content, including any text it held before the call.
			return sb.ToString();
		}

		/// <summary>Decodes a value the client encoded (escape or encodeURIComponent).</summary>
		internal static string UrlDecode(string value)
		{
			return value == null ? null : HttpUtility.UrlDecode(value);
		}

		/// <summary>Encodes a value so that UrlDecode gives it back (spaces as %20, not +).</summary>
		internal static string UrlEncode(string value)
		{
			// HttpUtility.UrlEncode writes spaces as "+", so "a b" becomes "a%20b". A literal plus
			// is already encoded as %2B, so the replace only changes spaces.
			return value == null ? null : HttpUtility.UrlEncode(value).Replace("+", "%20");
		}

		/// <summary>The sum, average, minimum or maximum of the column's numeric values in the rows.</summary>
		internal static string ColumnFooterSummary(RowsCollection rows, UltraGridColumn column, SummaryInfo info)
		{
			// min and max start at the opposite extremes, so the first counted value replaces
			// both.
			double total = 0, min = double.MaxValue, max = double.MinValue;
			int count = 0;
			foreach (UltraGridRow row in rows)
			{
				object value = row.Cells[column.Index].Value;
				// Nulls and values that fail conversion are skipped and not counted. Values 2,
				// "x", 4 give Sum 6, Avg 3 and Count 2.
				if (value == null || value is DBNull)
					continue;
				double d;
				try
				{
					d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				}
				catch (FormatException)
				{
					continue;
				}
				catch (InvalidCastException)
				{
					continue;
				}
				total += d;
				min = Math.Min(min, d);
				max = Math.Max(max, d);
				count++;
			}
			// With no convertible value, the footer shows nothing rather than 0.
			if (count == 0)
				return string.Empty;
			switch (info)
			{
				// Results use the current culture, unlike the invariant iv attribute of cells.
				case SummaryInfo.Sum: return total.ToString(CultureInfo.CurrentCulture);
				case SummaryInfo.Avg: return (total / count).ToString(CultureInfo.CurrentCulture);
				case SummaryInfo.Min: return min.ToString(CultureInfo.CurrentCulture);
				case SummaryInfo.Max: return max.ToString(CultureInfo.CurrentCulture);
				case SummaryInfo.Count: return count.ToString(CultureInfo.CurrentCulture);
				// Text and any other value add nothing to the caption.
				default: return string.Empty;
			}
		}

		#endregion Static helpers
	}

	#endregion GridRendererBase

	#region RenderDnLvlHTML

	/// <summary>
	/// Draws the grid for down-level browsers: the table alone, sorting through post-back links.
	/// </summary>
	internal class RenderDnLvlHTML : GridRendererBase
	{
		/// <summary>
		/// Uses the base rendering unchanged, so headers sort through the base SortLink postback
		/// links.
		/// </summary>
		internal RenderDnLvlHTML(UltraGridLayout layout) : base(layout)
		{
		}

		/// <summary>Down-level browsers get no script.</summary>
		protected override void RenderColumnArray(int bandNo)
		{
		}
	}

	#endregion RenderDnLvlHTML
}
