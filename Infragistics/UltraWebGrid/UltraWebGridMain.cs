using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using CalcEngine = Infragistics.WebUI.CalcEngine;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// The main part of the grid: binding to a DataSet, DataTable or DataView, the row and
	/// sort events, the view state of bands and rows, rendering and the post-back of its state.
	/// </summary>
	[ParseChildren(true), PersistChildren(false), ToolboxData("<{0}:UltraWebGrid runat=server></{0}:UltraWebGrid>")]
	public partial class UltraWebGrid
	{
		#region Variables

		internal UltraGridLayout lo;
		internal string sqlWhere = null;
		internal string sortOrder = null;
		internal int rowToStart = 0;
		internal int indexToStart = 0;
		internal int[] rowToExpand = null;
		private string _value = null;
		private string _eventArguments = null;
		internal SelectedRowsCollection oldSelRows = null;
		internal SelectedCellsCollection oldSelCells = null;
		internal SelectedColsCollection oldSelCols = null;
		internal bool needDataBind = false;
		internal bool needPerformGroupRows = false;
		internal bool selRowsChanged = false;
		internal bool selColsChanged = false;
		internal bool selCellsChanged = false;
		internal bool gridUpdated = false;
		internal bool bInsidePageChange = false;
		internal bool addNewIncl = false;
		internal bool enableClientSideSorting = false;
		internal string lookingString = null;
		internal UltraGridCell lastSearchedCell = null;
		internal bool backwardSearch = false;
		internal bool findExact = false;
		internal ArrayList invalidChangedCellPairs = new ArrayList();
		private BrowserLevel browser = BrowserLevel.Auto;
		private bool isXmlHttpRequest = false;
		private XmlHTTPResponse clientResponse = null;
		private HtmlForm originalForm = null;
		private Control originalParent = null;
		private CalcEngine.IUltraCalcManager calcManager = null;
		private StyleResolver styleResolver = null;

		private static readonly object EventInitializeRow = new object();
		private static readonly object EventSortColumn = new object();

		#endregion Variables

		/// <summary>Creates a grid.</summary>
		public UltraWebGrid()
		{
			// The layout and its bands get their links back to the grid and layout first. Bands,
			// Rows and Columns all read through the layout.
			this.lo = new UltraGridLayout();
			this.lo.Grid = this;
			this.lo.Bands.lo = this.lo;
		}

		#region Properties

		/// <summary>The layout: bands, rows, styles and behaviour settings of the grid.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UltraGridLayout DisplayLayout
		{
			get { return this.lo; }
		}

		/// <summary>The bands of the grid.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BandsCollection Bands
		{
			get { return this.lo.Bands; }
		}

		/// <summary>The top-level rows.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RowsCollection Rows
		{
			get { return this.lo.Rows; }
		}

		/// <summary>The columns of the first band (made when missing).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnsCollection Columns
		{
			// Reading Columns adds an empty first band when there is none. So it never returns
			// null, but it can change Bands.Count from 0 to 1.
			get { return this.EnsureBand().Columns; }
		}

		/// <summary>The browser level the grid renders for.</summary>
		[Browsable(false)]
		public BrowserLevel Browser
		{
			get { return this.browser; }
			set { this.browser = value; }
		}

		/// <summary>Whether the request is an XmlHTTP request of the client.</summary>
		[Browsable(false)]
		public bool IsXmlHttpRequest
		{
			get { return this.isXmlHttpRequest; }
			set { this.isXmlHttpRequest = value; }
		}

		/// <summary>The response of an XmlHTTP request.</summary>
		[Browsable(false)]
		public XmlHTTPResponse ClientResponse
		{
			get
			{
				if (this.clientResponse == null)
					this.clientResponse = new XmlHTTPResponse();
				return this.clientResponse;
			}
		}

		internal HtmlForm OriginalForm
		{
			get { return this.originalForm; }
			set { this.originalForm = value; }
		}

		internal Control OriginalParent
		{
			get { return this.originalParent; }
			set { this.originalParent = value; }
		}

		/// <summary>The calc manager that evaluates formulas (none by default).</summary>
		[Browsable(false)]
		public CalcEngine.IUltraCalcManager CalcManager
		{
			get { return this.calcManager; }
			set
			{
				// Setting the same manager again does nothing, so the layout is not unregistered
				// and registered again.
				if (this.calcManager == value)
					return;
				// Order matters: the layout leaves the old manager while the field still holds it,
				// joins the new one, then is rehooked with the old one passed along.
				CalcEngine.IUltraCalcManager old = this.calcManager;
				this.UnRegisterFromCalcManager();
				this.calcManager = value;
				this.RegisterWithCalcManager();
				this.lo.RehookWithCalcManager(old);
			}
		}

		internal bool IsDesign
		{
			get { return this.Site != null && this.Site.DesignMode; }
		}

		#endregion Properties

		#region Events

		/// <summary>Raised for each row made by DataBind (and each row added).</summary>
		public event InitializeRowEventHandler InitializeRow
		{
			add { this.Events.AddHandler(EventInitializeRow, value); }
			remove { this.Events.RemoveHandler(EventInitializeRow, value); }
		}

		/// <summary>Raised when a column header is clicked to sort.</summary>
		public event SortColumnEventHandler SortColumn
		{
			add { this.Events.AddHandler(EventSortColumn, value); }
			remove { this.Events.RemoveHandler(EventSortColumn, value); }
		}

		internal void OnInitializeRow(UltraGridRow row)
		{
			InitializeRowEventHandler handler = (InitializeRowEventHandler)this.Events[EventInitializeRow];
			if (handler != null)
				handler(this, new RowEventArgs(row));
		}

		/// <summary>Raises SortColumn; false: a sort is never cancelled.</summary>
		internal bool OnSortColumn(int bandNo, int columnNo, bool shiftKey)
		{
			SortColumnEventHandler handler = (SortColumnEventHandler)this.Events[EventSortColumn];
			if (handler != null)
				handler(this, new SortColumnEventArgs(columnNo));
			// Callers read false as "go on": RaisePostBackEvent then sorts the rows itself.
			// PerformGroupRows still skips sorting when a handler is attached.
			return false;
		}

		// The grid raises no other server events: each of these reports "not cancelled".
		internal bool OnXmlHTTPRequest(XmlHTTPRequestType type, UltraGridBand band, UltraGridColumn column, int rowIndex, object[] key, object value) { return false; }
		internal bool OnUpdateCell(UltraGridCell cell, object oldValue) { return false; }
		internal bool OnUpdateCellBatch(UltraGridCell cell, object oldValue) { return false; }
		internal bool OnUpdateRow(UltraGridRow row, object oldRow) { return false; }
		internal bool OnUpdateRowBatch(UltraGridRow row, object oldRow) { return false; }
		internal bool OnAddRow(UltraGridRow row) { return false; }
		internal bool OnAddRowBatch(UltraGridRow row) { return false; }
		internal bool OnDeleteRow(UltraGridRow row, int index) { return false; }
		internal bool OnDeleteRowBatch(UltraGridRow row, int index) { return false; }
		internal void OnUpdateGrid(UltraWebGrid grid) { }
		internal bool OnPageIndexChanged(int newIndex, int oldIndex) { return false; }
		internal bool OnExpandRow(UltraGridRow row) { return false; }
		internal bool OnCollapseRow(UltraGridRow row) { return false; }
		internal bool OnColumnMove(UltraGridColumn column, int position) { return false; }
		internal bool OnColumnSizeChange(UltraGridColumn column, Unit width) { return false; }
		internal bool OnRowSizeChange(UltraGridRow row) { return false; }
		internal bool OnActiveCellChange(UltraGridCell cell, UltraGridCell oldCell) { return false; }
		internal bool OnActiveRowChange(UltraGridRow row, UltraGridRow oldRow) { return false; }
		internal bool OnGroupColumn(UltraGridColumn column) { return false; }
		internal bool OnUnGroupColumn(UltraGridColumn column) { return false; }
		internal bool OnMoveRow(UltraGridRow row, int position) { return false; }
		internal bool UpdateRowHandled() { return false; }
		internal bool UpdateRowBatchHandled() { return false; }
		internal bool InitializeDataSourceHandled() { return false; }

		/// <summary>No InitializeDataSource event: the page binds; false means "not handled".</summary>
		internal bool OnInitializeDataSource()
		{
			return false;
		}

		/// <summary>Child rows come with the data: there are none to load on demand.</summary>
		internal void OnDemandLoad(UltraGridRow row)
		{
		}

		internal void OnTemplatedColumnRestored(UltraGridColumn column)
		{
		}

		internal void RaiseComponentChanged()
		{
			Infragistics.WebUI.Shared.Style.UpdateDesigner(this, "DisplayLayout");
		}

		#endregion Events

		#region Data binding

		/// <summary>
		/// Makes the first band's columns from the data source (those missing by key) and a row
		/// per data row, raising InitializeRow for each.
		/// </summary>
		protected override void CreateControlHierarchy(bool useDataSource)
		{
			// With useDataSource false nothing is touched: rows, selection and the active row stay
			// as they are.
			if (!useDataSource)
				return;
			DataView view = this.GetDataView();
			UltraGridBand band = this.EnsureBand();
			// Rows, selection and the active row and cell are reset even when there is no view.
			// Binding a null or unsupported source therefore empties the grid, and no selection
			// points at a removed row.
			this.lo.Rows.Clear();
			this.lo.SelectedRows.Clear();
			this.lo.SelectedCells.Clear();
			this.lo.ActiveRow = null;
			this.lo.ActiveCell = null;
			if (view == null)
				return;
			// The band key falls back to the table name only when none was set.
			if (band.Key == null || band.Key.Length == 0)
				band.Key = view.Table.TableName;
			foreach (DataColumn dataColumn in view.Table.Columns)
			{
				// A column whose key already exists keeps its settings, and only data columns with
				// new keys are added. Binding twice adds no duplicates.
				if (band.Columns.FromKey(dataColumn.ColumnName) != null)
					continue;
				UltraGridColumn column = new UltraGridColumn(true);
				column.Key = dataColumn.ColumnName;
				column.HeaderText = dataColumn.Caption;
				column.DataType = dataColumn.DataType.FullName;
				band.Columns.Add(column);
			}
			string keyField = this.DataKeyField;
			foreach (DataRowView dataRow in view)
			{
				UltraGridRow row = new UltraGridRow(true);
				this.lo.Rows.Add(row);
				// Cells are filled by position across every column of the band. A column whose key
				// is not in the table gets null.
				for (int i = 0; i < band.Columns.Count; i++)
				{
					string key = band.Columns[i].Key;
					row.Cells[i].Value = view.Table.Columns.Contains(key) ? dataRow[key] : null;
				}
				// DataKey is set only when the key field names a column of the table; otherwise
				// the row gets no key.
				if (keyField.Length > 0 && view.Table.Columns.Contains(keyField))
					row.DataKey = dataRow[keyField];
				this.OnInitializeRow(row);
			}
			// Sorting runs once, after every row is added and initialized.
			this.PerformGroupRows();
		}

		/// <summary>Nothing to prepare: the grid draws itself in Render.</summary>
		protected override void PrepareControlHierarchy()
		{
		}

		/// <summary>
		/// Takes a DataView as it is, a DataTable through its DefaultView, a DataSet through the
		/// DataMember table (or its first table), and an IListSource whose list is a DataView. Any
		/// other source gives null and binds no rows. So do an empty DataSet and a DataMember that
		/// names no table.
		/// </summary>
		private DataView GetDataView()
		{
			object source = this.DataSource;
			if (source is DataView)
				return (DataView)source;
			if (source is DataTable)
				return ((DataTable)source).DefaultView;
			DataSet set = source as DataSet;
			if (set != null)
			{
				if (set.Tables.Count == 0)
					return null;
				DataTable table = this.DataMember.Length > 0 ? set.Tables[this.DataMember] : set.Tables[0];
				return table == null ? null : table.DefaultView;
			}
			System.ComponentModel.IListSource listSource = source as System.ComponentModel.IListSource;
			if (listSource != null)
				return listSource.GetList() as DataView;
			return null;
		}

		private UltraGridBand EnsureBand()
		{
			if (this.lo.Bands.Count == 0)
				this.lo.Bands.Add(new UltraGridBand(this.IsTrackingViewState));
			return this.lo.Bands[0];
		}

		/// <summary>Turns the value the client posted into the cell's column type and sets it.</summary>
		internal bool SetCellValue(UltraGridCell cell, string value, CultureInfo culture)
		{
			UltraGridColumn column = cell.Column;
			// Type.GetType with a bare full name finds only mscorlib types and those of this
			// assembly. For any other column type it gives null, and the posted text is stored as
			// a string.
			Type type = column == null || column.DataType == null ? null : Type.GetType(column.DataType);
			// Conversion follows the culture passed in: with de-DE, "1,5" to System.Double gives
			// 1.5.
			try
			{
				// An empty post clears the cell to null rather than storing an empty string.
				if (value == null || value.Length == 0)
					cell.Value = null;
				else if (type == null || type == typeof(string) || type == typeof(object))
					cell.Value = value;
				else
					cell.Value = Convert.ChangeType(value, type, culture);
				return true;
			}
			catch (FormatException)
			{
			}
			catch (InvalidCastException)
			{
			}
			catch (OverflowException)
			{
			}
			// Only format, cast and overflow failures reach here, and other exceptions propagate.
			// The cell keeps its old value, the pair is recorded and false is returned.
			this.invalidChangedCellPairs.Add(new ChangedCellPair(cell, value));
			return false;
		}

		/// <summary>The data key values of the band's rows from their posted string forms.</summary>
		internal object[] CreateDataKeyArray(UltraGridBand band, string[] values)
		{
			// Each part stays the posted string: "5" is not turned into the int 5, whatever the
			// type of the key column.
			object[] key = new object[values.Length];
			for (int i = 0; i < values.Length; i++)
				key[i] = values[i];
			return key;
		}

		/// <summary>
		/// Sorts the top-level rows by the first band's sorted columns, unless the page handles
		/// SortColumn (then it sorts its data itself).
		/// </summary>
		internal void PerformGroupRows()
		{
			// The pending flag is cleared first, so an early return also counts as done.
			this.needPerformGroupRows = false;
			// Skipped when the page handles SortColumn and sorts its own data. Also skipped when
			// there is no band or sort column, or fewer than two rows.
			if (this.Events[EventSortColumn] != null || this.lo.Bands.Count == 0 || this.lo.Bands[0].SortedColumns.Count == 0 || this.lo.Rows.Count < 2)
				return;
			UltraGridRow[] rows = new UltraGridRow[this.lo.Rows.Count];
			// Sorted in a copy, then put back in one Reorder call.
			this.lo.Rows.CopyTo(rows, 0);
			Array.Sort(rows, new RowComparer(this.lo.Bands[0].SortedColumns));
			this.lo.Rows.Reorder(rows);
		}

		/// <summary>The rows are not paged by the grid: nothing to reset.</summary>
		internal void ResetRowsOld()
		{
		}

		/// <summary>Expands or collapses the rows of the band under the rows.</summary>
		internal void ExpandRows(UltraGridBand band, RowsCollection rows, bool expand)
		{
			// Walks every level, but only rows of the given band change. Rows of other bands are
			// still searched for children.
			foreach (UltraGridRow row in rows)
			{
				if (row.Band == band)
					row.Expanded = expand;
				if (row.HasChildRows)
					this.ExpandRows(band, row.Rows, expand);
			}
		}

		/// <summary>
		/// Compares rows by the sort columns in order; the first column that differs decides.
		/// </summary>
		private class RowComparer : IComparer
		{
			private SortedColsCollection columns;

			internal RowComparer(SortedColsCollection columns)
			{
				this.columns = columns;
			}

			public int Compare(object x, object y)
			{
				UltraGridRow a = (UltraGridRow)x, b = (UltraGridRow)y;
				for (int i = 0; i < this.columns.Count; i++)
				{
					UltraGridColumn column = this.columns[i];
					object va = a.Cells[column.Index].Value, vb = b.Cells[column.Index].Value;
					int result;
					// Null and DBNull are equal to each other. They sort before any value when
					// ascending and after every value when descending. Two values of one
					// IComparable type use CompareTo. Others compare as text, ignoring case, so 10
					// against "9" puts "10" first.
					if (va == null || va is DBNull)
						result = vb == null || vb is DBNull ? 0 : -1;
					else if (vb == null || vb is DBNull)
						result = 1;
					else if (va is IComparable && va.GetType() == vb.GetType())
						result = ((IComparable)va).CompareTo(vb);
					else
						result = string.Compare(va.ToString(), vb.ToString(), true, CultureInfo.CurrentCulture);
					if (column.SortIndicator == SortIndicator.Descending)
						result = -result;
					if (result != 0)
						return result;
				}
				// Equal rows keep their current order. Array.Sort is unstable, and this tie-break
				// keeps it from shuffling them.
				return a.Index - b.Index;
			}
		}

		#endregion Data binding

		#region Levels

		/// <summary>The row of the level ("2" or "2_0": indexes from the top-level rows), or null.</summary>
		internal UltraGridRow ResolveRowLevel(string level)
		{
			if (level == null || level.Length == 0)
				return null;
			UltraGridRow row = null;
			RowsCollection rows = this.lo.Rows;
			// Each part indexes the rows of the row before it: "2_0" is the first child of
			// top-level row 2. A non-numeric part gives null, and so does a part after a row
			// without children.
			foreach (string part in level.Split('_'))
			{
				int index;
				if (rows == null || !int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
					return null;
				row = rows[index];
				if (row == null)
					return null;
				rows = row.HasChildRows ? row.Rows : null;
			}
			return row;
		}

		/// <summary>The cell of the level (the row's level, then the column index), or null.</summary>
		internal UltraGridCell ResolveCellLevel(string level)
		{
			if (level == null)
				return null;
			int last = level.LastIndexOf('_');
			int column;
			// The level needs an underscore after at least one character, and the last part is the
			// column. "3_1" is cell 1 of top-level row 3; "2_0_4" is cell 4 of row "2_0".
			if (last <= 0 || !int.TryParse(level.Substring(last + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out column))
				return null;
			UltraGridRow row = this.ResolveRowLevel(level.Substring(0, last));
			if (row == null || row.Band == null || column >= row.Band.Columns.Count)
				return null;
			return row.Cells[column];
		}

		/// <summary>The column of the level ("band_column"), or null.</summary>
		internal UltraGridColumn ResolveColumnLevel(string level)
		{
			if (level == null)
				return null;
			string[] parts = level.Split('_');
			int band, column;
			// Exactly two numeric parts are needed: "0_3" is column 3 of band 0.
			if (parts.Length != 2 || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out band)
				|| !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out column) || this.lo.Bands[band] == null)
				return null;
			return this.lo.Bands[band].Columns[column];
		}

		/// <summary>The rows collection a position level ("2_5": row 2's rows, position 5) falls in.</summary>
		internal RowsCollection ResolveRowsCollection(string level)
		{
			if (level == null)
				return null;
			// Without an underscore, the top-level rows are meant. Otherwise the part before the
			// last underscore names the owning row, and the position itself is not read.
			int last = level.LastIndexOf('_');
			if (last < 0)
				return this.lo.Rows;
			UltraGridRow owner = this.ResolveRowLevel(level.Substring(0, last));
			return owner == null ? null : owner.Rows;
		}

		/// <summary>A record of a change of a collection: its kind, index and an extra value.</summary>
		internal static Triplet CreateCollectionChangeTriplet(int change, uint index, int extra)
		{
			// The values are boxed as int, uint and int in that order, so readers must unbox them
			// with these exact types.
			return new Triplet(change, index, extra);
		}

		#endregion Levels

		#region Calc manager

		internal void RegisterWithCalcManager()
		{
			// Skipped while the layout's calc notifications are suspended.
			if (this.calcManager != null && !this.lo.CalcManagerNotificationsSuspended)
				this.calcManager.AddReference(this.lo.CalcReference);
		}

		internal void UnRegisterFromCalcManager()
		{
			// Only a layout that holds a calc reference is removed.
			if (this.calcManager != null && this.lo.HasCalcReference)
				this.calcManager.RemoveReference(this.lo.CalcReference);
		}

		#endregion Calc manager

		#region Life cycle and view state

		/// <summary>Names the layout after the client id and asks for the post data.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Underscores become "x": the client id "ctl00_Grid1" names the layout "ctl00xGrid1".
			this.lo.Name = this.ClientID.Replace("_", "x");
			if (this.Page != null)
			{
				// This asks for LoadPostData on every post-back, whether or not a field named
				// after the grid was posted. The post-back reference call makes the page emit its
				// post-back script.
				this.Page.RegisterRequiresPostBack(this);
				this.Page.ClientScript.GetPostBackEventReference(this, string.Empty);
				// Down-level targets get no script.
				if (this.lo.Browser != BrowserTarget.DownLevel)
					RenderDHTMLGrid.RenderGeneralJavaScript(this);
			}
		}

		/// <summary>Tracks the layout's view state with the grid's.</summary>
		protected override void TrackViewState()
		{
			// The layout starts tracking together with the grid, so its later changes are saved
			// too.
			base.TrackViewState();
			((IStateManager)this.lo).TrackViewState();
		}

		/// <summary>Saves the grid's and the layout's (bands, columns, rows) view state.</summary>
		protected override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			object layoutState = ((IStateManager)this.lo).SaveViewState();
			// Nothing is stored when neither part has state.
			if (baseState == null && layoutState == null)
				return null;
			return new Pair(baseState, layoutState);
		}

		/// <summary>Restores the grid's and the layout's view state.</summary>
		protected override void LoadViewState(object savedState)
		{
			Pair state = savedState as Pair;
			// A state that is not a Pair, null included, goes to the base whole.
			if (state == null)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(state.First);
			if (state.Second != null)
				((IStateManager)this.lo).LoadViewState(state.Second);
		}

		/// <summary>Draws the grid: DHTML with its script, or plain HTML for a down-level target.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// Set here too for the case where OnPreRender did not run before rendering.
			if (this.lo.Name == null || this.lo.Name.Length == 0)
				this.lo.Name = this.ClientID.Replace("_", "x");
			GridRendererBase renderer;
			// Design mode always draws plain HTML.
			if (this.lo.Browser == BrowserTarget.DownLevel || this.IsDesign)
				renderer = new RenderDnLvlHTML(this.lo);
			else
				renderer = new RenderDHTMLGrid(this.lo);
			renderer.Render(writer);
		}

		#endregion Life cycle and view state

		#region Post-back

		/// <summary>Fires the events of the state changes that LoadPostData applied.</summary>
		public void RaisePostDataChangedEvent()
		{
			// Without recorded changes there is nothing to fire. The list is cleared afterwards so
			// each change fires once.
			if (this.lo.stateChanges == null)
				return;
			this.ProcessChanges(this.lo.StateChanges, true);
			this.lo.StateChanges.Clear();
		}

		/// <summary>
		/// Handles the grid's post-back links: "Sort:band_column" toggles the column's sort
		/// indicator, makes it the band's sort column and raises SortColumn; "Page:n" moves the pager.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			if (eventArgument == null)
				return;
			// Both prefixes are five characters long, hence Substring(5).
			if (eventArgument.StartsWith("Sort:"))
			{
				UltraGridColumn column = this.ResolveColumnLevel(eventArgument.Substring(5));
				// Unknown columns and columns with sorting disabled ignore the click.
				if (column == null || column.SortIndicator == SortIndicator.Disabled)
					return;
				// Ascending turns to Descending; None or Descending turns to Ascending.
				SortIndicator indicator = column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
				// Other sortable columns lose their indicator; disabled ones stay disabled.
				foreach (UltraGridColumn other in column.Band.Columns)
				{
					if (other != column && other.SortIndicator != SortIndicator.Disabled)
						other.SortIndicator = SortIndicator.None;
				}
				// The band is left with this single sort column.
				column.Band.SortedColumns.Clear();
				column.Band.SortedColumns.Add(column);
				column.SortIndicator = indicator;
				if (!this.OnSortColumn(column.Band.Index, column.Index, false))
					this.PerformGroupRows();
			}
			else if (eventArgument.StartsWith("Page:"))
			{
				int page;
				if (int.TryParse(eventArgument.Substring(5), NumberStyles.Integer, CultureInfo.InvariantCulture, out page))
				{
					int old = this.lo.Pager.CurrentPageIndex;
					this.lo.Pager.CurrentPageIndex = page;
					// A true return would cancel the change and restore the old page; here it is
					// always false.
					if (this.OnPageIndexChanged(page, old))
						this.lo.Pager.CurrentPageIndex = old;
				}
			}
		}

		#endregion Post-back

		#region Interfaces

		UltraLicense IUltraLicensedComponent.License
		{
			get { return null; }
		}

		System.Xml.XmlDocument ISupportPresetSerialization.FilterDocument
		{
			get { return null; }
		}

		string Infragistics.WebUI.Design.IGetClientSideEvents.GetClientSideControlName()
		{
			return "UltraWebGrid";
		}

		object Infragistics.WebUI.Design.IGetClientSideEvents.GetClientSideEvents()
		{
			return this.lo.ClientSideEvents;
		}

		string Infragistics.WebUI.Design.IProvideDesignTimeHtml.GetDesignTimeHtml()
		{
			System.IO.StringWriter text = new System.IO.StringWriter(CultureInfo.InvariantCulture);
			// Design-time HTML is always the down-level table.
			new RenderDnLvlHTML(this.lo).Render(new HtmlTextWriter(text));
			return text.ToString();
		}

		private StyleResolver Resolver
		{
			get
			{
				// Made on first use and kept for the grid's lifetime.
				if (this.styleResolver == null)
					this.styleResolver = new StyleResolver(this.lo);
				return this.styleResolver;
			}
		}

		StyleContext IResolveStyles.Context
		{
			get { return this.Resolver.Context; }
			set { this.Resolver.Context = value; }
		}

		GridItemStyle IResolveStyles.Resolve(UltraGridCell cell)
		{
			return this.Resolver.Resolve(cell);
		}

		GridItemStyle IResolveStyles.Resolve(UltraGridColumn column)
		{
			return this.Resolver.Resolve(column);
		}

		#endregion Interfaces
	}

	#region IResolveStyles

	/// <summary>Resolves the style a cell or column is drawn with.</summary>
	public interface IResolveStyles
	{
		/// <summary>The context (default, header, footer) styles are resolved for.</summary>
		StyleContext Context { get; set; }
		/// <summary>The style of the cell.</summary>
		GridItemStyle Resolve(UltraGridCell cell);
		/// <summary>The style of the column in the context.</summary>
		GridItemStyle Resolve(UltraGridColumn column);
	}

	#endregion IResolveStyles

	#region UltraGridUtils

	/// <summary>Tables the grid builds once.</summary>
	internal sealed class UltraGridUtils
	{
		/// <summary>
		/// Private: the class holds static tables only and is never instantiated.
		/// </summary>
		private UltraGridUtils()
		{
		}

		/// <summary>The state change types and their numbers, for ProcessChanges.</summary>
		internal static Hashtable dct_ProcessChanges = null;
	}

	#endregion UltraGridUtils
}
