/*
 * Handles a grid control's postback in two modes, chosen by the event target and argument. When
 * the grid is the target and the argument is "XmlHttpRequest", the posted value is split on
 * control characters into an operation name and its fields. The operation is reported to
 * OnXmlHTTPRequest; a true result stops processing, and otherwise the grid binds data when needed
 * and raises its cell, row, add or delete events. After a non-cancelled request the page is
 * reduced to one new form holding only the grid. In the other mode, a hidden field named after the
 * client ID carries XML state changes, which are wrapped, deserialized onto the grid and applied
 * through ProcessChanges.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using Infragistics.Shared;
using System.Collections.Specialized;
using System.Globalization;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Util.Serialization;
using System.Text;
using System.Web;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// UltraWebGrid
	/// </summary>
	public partial class UltraWebGrid : System.Web.UI.WebControls.BaseDataList, IPostBackDataHandler, IPostBackEventHandler, IUltraLicensedComponent, 
		INamingContainer, Infragistics.WebUI.Design.IGetClientSideEvents, IPlugInConsumer, Infragistics.WebUI.Design.IProvideDesignTimeHtml, ICanEditNavBar, ISupportPresetSerialization, Infragistics.WebUI.CalcEngine.IUltraCalcParticipant, IResolveStyles
	{
		#region IPostBackDataHandler Members
		/// <summary>
		/// LoadPostData - Reads from the post data a value indicating whether the grid's 
		/// state has been changed and passes the data to ProcessChanges() function.
		/// </summary>
		public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection values)
		{	
			// The hidden field name is the client ID with every underscore replaced by 'x', so
			// "ctl0_grid" reads the field "ctl0xgrid".
			lo.Name = this.ClientID;
			lo.Name = lo.Name.Replace("_", "x");	

			_value = values[lo.Name];

			_eventArguments = values["__EVENTARGUMENT"];
			// The XML request path runs only when this grid is the event target; any other
			// postback falls through to the XML state handling below.
			if(values["__EVENTTARGET"] == UniqueID && values["__EVENTARGUMENT"] == "XmlHttpRequest")
			{
				// In this mode the data is read from the field named by UniqueID and URL-decoded,
				// replacing the value read above.
				_value = 			RenderDHTMLGrid.UrlDecode(values[UniqueID]);
				// The grid switches to XML rendering with XML load on demand, and view state is
				// turned off for the response.
				Browser = BrowserLevel.Xml;
				lo.LoadOnDemand = LoadOnDemand.Xml;
				IsXmlHttpRequest = true;
				EnableViewState = false;
				string data = _value;
				// dataValues[0] is the operation name and dataValues[1] its payload, whose fields
				// are split again on '\x2' or '\x4' depending on the operation.
				string[] dataValues = data.Split(new char[]{'\x1'});
				XmlHTTPRequestType requestType = XmlHTTPRequestType.None;
				UltraGridBand band = null;
				UltraGridColumn column = null;
				int rowIndex = -1;
				object [] key = null;
				object value = null;
				bool initUIS;
				// When OnInitializeDataSource returns false, each branch below calls DataBind
				// itself before it needs rows.
				initUIS = OnInitializeDataSource();
				bool updated = false;
				int i = 0;
				string[] operation;
				if(dataValues[i] == "LODXml" || dataValues[i] == "Sort" || dataValues[i] == "NeedMoreRows")
				{
					switch (dataValues[i])
					{
						case "LODXml":
						case "Sort":
							if(dataValues[i] == "LODXml")
								requestType = XmlHTTPRequestType.LoadChildRows;
							else
								requestType = XmlHTTPRequestType.Sort;
							// Payload fields: [0] row index path joined by '_', [1] where text,
							// [2] sort order, [3] column order, [4] band sort spec.
							operation = dataValues[i + 1].Split(new char[]{'\x2'});
							if(operation[0].Length > 0)
							{
								// For "0_3_2", rowToExpand becomes {0, 3, 2} and rowIndex becomes
								// 2, the last index.
								string[] test = operation[0].Split(new char[]{'_'});
								rowToExpand = new int[test.Length];
								for(int k = 0 ; k < rowToExpand.Length ; k ++)
								{
									rowToExpand[k] = int.Parse(test[k]);
									if(k == rowToExpand.Length - 1)
										rowIndex = rowToExpand[k];
								}
								if(operation.Length > 4)
								{
									// The sort spec is a band index followed by '|'-separated
									// entries of column index, group-by flag and indicator code,
									// split on '\x3'.
									string[] temp = operation[4].Split(new char[]{'|'});
									band = Bands[int.Parse(temp[0])];
									for(int j = 1 ; j < temp.Length ; j ++)
									{
										string[] columns = temp[j].Split(new char[]{'\x3'});
										UltraGridColumn column1 = band.Columns[int.Parse(columns[0])];
										// A "true" flag makes the column a group-by column; any
										// other flag adds it to the band's sorted columns.
										if(columns[1] == "true")
											column1.IsGroupByColumn = true;
										else
											band.SortedColumns.Add(column1);
										// Indicator codes: "1" ascending, "2" descending, "3"
										// disabled, anything else none.
										switch(columns[2])
										{
											case "1":
												column1.SortIndicator = SortIndicator.Ascending;
												break;
											case "2":
												column1.SortIndicator = SortIndicator.Descending;
												break;
											case "3":
												column1.SortIndicator = SortIndicator.Disabled;
												break;
											default:
												column1.SortIndicator = SortIndicator.None;
												break;
										}
									}
								}
							}
							if(operation.Length > 1)
								sqlWhere = operation[1];
							if(operation.Length > 2)
								sortOrder = operation[2];
							// The column order is applied only when a band was set from a sort
							// spec, which needs a non-empty row path and more than four fields.
							if(operation.Length > 3 && band != null)
								band.columnsOrder = operation[3];
							break;
						case "NeedMoreRows":
							requestType = XmlHTTPRequestType.LoadMoreRows;
							// Payload fields: [0] starting row, [1] start index, [2] column order,
							// [3] sort order; band 0 is always used.
							operation = dataValues[i + 1].Split(new char[]{'\x2'});
							if(operation.Length > 3)
								sortOrder = operation[3];
							rowToStart = int.Parse(operation[0]);
							indexToStart = int.Parse(operation[1]);
							band = Bands[0];
							rowIndex = rowToStart;
							if(operation.Length > 2 && band != null)
								band.columnsOrder = operation[2];
							break;
					}
					// A true result means the handler took over the request, so the page controls
					// are cleared and false is returned without binding.
					if(OnXmlHTTPRequest(requestType, band, column, rowIndex, key, value))
					{
						Page.Controls.Clear();
						
						return false;
					}
					if(!initUIS)
						DataBind();
				}
				else if(dataValues[i] == "UpdateCell")
				{
					requestType = XmlHTTPRequestType.UpdateCell;
					if(!initUIS)
						DataBind();
					// Payload fields: band index, column index, row index, data key split on
					// '\x7', new value, and cell level path; key and value stay null when their
					// fields are empty.
					operation = dataValues[i + 1].Split(new char[]{'\x2'});
					band = Bands[int.Parse(operation[0])];
					if(band != null)
						column = band.Columns[int.Parse(operation[1])];
					rowIndex = int.Parse(operation[2]);
					if(operation[3].Length > 0)
					{
						key = CreateDataKeyArray(band, operation[3].Split(new char[]{'\x7'}));
					}
					if(operation[4].Length > 0)
						value = operation[4];
					UltraGridCell cell = ResolveCellLevel(operation[5]);
					if(cell != null)
						ClientResponse.Row = cell.Row;
					if(OnXmlHTTPRequest(requestType, band, column, rowIndex, key, value))
					{
						Page.Controls.Clear();
						
						return false;
					}
					if(cell != null)
					{
						object oldValue = cell.Value;
						// The text is converted with the en-US culture regardless of the page's
						// culture, and the old value is taken first so OnUpdateCell receives both.
						SetCellValue(cell, operation[4], CultureInfo.CreateSpecificCulture("en-US"));
						OnUpdateCell(cell, oldValue);
						updated = true;
					}
				}
				else if(dataValues[i] == "UpdateRow")
				{
					requestType = XmlHTTPRequestType.UpdateRow;
					// The first '\x4' section holds state, band index, row level path, data key
					// and rows range split on '\x2'; each further section is "name\x6data".
					operation = dataValues[i + 1].Split(new char[]{'\x4'});
					UltraGridRow row = null;
					UltraGridRow oldRow = null;
					UltraGridRow top = null;
					UltraGridRow parentRow = null;
					string[] rowValues = operation[0].Split(new char[]{'\x2'});
					if(!initUIS)
					{
						// Binding starts at row 0 with the range from the request, then rowToStart
						// and lo.RowsRange are restored; with rowToStart 40, range 20 and request
						// 60, binding uses 0 and 60, then 40 and 20 come back.
						int rowStart = rowToStart;
						int endsAt = lo.RowsRange;
						rowToStart = 0;
						lo.RowsRange = int.Parse(rowValues[4]);
						DataBind();
						rowToStart = rowStart;
						lo.RowsRange = endsAt;
					}
					int state = int.Parse(rowValues[0]);
					band = Bands[int.Parse(rowValues[1])];
					key = CreateDataKeyArray(band, rowValues[3].Split(new char[]{'\x7'}));
					// State bit 0 clear marks an existing row, resolved from its level path; if it
					// does not resolve, a detached row in a new collection for the band carries
					// the posted data key.
					if((state & 1) == 0)
					{
						parentRow = ResolveRowLevel(rowValues[2]);
						if(parentRow == null)
						{
							RowsCollection rows = new RowsCollection();
							rows.Band = band;
							parentRow = new UltraGridRow();
							rows.Add(parentRow, false, false);
							parentRow.setParentCollection(rows);
							parentRow.DataKey = rowValues[3];
							key = CreateDataKeyArray(band, rowValues[3].Split(new char[]{'\x7'}));
						}
						parentRow.DataChanged = DataChanged.Modified;
					}
					for(int j = 1 ; j < operation.Length ; j ++)
					{
						string[] values2 = operation[j].Split(new char[]{'\x6'});
						string[] values3 = values2[1].Split(new char[]{'\x2'});
						switch(values2[0])
						{
							case "CellValues":
								// Each entry is key, index and value split on '\x5'; a cell is
								// found by key, else by index, adding empty cells until the index
								// exists, so index 3 on a one-cell row adds three cells.
								string[] cellValues = values2[1].Split(new char[]{'\x3'});
								foreach(string cellValue in cellValues)
								{
									string [] data1 = cellValue.Split(new char[]{'\x5'});
									UltraGridCell tempCell = parentRow.Cells.FromKey(data1[0]);
									if(tempCell == null)
									{
										int cellIndex = int.Parse(data1[1]);
										while(cellIndex >= parentRow.Cells.Count)
										{
											parentRow.Cells.Add(new UltraGridCell());
										}
										tempCell = parentRow.Cells[cellIndex];
									}
									// The value is set only when the incoming text differs from
									// the cell's current value string, or from its Text when the
									// value is null.
									string temp = tempCell.Text;
									if(tempCell.Value != null)
										temp = tempCell.Value.ToString();
									if(tempCell != null && temp != data1[2])
										SetCellValue(tempCell, data1[2], CultureInfo.CreateSpecificCulture("en-US"));
								}
								break;
							case "AddNewRow":
								// Fields: [0] parent row level, [1] data key; band 0 uses
								// band.AddNew, while child bands add a new row to the parent's
								// Rows or to a detached top row, and value becomes the key array.
								if(values3[0].Length > 0)
									parentRow = ResolveRowLevel(values3[0]);
								if(values3[1].Length > 0)
									key = CreateDataKeyArray(band, values3[1].Split(new char[]{'\x7'}));
								if(band.Index == 0)
									row = band.AddNew();
								else
								{
									RowsCollection tempRows;
									if(parentRow != null)
										tempRows = parentRow.Rows;
									else
									{
										top = new UltraGridRow();
										tempRows = top.Rows;
										tempRows.setOwner(top);
										tempRows.Band = band;
									}
									row = new UltraGridRow();
									tempRows.Add(row, false, true);
									row.setParentCollection(tempRows);
									value = key;
								}
								row.DataChanged = DataChanged.Added;
								// Later UpdateCell sections in the same request apply to the new
								// row.
								parentRow = row;
								break;
							case "UpdateCell":
								if(band != null)
									column = band.Columns.FromKey(values3[0]);
								if(row != null)
									parentRow = row;
								else
								{
									// For an existing row, the first UpdateCell copies every
									// current cell value into oldRow, which becomes value and
									// supplies old values to OnUpdateCell.
									if(oldRow == null)
									{
										oldRow = new UltraGridRow();
										oldRow.setParentCollection(parentRow.ParentCollection);
										for(int k = 0 ; k < parentRow.Cells.Count ; k ++)
										{
											oldRow.Cells.Add();
											oldRow.Cells[k].Value = parentRow.Cells[k].Value;
										}
										value = oldRow;
									}
								}
								SetCellValue(parentRow.Cells[column.Index], values3[1], CultureInfo.CreateSpecificCulture("en-US"));
								// The DataChanged flag selects which cells raise OnUpdateCell
								// below.
								parentRow.Cells[column.Index].DataChanged = true;
								break;
						}
					}
					ClientResponse.Row = parentRow;
					// The handler receives parentRow itself as the value argument.
					if(OnXmlHTTPRequest(XmlHTTPRequestType.UpdateRow, band, null, -1, key, parentRow))
					{
						Page.Controls.Clear();
						return false;
					}
					bool added = false;
					// For a new row (state bit 0 set), OnAddRow runs first; only when it returns
					// false, or for an existing row, are the changed cells and the row reported as
					// updates.
					if((state & 1) != 0)
						added = OnAddRow(parentRow);
					if(!added)
					{
						for(int j = 0 ; j < parentRow.Cells.Count ; j ++)
						{
							if(parentRow.Cells[j].DataChanged)
								OnUpdateCell(parentRow.Cells[j], oldRow == null ? null : oldRow.Cells[j].Value); 
						}
						OnUpdateRow(parentRow, value);
						updated = true;
					}
				}
				else if(dataValues[i] == "AddNewRow")
				{
					requestType = XmlHTTPRequestType.AddNewRow;
					operation = dataValues[i + 1].Split(new char[]{'\x2'});
					band = Bands[int.Parse(operation[0])];
					if(operation[1].Length > 0)
						rowIndex = int.Parse(operation[1]);
					if(OnXmlHTTPRequest(requestType, band, column, rowIndex, key, value))
					{
						Page.Controls.Clear();
						
						return false;
					}
				}
				else if(dataValues[i] == "DeleteRow")
				{
					requestType = XmlHTTPRequestType.DeleteRow;
					// The first section holds band index, row index, data key and row level path;
					// further sections carry cell values used to rebuild the row when the level
					// path does not resolve.
					operation = dataValues[i + 1].Split(new char[]{'\x4'});
					string[] rowValues = operation[0].Split(new char[]{'\x2'});
					if(rowValues[1].Length > 0)
						rowIndex = int.Parse(rowValues[1]);
					if(!initUIS)
						DataBind();
					band = Bands[int.Parse(rowValues[0])];
					if(rowValues[2].Length > 0)
						key = CreateDataKeyArray(band, rowValues[2].Split(new char[]{'\x7'}));
					UltraGridRow row = ResolveRowLevel(rowValues[3]);
					if(row == null)
					{
						// Rebuilding stops at the first empty section, and each section creates a
						// new detached row, so the row from the last section is the one kept.
						for(int j = 1 ; j < operation.Length ; j ++)
						{
							if(operation[j] == null || operation[j] == "")
								break;
							string[] rowData = operation[j].Split(new char[]{'\x6'});
							row = new UltraGridRow();
							RowsCollection tempRows = new RowsCollection();
							tempRows.Band = band;
							tempRows.Add(row, false, false);
							row.setParentCollection(tempRows);
							switch(rowData[0])
							{
								case "CellValues":
									string[] cellValues = rowData[1].Split(new char[]{'\x3'});
									foreach(string cellValue in cellValues)
									{
										string [] data1 = cellValue.Split(new char[]{'\x5'});
										UltraGridCell tempCell = row.Cells.FromKey(data1[0]);
										if(tempCell == null)
										{
											int cellIndex = int.Parse(data1[1]);
											while(cellIndex >= row.Cells.Count)
											{
												row.Cells.Add(new UltraGridCell());
											}
											tempCell = row.Cells[cellIndex];
										}
										string temp = tempCell.Text;
										if(tempCell.Value != null)
											temp = tempCell.Value.ToString();
										if(tempCell != null && temp != data1[2])
											SetCellValue(tempCell, data1[2], CultureInfo.CreateSpecificCulture("en-US"));
									}
									break;
							}
						}
						// A single-element key array is unwrapped, so {5} becomes 5; other keys
						// stay arrays.
						row.DataKey = key != null && key.Length == 1 ? key[0] :  key;
					}
					ClientResponse.Row = row;
					value = row;
					if(OnXmlHTTPRequest(requestType, band, column, rowIndex, key, value))
					{
						// A handled delete clears the grid's rows and the response row instead of
						// the page controls.
						Rows.Clear();
						ClientResponse.Row = null;
						
						return false;
					}

					if(row != null)
					{
						OnDeleteRow(row, rowIndex);
						updated = true;
					}
				}
				else if(dataValues[i] == "Custom")
				{
					requestType = XmlHTTPRequestType.Custom;
					value = dataValues[i + 1];
					// A custom request passes its raw payload as the value, and the handler's
					// result is ignored.
					OnXmlHTTPRequest(requestType, null, null, -1, null, value);
				}

				Control Form = null;
				int formIndex ;
				
				// The page's first HtmlForm and the grid's parent are remembered, then the page is
				// emptied and a new form without view state holds only the grid.
				for(formIndex=0;formIndex<Page.Controls.Count;formIndex++)
				{
					Form = Page.Controls[formIndex] as HtmlForm;
					if(Form != null)
					{
						OriginalParent = this.Parent;
						Page.Controls.Remove(Form);
						OriginalForm = (HtmlForm)Form;
						break;
					}
				}
				
				Page.Controls.Clear();
				HtmlForm fakeForm = new HtmlForm();
				fakeForm.EnableViewState = false;
				Page.Controls.Add(fakeForm);
				fakeForm.Controls.Add(this);
				// OnUpdateGrid fires only when an update, add or delete event was raised above.
				if(updated)
					OnUpdateGrid(this);
				// Returning false keeps the page from raising a post-data-changed event for this
				// request.
				return false;
			}
	
			if (_value != null && _value.Length > 0 )
			{		
				try
				{
					// Each '+' is rewritten as "%2b-" before URL decoding, so decoding yields "+-"
					// rather than a space.
					string decodedValue = _value.Replace("+", "%2b-");
					StringBuilder  XmlValue = new StringBuilder(RenderDHTMLGrid.UrlDecode(decodedValue).Trim());
					// The fragment is wrapped in a root element, and StateChange tags get the same
					// prefix, so Serializer.LoadFromXml reads it as grid markup.
					XmlValue.Insert(0,"<igtbl:UltraWebGrid>");
					XmlValue.Append("</igtbl:UltraWebGrid>");
					
					XmlValue = XmlValue.Replace("<StateChange ", 
												"<igtbl:StateChange ");
		
					XmlValue = XmlValue.Replace("</StateChange>", 
												"</igtbl:StateChange>");

					Serializer.LoadFromXml(this,XmlValue.ToString(),false);

					// The previous selections are kept in the oldSel fields, and empty collections
					// take their place before the changes are applied.
					oldSelRows		= this.lo.SelectedRows;
					oldSelCells		= this.lo.SelectedCells;
					oldSelCols		= this.lo.SelectedColumns;
					lo.selectedRows		= new SelectedRowsCollection(lo);
					lo.selectedCells		= new SelectedCellsCollection(lo);
					lo.selectedColumns	= new SelectedColsCollection(lo);

					// Binding happens here only when no rows exist and OnInitializeDataSource
					// returns false; with view state on, a first change of type SortedColumns or
					// ColumnGroup skips it.
					if(lo.Rows.Count == 0 && !OnInitializeDataSource())
					{
						if(lo.Grid.EnableViewState)
						{
							if(lo.StateChanges.Count > 0 && 
								(lo.StateChanges[0].Type == "SortedColumns" || 
								lo.StateChanges[0].Type == "ColumnGroup"))
							{ 
							}
							else
								DataBind();
						}
						else
							DataBind();
					}
					// needDataBind is cleared before ProcessChanges, checked after it, and cleared
					// again so each postback starts with it false.
					needDataBind = false;
					ProcessChanges(lo.StateChanges, false);
					// This scenario happens when the grid is inside a basedataform and elements 
					// inside it have been changed
					if(needDataBind && (!OnInitializeDataSource()))
						DataBind();
					needDataBind = false;
				}
				catch(System.Exception e)
				{
					throw new System.Exception(e.Message);
				}
				// True tells the page that post data for the grid was present.
				return true;
			}
			else
			
				return false;
		}
      
		#endregion IPostBackDataHandler
	}
}
