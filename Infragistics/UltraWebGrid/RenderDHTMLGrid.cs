using System;
using System.Globalization; //CreateSpecificCulture
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	internal partial class RenderDHTMLGrid : Infragistics.WebUI.UltraWebGrid.GridRendererBase
	{
		#region Render Object Methods

		#region RenderColumnArray
		
		/// <summary>
		/// Writes one JavaScript array per band, named like igtbl_Grid1_Columns_0 for grid "Grid1",
		/// band 0. Each column entry is positional, so adding, removing or reordering a field moves
		/// every later field for the client script that reads it.
		/// </summary>
		protected override void RenderColumnArray(int bandNo)
		{
			iwl("igtbl_"+lo.Name+"_Columns_"+bandNo+" = [");
			// Describe the layout of each column entry
			iwl( "// Key, DataType, CellMultiline, Hidden, AllowGroupBy, AllowResize, AllowUpdate, Case, FieldLen, ButtonsDisplayStyle, HeaderClickAction, IsGroupBy, ItemClass, MaskDisplay, MaskInput, Selected, SortIndicator, Nullable, TabStop, NullText, ButtonClass, FooterClass, HeaderClass, SelCellClass, SelHeadClass, Type, ValueList, ValueListClass, EditorControlID, DefaultValue, TemplatedColumn, Validators, CssClass, Style, Width, AllowNull, Wrap, ServerOnly, HeaderClass, ButtonStyle" );
			indent();

			UltraGridBand band = lo.Bands[bandNo];	

			// Build a javascript array of column objects for the current band
			for( int idx = 0; idx < band.Columns.Count; idx++ ) 
			{
				UltraGridColumn col = band.Columns[idx];

				string headerStyleStr = ResolveStyleString(col, 0);
				string footerStyleStr = ResolveColumnFooterStyleString(col, 0);

				// Deal with fixed headers
				
				footerStyleStr = ResolveColumnFooterStyleString(col, 0);
				// Non-fixed columns get an extra class built from grid name, marker, band and
				// column index. For grid "G", band 0, column 3 the result is "G-" + headDivFix +
				// "-0-3".
				if ( this.useFixedHeaders && !col.Header.Fixed ) {
					// Columns that are not fixed get an additional class name
					// for their header and footer.
					headerStyleStr =  headerStyleStr + (headerStyleStr == "" ? "" : " ") + lo.Name + "-" + headDivFix + "-" + col.Band.Index + "-" + col.Index;
					footerStyleStr = footerStyleStr + (footerStyleStr == "" ? "" : " ")+ lo.Name + "-" + footDivFix + "-" + col.Band.Index + "-" + col.Index;
				}
					
				iw("[" + QUOTE + col.ConvertToBrowserFriendly(col.Key, true, true) + QUOTE + COMMA	// key
				+QUOTE + col.ConvertToBrowserFriendly(col.HeaderText, true, true) + QUOTE + COMMA	// header text
				+col.DataTypeInt()	+ COMMA		// data type
				+(int)col.CellMultiline + COMMA		// CellMultline
				+col.Hidden.ToString().ToLower(CultureInfo.CurrentCulture) + COMMA			// hidden
				+(int)col.AllowGroupBy + COMMA		// AllowGroupBy
				+(int)col.AllowResize + COMMA		// allowResizing
				+(int)col.AllowUpdate + COMMA		// AllowUpdate
				+(int)col.Case + COMMA				// case
				+col.FieldLen + COMMA				// fieldlen
				+(int)col.CellButtonDisplay + COMMA	// ButtonsDisplayStyle
				+(int)col.HeaderClickAction + COMMA	// HeaderClickAction
				+col.IsGroupByColumn.ToString().ToLower(CultureInfo.CurrentCulture) + COMMA		// IsGroupBy

				+QUOTE+ col.Format + QUOTE + COMMA				// Format
				+col.Selected.ToString().ToLower(CultureInfo.CurrentCulture) + COMMA				// Selected
				+(int)col.SortIndicator + COMMA						// SortIndicator
				+QUOTE+ col.NullText+ QUOTE + COMMA	// Null Text
				// Button Class
				+QUOTE+ (col.HasCellButtonStyle ? (((col.CellButtonStyle.CssClass != null && col.CellButtonStyle.CssClass.Length != 0) ? col.CellButtonStyle.CssClass + " " : "") + lo.Name + DASH + col.Band.Index + DASH + col.Index + DASH + cellButtonClassStr ) : "") +QUOTE + COMMA
				
				// Selected Cell Class
				+QUOTE+ (col.HasSelectedCellStyle ? (((col.SelectedCellStyleMerged.CssClass != null && col.SelectedCellStyleMerged.CssClass.Length != 0) ?col.SelectedCellStyleMerged.CssClass + " " : "") +lo.Name+ DASH +col.Band.Index  + DASH + col.Index + DASH + selectedColumnItemClassStr  ) : "") +QUOTE + COMMA
				
				// Selected Head Class
				+QUOTE+ (col.HasSelectedHeaderStyle ? (((col.SelectedHeaderStyleMerged.CssClass != null && col.SelectedHeaderStyleMerged.CssClass.Length != 0)?col.SelectedHeaderStyleMerged.CssClass + " " : "") +lo.Name+ DASH +col.Band.Index  + DASH + col.Index + DASH + selectedColumnHeaderClassStr  ) : "") +QUOTE + COMMA
				
				+(int)col.Type + COMMA	// column modes
				+QUOTE+ col.ValueList.Prompt+ QUOTE + COMMA	// value List prompt
				+"["); 
					
				// DropDown
				if (col.Type == ColumnType.DropDownList)
				{
					// build the dropdown value and display strings
					//
					for (int i= 0; i < col.ValueList.ValueListItems.Count; i++)
					{
						// value
						if (col.ValueList.ValueListItems[i].DataValue != null && col.ValueList.ValueListItems[i].DataValue.ToString().Length!=0)
							w("["+QUOTE+col.ValueList.ValueListItems[i].DataValue.ToString().Replace("\"", "\\\"")+QUOTE+COMMA);
						else if (col.ValueList.ValueListItems[i].DisplayText != null && col.ValueList.ValueListItems[i].DisplayText.Length!=0)
						{
							// if the data value is empty then use the display text as the value
							w("["+ QUOTE + col.ValueList.ValueListItems[i].DisplayText.Replace("\"", "\\\"") + QUOTE +COMMA);
						}
						else //Make sure that if the data value and display text are both empty, we still write out an [] so we are in synch with the display text below.
						{
							w("["+QUOTE+""+QUOTE+COMMA);
						}
				
						// text
						if (col.ValueList.ValueListItems[i].DisplayText != null && col.ValueList.ValueListItems[i].DisplayText.Length!=0 && col.ValueList.DisplayStyle != ValueListDisplayStyle.DataValue)
						{	
							// Display text is used only when the value list is not set to show
							// data values; otherwise the data value is shown, and it falls back to
							// empty.
							w(QUOTE+col.ValueList.ValueListItems[i].DisplayText.Replace("\"", "\\\"")+QUOTE
								+ "]"
								+( i == col.ValueList.ValueListItems.Count - 1 ? "" : COMMA));
						}
						else if (col.ValueList.ValueListItems[i].DataValue != null && col.ValueList.ValueListItems[i].DataValue.ToString().Length!=0)
						{
							w(QUOTE+col.ValueList.ValueListItems[i].DataValue.ToString().Replace("\"", "\\\"")+QUOTE
								+ "]"
								+( i == col.ValueList.ValueListItems.Count - 1 ? "" : COMMA));
						}
						else //Make sure that if the data value and display text are both empty, we still write out an [] so we are in synch with the display text below.
						{
							// This keeps each item a two-element pair even when both value and
							// text are empty, so value and text stay matched by index.
							w(QUOTE+QUOTE
								+ "]"
								+( i == col.ValueList.ValueListItems.Count - 1 ? col.NullText == null ? "" : col.NullText : COMMA));
						}
					}
				}

				// Make sure this is not null so it can be compared further down.
				string editorClientID = "";

				// If there is no WebCombo, the id stays empty rather than null, so it can still be
				// written into the string.
				if ( col.ValueList.WebCombo != null )
				{
					// Strip ":" from the client id and replace "_" with "x".
					editorClientID = col.ValueList.WebCombo.ClientID.Replace(":", "");
					// Example: a ClientID of "a:b_c" becomes "abxc".
					editorClientID = editorClientID.Replace("_", "x");
				}
				

				if ( col.EditorControlID != null && col.EditorControlID.Length > 0 )
				{
					// We need to first find the editor control. If FindControl doesn't
					// return anything for the specified control id, then we need to look
					// within the siblings. If we don't find any in the siblings' naming
					// container then we need to go to the page until we find the control
					// with the editor control id.
					//
					Control editor = RenderDHTMLGrid.FindControlNearGrid( this.lo.Grid, col.EditorControlID );

					// If we have it, we check to see if it can provide what an embeddable
					// editor would.
					//
					if ( null != editor )
					{
						// Using the IProvidesEmbeddableEditor interface for finding out the
						// client id of the editor. This way all the editors can be supported
						// generically without specifying any specific type.
						//
						if ( editor is IProvidesEmbeddableEditor )
						{
							// EditorClientID is taken from the editor only when it accepts the
							// column's data type.
							if ( ((IProvidesEmbeddableEditor)editor).CanEditType( System.Type.GetType( col.DataType ) ) )
								col.EditorClientID = ((IProvidesEmbeddableEditor)editor).EditorClientID;
						}
						else
						{
							// An editor that is found but lacks the interface is an error. An
							// editor id that matches no control is ignored, and the column keeps
							// whatever EditorClientID it already had.
							throw new Exception( string.Format( SR.GetString("LE_EmbeddableEditorNotIProvideEmbeddableEditor"), col.EditorControlID, col.Id ) );
						}
					}
				}
				
				// find out if the templated column has templates
				int templateFlags = 0;
				
				// Bit flags: header 1, cell 2, footer 4. For example, a column with cell and
				// footer templates only writes 6.
				if (col is TemplatedColumn)
				{	
					TemplatedColumn tCol = col as TemplatedColumn;

					if (tCol.HeaderTemplate != null)
						templateFlags |= 1;

					if (tCol.CellTemplate != null)
						templateFlags |= 2;

					if (tCol.FooterTemplate != null)
						templateFlags |= 4;

				}

				// For a Custom column with its own EditorClientID, that id wins over the WebCombo
				// one. A DateTime default is always formatted in en-US, so the client gets the
				// same format whatever the server culture is.
				w(
					// close the value list array
					"]"+COMMA	
						
					// value list class name
					+QUOTE
					// This method will look at the valuelist style and return a name if necessary
					+ GetStyleName(col.ValueList.Style, lo.Name + DASH + valueListClassStr + DASH + band.Index + DASH + idx)

					+QUOTE + COMMA

					// editor control id
					+QUOTE+ (col.Type == ColumnType.Custom && col.EditorClientID != null && col.EditorClientID.Length > 0 ? col.EditorClientID : editorClientID)+ QUOTE + COMMA

					// default text
					+QUOTE+ ( col.DefaultValue == null ? col.NullTextResolved : col.DefaultValue is DateTime ? ((DateTime)col.DefaultValue).ToString( CultureInfo.CreateSpecificCulture("en-US") ) : col.DefaultValue.ToString())
					+ QUOTE + COMMA

					// Template info
					+templateFlags.ToString().ToLower(CultureInfo.CurrentCulture) + COMMA
					
					
					+"[" ); 

				// Add validators
				bool firstOne = false;
				ValidatorItem item;
				BaseValidator val;
				
				for ( int i = 0; i < col.Validators.Count; i++ )
				{
					// Validators are stored in a collection per column.
					// Get list of validators for column
					item = (ValidatorItem)(col.Validators[i]);
			
					// Find match within list of validator items
					for (int j = 0; j < lo.Grid.Page.Validators.Count; j++)
					{
						// Only BaseValidator instances are matched. A match also needs the same
						// naming container id as the grid, Enabled set and client script on.
						if (lo.Grid.Page.Validators[j] is BaseValidator)
						{
							val = (BaseValidator)lo.Grid.Page.Validators[j];
							// validator must be within same naming container as grid
							if (item.Value == val.ID && lo.Grid.NamingContainer.ID == val.NamingContainer.ID && val.Enabled == true && val.EnableClientScript == true)
							{
								// firstOne means an id has already been written, so a comma goes
								// before every id but the first.
								if (firstOne == true)
									w(COMMA);

								firstOne = true;
								// Write out id to client-side column object arrays
								w(QUOTE + val.UniqueID.Replace(":", "_") + QUOTE);
							}
						}
					}
				}

				// serialize the cellstyle for fixed headers
				
				string fixedheaderstyle = string.Empty;

				// Fixed cell styles are added first and the column's own cell style is appended
				// after them, so its declarations come last in the string.
				if (lo.UseFixedHeaders && col.Header.Fixed )
				{
					if( lo.HasFixedCellStyleDefault )
						fixedheaderstyle += writeStyles(lo.FixedCellStyleDefault,"");

					if( col.Band.HasFixedCellStyle )
						fixedheaderstyle += writeStyles(col.Band.FixedCellStyle,"");
					
				}

				if (col.HasCellStyle)
					fixedheaderstyle += writeStyles(col.CellStyle,"");

				w(
					// close the validator lists
					"]"+COMMA
						
					+QUOTE
					+(col.HasCellStyle?(col.CellStyle.CssClass != null && col.CellStyle.CssClass.Length != 0 && col.CellStyle.CssClass.Length > 0)?col.CellStyle.CssClass + " " : "":"")
					+(useFixedHeaders && !col.Header.Fixed ? lo.Name + "-" + cellDivFix + "-" + col.Band.Index + "-" + col.Index: "")
					+ QUOTE + COMMA

					+ QUOTE
					+ fixedheaderstyle
					+ QUOTE + COMMA
					+QUOTE + col.WidthResolved.ToString()+ QUOTE + COMMA
					+ col.AllowNull.ToString().ToLower() + COMMA
					// get this from the cell style or the row style
					+ ((col.HasCellStyle && col.CellStyle.Wrap || col.Band.RowStyleMerged.Wrap) ? true : false).ToString().ToLower() + COMMA
					+ col.ServerOnly.ToString().ToLower() + COMMA
							
					// serialize the header 
					+QUOTE + headerStyleStr + QUOTE + COMMA
					// serialize the cell button size
					+QUOTE + ((lo.Browser == BrowserTarget.IE5 && col.HasCellButtonStyle && (!col.CellButtonStyle.Width.IsEmpty || !col.CellButtonStyle.Height.IsEmpty)) ? "" : (col.CellButtonStyle.Width.IsEmpty ? "width:100%;" : "") + (col.CellButtonStyle.Height.IsEmpty ? "height:100%;" : "")) + QUOTE + COMMA
					//serialize the header fixed status
					+col.Header.Fixed.ToString().ToLower() + COMMA
					// serialize the footer style
					+QUOTE + footerStyleStr + QUOTE + COMMA
					// serialize the fixed header indicator
					+(int)col.Header.FixedHeaderIndicator + COMMA
					// serialize the footer text
					+QUOTE + ( col.HasFooter && col.Footer.Caption != null && col.Footer.Caption.Length > 0 ? col.Footer.Caption : "" ) + QUOTE + COMMA
					// serialize the column style
					+QUOTE + ResolveStyleString(col,1) + QUOTE + COMMA
					// serialize the Column Footer Style
					+QUOTE + ResolveColumnFooterStyleString(col,1) + QUOTE + COMMA
					+col.Header.StyleMerged.Wrap.ToString().ToLower()
					+"]");
				
				// This leaves no comma after the last column, so the array ends with a complete
				// entry.
				if ( idx < band.Columns.Count - 1 )
					w( COMMA );

				wl();
			}

			outdent();
			iwl("];");
		}

		#endregion //RenderColumnArray
				
		#endregion //Render Object Methods

		#region Utility/Internal Methods
		/// <summary>
		/// Returns the control with the given id, searched within the container
		/// (user control, form or page) that holds the grid.
		/// </summary>
		/// <param name="grid">The grid whose container is searched.</param>
		/// <param name="controlID">The unique id or id of the control to find.</param>
		/// <returns>The control found, or null.</returns>
		internal static Control FindControlNearGrid(UltraWebGrid grid, string controlID)
		{
			Control searchControl = null;

			// When OriginalForm is set, the search climbs from OriginalParent instead of the
			// current Parent.
			if ( null != grid.OriginalForm )				
				searchControl = grid.OriginalParent;					
			else
				searchControl = grid.Parent;					

			// find the container for this control
			while ( searchControl != null && ( ! (searchControl is UserControl) && ! (searchControl is HtmlForm) && ! (searchControl is Page) ) )
				searchControl = searchControl.Parent;
			
			// The top-level pass skips descending into user controls directly in the container.
			// The nested calls use the two-argument overload, which does scan user controls, so
			// only that first level is skipped.
			if ( null != searchControl )
				return FindControlOnPage( searchControl.Controls, controlID, false );
			
			return null;
		}
		
		// We need to first find the editor control. If FindControl doesn't
		// return anything for the specified control id, then we need to look
		// within the siblings. If we don't find any in the siblings' naming
		// container then we need to go to the page until we find the control
		// with the editor control id.
		//
		// ------------------------------------------------------------------
		internal static Control FindControlOnPage( ControlCollection controls, string controlID )
		{
			// The default does descend into user controls.
			return FindControlOnPage( controls, controlID, true );
		}
		
		/// <summary>
		/// This is a depth-first search that returns the first control whose UniqueID or ID equals
		/// controlID, or null when none matches. When scanUserControls is false, user controls in
		/// this collection are matched but not descended into.
		/// </summary>
		internal static Control FindControlOnPage( ControlCollection controls, string controlID, bool scanUserControls )
		{
			for ( int i = 0; i < controls.Count; i++ )
			{
				// UniqueID is tested before ID, but both are checked on the same control before
				// its children are searched, so an outer ID match beats a deeper UniqueID match.
				if ( controls[i].UniqueID == controlID )
					return controls[i];

				if ( controls[i].ID == controlID )
					return controls[i];

				if ( !(controls[i] is UserControl) || scanUserControls )
				{
					// Controls without children are not recursed into.
					if ( null != controls[i].Controls && controls[i].Controls.Count > 0 )
					{
						Control control = RenderDHTMLGrid.FindControlOnPage( controls[i].Controls, controlID );

						if ( null != control )
							return control;
					}
				}
			}

			return null;
		}
		// ------------------------------------------------------------------
		#endregion //Utility/Internal Methods
	}
}
