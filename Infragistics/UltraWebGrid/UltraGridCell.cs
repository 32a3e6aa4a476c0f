using System;
using System.Collections;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region UltraGridCell

	/// <summary>
	/// A cell of a row: its value, the text shown for it and its style.
	/// </summary>
	public class UltraGridCell
	{
		#region Variables

		private CellsCollection parentCollection = null;
		private object value = null;
		private string text = null;
		private string title = null;
		private bool dataChanged = false;
		private bool selected = false;
		private GridItemStyle style = null;
		private int cellItemIndex = -1;
		private StateChange currentCellChange = null;
		private object tag = null;

		#endregion Variables

		/// <summary>Creates a cell.</summary>
		public UltraGridCell()
		{
		}

		#region Properties

		/// <summary>The row of the cell.</summary>
		public UltraGridRow Row
		{
			get { return this.parentCollection == null ? null : this.parentCollection.Row; }
		}

		/// <summary>The band of the cell's row.</summary>
		public UltraGridBand Band
		{
			get
			{
				UltraGridRow row = this.Row;
				return row == null ? null : row.Band;
			}
		}

		/// <summary>The position of the cell in its row.</summary>
		public int Index
		{
			// The position is looked up on every read, so it follows inserts and removals. It is
			// -1 while the cell belongs to no collection.
			get { return this.parentCollection == null ? -1 : this.parentCollection.IndexOf(this); }
		}

		/// <summary>The column of the cell, or null when the band has no column at its position.</summary>
		public UltraGridColumn Column
		{
			get
			{
				UltraGridRow row = this.Row;
				if (row == null || row.Band == null)
					return null;
				// This pairs cells with columns by position, so the cell order must follow the
				// band's column order.
				return row.Band.Columns[this.Index];
			}
		}

		/// <summary>The key of the cell's column.</summary>
		public string Key
		{
			get
			{
				UltraGridColumn column = this.Column;
				return column == null ? null : column.Key;
			}
		}

		/// <summary>The value of the cell; setting it drops a text set before.</summary>
		public object Value
		{
			get { return this.value; }
			set
			{
				this.value = value;
				// Clearing the set text makes Text show the new value formatted by the column.
				this.text = null;
			}
		}

		/// <summary>
		/// The text shown: the text set, or the value formatted by the column (its null text when
		/// the value is null).
		/// </summary>
		public string Text
		{
			get
			{
				if (this.text != null)
					return this.text;
				UltraGridColumn column = this.Column;
				// DBNull is treated like null, so a bound empty field shows the column's null
				// text.
				if (this.value == null || this.value is DBNull)
					return column == null ? string.Empty : column.NullTextResolved;
				string formatted = column == null ? this.value.ToString() : column.GetFormattedText(this.value);
				// Text is never null, even when the formatter returns null.
				return formatted == null ? string.Empty : formatted;
			}
			set { this.text = value; }
		}

		/// <summary>The text set on the cell, or null.</summary>
		internal string TextSet
		{
			get { return this.text; }
		}

		/// <summary>The tooltip of the cell.</summary>
		public string Title
		{
			get { return this.title; }
			set { this.title = value; }
		}

		/// <summary>Whether the value was changed on the client.</summary>
		public bool DataChanged
		{
			get { return this.dataChanged; }
			set { this.dataChanged = value; }
		}

		/// <summary>Whether the cell is selected: kept in the layout's SelectedCells.</summary>
		public bool Selected
		{
			get { return this.selected; }
			set
			{
				// Only a real change reaches the layout's SelectedCells.
				if (this.selected == value)
					return;
				// The field changes before the layout call, so a call back into this setter with
				// the same value returns at once.
				this.selected = value;
				UltraGridRow row = this.Row;
				UltraGridLayout layout = row == null ? null : row.Layout;
				if (layout != null)
					layout.SelectedCells.SetSelected(this, value);
			}
		}

		/// <summary>The cell's own style.</summary>
		public GridItemStyle Style
		{
			get
			{
				// The style is made only on first read. HasStyle lets callers check for one
				// without creating it.
				if (this.style == null)
					this.style = new GridItemStyle();
				return this.style;
			}
		}

		/// <summary>Whether the cell has a style of its own.</summary>
		public bool HasStyle
		{
			get { return this.style != null; }
		}

		/// <summary>The cell's style over its column's cell style.</summary>
		public GridItemStyle StyleMerged
		{
			get
			{
				// A new object is built on each read, so changes to it reach neither the cell nor
				// the column.
				GridItemStyle merged = new GridItemStyle();
				if (this.style != null)
					merged.CopyFrom(this.style);
				UltraGridColumn column = this.Column;
				if (column != null && column.HasCellStyle)
					merged.MergeWith(column.CellStyle);
				return merged;
			}
		}

		/// <summary>Any object the application keeps with the cell.</summary>
		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		/// <summary>The index of the cell's item in its templated column, or -1.</summary>
		internal int CellItemIndex
		{
			get { return this.cellItemIndex; }
			set { this.cellItemIndex = value; }
		}

		/// <summary>The state change that is changing the cell's value.</summary>
		internal StateChange CurrentCellChange
		{
			get { return this.currentCellChange; }
			set { this.currentCellChange = value; }
		}

		#endregion Properties

		internal void setParentCollection(CellsCollection cells)
		{
			this.parentCollection = cells;
		}
	}

	#endregion UltraGridCell

	#region CellsCollection

	/// <summary>
	/// The cells of a row, one per column of the band.
	/// </summary>
	public class CellsCollection : ListCollectionBase
	{
		private UltraGridRow row;
		internal ArrayList changes = new ArrayList();

		/// <summary>Creates the cells of the row.</summary>
		public CellsCollection(UltraGridRow row)
		{
			this.row = row;
		}

		/// <summary>The row of the cells.</summary>
		public UltraGridRow Row
		{
			get { return this.row; }
		}

		/// <summary>The cell at the index; the cells up to it are made when missing.</summary>
		public UltraGridCell this[int index]
		{
			get
			{
				if (index < 0)
					return null;
				while (this.list.Count <= index)
					this.Add();
				return (UltraGridCell)this.list[index];
			}
		}

		/// <summary>Adds an empty cell.</summary>
		public UltraGridCell Add()
		{
			UltraGridCell cell = new UltraGridCell();
			this.Add(cell);
			return cell;
		}

		/// <summary>Adds the cell and returns its index.</summary>
		public int Add(UltraGridCell cell)
		{
			// The parent is set before adding, so Row, Index and Column work on the new cell at
			// once.
			cell.setParentCollection(this);
			return this.list.Add(cell);
		}

		/// <summary>Inserts the cell at the index.</summary>
		public void Insert(int index, UltraGridCell cell)
		{
			cell.setParentCollection(this);
			this.list.Insert(index, cell);
		}

		/// <summary>Removes the cell at the index.</summary>
		public void RemoveAt(int index)
		{
			this.list.RemoveAt(index);
		}

		/// <summary>The cell of the column with the key, or null.</summary>
		public UltraGridCell FromKey(string key)
		{
			UltraGridBand band = this.row.Band;
			if (band == null)
				return null;
			UltraGridColumn column = band.Columns.FromKey(key);
			// This goes through the indexer, so a key found in the band adds cells up to the
			// column's position when the row has fewer.
			return column == null ? null : this[column.Index];
		}
	}

	#endregion CellsCollection
}
