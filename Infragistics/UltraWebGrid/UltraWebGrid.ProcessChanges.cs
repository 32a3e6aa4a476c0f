/*
 * Applies the grid's client-side state changes on postback and, in a separate call, raises the
 * matching server events, undoing a change when its handler cancels. With fireEvents false, each
 * StateChange is applied to paging, rows, cells, columns, sorting or grouping, and the replaced
 * state is recorded in OldValue (sometimes also Tag) with Applied set. With fireEvents true, those
 * same fields are read back to fire the OnXxx handlers, most of which return true to roll the
 * change back. The event pass therefore depends on what the apply pass wrote, so both calls must
 * see the same StateChanges in that order. Each change's Type is mapped through a shared
 * name-to-number table to one switch case, after its Level has been resolved to a cell, column or
 * row. Edited cells are also gathered per row, together with a backup of their earlier values, so
 * row-level update handlers fire once per row after the loop.
 */
using RS = Infragistics.WebUI.UltraWebGrid.WebResources.DHTMLRes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.UltraWebGrid.WebResources;
using Infragistics.WebUI.UltraWebGrid.Serialization;
using Infragistics.WebUI.UltraWebGrid.PageRenderers;
using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using Infragistics.WebUI.Util.Serialization;
using CalcEngine = Infragistics.WebUI.CalcEngine;
using System.Xml.Serialization;
using Infragistics.WebUI.UltraWebGrid.Automation;

namespace Infragistics.WebUI.UltraWebGrid 
{
	/// <summary>
	/// A databound server control which provides a spreadsheet-like interface 
	/// for manipulating and displaying data that originates in a variety of 
	/// sources.
	/// </summary>
	public partial class UltraWebGrid : BaseDataList, 
        IPostBackDataHandler, 
        IPostBackEventHandler, 
        IUltraLicensedComponent, 
        INamingContainer, 
        IGetClientSideEvents, 
        IPlugInConsumer, 
        IProvideDesignTimeHtml, 
        ICanEditNavBar, 
        ISupportPresetSerialization, 
        CalcEngine.IUltraCalcParticipant,IResolveStyles
	{
	 
		/// <summary>
		/// Called to process the changes state 
		/// </summary>
		/// <param name="stateChanges"></param>
		internal void ProcessChanges(StateChanges stateChanges, bool fireEvents)
		{

            // The name-to-case table is built on first use and kept in a static field of
            // UltraGridUtils, so every grid shares it; the integers are the case labels of the
            // switch below and must stay in step with it.
            if (UltraGridUtils.dct_ProcessChanges == null)
            {
                Hashtable changeTypes = new Hashtable(38, 0.5f);
                changeTypes.Add("PageChanged", 0);
                changeTypes.Add("ExpandedRows", 1);
                changeTypes.Add("CollapsedRows", 2);
                changeTypes.Add("SelectedRows", 3);
                changeTypes.Add("SelectedColumns", 4);
                changeTypes.Add("SelectedCells", 5);
                changeTypes.Add("ResizedColumns", 6);
                changeTypes.Add("ResizedRows", 7);
                changeTypes.Add("ChangedCells", 8);
                changeTypes.Add("AddedRows", 9);
                changeTypes.Add("DeletedRows", 10);
                changeTypes.Add("SortedColumns", 11);
                changeTypes.Add("ScrollLeft", 12);
                changeTypes.Add("ScrollTop", 13);
                changeTypes.Add("ActiveCell", 14);
                changeTypes.Add("ActiveRow", 15);
                changeTypes.Add("ColumnGroup", 16);
                changeTypes.Add("ColumnMove", 17);
                changeTypes.Add("MoveRow", 18);
                UltraGridUtils.dct_ProcessChanges = changeTypes;
            }


			// An empty list returns here, after the shared table exists but before child controls
			// are ensured or any handler is checked.
			if ( stateChanges.Count == 0 )
				return;

			// These two parallel lists stay null unless the event pass has a row-update handler;
			// entry n of alchangedRowsOrg is a backup row holding the earlier values of the cells
			// edited in entry n of alchangedRows.
			ArrayList alchangedRows = null;
			ArrayList alchangedRowsOrg = null;

			// Ssetup to Handle Batch Updates if Needed.
			if( fireEvents )
			{
				// Batch collection is set up only when the UpdateRow or UpdateRowBatch event has a
				// handler, and every later use checks alchangedRows for null first.
				if ( UpdateRowHandled() || UpdateRowBatchHandled() )
				{
					alchangedRows = new ArrayList();
					alchangedRowsOrg = new ArrayList();
				}
			}

			// Child controls are ensured once, before the loop resolves any level against the
			// grid's rows, cells and columns.
			EnsureChildControls();
			for(int i = 0; i < stateChanges.Count; i++)
			{
				// Before the switch, the change's target is looked up from its Type name and
				// Level: cell types fill cell, row and col; column types fill col; the other types
				// fill row when a Level is given.
				StateChange stateChange =  stateChanges[i];

				UltraGridRow row = null;
				UltraGridCell cell = null;
				UltraGridColumn col = null;

				// A substring test picks the lookup, so SelectedCells, ChangedCells and ActiveCell
				// take this branch, and names containing "Column" take the next one.
				if (stateChange.Type.IndexOf ("Cell") >= 0)
				{
					// In the event pass the ChangedCells apply branch may have left the edited
					// cell in Tag; that cell is used directly, and the level is resolved only when
					// Tag gives no cell or the cell has no column.
					if(fireEvents && stateChange.Tag != null)
					{
						cell = stateChange.Tag as UltraGridCell;
					}

					if( cell == null || cell.Column == null)
						cell = ResolveCellLevel (stateChange.Level);

					// An unresolved cell skips the change in both passes.
					if (cell == null)
						continue;

					row = cell.Row;
					col = cell.Column;
				}
				else if (stateChange.Type.IndexOf ("Column") >= 0)
				{
					// SelectedColumns, ResizedColumns, SortedColumns, ColumnGroup and ColumnMove
					// need a column; without one the change is skipped.
					col = ResolveColumnLevel(stateChange.Level);
					if (col == null)
						continue;
				}
				else
				{
					// AddedRows resolves nothing here because its Level is the path to a row that
					// does not exist yet; the AddedRows case walks that path itself.
					if(stateChange.Type == "AddedRows")
					{
						// Don't do anything this is used to get the completed 
					}
					else if(stateChange.Type == "DeletedRows" && stateChange.Applied == true)
					{
						// This state needs to be used in the TrackPageStateChanges so the selected row indexes can be changed
						// if rows get deleted.

					}
					else
					{
						// A null or empty Level leaves row null, as used by PageChanged,
						// ScrollLeft and ScrollTop, which never touch a row.
						if(stateChange.Level != null && stateChange.Level.Length > 0 )
						{
							// A row type whose Level cannot be resolved is skipped.
							row = this.ResolveRowLevel (stateChange.Level);
							if (row == null)
							{
								// During an XmlHttpRequest, an expand for a row that is not loaded
								// is kept in rowToExpand as its index path before the change is
								// skipped; for example "0_3_1" becomes {0, 3, 1}, and int.Parse
								// throws on a non-numeric part.
								if(stateChange.Type == "ExpandedRows" && stateChange.Level != null && stateChange.Level.Length > 0 && IsXmlHttpRequest)
								{
									string[] levels = stateChange.Level.Split( '_');
									this.rowToExpand = new int[levels.Length];
									for(int counter = 0; counter < this.rowToExpand.Length; counter++)
									{
										this.rowToExpand[counter] = int.Parse(levels[counter]);
									}
								}
								continue;
							}
						}

					}
					

				}

				// A Type not present in the table is ignored.
				object changeType = UltraGridUtils.dct_ProcessChanges[stateChange.Type];
				if (changeType == null)
					continue;
				
				// Each case has two branches: with fireEvents false it applies the change and
				// records OldValue and Applied; with fireEvents true it fires the event for an
				// applied change and restores the recorded state on cancel. A continue moves to
				// the next change, and a break leaves the switch.
				switch ( (int)changeType )
				{
                    #region Pager
					case 0://  "PageChanged":
                        {
                            // With paging off, page changes are ignored in both passes.
                            if (lo.Pager.AllowPaging == false)
                                continue;

                            if (fireEvents)
                            {
                                // After the apply pass, CurrentPageIndex holds the new page and
                                // OldValue the page before it, so iNewPageOldIndex is the new page
                                // and iOldPageNewIndex is the page to go back to if the handler
                                // cancels.
                                if (!stateChange.Applied)
                                    continue;
                                int iNewPageOldIndex = lo.Pager.CurrentPageIndex;
                                int iOldPageNewIndex = (int)stateChange.OldValue;

                                // With internal row management and load on demand other than
                                // Automatic, the event fires here; a cancel resets the rows,
                                // restores the old page and regroups.
                                if (this.lo.EnableInternalRowsManagement && lo.LoadOnDemand != LoadOnDemand.Automatic)
                                {
                                    if (!OnPageIndexChanged(iNewPageOldIndex, iOldPageNewIndex))
                                        continue;

                                    ResetRowsOld();

                                    lo.Pager.CurrentPageIndex = iOldPageNewIndex;
                                    PerformGroupRows();
                                    continue;
                                }
                                else if (this.InitializeDataSourceHandled())
                                {
                                    if (!OnPageIndexChanged(iNewPageOldIndex, iOldPageNewIndex))
                                        continue;

                                    this.bInsidePageChange = true;
                                    if (this.lo.LoadOnDemand == LoadOnDemand.Automatic)
                                        this.lo.Rows.Clear();

                                    lo.Pager.CurrentPageIndex = iOldPageNewIndex;
                                    this.DataBind();
                                    this.bInsidePageChange = false;
                                    continue;
                                }
                            }
                            else
                            {
                                // In the apply pass, Value holds the new page index parsed through
                                // Convert.ToInt16, so a value outside the Int16 range throws; the
                                // old index goes into OldValue for the event pass.
                                int iNewPageIndex = System.Convert.ToInt16(stateChange.Value);
                                int iOldPageIndex = lo.Pager.CurrentPageIndex;

                                stateChange.OldValue = iOldPageIndex;
                                lo.Pager.CurrentPageIndex = iNewPageIndex;

                                // Without internal row management, or with Automatic load on
                                // demand, the rows for the new page come from the data source, so
                                // rebinding happens here while bInsidePageChange is true.
                                if (!lo.EnableInternalRowsManagement || lo.LoadOnDemand == LoadOnDemand.Automatic)
                                {
                                    this.bInsidePageChange = true;
                                    if (this.lo.LoadOnDemand == LoadOnDemand.Automatic)
                                        this.lo.Rows.Clear();

                                    // If an InitializeDataSource handler exists and
                                    // OnInitializeDataSource returns false, the grid is bound and
                                    // the page event waits for the event pass; otherwise
                                    // OnPageIndexChanged fires now, and a true result restores the
                                    // old page and leaves the change unapplied.
                                    if (this.InitializeDataSourceHandled() && !this.OnInitializeDataSource())
                                    {
                                        DataBind();
                                    }
                                    else if (OnPageIndexChanged(iNewPageIndex, iOldPageIndex))
                                    {
                                        this.bInsidePageChange = false;
                                        lo.Pager.CurrentPageIndex = iOldPageIndex;
                                        continue;
                                    }
                                    this.bInsidePageChange = false;
                                }

                                stateChange.Applied = true;

                                // We  only need to reapply the current paging for
                                // an UltraGrid with internal row management enabled
                                // If ActiveRow was changed to a Row that is on another page - then we 
                                // need to move to that page not the old one.
                                //
                                iNewPageIndex = lo.Pager.CurrentPageIndex;
                                // The current index is read again before ResetRowsOld and written
                                // back after it, so whichever page is current at this point is the
                                // one kept.
                                ResetRowsOld();
                                lo.Pager.CurrentPageIndex = iNewPageIndex;
                                
                                // The grouped rows are rebuilt for the page only with internal row
                                // management.
                                if (!lo.EnableInternalRowsManagement)
                                    continue;
                                PerformGroupRows();
                            }
                            break;
                        }
                    #endregion Pager
                    #region Row
					// In the event pass, OnExpandRow returning true collapses the row again;
					// otherwise, with Manual load on demand, a row that has no children yet gets
					// them through OnDemandLoad.
					case 1:// "ExpandedRows":
                        if (fireEvents)
                        {
                            if (!stateChange.Applied)
                                continue;
                            if (OnExpandRow(row))
                                row.Expanded = false;
                            else if (lo.LoadOnDemand == LoadOnDemand.Manual && !row.HasChildRows)
                                OnDemandLoad(row);
                        }
                        else
                        {
                            // In the apply pass an already expanded row is skipped, so an expand
                            // that changes nothing never reaches the event pass.
                            if (row.Expanded)
                                continue;

                            row.Expanded = true;

                            // Automatic and Xml load on demand need a rebind to fetch the new
                            // children, which is requested through needDataBind.
                            if (DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic || lo.LoadOnDemand == LoadOnDemand.Xml)
                                needDataBind = true;

                            stateChange.Applied = true;
                        }
                        break;



					// Unlike ExpandedRows, an unapplied CollapsedRows change seen with fireEvents
					// true falls into the else branch and is applied there rather than skipped.
					case 2:// "CollapsedRows": 
                        if (fireEvents && stateChange.Applied)
                        {
                            if (OnCollapseRow(row))
                                row.Expanded = true;
                        }
						else
						{
							if (!row.Expanded)
								continue;

							row.Expanded = false;
							// Only Automatic load on demand requests a rebind on collapse.
							if (DisplayLayout.LoadOnDemand == LoadOnDemand.Automatic)
								needDataBind = true;

							stateChange.Applied = true;
						}
						break;
					// The event pass only sets selRowsChanged, and only for applied changes whose
					// Value is exactly "true"; the apply pass selects the row without reading
					// Value.
					case 3:// "SelectedRows":
						if (fireEvents)
						{
							if (!stateChange.Applied || stateChange.Value != "true" ) break; // OPTIMIZATION
							selRowsChanged = true;
						}
						else
						{

							if (row.Selected)
								continue;

							row.Selected = true;

							stateChange.Applied = true;
						}
						break;

					// The target index for a column move is computed the same way in both passes,
					// before the fireEvents branch.
					case 17:// "ColumnMove":
                        {
                            int newPosition = 0;
                            #region Column moving

				            UltraGridColumn adjustToCol = null;

                            bool allowBefore = true;

                            // A one-field Value carries the new index directly; a longer Value is
                            // read at field 3, a "true" or "false" before-flag, and field 5, the
                            // index of the reference column in the band.
                            string[] decodedValue = RenderDHTMLGrid.UrlDecode(stateChange.Value).Split(':');

                            if (decodedValue.Length == 1)
                            {
                                // decoding old state
                                newPosition = Int32.Parse(decodedValue[0]);
                            }
                            else
                            {
                                
                                allowBefore = (decodedValue[3].Equals("true") ? true : false);
                                // When the indexer yields null for the reference column, the whole
                                // method returns, so the remaining changes and the batch row
                                // updates are not processed in that call.
                                adjustToCol = col.Band.Columns[Int32.Parse(decodedValue[5])];

                                if (adjustToCol == null)
                                    return;

                                // The offset allows for the moved column leaving its old slot:
                                // column 1 before column 4 gives 4 - 1 = 3, column 1 after column
                                // 4 gives 4, column 5 before column 2 gives 2, and column 5 after
                                // column 2 gives 2 + 1 = 3.
                                newPosition = adjustToCol.Index +
                                    ((col.Index < adjustToCol.Index) 
                                            ? (allowBefore ? -1 : 0) : (allowBefore? 0 : 1));
                            } 
                             

                           
                            #endregion Column moving

							if (fireEvents)
							{
								if (!stateChange.Applied)
									continue;
                                #region Column moving
								// By the time of the event pass the column has already been moved,
								// so it is found at newPosition; a cancel moves it back to the
								// index kept in OldValue.
								UltraGridColumn column = col.Band.Columns[newPosition];
                                

                                if (OnColumnMove(column,newPosition))
                                {
                                    //BUG FIX 7102 Fire Column Move on the Server
                                    column.Move((int)stateChange.OldValue);
                                    break;
                                }

                                #endregion Column moving
							}
							else
							{
								// The original index is saved before moving so the event pass can
								// undo the move.
								stateChange.OldValue = col.Index;
								col.Move(newPosition);

								stateChange.Applied = true;
							}

							break;
						}
						
					// SelectedColumns follows the SelectedRows pattern, using selColsChanged and
					// col.Selected.
					case 4:// "SelectedColumns":
						if (fireEvents)
						{
							if (!stateChange.Applied || stateChange.Value != "true" ) break; // OPTIMIZATION
							selColsChanged = true;
						}
						else
						{
							if (col.Selected)
								continue;

							col.Selected = true;

							stateChange.Applied = true;
						}
						break;
					// SelectedCells follows the same pattern, using selCellsChanged and
					// cell.Selected.
					case 5:// "SelectedCells":
						if (fireEvents)
						{
							if (!stateChange.Applied || stateChange.Value != "true") break; // OPTIMIZATION
							selCellsChanged = true;
						}
						else
						{
							if (cell.Selected)
								continue;

							cell.Selected = true;

							stateChange.Applied = true;
						}
						break;
					#endregion
					#region Resizing
					// As with CollapsedRows, an unapplied change seen in the event pass falls into
					// the apply branch.
					case 6:// "ResizedColumns":
						if(fireEvents && stateChange.Applied)
						{
							// Call the event if its enabled
							if(OnColumnSizeChange(col,col.Width))
							{
								// If cancled, need to set the old value				
								col.Width = (Unit)stateChange.OldValue;
							}
						}
						else
						{
							// Save the old info	
							stateChange.OldValue = col.Width;
							// Value is a whole number converted to a pixel Unit, and the change
							// counts as applied only if the width differs; for example, a width of
							// 100px and a Value of "100" leave Applied false, so no event fires.
							col.Width = int.Parse(stateChange.Value);
							if ( col.Width != (Unit)stateChange.OldValue )
								stateChange.Applied = true;
						}
						break;
					// Row height follows the column-width logic, except that the event pass skips
					// unapplied changes instead of applying them.
					case 7:// "ResizedRows":
						if(fireEvents)
						{
							if(!stateChange.Applied) break;// OPTIMIZATION
							// Call the event if its enabled
							if(OnRowSizeChange(row))
							{
								// If cancled, need to set the old value				
								row.Height = (Unit)stateChange.OldValue;
							}
						}
						else
						{
							// Save the old info	
							stateChange.OldValue = row.Height;
							row.Height = int.Parse(stateChange.Value);
							if ( row.Height != (Unit)stateChange.OldValue )
								stateChange.Applied = true;
						}
						break;
					#endregion
					#region Updates
					// The event pass handles the edited cell and, for merged columns, the cells
					// below it that now hold the same value, firing cell events for each of them.
					case 8:// "ChangedCells":
          if (fireEvents)
          {
            if (!stateChange.Applied)
              continue;

            bool again2 = true;
            while (again2)
            {
              again2 = false;

              // Events fire only when the value differs from what the apply pass recorded: either
              // the cell still points to this change through CurrentCellChange and no longer
              // equals a non-null OldValue, or OldValue was null and the cell now has a value.
              if ((cell.CurrentCellChange != null && cell.CurrentCellChange == stateChange &&
                     stateChange.OldValue != null && !stateChange.OldValue.Equals(cell.Value)) ||
                  (stateChange.OldValue == null && stateChange.OldValue != cell.Value))
              {

                // The current flags are saved before the handlers run, so the handlers see the
                // cell as changed and an unchanged row as Modified.
                bool dataChanged = cell.DataChanged;
                DataChanged rowDataChanged = cell.Row.DataChanged;
                cell.DataChanged = true;
                if (cell.Row.DataChanged == DataChanged.None)
                  cell.Row.DataChanged = DataChanged.Modified;
                this.OnUpdateCell(cell, stateChange.OldValue);
                this.OnUpdateCellBatch(cell, stateChange.OldValue);
                // If a handler puts back the very object held in OldValue (a reference
                // comparison), the edit counts as undone and the saved flags return; otherwise
                // gridUpdated records that data changed.
                if (stateChange.OldValue == cell.Value)
                {
                  cell.DataChanged = dataChanged;
                  cell.Row.DataChanged = rowDataChanged;
                }
                else
                  gridUpdated = true;
                    // A templated column's item for this cell is rebound so the template reflects
                    // the current value, but only when the item index lies within CellItems.
                    if (cell.Column is TemplatedColumn)
                    {
                        TemplatedColumn col2 = (TemplatedColumn)cell.Column;
                        if (col2.CellTemplate != null && cell.CellItemIndex != -1 && col2.CellItems != null && col2.CellItems.Count > cell.CellItemIndex)
                            col2.CellItems[cell.CellItemIndex].DataBind();
                    }

                // Batch tracking keeps one entry per row: the search stops at an existing entry,
                // leaving index below Count, and writes this change's old value into that backup
                // row's cell for the same column.
                if (alchangedRows != null)
                {
                  int index = 0;

                  for (index = 0; index < alchangedRows.Count; ++index)
                  {
                    if ((UltraGridRow)alchangedRows[index] == cell.Row)
                    {
                      // if an existing entry was found, then project our changes on that entry:
                      // for batch updates it is necessary to have the most recent value of the cell
                      // and the very first initial value for that very cell
                      ((UltraGridRow)alchangedRowsOrg[index]).Cells[cell.Column.Index].Value = stateChange.OldValue;
                  break;
                }
                  }

                  // Only when the search ran to the end is the row new: a backup row is created
                  // under the same parent collection with one empty cell per cell of the edited
                  // row, and only the edited column's cell receives the old value.
                  if (index == alchangedRows.Count)
                  {
                    alchangedRows.Add(cell.Row);
                    UltraGridRow backupRow = new UltraGridRow();
                    backupRow.setParentCollection(cell.Row.ParentCollection);
                      for (index = 0; index < cell.Row.Cells.Count; index++ )
                      {
                          backupRow.Cells.Add();
                      }
                      backupRow.Cells[cell.Column.Index].Value = stateChange.OldValue;
                    alchangedRowsOrg.Add(backupRow);
                  }
                }
                // end if alchangedRows != null
              }

              // When MergeCells is true, we will need to update the cell
              // beneath too
              if (cell.Column != null && cell.Column.MergeCells && row.NextRow != null &&
                  row.DataChanged != DataChanged.Added)
              {
                // this will work for Flat and Unexpandable Hierarchical recordsets
                if (this.lo.ViewType == ViewType.Flat ||
                    ((!row.HasChildRows ||
                    row.Band.ExpandableResolved == Expandable.No)))
                {
                  // For merged columns in a flat view, or a row with no child rows or a
                  // non-expandable band, the walk moves to the next row when its cell holds the
                  // same current value (both null, or Equals), so every merged cell below also
                  // gets events; added rows are excluded.
                  if ((row.ParentCollection[row.Index + 1].Cells[cell.Column.Index].Value == null && cell.Value == null) ||
                    (cell.Value != null && cell.Value.Equals(row.NextRow.Cells[cell.Column.Index].Value)))
                  {
                    cell = row.NextRow.Cells[cell.Column.Index];
                    row = row.NextRow;

                    again2 = true;
                  }
                }
              }
            }
						}
						else
						{
							// In the apply pass the current value is kept as OldValue before
							// anything is written.
							stateChange.OldValue = cell.Value;
							// A Value of "%01" is stored as an empty string before decoding.
							if(stateChange.Value == "%01")
								stateChange.Value = "";
              // The again flag drives the walk down merged cells, and fullAttempt stops it as soon
              // as SetCellValue reports failure; one en-US culture is created outside the loop and
              // passed to every SetCellValue call, and a null or empty Value is used undecoded.
              bool again = true;
              bool fullAttempt = false;
              
              // Create the culture here, because it doesn't work inside the loop.
              System.Globalization.CultureInfo enUs = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
              // Decoding account for a special null character which is "+-"
              string nextValue = stateChange.Value != null && stateChange.Value.Length > 0 ? RenderDHTMLGrid.UrlDecode(stateChange.Value.Replace("+", "%2b-")) : stateChange.Value;

              while (again && !fullAttempt)
              {
                // When SetCellValue returns false, Applied is not set for that cell and the loop
                // ends after this pass, even if a merged cell below would match.
                fullAttempt = !this.SetCellValue(cell, nextValue, enUs);
                again = false;
                // Every cell written is tied to this change through CurrentCellChange, which the
                // event pass checks; Applied is set only when the new value differs from OldValue,
                // with null compared by presence.
                cell.CurrentCellChange = stateChange;
                if( !fullAttempt )
                {
                  if (cell.Value == null)
                  {
                    if (stateChange.OldValue != null)
                      stateChange.Applied = true;
                  }
                  else if (!cell.Value.Equals(stateChange.OldValue))
                    stateChange.Applied = true;
                }

                // Tag keeps the first cell whose value changed, so the event pass can start from
                // that cell.
                if (stateChange.Applied == true && stateChange.Tag == null)
                  stateChange.Tag = cell;

                // When MergeCells is true, we will need to update the cell
                // beneath too
                if (cell.Column != null && cell.Column.MergeCells && row.NextRow != null &&
                    row.DataChanged != DataChanged.Added)
                {
                  // this will work for Flat and Unexpandable Hierarchical recordsets
                  if (this.lo.ViewType == ViewType.Flat ||
                      ((!row.HasChildRows ||
                      row.Band.ExpandableResolved == Expandable.No)))
                  {
                    // Here the next row's cell is matched against the old value, so the edit
                    // spreads down the run of merged cells that showed the same value before, and
                    // each of them gets the new value on the next pass of the loop.
                    if ((row.ParentCollection[row.Index + 1].Cells[cell.Column.Index].Value == null && stateChange.OldValue == null) ||
                      (stateChange.OldValue != null && stateChange.OldValue.Equals(row.NextRow.Cells[cell.Column.Index].Value)))
                    {
                      cell = row.NextRow.Cells[cell.Column.Index];
                      row = row.NextRow;

                      again = true;
                    }
                  }
                }
              }
            }

						break;
					#endregion
					#region AddedRows
					// The event pass takes the row created in the apply pass from OldValue and
					// fires OnAddRow, then OnAddRowBatch only if the first did not cancel; a
					// cancel removes the row from its collection.
					case 9:// "AddedRows":
						if(fireEvents)
						{
							if(!stateChange.Applied || !stateChange.FireEvent) break; // OPTIMIZATION

							UltraGridRow newRow = (UltraGridRow)stateChange.OldValue;
							// A row without a parent collection is skipped, since neither the
							// handlers nor the removal could act on it.
							if ( newRow == null || newRow.ParentCollection == null )
								break;
							bool isCancled = false;
							isCancled = OnAddRow(newRow);
							if(!isCancled)
								isCancled = OnAddRowBatch(newRow);

							if ( isCancled )
								// if cancled, remove it
                                newRow.ParentCollection.Remove(newRow);
							else
								gridUpdated = true;
						}
						else
						{
                            // In the apply pass the new row tracks view state whenever the layout
                            // does.
                            UltraGridRow row2 = new UltraGridRow(lo.IsTrackingViewState);
                            
							// Decode from the state
							string[] rows = stateChange.Level.Split( '_');

							// Get the Last Row Collection
							RowsCollection rowscol = this.lo.Rows;
							// Level is an underscore-separated index path: each part but the last
							// picks a row whose Rows become the next collection, and the last part
							// is not read. With internal row management and paging past page 1,
							// the first index is shifted by the earlier pages' rows, so "2_0" on
							// page 3 with PageSize 10 picks top-level row 22.
							int curpage = 0;
							if (this.lo.EnableInternalRowsManagement && this.lo.Pager.AllowPaging && this.lo.Pager.CurrentPageIndex > 1)
								curpage = (this.lo.Pager.CurrentPageIndex - 1) * this.lo.Pager.PageSize;
							for (int j = 0; j < rows.Length - 1; j++)
							{
								rowscol = rowscol[ Int32.Parse( rows[j] ) + curpage].Rows;
								curpage = 0;
							}
							
							
							// Add the row in the correct collection
							row2.setParentCollection(rowscol);

                            // we will need to set the row's child collection
                            if (rowscol.Band.Index < this.lo.Bands.Count - 1)
                                row2.Rows.Band = this.lo.Bands[rowscol.Band.Index + 1];

							// Add Cells For Each Column
							for ( int k = 0, len2 = rowscol.Band.Columns.Count; k < len2; k++)
							{
								// Create Cell
								UltraGridCell cell2 = new UltraGridCell ();

								// Add it
								row2.Cells.Add(cell2);

								// Set the value		
								cell2.Value = cell2.Column.DefaultValue;				
								// Each cell takes its column's DefaultValue, read through
								// cell2.Column after the cell joins the row, and is flagged as
								// changed.
								cell2.DataChanged = true;
							}

							// Set All Datachanged to Added
							row2.DataChanged = DataChanged.Added;

							// Get New Row Index and Update Pager
							if (rowscol.Band.Index == 0 && this.lo.EnableInternalRowsManagement && this.lo.Pager.AllowPaging && this.lo.Pager.CurrentPageIndex * this.lo.Pager.PageSize < rowscol.Count)
								rowscol.Insert(this.lo.Pager.CurrentPageIndex * this.lo.Pager.PageSize, row2, true);
							else
								rowscol.Add(row2, true, false);

							// With internal row management and paging, a top-level row is inserted
							// at CurrentPageIndex * PageSize when that lies inside the collection,
							// so page 2 of size 10 inserts at 20, just after that page's rows;
							// otherwise the row is appended. The new row is kept in OldValue for
							// the event pass.
							stateChange.OldValue = row2;

							stateChange.Applied = true;
						}

						break;
					#endregion
					#region DeletedRows
					// In the event pass the row comes from OldValue and its former index from
					// Value; the row is marked Deleted while OnDeleteRow and then OnDeleteRowBatch
					// run, and a cancel restores its DataChanged and reinserts it at that index.
					case 10:// "DeletedRows":
						if(fireEvents)
						{
							if(!stateChange.Applied || !stateChange.FireEvent) break; // OPTIMIZATION

							row = (UltraGridRow)stateChange.OldValue;
							if ( row == null )
								break;


							// Save The Data Changed
							DataChanged startChange = row.DataChanged;

							// Set to Deleted
							row.DataChanged = DataChanged.Deleted;

							// Call he client event
							bool isCancled = false;
							isCancled = OnDeleteRow(row, int.Parse(stateChange.Value));
							if(!isCancled)
								isCancled =  OnDeleteRowBatch(row, int.Parse(stateChange.Value));

							if ( isCancled )
							{
								// if cancled, turn off delete and remove from page
								row.DataChanged = startChange;
								
								// in case the row was preceded by a group by row,
								// we will need to take this into account
								int index = int.Parse(stateChange.Value);
								// re-insert the row
								row.ParentCollection.Insert(index, row, true);
							}
							else
								gridUpdated = true;
						}
						else
						{
							// Set Active Row and Active Cell if Needed
							if ( this.lo.ActiveRow == row )
								this.lo.ActiveRow = null;
							// In the apply pass a deleted row must not stay active or selected, so
							// an ActiveRow equal to it, an ActiveCell on it and its selection
							// entry are all cleared first.
							if ( this.lo.ActiveCell != null &&  this.lo.ActiveCell.Row == row )
								this.lo.ActiveCell = null;

							// Remove from selected
							if ( this.lo.SelectedRows.Contains ( row ) )
								this.lo.SelectedRows.Remove ( row );

							// Save to state
							stateChange.OldValue = row;
							// The row and its index are saved so the event pass can reinsert it on
							// cancel.
							stateChange.Value = row.Index.ToString();

							// Save it's parent Row Collection
							RowsCollection rowscol = row.ParentCollection;

							// Remove it
							rowscol.Remove ( row, true );
							// After removal the row is pointed back at its old collection, which
							// the cancel path uses through row.ParentCollection.
							row.setParentCollection(rowscol);

							// When removal empties a collection owned by a group-by row, that
							// group row is removed as well, and the check repeats upward until a
							// collection is non-empty or its owner is not a group-by row.
							while( rowscol.Count == 0  )
							{
								row = (UltraGridRow)rowscol.Owner;
								if( row == null || !(row is Infragistics.WebUI.UltraWebGrid.GroupByRow))
									break;
								rowscol = row.ParentCollection;								
								row.ParentCollection.Remove( row );
							}

							stateChange.Applied = true;
						}
						break;
					#endregion
					#region Sorting
					// A run of consecutive SortedColumns changes is handled as one, with i
					// advanced past each change that is folded in.
					case 11:// "SortedColumns":
                        {
                            CalcEngine.IUltraCalcManager saveCalcMgr = null;
                            // When the layout has a calc reference, the calc manager is detached
                            // for the sort and reattached at the end of this case.
                            if (this.lo.HasCalcReference)
                            {
                                saveCalcMgr = this.CalcManager;
                                this.CalcManager = null;
                            }

                            UltraGridColumn column = null;

                            if (fireEvents)
                            {
                                if (stateChange.Applied)
                                {
                                    // Consecutive sort changes are reported once, for the last column
                                    column = col;
                                    // The loop moves i to the last SortedColumns change in the run
                                    // and keeps column as the last column that resolved;
                                    // OnSortColumn then gets -1 for band and column when none
                                    // resolved, and true as its last argument when the decoded
                                    // Value starts with "false".
                                    while (col != null)
                                    {
                                        column = col;
                                        col = null;
                                        if (i < stateChanges.Count - 1 && stateChanges[i + 1].Type == "SortedColumns")
                                        {
                                            i++;
                                            stateChange = stateChanges[i];
                                            col = ResolveColumnLevel(stateChange.Level);
                                        }
                                    }

                                    // Fire the event first
                                    if (this.OnSortColumn(column == null ? -1 : column.Band.Index,
                                    column == null ? -1 : column.Index, RenderDHTMLGrid.UrlDecode(stateChange.Value).StartsWith("false")))
                                    {
                                        // if canceled
                                        for (int index1 = 0; index1 < this.lo.Bands.Count; ++index1)
                                        {
                                            // On cancel, every band's sort is cleared (indicators
                                            // become None unless Disabled, and SortedColumns is
                                            // emptied), then the saved column and indicator pairs
                                            // are added back.
                                            for (int sortedColumnIndex = 0; sortedColumnIndex < this.lo.Bands[index1].SortedColumns.Count; ++sortedColumnIndex)
                                            {
                                                if (this.lo.Bands[index1].SortedColumns[sortedColumnIndex].SortIndicator != SortIndicator.Disabled)
                                                    this.lo.Bands[index1].SortedColumns[sortedColumnIndex].SortIndicator = SortIndicator.None;
                                            }
                                            this.lo.Bands[index1].SortedColumns.Clear();
                                        }
                                        ArrayList list = (ArrayList)stateChange.OldValue;
                                        for (int index1 = 0; index1 < list.Count; ++index1)
                                        {
                                            Pair pair = (Pair)list[index1];
                                            UltraGridColumn sortedColumn = (UltraGridColumn)pair.First;
                                            sortedColumn.SortIndicator = (SortIndicator)pair.Second;
                                            sortedColumn.Band.SortedColumns.Add(sortedColumn);
                                        }

                                        // Xml load on demand with a row range drops its rows, and
                                        // an empty grid is rebound unless OnInitializeDataSource
                                        // returns true.
                                        if (this.lo.LoadOnDemand == LoadOnDemand.Xml && this.lo.RowsRange > 0)
                                            this.lo.Rows.Clear();

                                        if (this.lo.Rows.Count == 0 && !this.OnInitializeDataSource())
                                        {
                                            DataBind();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Before the apply pass changes anything, the sort columns after
                                // each band's leading group-by columns are saved as column and
                                // indicator pairs for the event pass to restore.
                                ArrayList sortedColsCollectionBackup = new ArrayList();
                                
                                //Remember the current state
                                for (int bandIteration = 0; bandIteration < this.Bands.Count; ++bandIteration)
                                {
                                    if (this.Bands[bandIteration].SortedColumns.Count > 0)
                                    {
                                        int column2 = 0;
                                        while (column2 < this.Bands[bandIteration].SortedColumns.Count && this.Bands[bandIteration].SortedColumns[column2].IsGroupByColumn)
                                            ++column2;
                                        for (; column2 < this.Bands[bandIteration].SortedColumns.Count; ++column2)
                                        {
                                            sortedColsCollectionBackup.Add(new Pair(this.Bands[bandIteration].SortedColumns[column2], this.Bands[bandIteration].SortedColumns[column2].SortIndicator));
                                        }
                                    }
                                }

                                stateChange.OldValue = sortedColsCollectionBackup;

                                while (col != null)
                                {
                                    // Value decodes to "bool:int": true drops the band's existing
                                    // non-group-by sort columns before this one is added, and the
                                    // int becomes the column's SortIndicator.
                                    string strBuffer = RenderDHTMLGrid.UrlDecode(stateChange.Value);
                                    string[] buffer = strBuffer.Split(new char[] { ':' });
                                    bool newSortOrder = bool.Parse(buffer[0]);
                                    int sortInd = int.Parse(buffer[1]);

                                    // When we are adding the new column to the SortedColumns,
                                    // We need to remove any previous sort indicators from all the 
                                    // columns before the position determined by SortedColIndex
                                    if (newSortOrder)
                                    {
                                        // Sort columns are removed from the end until a group-by
                                        // column or an empty list is reached, so group-by columns
                                        // keep their place at the front.
                                        while (col.Band.SortedColumns.Count != 0 &&
                                    !col.Band.SortedColumns[col.Band.SortedColumns.Count - 1].IsGroupByColumn)
                                        {
                                            // Add check for Disabled
                                            UltraGridColumn col2 = col.Band.SortedColumns[col.Band.SortedColumns.Count - 1];

                                            if (col2.SortIndicator != SortIndicator.Disabled)
                                                col2.SortIndicator = SortIndicator.None;

                                            col.Band.SortedColumns.Remove(col2);

                                        }
                                    }
                                    col.Band.SortedColumns.Add(col);
                                    col.SortIndicator = (SortIndicator)sortInd;

                                    // A bound column appends its name to the band's sortOrder
                                    // text, comma-separated, with " DESC" for descending; from an
                                    // empty sortOrder, sorting Name ascending and then Age
                                    // descending gives "Name,Age DESC".
                                    if (col.IsBound)
                                        col.Band.sortOrder += ((col.Band.sortOrder.Length == 0) ? "" : ",") + col.BaseColumnName + (col.SortIndicator == SortIndicator.Descending ? " DESC" : "");

                                    stateChange.Applied = true;
                                    col = null;
                                    // A following SortedColumns change is folded into this loop,
                                    // so columns sorted together are all applied before a single
                                    // reload.
                                    if (i < stateChanges.Count - 1 && stateChanges[i + 1].Type == "SortedColumns")
                                    {
                                        col = ResolveColumnLevel(stateChanges[i + 1].Level);
                                        i++;
                                        stateChange.Applied = true;
                                        stateChange = stateChanges[i];
                                    }
                                }
                                // After sorting, rows are dropped for Xml load on demand with a
                                // row range; an empty grid is rebound unless
                                // OnInitializeDataSource returns true, and otherwise the group
                                // rows are rebuilt.
                                if (this.lo.LoadOnDemand == LoadOnDemand.Xml && this.lo.RowsRange > 0)
                                    this.lo.Rows.Clear();

                                if (this.lo.Rows.Count == 0 && !this.OnInitializeDataSource())
                                {
                                    DataBind();
                                }
                                else
                                {
                                    { PerformGroupRows(); }
                                }

                                stateChange.Applied = true;
                            }
                            if (saveCalcMgr != null)
                                this.CalcManager = saveCalcMgr;
                            break;
                        }
					#endregion
					#region Scrolling
					// Scroll positions are stored only in the apply pass and never mark the change
					// applied, so no event follows them.
					case 12:// "ScrollLeft":
						{
							if(fireEvents)
								continue;

							this.lo.scrollLeft = int.Parse(stateChange.Value);
						}
						break;
					case 13:// "ScrollTop":
					{
						// Save, but don't say the state changed. This way
						// we don't get flicker.
						//
						if(fireEvents)
							continue;

						this.lo.scrollTop = int.Parse(stateChange.Value);
					}
					break;
					#endregion
					#region Active Cell/Row
					// The apply pass saved whatever was active before in OldValue, either a cell
					// or only a row, so oldRow is taken from that cell's row or from the saved
					// row.
					case 14:// "ActiveCell":
						if(fireEvents)
						{
							if(!stateChange.Applied) break; // OPTIMIZATION
                            UltraGridCell oldCell = stateChange.OldValue as UltraGridCell;
							UltraGridRow oldRow;
							if(oldCell != null)
								oldRow = oldCell.Row;
							else
								oldRow = stateChange.OldValue as UltraGridRow;
							// When OnActiveCellChange does not cancel, a row event follows only if
							// the active row differs from the old one; a cancel of either event
							// makes the old cell active again, or the old row when no cell was
							// active.
							if(!OnActiveCellChange(cell,oldCell))
							{
								if((oldCell == null || oldCell.Row == lo.ActiveRow) && oldRow == lo.ActiveRow)
									break;

                                // The ActiveRow method isn't taking into account the ActiveCell so we'd never
                                // get to this piece of code. Now we should be comparing the previous active item to determine
                                // if something changed.
                                if (OnActiveRowChange(cell.Row, oldCell == null ? oldRow : oldCell.Row))
								{
									// Since the active cell wasn't changed. Change the ActiveRow
									if(oldCell != null)
										lo.ActiveCell = oldCell;
									else
										lo.ActiveRow = oldRow;
								}
							}
							else
							{
								// Change to old cell if cancled
								if(oldCell != null)
									lo.ActiveCell = oldCell;
								else
									lo.ActiveRow = oldRow;
							}
						}
						else
						{
							// OPTIMIZATION
							if(cell == null || cell == lo.ActiveCell)
								continue;

							// Save the old cell
							if(lo.ActiveCell != null)
								stateChange.OldValue = lo.ActiveCell;
							else
								stateChange.OldValue = lo.ActiveRow;

							// In the apply pass nothing is recorded for a cell that is already
							// active; otherwise the previous active cell, or the active row when
							// no cell is active, goes into OldValue.
							lo.ActiveCell = cell;
							stateChange.Applied = true;
						}
						break;
					// In the event pass OnActiveCellChange fires only when the active cell is not
					// the old one, and OnActiveRowChange fires only if that did not cancel and the
					// old cell was not on this row; when the row handler returns true, the old
					// cell or old row is made active again.
					case 15:// "ActiveRow":
						if(fireEvents)
						{
							if(!stateChange.Applied) break; // OPTIMIZATION
							UltraGridCell oldCell = stateChange.OldValue as UltraGridCell;
							UltraGridRow oldRow;
							if(oldCell != null)
								oldRow = oldCell.Row;
							else
								oldRow = stateChange.OldValue as UltraGridRow;

							if((lo.ActiveCell == oldCell
									|| !OnActiveCellChange(lo.ActiveCell,oldCell)) 
									&& ((oldCell == null || oldCell.Row != row) 
									&& OnActiveRowChange(row,oldCell == null ? oldRow : oldCell.Row)))
							{
								// Since the active cell wasn't changed. Change the ActiveRow
								if(oldCell != null)
									lo.ActiveCell = oldCell;
								else
									lo.ActiveRow = oldRow;

							}
						}
						else
						{
							// OPTIMIZATION
							if(row == null || row == lo.ActiveRow && lo.ActiveCell == null)
								continue;

							// The apply pass skips a row that is already active with no active
							// cell (&& binds tighter than ||); otherwise the prior active cell or
							// row is kept in OldValue before the row becomes active.
							stateChange.Applied = true;

							// Save the old row
							if(lo.ActiveCell != null)
								stateChange.OldValue = lo.ActiveCell;
							else
								stateChange.OldValue = lo.ActiveRow;

							lo.ActiveRow = row;
						}
						break;
					#endregion
					#region Group
					// Value decodes to colon-separated fields, where field 0 is "group" for
					// grouping and any other text ungroups; col is always resolved here, so its
					// band is read before the fireEvents branch.
					case 16:// "ColumnGroup":
						string[] groupDecode = RenderDHTMLGrid.UrlDecode(stateChange.Value).Split(':');
						UltraGridBand band = col.Band;
						if(fireEvents)
						{
							if(!stateChange.Applied) break; // OPTIMIZATION
							// When OnGroupColumn returns true, the four values saved by the apply
							// pass are read back by index 0 to 3 to undo the grouping.
							if(groupDecode[0].Equals("group"))
							{
								// Fire the event first
								if(!OnGroupColumn(col))
									break;
									
								// Restore the code
								ArrayList buffer = (ArrayList)stateChange.OldValue;
								int prevPageIndex = (int)buffer[0];
								int prevSortIndex = (int)buffer[1];
								HeaderClickAction headerClickAction = (HeaderClickAction)buffer[2];
								SortIndicator sortIndicator = (SortIndicator)buffer[3];

								col.IsGroupByColumn = false;

								if (lo.Pager.AllowPaging) 
                                    lo.Pager.CurrentPageIndex = prevPageIndex;
								
								// A saved sort position of -1 means the column was not in
								// SortedColumns, so it is not reinserted.
								if(prevSortIndex != -1)
									band.SortedColumns.Insert(prevSortIndex,col);
								
								col.HeaderClickAction = headerClickAction;
								col.SortIndicator = sortIndicator;       								

								if(!lo.EnableInternalRowsManagement)
									needPerformGroupRows = false;
							}
							else
							{
								// Fire the event first
								if(!OnUnGroupColumn(col))
									break;
  
								// Restore the code
                                int prevIndex = (int)stateChange.OldValue;
                                // Cancelling an ungroup restores the saved page when paging is on
                                // and makes the column a group-by column again.
                                if (lo.Pager.AllowPaging) 
                                    lo.Pager.CurrentPageIndex = prevIndex;
								
								col.IsGroupByColumn = true;								
								
								if(!lo.EnableInternalRowsManagement)
									needPerformGroupRows = false;
							}
						}
						else
						{
							// In the apply pass, grouping saves the page and resets it to 1 when
							// paging is on, and the column leaves its current sort position, which
							// is kept, or -1 if it had none.
							if (groupDecode[0].Equals("group"))
							{
								//Repairing CurrentPageIndex value since group by can fail
								int prevPageIndex = lo.Pager.CurrentPageIndex;
								if (lo.Pager.AllowPaging) 
                                    lo.Pager.CurrentPageIndex = 1;
							
								// Save the Group Columns Position
								int groupingPosition = band.SortedColumns.IndexOf ( col );
								if(groupingPosition != -1)
									band.SortedColumns.Remove(col);

								// Set the new group position
								int newGroupingPosition = 0;

								// -------------------------------------------------------------------------
								if ( 7 == groupDecode.Length && "col".Equals(groupDecode[4]) &&
									groupDecode[1].Equals( groupDecode[5] )  )
								{
									// With seven fields, field 4 equal to "col" and field 1 equal
									// to field 5, the column goes before the sort column whose
									// band index equals field 6; the count stops there, or runs to
									// the end if nothing matches.
									for ( int k = 0; k < band.SortedColumns.Count; k++ )
									{
										if ( int.Parse( groupDecode[6] ) == band.Columns.IndexOf(band.SortedColumns[k]) )
											break;

										++newGroupingPosition;
									}
								}
								else if ( groupDecode.Length < 6
									|| ( 6 == groupDecode.Length  && groupDecode[1] == groupDecode[5] ) )
								{
									// With fewer than six fields, or six fields where fields 1 and
									// 5 match, the column goes right after the leading group-by
									// columns; any other layout leaves position 0.
									for ( int k = 0; k < band.SortedColumns.Count; k++ )
									{
										if ( ! band.SortedColumns[k].IsGroupByColumn )
											break;

										++newGroupingPosition;
									}
								}
								// -------------------------------------------------------------------------

                                col.IsGroupByColumnInternal = true;
								// The regroup request is made here; the column's header click
								// action and sort indicator are then saved, and it gets SortMulti,
								// plus an Ascending indicator if it had None or Disabled.
								needPerformGroupRows = true;

								// Save Old Header Click Info
								HeaderClickAction prevHeaderClickAction = col.HeaderClickAction;
								SortIndicator prevSortIndicator = col.SortIndicator;

								col.HeaderClickAction = HeaderClickAction.SortMulti;
								if (col.SortIndicator == SortIndicator.None || col.SortIndicator == SortIndicator.Disabled)
									col.SortIndicator = SortIndicator.Ascending;

								// -------------------------------------------------------------------------
								if ( 7 == groupDecode.Length && groupDecode[3].Equals("false") && 
									newGroupingPosition < band.SortedColumns.Count && !groupDecode[4].Equals("band") &&
									groupDecode[1].Equals( groupDecode[5] ) )
								{
									// When field 3 is "false", field 4 is not "band", fields 1 and
									// 5 match and the position is inside the list, the column is
									// placed one slot later.
									++newGroupingPosition;
								}
								// -------------------------------------------------------------------------

								band.SortedColumns.Insert ( newGroupingPosition, col );
								col.setPrimaryCollection(band.Columns);

								// The buffer order (page, old sort position, header click action,
								// indicator) is the order in which the event pass reads indexes 0
								// to 3.
								ArrayList buffer = new ArrayList();
								buffer.Add ( prevPageIndex );
								buffer.Add ( groupingPosition );
								buffer.Add ( prevHeaderClickAction );
								buffer.Add ( prevSortIndicator );
								stateChange.OldValue = buffer;

							}
							else
							{
								// Ungrouping likewise resets to page 1 when paging is on and keeps
								// the previous page in OldValue.
								int prevIndex = lo.Pager.CurrentPageIndex;
								if (lo.Pager.AllowPaging) 
                                    lo.Pager.CurrentPageIndex = 1;

								col.IsGroupByColumn = false;
								stateChange.OldValue = prevIndex;
							}

							// Rows are cleared for Xml load on demand with a row range, or for
							// paging without internal row management; an empty grid is then
							// rebound unless OnInitializeDataSource returns true, and otherwise
							// internal row management regroups the existing rows.
							if(lo.LoadOnDemand == LoadOnDemand.Xml && lo.RowsRange > 0 || 
								(lo.Pager.AllowPaging && !lo.EnableInternalRowsManagement))
								lo.Rows.Clear();

							if (lo.Rows.Count == 0 && !this.OnInitializeDataSource())
							{
								// setting Group By Colums will fire PageChanged
								DataBind();
							}
							else if (lo.EnableInternalRowsManagement)
							{
								PerformGroupRows();
							}
							stateChange.Applied = true;
						}
						break;
					#endregion
                    #region Move Row
					// The apply pass moves the row within its own collection and keeps its old
					// index in OldValue and the row in Tag; the event pass moves it back to that
					// index when OnMoveRow returns true.
					case 18:// "MoveRow":
                        if (fireEvents)
                        {
                            if (stateChange.Applied)
                            {
                                UltraGridRow movingRow = stateChange.Tag as UltraGridRow;
                                int insertPosition = (int)stateChange.OldValue;

                                if (OnMoveRow(movingRow, insertPosition))
                                {
                                    RowsCollection movingRowsCollection = movingRow.ParentCollection;

                                    // When view state is tracked, the move is recorded as three
                                    // collection changes around the remove and the insert, in the
                                    // same order the apply pass uses, and the row is marked dirty.
                                    if (((IStateManager)movingRowsCollection).IsTrackingViewState)
                                    {
                                        movingRowsCollection.RecordChange(CreateCollectionChangeTriplet(2, 0, 0));
                                        // We need to record the move changes inside the rows collection.
                                        //
                                        movingRowsCollection.RecordChange(CreateCollectionChangeTriplet(1, (uint)movingRow.Index, 0));
                                    }

                                    movingRowsCollection.InternalRemove(movingRow);

                                    if (((IStateManager)movingRowsCollection).IsTrackingViewState)
                                    {
                                        movingRowsCollection.RecordChange(CreateCollectionChangeTriplet(0, (uint)insertPosition, 0));
                                        movingRow.SetDirty();
                                    }

                                    movingRowsCollection.InternalInsert(insertPosition, movingRow);
                                }
                            }
                        }
                        else
                        {
                            if (row == null)
                                continue;

                            // Field 1 of the decoded Value is an underscore path naming the
                            // target; it is resolved to a rows collection, and its last part is
                            // the insert index, so "0_4_2" inserts at 2.
                            string[] insertPosDecode = RenderDHTMLGrid.UrlDecode(stateChange.Value).Split(':');

                            // Only a move inside the row's own collection is applied; a missing
                            // collection, a different band or a different collection leaves the
                            // change unapplied.
                            RowsCollection newRowPosition = ResolveRowsCollection(insertPosDecode[1]);


                            // if row hasn't been moved (e.g. resize occurred) do nothing
                            if (newRowPosition == null || newRowPosition.Band != row.Band || newRowPosition != row.ParentCollection)
                                break;

                            stateChange.OldValue = row.Index;
                            stateChange.Tag = row;
                            stateChange.Applied = true;

                            // The insert position is the last index of the target level
                            char[] charArr4 = new char[1];
                            charArr4[0] = '_';
                            string[] insertIndex = insertPosDecode[1].Split(charArr4);
                            int iCurInsPosIndx = Int32.Parse(insertIndex[insertIndex.Length - 1]);

                            if (((IStateManager)newRowPosition).IsTrackingViewState)
                            {
                                newRowPosition.RecordChange(CreateCollectionChangeTriplet(2, 0, 0));
                                newRowPosition.RecordChange(CreateCollectionChangeTriplet(1, (uint)row.Index, 0));
                            }

                            // do the actual moving
                            newRowPosition.InternalRemove(row);

                            if (((IStateManager)newRowPosition).IsTrackingViewState)
                            {
                                newRowPosition.RecordChange(CreateCollectionChangeTriplet(0, (uint)iCurInsPosIndx, 0));
                                row.SetDirty();
                            }

                            newRowPosition.InternalInsert(iCurInsPosIndx, row);
                        }
                        break;
                    #endregion
				}
			}


			// After all changes are processed, each row edited in this call gets one row-level
			// event with its backup row, and OnUpdateRowBatch fires only when OnUpdateRow did not
			// cancel.
			if (alchangedRows != null && alchangedRows.Count > 0)
			{
				for (int index = 0; index < alchangedRows.Count; index++)
				{
					UltraGridRow row = (UltraGridRow)alchangedRows[index];
                    UltraGridRow orgrow = (UltraGridRow)alchangedRowsOrg[index];
                    if (OnUpdateRow(row,orgrow) || OnUpdateRowBatch(row,orgrow) )
                    {
                        for (int i = 0; i < row.Cells.Count; i++)
                        {
                            // go thru only changed cells in a given row
                            if (row.Cells[i].DataChanged)
                            {
                                // On cancel, each changed cell whose value differs from the backup
                                // (null compared by presence, other values with Equals) takes the
                                // backup value back; cells with equal values are left alone.
                                if ((row.Cells[i].Value == null && orgrow.Cells[i].Value != null) ||
                                        (row.Cells[i].Value != null && orgrow.Cells[i].Value == null) ||
                                        (row.Cells[i].Value != null && orgrow.Cells[i].Value != null &&
                                                    !row.Cells[i].Value.Equals(orgrow.Cells[i].Value)))
                                    row.Cells[i].Value = orgrow.Cells[i].Value;
                            } // if
                        } // for( int i = 0; i < row.Cells.Count; ++i )
                    } // if
				}
			}
		}
    }
}
