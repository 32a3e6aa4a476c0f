using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region ColumnsCollection

	/// <summary>
	/// The columns of a band, looked up by index or key.
	/// </summary>
	public class ColumnsCollection : KeyedItemsCollection
	{
		private UltraGridBand band = null;
		/// <summary>
		/// Inserts and removes made with record set, in the order they were made.
		/// </summary>
		internal ArrayList changes = new ArrayList();
		private bool isInitialized = false;

		/// <summary>Creates an empty collection.</summary>
		public ColumnsCollection()
		{
		}

		/// <summary>The column at the index, or null.</summary>
		public UltraGridColumn this[int index]
		{
			get
			{
				// Out of range gives null instead of throwing.
				if (index < 0 || index >= this.Count)
					return null;
				return (UltraGridColumn)this.GetItem(index);
			}
		}

		/// <summary>The column with the key, or null.</summary>
		public UltraGridColumn this[string key]
		{
			get { return this.FromKey(key); }
		}

		/// <summary>The band of the columns.</summary>
		public UltraGridBand Band
		{
			get { return this.band; }
		}

		/// <summary>Whether the columns were initialized (their OnInit called).</summary>
		internal bool IsInitialized
		{
			get { return this.isInitialized; }
			set { this.isInitialized = value; }
		}

		/// <summary>The items of the collection.</summary>
		protected ArrayList InnerList
		{
			get { return this.List; }
		}

		internal void setBand(UltraGridBand band)
		{
			this.band = band;
		}

		/// <summary>The column with the key (case-insensitive), or null.</summary>
		public UltraGridColumn FromKey(string key)
		{
			return (UltraGridColumn)this.GetItem(key);
		}

		/// <summary>Adds the column and returns its index.</summary>
		public virtual int Add(UltraGridColumn column)
		{
			// Tracking starts before the column joins the collection, so its changes from here on
			// are saved.
			if (this.isTrackingViewState)
				((IStateManager)column).TrackViewState();
			int index = this.InternalAdd(column);
			// Set after the add, so the column's primary collection is always one that holds it.
			column.setPrimaryCollection(this);
			return index;
		}

		/// <summary>Adds a column of the key and header caption.</summary>
		public UltraGridColumn Add(string key, string caption)
		{
			// Made tracking when the collection tracks, so the key and caption set next are saved.
			UltraGridColumn column = new UltraGridColumn(this.isTrackingViewState);
			column.Key = key;
			column.HeaderText = caption;
			this.Add(column);
			return column;
		}

		/// <summary>Inserts the column at the index.</summary>
		public virtual void Insert(int index, UltraGridColumn column)
		{
			// Unlike Add, this does not start tracking the column.
			this.InternalInsert(index, column);
			column.setPrimaryCollection(this);
		}

		internal void Insert(int index, UltraGridColumn column, bool record)
		{
			// The change is recorded before the insert, as the triplet Insert, index, 0.
			if (record)
				this.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet((int)KeyedCollectionChange.Insert, (uint)index, 0));
			this.Insert(index, column);
		}

		/// <summary>Removes the column.</summary>
		public virtual void Remove(UltraGridColumn column)
		{
			// Not recorded in changes; only RemoveAt with record set is.
			this.InternalRemove(column);
		}

		/// <summary>Removes the column at the index.</summary>
		public virtual void RemoveAt(int index)
		{
			this.InternalRemoveAt(index);
		}

		internal void RemoveAt(int index, bool record)
		{
			if (record)
				this.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet((int)KeyedCollectionChange.Remove, (uint)index, 0));
			this.RemoveAt(index);
		}

		/// <summary>Removes every column.</summary>
		public virtual void Clear()
		{
			this.InternalClear();
		}

		internal int index(UltraGridColumn column)
		{
			return this.IndexOf(column);
		}

		// Columns made by DataBind are made again from the saved states.
		internal override void AddNew(bool track)
		{
			// One column for each saved state; track tells whether it tracks from the start.
			this.Add(new UltraGridColumn(track));
		}
	}

	#endregion ColumnsCollection

	#region BandsCollection

	/// <summary>
	/// The bands of the grid: band 0 holds the top-level rows, each next band the child rows.
	/// </summary>
	public class BandsCollection : KeyedItemsCollection
	{
		internal UltraGridLayout lo = null;

		/// <summary>Creates an empty collection.</summary>
		public BandsCollection()
		{
		}

		/// <summary>The band at the index, or null.</summary>
		public UltraGridBand this[int index]
		{
			get
			{
				// Out of range gives null instead of throwing.
				if (index < 0 || index >= this.Count)
					return null;
				return (UltraGridBand)this.GetItem(index);
			}
		}

		/// <summary>The band with the key, or null.</summary>
		public UltraGridBand FromKey(string key)
		{
			return (UltraGridBand)this.GetItem(key);
		}

		/// <summary>Adds the band to the layout and returns its index.</summary>
		public int Add(UltraGridBand band)
		{
			// The layout is set before the band joins, so the band's merged styles can reach the
			// layout once it is added.
			band.Layout = this.lo;
			return this.InternalAdd(band);
		}

		/// <summary>Removes every band.</summary>
		public void Clear()
		{
			this.InternalClear();
		}

		// The bands are made again (with their columns) from the saved states.
		internal override void AddNew(bool track)
		{
			// One band for each saved state; track tells whether it tracks from the start.
			this.Add(new UltraGridBand(track));
		}
	}

	#endregion BandsCollection

	#region Selected collections

	/// <summary>
	/// Base of the collections of selected rows, cells and columns of a layout.
	/// </summary>
	public abstract class SelectedItemsCollection : ListCollectionBase
	{
		internal UltraGridLayout lo = null;

		/// <summary>Creates an empty collection.</summary>
		protected SelectedItemsCollection()
		{
		}

		/// <summary>Creates an empty collection of the layout.</summary>
		protected SelectedItemsCollection(UltraGridLayout layout)
		{
			this.lo = layout;
		}

		internal int index(object item)
		{
			return this.list.IndexOf(item);
		}

		/// <summary>Removes the item.</summary>
		protected void InternalRemove(object item)
		{
			// Removing an item that is not selected does nothing.
			this.list.Remove(item);
		}

		/// <summary>Removes every item.</summary>
		public virtual void Clear()
		{
			this.list.Clear();
		}

		/// <summary>Adds the item unless it is selected already; its index.</summary>
		protected int AddOnce(object item)
		{
			// Adding an item that is already selected returns its current index and leaves the
			// count the same. For example, adding again a row at index 2 returns 2.
			int index = this.IndexOf(item);
			return index >= 0 ? index : this.list.Add(item);
		}

		/// <summary>Adds the item (once) when it is selected, else removes it.</summary>
		internal void SetSelected(object item, bool selected)
		{
			if (selected)
				this.AddOnce(item);
			else
				this.InternalRemove(item);
		}
	}

	/// <summary>The selected rows of a layout.</summary>
	public class SelectedRowsCollection : SelectedItemsCollection
	{
		/// <summary>Creates an empty collection.</summary>
		public SelectedRowsCollection()
		{
		}

		/// <summary>Creates an empty collection of the layout.</summary>
		public SelectedRowsCollection(UltraGridLayout layout) : base(layout)
		{
		}

		/// <summary>The selected row at the index.</summary>
		public UltraGridRow this[int index]
		{
			get { return (UltraGridRow)this.List[index]; }
		}

		/// <summary>Adds the row (once).</summary>
		public int Add(UltraGridRow row)
		{
			return this.AddOnce(row);
		}

		/// <summary>Removes the row from the selection.</summary>
		public void Remove(UltraGridRow row)
		{
			this.InternalRemove(row);
		}
	}

	/// <summary>The selected cells of a layout.</summary>
	public class SelectedCellsCollection : SelectedItemsCollection
	{
		/// <summary>Creates an empty collection.</summary>
		public SelectedCellsCollection()
		{
		}

		/// <summary>Creates an empty collection of the layout.</summary>
		public SelectedCellsCollection(UltraGridLayout layout) : base(layout)
		{
		}

		/// <summary>The selected cell at the index.</summary>
		public UltraGridCell this[int index]
		{
			get { return (UltraGridCell)this.List[index]; }
		}

		/// <summary>Adds the cell (once).</summary>
		public int Add(UltraGridCell cell)
		{
			return this.AddOnce(cell);
		}

		/// <summary>Removes the cell from the selection.</summary>
		public void Remove(UltraGridCell cell)
		{
			this.InternalRemove(cell);
		}
	}

	/// <summary>The selected columns of a layout.</summary>
	public class SelectedColsCollection : SelectedItemsCollection
	{
		/// <summary>Creates an empty collection.</summary>
		public SelectedColsCollection()
		{
		}

		/// <summary>Creates an empty collection of the layout.</summary>
		public SelectedColsCollection(UltraGridLayout layout) : base(layout)
		{
		}

		/// <summary>The selected column at the index.</summary>
		public UltraGridColumn this[int index]
		{
			get { return (UltraGridColumn)this.List[index]; }
		}

		/// <summary>Adds the column (once).</summary>
		public int Add(UltraGridColumn column)
		{
			return this.AddOnce(column);
		}

		/// <summary>Removes the column from the selection.</summary>
		public void Remove(UltraGridColumn column)
		{
			this.InternalRemove(column);
		}
	}

	#endregion Selected collections
}
