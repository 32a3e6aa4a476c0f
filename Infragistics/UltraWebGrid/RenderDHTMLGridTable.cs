using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	// The part of the DHTML renderer that draws the table and describes the grid to the client
	// script (ig_WebGrid.js): the arrays igtbl_<name>_Grid, _Bands, _Columns_<band> and _Events,
	// then igtbl_initGrid("<name>"). The selection travels in the hidden field <name>: the URL
	// encoded StateChange elements that LoadPostData reads, written at render time for the
	// present selection and rewritten by the script on each click.
	internal partial class RenderDHTMLGrid
	{
		internal RenderDHTMLGrid(UltraGridLayout layout) : base(layout)
		{
		}

		#region Rendering

		/// <summary>Writes the table and the grid's script (the script files are registered at PreRender).</summary>
		public override void VisitObjects(HtmlTextWriter output)
		{
			// The script block is written after the table markup, so it follows the rows it
			// initializes.
			base.VisitObjects(output);
			this.RenderSpecificJavaScript();
		}

		/// <summary>Writes the hidden field that posts the grid's state back.</summary>
		protected override void RenderBeforeTable()
		{
			// The URL-encoded state is attribute-encoded so its quotes and angle brackets stay
			// inside the value. No selection gives an empty value.
			this.iwl("<input type=" + QUOTE + "hidden" + QUOTE + " name=" + QUOTE + this.lo.Name + QUOTE + " id=" + QUOTE + this.lo.Name + QUOTE
				+ " value=" + QUOTE + HttpUtility.HtmlAttributeEncode(UrlEncode(SelectionState(this.lo))) + QUOTE + " />");
		}

		/// <summary>Marks the selected rows for the script.</summary>
		protected override string RowAttributes(UltraGridRow row)
		{
			// Only selected rows get sel="1". Other rows get no attribute at all.
			return row.Selected ? " sel=" + QUOTE + "1" + QUOTE : string.Empty;
		}

		/// <summary>The StateChange elements of the selected rows, as LoadPostData reads them.</summary>
		internal static string SelectionState(UltraGridLayout lo)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < lo.SelectedRows.Count; i++)
				sb.Append("<StateChange Type=\"SelectedRows\" Level=\"").Append(lo.SelectedRows[i].GetRowLevel(false)).Append("\" Value=\"true\"></StateChange>");
			// No selected rows gives an empty string, not an empty DisplayLayout element.
			if (sb.Length == 0)
				return string.Empty;
			return "<DisplayLayout><StateChanges>" + sb.ToString() + "</StateChanges></DisplayLayout>";
		}

		#endregion Rendering

		#region Render Object Methods

		/// <summary>Writes the grid's properties and calls the script's initialization.</summary>
		protected void RenderGridPropertiesArray()
		{
			UltraGridBand band = this.lo.Bands[0];
			// A band value of NotSet falls back to the layout default, and the same holds for the
			// click action below.
			SelectType selectRow = band.SelectTypeRow != SelectType.NotSet ? band.SelectTypeRow : this.lo.SelectTypeRowDefault;
			CellClickAction click = band.CellClickAction != CellClickAction.NotSet ? band.CellClickAction : this.lo.CellClickActionDefault;
			GridItemStyle selected = band.SelectedRowStyleMerged;
			// Empty colors fall back to fixed defaults, so the script always receives a color
			// string. No active row is written as an empty string.
			string back = selected.BackColor.IsEmpty ? "#316AC5" : this.writeColor(selected.BackColor);
			string fore = selected.ForeColor.IsEmpty ? "#FFFFFF" : this.writeColor(selected.ForeColor);
			// Name, UniqueID, SelectTypeRow, CellClickAction, selected row back color and fore color, active row
			this.iwl("var igtbl_" + this.lo.Name + "_Grid = [" + QUOTE + this.lo.Name + QUOTE + COMMA + QUOTE + this.lo.Grid.UniqueID + QUOTE + COMMA
				+ (int)selectRow + COMMA + (int)click + COMMA + QUOTE + back + QUOTE + COMMA + QUOTE + fore + QUOTE + COMMA
				+ QUOTE + (this.lo.ActiveRow == null ? string.Empty : this.lo.ActiveRow.GetRowLevel(false)) + QUOTE + "];");
		}

		/// <summary>Writes the bands' keys and the column arrays, then the call that starts the grid.</summary>
		protected void RenderBandsArray()
		{
			StringBuilder sb = new StringBuilder();
			// For example, band keys A and B give ["A","B"].
			for (int i = 0; i < this.lo.Bands.Count; i++)
				sb.Append(i == 0 ? "" : COMMA).Append(QUOTE).Append(this.lo.Bands[i].Key).Append(QUOTE);
			this.iwl("var igtbl_" + this.lo.Name + "_Bands = [" + sb.ToString() + "];");
		}

		/// <summary>Writes the columns array of each band.</summary>
		protected void RenderColumnsArrays()
		{
			for (int i = 0; i < this.lo.Bands.Count; i++)
				this.RenderColumnArray(i);
		}

		/// <summary>Writes the names of the client-side event handlers that are set, then starts the grid.</summary>
		protected void RenderClientSideEventsArray()
		{
			StringBuilder sb = new StringBuilder();
			// Only string properties whose names end in "Handler" are read. Null or empty handlers
			// are left out, so two set handlers give {XHandler:"f",YHandler:"g"}.
			foreach (PropertyInfo property in typeof(ClientSideEvents).GetProperties())
			{
				if (property.PropertyType != typeof(string) || !property.Name.EndsWith("Handler"))
					continue;
				string handler = (string)property.GetValue(this.lo.ClientSideEvents, null);
				if (handler != null && handler.Length > 0)
					sb.Append(sb.Length == 0 ? "" : COMMA).Append(property.Name).Append(":").Append(QUOTE).Append(handler).Append(QUOTE);
			}
			this.iwl("var igtbl_" + this.lo.Name + "_Events = {" + sb.ToString() + "};");
			// Written after the events object, so every array is declared before the script
			// initializes the grid.
			this.iwl("igtbl_initGrid(" + QUOTE + this.lo.Name + QUOTE + ");");
		}

		#endregion Render Object Methods

		#region Styles

		/// <summary>The css class of the style, or the given name when the style sets anything else.</summary>
		protected string GetStyleName(GridItemStyle style, string name)
		{
			if (style == null)
				return string.Empty;
			// A css class takes precedence. The given name is used only when the style holds other
			// data.
			if (style.CssClass.Length > 0)
				return style.CssClass;
			return Infragistics.WebUI.Shared.Style.HasData(style) ? name : string.Empty;
		}

		/// <summary>The header style (0) or the column's cell style (1) as css text.</summary>
		protected string ResolveStyleString(UltraGridColumn column, int which)
		{
			// Any value other than 0 yields the cell style.
			if (which == 0)
				return column.Header.StyleMerged.CssClass;
			return column.HasCellStyle ? this.writeStyles(column.CellStyle, "") : string.Empty;
		}

		/// <summary>The footer's css class (0) or css text (1).</summary>
		protected string ResolveColumnFooterStyleString(UltraGridColumn column, int which)
		{
			// A column without a footer gives an empty string for both kinds.
			if (!column.HasFooter)
				return string.Empty;
			if (which == 0)
				return column.Footer.StyleMerged.CssClass;
			return this.writeStyles(column.Footer.StyleMerged, "");
		}

		#endregion Styles
	}
}
