using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region UltraGridRow

	/// <summary>
	/// A row of the grid: its cells, its child rows (of the next band) and its state.
	/// </summary>
	public class UltraGridRow : IStateManager
	{
		#region Variables

		private StateBag viewState = new StateBag();
		private bool isTrackingViewState = false;
		private CellsCollection cells = null;
		internal RowsCollection rows = null;
		private RowsCollection parentCollection = null;
		private object dataKey = null;
		private DataChanged dataChanged = DataChanged.None;
		private bool selected = false;
		private bool expanded = false;
		private bool hidden = false;
		private Unit height = Unit.Empty;
		private GridItemStyle style = null;
		private object tag = null;
		private UltraCalc.RowReference calcReference = null;

		#endregion Variables

		#region Constructors

		/// <summary>Creates a row.</summary>
		public UltraGridRow()
		{
		}

		/// <summary>Creates a row that tracks its view state if asked.</summary>
		public UltraGridRow(bool bTrack)
		{
			// Starting to track here means every later change to the row's state bag is recorded
			// as dirty. RowsCollection.LoadViewState passes its own tracking flag so that rebuilt
			// rows match their collection.
			if (bTrack)
				this.TrackViewState();
		}

		/// <summary>Creates a row with the cell values.</summary>
		public UltraGridRow(object[] values) : this()
		{
			// Values fill cells 0 to values.Length - 1 in order. The Cells collection is created
			// on first access, so no column list is needed beforehand.
			for (int i = 0; i < values.Length; i++)
				this.Cells[i].Value = values[i];
		}

		#endregion Constructors

		#region Properties

		/// <summary>The row's own state bag.</summary>
		protected StateBag ViewState
		{
			get { return this.viewState; }
		}

		/// <summary>The cells of the row.</summary>
		public CellsCollection Cells
		{
			get
			{
				if (this.cells == null)
					this.cells = new CellsCollection(this);
				return this.cells;
			}
		}

		/// <summary>The child rows (of the next band).</summary>
		public RowsCollection Rows
		{
			get
			{
				// The child collection is created on first read. It takes the band after this
				// row's band (index + 1). For a row of the last band, or a row not yet placed in a
				// collection, that Band stays null. A row must therefore join its collection
				// before Rows is first read, or the child band is never assigned.
				if (this.rows == null)
				{
					this.rows = new RowsCollection(this.isTrackingViewState);
					this.rows.setOwner(this);
					UltraGridBand band = this.Band;
					if (band != null && band.Layout != null && band.Index + 1 < band.Layout.Bands.Count)
						this.rows.Band = band.Layout.Bands[band.Index + 1];
				}
				return this.rows;
			}
		}

		/// <summary>Whether the row has child rows.</summary>
		public bool HasChildRows
		{
			// This reads the field rather than Rows, so asking never creates an empty child
			// collection as a side effect.
			get { return this.rows != null && this.rows.Count > 0; }
		}

		/// <summary>The collection that holds the row.</summary>
		public RowsCollection ParentCollection
		{
			get { return this.parentCollection; }
		}

		/// <summary>The row whose child the row is, or null at the top level.</summary>
		public UltraGridRow ParentRow
		{
			// A top-level collection is owned by no row, so the cast gives null for top-level
			// rows.
			get { return this.parentCollection == null ? null : this.parentCollection.Owner as UltraGridRow; }
		}

		/// <summary>The band of the row.</summary>
		public UltraGridBand Band
		{
			get { return this.parentCollection == null ? null : this.parentCollection.Band; }
		}

		/// <summary>The position of the row in its collection.</summary>
		public int Index
		{
			get { return this.parentCollection == null ? -1 : this.parentCollection.IndexOf(this); }
		}

		/// <summary>The row after this one in its collection, or null.</summary>
		public UltraGridRow NextRow
		{
			get
			{
				// A detached row has Index -1 and returns here, before parentCollection (null
				// then) is touched.
				int index = this.Index;
				if (index < 0 || index + 1 >= this.parentCollection.Count)
					return null;
				return this.parentCollection[index + 1];
			}
		}

		/// <summary>The key of the row's data item.</summary>
		public object DataKey
		{
			get { return this.dataKey; }
			set { this.dataKey = value; }
		}

		/// <summary>How the row's data changed on the client.</summary>
		public DataChanged DataChanged
		{
			get { return this.dataChanged; }
			set { this.dataChanged = value; }
		}

		/// <summary>Whether the row is selected: kept in the layout's SelectedRows.</summary>
		public bool Selected
		{
			get { return this.selected; }
			set
			{
				// Returning on an unchanged value keeps SelectedRows from being told twice about
				// the same row.
				if (this.selected == value)
					return;
				this.selected = value;
				UltraGridLayout layout = this.Layout;
				if (layout != null)
					layout.SelectedRows.SetSelected(this, value);
			}
		}

		/// <summary>Whether the row is the active row.</summary>
		public bool Activated
		{
			get
			{
				UltraGridLayout layout = this.Layout;
				return layout != null && layout.ActiveRow == this;
			}
			set
			{
				UltraGridLayout layout = this.Layout;
				// Without a layout the row cannot become active, and the set is ignored.
				if (layout == null)
					return;
				// Clearing resets ActiveRow only when this row is the active one, so deactivating
				// some other row leaves the active row in place.
				if (value)
					layout.ActiveRow = this;
				else if (layout.ActiveRow == this)
					layout.ActiveRow = null;
			}
		}

		/// <summary>Whether the child rows are shown.</summary>
		public bool Expanded
		{
			get { return this.expanded; }
			set { this.expanded = value; }
		}

		/// <summary>Whether the row is hidden.</summary>
		public bool Hidden
		{
			get { return this.hidden; }
			set { this.hidden = value; }
		}

		/// <summary>The height of the row.</summary>
		public Unit Height
		{
			get { return this.height; }
			set { this.height = value; }
		}

		/// <summary>The row's own style (its css class, font ...).</summary>
		public GridItemStyle Style
		{
			get
			{
				if (this.style == null)
					this.style = new GridItemStyle(this.isTrackingViewState);
				return this.style;
			}
		}

		/// <summary>Whether the row has a style of its own.</summary>
		public bool HasStyle
		{
			get { return this.style != null; }
		}

		/// <summary>Any object the application keeps with the row.</summary>
		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		internal UltraGridLayout Layout
		{
			get
			{
				// The band's layout is preferred. The collection's own layout is the fallback for
				// rows whose band is not attached to a layout.
				UltraGridBand band = this.Band;
				if (band != null && band.Layout != null)
					return band.Layout;
				return this.parentCollection == null ? null : this.parentCollection.Layout;
			}
		}

		internal UltraCalc.RowReference CalcReference
		{
			get
			{
				if (this.calcReference == null)
					this.calcReference = new UltraCalc.RowReference(this);
				return this.calcReference;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>Makes the row the active row.</summary>
		public void Activate()
		{
			this.Activated = true;
		}

		/// <summary>Whether the row is an alternate (odd) row.</summary>
		public bool IsAlternate()
		{
			// Indexes 1, 3, 5 ... are alternate. A detached row has Index -1, and -1 % 2 is -1 in
			// C#, so it is never alternate.
			return this.Index % 2 == 1;
		}

		/// <summary>Returns the value of the row's cell in the column.</summary>
		public object GetCellValue(UltraGridColumn column)
		{
			// The cell is picked by the column's Index, so the cell order must follow the band's
			// column order.
			return this.Cells[column.Index].Value;
		}

		/// <summary>
		/// The path of indexes from the top-level rows to this row ("2_0"); with a leading
		/// underscore when asked (as the layout keeps its active row).
		/// </summary>
		public string GetRowLevel(bool leadingSeparator)
		{
			// For a top-level row 2 with this row at index 0 beneath it, this gives "2_0", or
			// "_2_0" with the separator. That is the form the layout's RestoreActiveRow parses.
			string level = this.Index.ToString();
			for (UltraGridRow parent = this.ParentRow; parent != null; parent = parent.ParentRow)
				level = parent.Index.ToString() + "_" + level;
			return leadingSeparator ? "_" + level : level;
		}

		/// <summary>Searches the row's cells for the grid's search string, from the start.</summary>
		public UltraGridCell Find()
		{
			UltraWebGrid grid = this.Layout == null ? null : this.Layout.Grid;
			if (grid == null)
				return null;
			// Clearing the last hit makes FindNext start again at the first cell of this row.
			grid.lastSearchedCell = null;
			return this.FindNext();
		}

		/// <summary>Searches the row's cells for the grid's search string after the last cell found.</summary>
		public UltraGridCell FindNext()
		{
			UltraWebGrid grid = this.Layout == null ? null : this.Layout.Grid;
			if (grid == null || grid.lookingString == null)
				return null;
			int start = 0;
			// The search resumes one column past the last hit only when that hit lies in this row.
			// Otherwise it starts at cell 0.
			if (grid.lastSearchedCell != null && grid.lastSearchedCell.Row == this)
				start = grid.lastSearchedCell.Column.Index + 1;
			for (int i = start; i < this.Cells.Count; i++)
			{
				string text = this.Cells[i].Text;
				if (text == null)
					continue;
				// Cell text is lowercased with the current culture. With findExact the whole text
				// must be equal; otherwise any substring match counts.
				text = text.ToLower(System.Globalization.CultureInfo.CurrentCulture);
				if (grid.findExact ? text == grid.lookingString : text.IndexOf(grid.lookingString) >= 0)
				{
					grid.lastSearchedCell = this.Cells[i];
					return grid.lastSearchedCell;
				}
			}
			// When nothing is found, the last hit is cleared so the next FindNext starts from the
			// beginning.
			grid.lastSearchedCell = null;
			return null;
		}

		/// <summary>Copies the cell values, key and state of the row.</summary>
		public void CopyFrom(UltraGridRow source)
		{
			// As many cells are copied as the source has. Child rows, selection, expanded state
			// and Tag are not copied.
			for (int i = 0; i < source.Cells.Count; i++)
				this.Cells[i].Value = source.Cells[i].Value;
			this.dataKey = source.dataKey;
			this.hidden = source.hidden;
			this.height = source.height;
			// The target style is created only when the source has one of its own.
			if (source.HasStyle)
				this.Style.CopyFrom(source.Style);
		}

		internal void setParentCollection(RowsCollection rows)
		{
			this.parentCollection = rows;
		}

		internal void SetDirty()
		{
			// Outside tracking there is nothing to mark as dirty.
			if (this.isTrackingViewState)
				this.viewState.SetDirty(true);
		}

		#endregion Methods

		#region IStateManager Members

		/// <summary>Whether the row tracks its view state.</summary>
		public bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>Starts tracking the view state.</summary>
		protected internal virtual void TrackViewState()
		{
			this.isTrackingViewState = true;
			((IStateManager)this.viewState).TrackViewState();
		}

		/// <summary>Restores the row's state bag.</summary>
		protected internal virtual void LoadViewState(object savedState)
		{
			// A null saved state leaves the current bag untouched.
			if (savedState != null)
				((IStateManager)this.viewState).LoadViewState(savedState);
		}

		/// <summary>Saves the row's state bag.</summary>
		protected internal virtual object SaveViewState()
		{
			return ((IStateManager)this.viewState).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.LoadViewState(savedState);
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}

		#endregion IStateManager Members
	}

	#endregion UltraGridRow

	#region RowsCollection

	/// <summary>
	/// The rows of a band: the grid's top-level rows or the child rows of a row.
	/// </summary>
	public class RowsCollection : ListCollectionBase
	{
		private ArrayList changes = new ArrayList();
		private UltraGridBand band = null;
		private object owner = null;
		private UltraGridLayout layout = null;
		private long currentRowNumber = 0;
		private UltraCalc.RowsCollectionReference calcReference = null;

		/// <summary>Creates an empty collection.</summary>
		public RowsCollection()
		{
		}

		/// <summary>Creates an empty collection that tracks its view state if asked.</summary>
		public RowsCollection(bool bTrack)
		{
			this.isTrackingViewState = bTrack;
		}

		/// <summary>The row at the index, or null.</summary>
		public UltraGridRow this[int index]
		{
			get
			{
				// An out-of-range index gives null rather than throwing. RemoveAt relies on this,
				// because Remove ignores null.
				if (index < 0 || index >= this.list.Count)
					return null;
				return (UltraGridRow)this.list[index];
			}
		}

		/// <summary>The band of the rows.</summary>
		public UltraGridBand Band
		{
			get { return this.band; }
			set { this.band = value; }
		}

		/// <summary>The row that owns the rows, or null at the top level.</summary>
		public object Owner
		{
			get { return this.owner; }
		}

		internal UltraGridLayout Layout
		{
			get
			{
				if (this.band != null && this.band.Layout != null)
					return this.band.Layout;
				if (this.layout != null)
					return this.layout;
				// Lookup order is: the band's layout, then a layout set directly on this
				// collection, then the owning row's layout.
				UltraGridRow row = this.owner as UltraGridRow;
				return row == null ? null : row.Layout;
			}
			set { this.layout = value; }
		}

		internal long CurrentRowNumber
		{
			get { return this.currentRowNumber; }
			set { this.currentRowNumber = value; }
		}

		internal UltraCalc.RowsCollectionReference CalcReference
		{
			get
			{
				if (this.calcReference == null)
					this.calcReference = new UltraCalc.RowsCollectionReference(this);
				return this.calcReference;
			}
		}

		internal void setOwner(object owner)
		{
			this.owner = owner;
		}

		/// <summary>Adds the row at the end and returns its index.</summary>
		public int Add(UltraGridRow row)
		{
			return this.Add(row, false, false);
		}

		internal int Add(UltraGridRow row, bool track, bool record)
		{
			// The parent is set before tracking starts and before the row joins the list. Band and
			// Layout therefore already resolve once the row is visible.
			row.setParentCollection(this);
			if (track || this.isTrackingViewState)
				((IStateManager)row).TrackViewState();
			// The recorded index is the current Count, which is the position the row is about to
			// take. With 3 rows it records 3.
			if (record)
				this.RecordChange(UltraWebGrid.CreateCollectionChangeTriplet((int)KeyedObjectCollectionBase.KeyedCollectionChange.Add, (uint)this.list.Count, 0));
			return this.list.Add(row);
		}

		/// <summary>Inserts the row at the index.</summary>
		public void Insert(int index, UltraGridRow row)
		{
			this.InternalInsert(index, row);
		}

		internal void Insert(int index, UltraGridRow row, bool record)
		{
			// The requested index is recorded as given, before InternalInsert clamps it.
			if (record)
				this.RecordChange(UltraWebGrid.CreateCollectionChangeTriplet((int)KeyedObjectCollectionBase.KeyedCollectionChange.Insert, (uint)index, 0));
			this.InternalInsert(index, row);
		}

		/// <summary>Removes the row.</summary>
		public void Remove(UltraGridRow row)
		{
			// The row is deselected first, while it can still reach its layout through this
			// collection, so SelectedRows drops it.
			if (row != null && row.Selected)
				row.Selected = false;
			this.InternalRemove(row);
		}

		internal void Remove(UltraGridRow row, bool record)
		{
			// The index is read before removal; afterwards the row is no longer in the list.
			if (record)
				this.RecordChange(UltraWebGrid.CreateCollectionChangeTriplet((int)KeyedObjectCollectionBase.KeyedCollectionChange.Remove, (uint)this.IndexOf(row), 0));
			this.Remove(row);
		}

		/// <summary>Removes the row at the index.</summary>
		public void RemoveAt(int index)
		{
			this.Remove(this[index]);
		}

		/// <summary>Removes every row.</summary>
		public void Clear()
		{
			// Every row is deselected before the list empties, for the same reason as in Remove.
			foreach (UltraGridRow row in this.list)
			{
				if (row.Selected)
					row.Selected = false;
			}
			this.list.Clear();
		}

		/// <summary>Puts the collection's rows in the given order (a sort), keeping their state.</summary>
		internal void Reorder(UltraGridRow[] rows)
		{
			// Only the order changes. Rows keep their parent, state and selection, so the array
			// must hold this collection's own rows.
			this.list.Clear();
			this.list.AddRange(rows);
		}

		internal void InternalInsert(int index, UltraGridRow row)
		{
			row.setParentCollection(this);
			if (this.isTrackingViewState)
				((IStateManager)row).TrackViewState();
			// The index is clamped to 0..Count. With 4 rows, -2 inserts at 0 and 10 appends at 4.
			this.list.Insert(Math.Min(Math.Max(index, 0), this.list.Count), row);
		}

		internal void InternalRemove(UltraGridRow row)
		{
			if (row != null)
				this.list.Remove(row);
		}

		internal void RecordChange(object change)
		{
			this.changes.Add(change);
		}

		#region View state

		// Each row is kept as { cell values, texts set, titles, data key, row state bag, row style, child rows }.
		internal override void LoadViewState(object savedState)
		{
			// Anything other than an object[] leaves the current rows in place.
			object[] state = savedState as object[];
			if (state == null)
				return;
			this.list.Clear();
			foreach (object[] rowState in state)
			{
				UltraGridRow row = new UltraGridRow(this.isTrackingViewState);
				// The row is added before its cells and child rows are filled. Its Cells and Rows
				// then already see the parent collection, and the child collection gets the next
				// band.
				this.Add(row);
				object[] values = (object[])rowState[0];
				string[] texts = (string[])rowState[1];
				string[] titles = (string[])rowState[2];
				for (int i = 0; i < values.Length; i++)
				{
					UltraGridCell cell = row.Cells[i];
					cell.Value = values[i];
					// A null text entry means no text was set explicitly, and the cell keeps the
					// text derived from its value.
					if (texts[i] != null)
						cell.Text = texts[i];
					cell.Title = titles[i];
				}
				row.DataKey = rowState[3];
				row.LoadViewState(rowState[4]);
				if (rowState[5] != null)
					((IStateManager)row.Style).LoadViewState(rowState[5]);
				if (rowState[6] != null)
					((IStateManager)row.Rows).LoadViewState(rowState[6]);
			}
		}

		internal override object SaveViewState()
		{
			// An empty collection saves nothing, and LoadViewState treats null as "keep current
			// rows".
			if (this.list.Count == 0)
				return null;
			object[] state = new object[this.list.Count];
			for (int r = 0; r < this.list.Count; r++)
			{
				UltraGridRow row = (UltraGridRow)this.list[r];
				int count = row.Cells.Count;
				object[] values = new object[count];
				string[] texts = new string[count];
				string[] titles = new string[count];
				for (int i = 0; i < count; i++)
				{
					UltraGridCell cell = row.Cells[i];
					values[i] = cell.Value;
					texts[i] = cell.TextSet;
					titles[i] = cell.Title;
				}
				// The entry order must match LoadViewState: values, texts, titles, key, state bag,
				// style, child rows. Style and child rows are saved only when they exist, so
				// saving never creates them.
				state[r] = new object[] { values, texts, titles, row.DataKey, row.SaveViewState(),
					row.HasStyle ? ((IStateManager)row.Style).SaveViewState() : null,
					row.HasChildRows ? ((IStateManager)row.Rows).SaveViewState() : null };
			}
			return state;
		}

		#endregion View state
	}

	#endregion RowsCollection
}
