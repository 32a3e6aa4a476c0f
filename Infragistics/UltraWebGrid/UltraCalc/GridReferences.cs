using System;
using System.Globalization;
using Nav = Infragistics.WebUI.CalcEngine;

namespace Infragistics.WebUI.UltraWebGrid.UltraCalc
{
	// The grid's references of the calc network: the grid, its bands, columns, rows, cells
	// and footers. They name the elements; formulas are evaluated by a calc manager, and the
	// grid works with none.

	#region UltraWebGridRefBase

	/// <summary>
	/// Base class of the grid's references.
	/// </summary>
	internal abstract class UltraWebGridRefBase : Nav.RefBase
	{
		private UltraGridLayout layout;
		private object context;

		internal UltraWebGridRefBase(UltraGridLayout layout, object context)
		{
			this.layout = layout;
			this.context = context;
		}

		/// <summary>The layout of the grid referred to.</summary>
		internal UltraGridLayout Layout { get { return this.layout; } }

		/// <summary>The element referred to.</summary>
		internal object Context { get { return this.context; } }

		/// <summary>The band the reference is in, if any.</summary>
		internal virtual UltraGridBand BandContext { get { return null; } }

		/// <summary>Changes when the parsed references below this one must be parsed again.</summary>
		internal virtual int ParserInstanceVersion { get { return 0; } }

		/// <summary>References to the same element are equal.</summary>
		public override bool Equals(object obj)
		{
			UltraWebGridRefBase other = obj as UltraWebGridRefBase;
			// Equality needs the same runtime type and the very same context object, so a row's
			// RowReference never equals another reference type built on that row.
			return other != null && other.GetType() == this.GetType() && other.context == this.context;
		}

		/// <summary>The element's hash code.</summary>
		public override int GetHashCode()
		{
			// Equal references share their context, so they hash alike; a null context hashes to
			// 0.
			return this.context == null ? 0 : this.context.GetHashCode();
		}
	}

	#endregion UltraWebGridRefBase

	#region GridReference

	/// <summary>The reference of the grid: the root of its references.</summary>
	internal class GridReference : UltraWebGridRefBase
	{
		/// <summary>
		/// The layout is its own context, so any two GridReferences of one layout are equal.
		/// </summary>
		internal GridReference(UltraGridLayout layout) : base(layout, layout)
		{
		}

		public override Nav.RefBase BaseParent { get { return null; } }

		public override string ElementName
		{
			// Without a grid attached, the layout's own name is used.
			get { return this.Layout.Grid == null ? this.Layout.Name : this.Layout.Grid.ID; }
		}
	}

	#endregion GridReference

	#region BandReference

	/// <summary>The reference of a band.</summary>
	internal class BandReference : UltraWebGridRefBase
	{
		private UltraGridBand band;

		internal BandReference(UltraGridBand band) : base(band.Layout, band)
		{
			this.band = band;
		}

		internal UltraGridBand Band { get { return this.band; } }

		internal override UltraGridBand BandContext { get { return this.band; } }

		public override Nav.RefBase BaseParent { get { return this.band.Layout.CalcReference; } }

		public override string ElementName { get { return this.band.NormalizedCalcReferenceName; } }
	}

	#endregion BandReference

	#region ColumnReference

	/// <summary>The reference of a column.</summary>
	internal class ColumnReference : UltraWebGridRefBase
	{
		private UltraGridColumn column;
		private string formula;

		/// <summary>
		/// A column with no band gets a null Layout.
		/// </summary>
		internal ColumnReference(UltraGridColumn column) : base(column.Band == null ? null : column.Band.Layout, column)
		{
			this.column = column;
		}

		internal UltraGridColumn Column { get { return this.column; } }

		internal override UltraGridBand BandContext { get { return this.column.Band; } }

		public override Nav.RefBase BaseParent { get { return this.column.Band.CalcReference; } }

		public override string ElementName { get { return this.column.FormulaHolder.NormalizedCalcReferenceName; } }

		/// <summary>The formula registered for the column.</summary>
		internal string Formula { get { return this.formula; } }

		/// <summary>Registers the column's formula.</summary>
		internal void RegisterFormula(string formula)
		{
			this.formula = formula;
		}
	}

	#endregion ColumnReference

	#region FooterReference

	/// <summary>The reference of a column's footer (its summary).</summary>
	internal class FooterReference : UltraWebGridRefBase
	{
		private ColumnFooter footer;

		internal FooterReference(ColumnFooter footer) : base(footer.Band == null ? null : footer.Band.Layout, footer)
		{
			this.footer = footer;
		}

		internal ColumnFooter Footer { get { return this.footer; } }

		internal override UltraGridBand BandContext { get { return this.footer.Band; } }

		public override Nav.RefBase BaseParent { get { return this.footer.Band.CalcReference; } }

		/// <summary>
		/// The footer takes its column's escaped key with "()" appended, which keeps its name apart
		/// from the column's.
		/// </summary>
		public override string ElementName { get { return this.footer.Column.FormulaHolder.NormalizedCalcReferenceName + "()"; } }
	}

	/// <summary>The reference of a footer within a group-by level.</summary>
	internal class GroupLevelFooterReference : FooterReference
	{
		private GroupLevelReference parent;

		internal GroupLevelFooterReference(ColumnFooter footer, GroupLevelReference parent) : base(footer)
		{
			this.parent = parent;
		}

		internal GroupLevelReference ParentReference { get { return this.parent; } }
	}

	/// <summary>The reference of a group-by level: the rows grouped by a column.</summary>
	internal class GroupLevelReference : UltraWebGridRefBase
	{
		private UltraGridColumn groupByColumn;

		internal GroupLevelReference(UltraGridColumn groupByColumn) : base(groupByColumn.Band.Layout, groupByColumn)
		{
			this.groupByColumn = groupByColumn;
		}

		internal UltraGridColumn GroupByColumn { get { return this.groupByColumn; } }

		public override Nav.RefBase BaseParent { get { return this.groupByColumn.Band.CalcReference; } }

		public override string ElementName { get { return this.groupByColumn.FormulaHolder.NormalizedCalcReferenceName; } }
	}

	#endregion FooterReference

	#region Row and cell references

	/// <summary>Base class of the references of a row.</summary>
	internal abstract class RowReferenceBase : UltraWebGridRefBase
	{
		private UltraGridRow row;

		internal RowReferenceBase(UltraGridRow row) : base(row.Band == null ? null : row.Band.Layout, row)
		{
			this.row = row;
		}

		internal UltraGridRow Row { get { return this.row; } }

		internal override UltraGridBand BandContext { get { return this.row.Band; } }

		public override Nav.RefBase BaseParent { get { return this.row.ParentCollection.CalcReference; } }

		/// <summary>
		/// The index is the row's position in its parent collection, so index 3 gives the band name
		/// followed by "(3)", and the name changes when rows before it are added or removed.
		/// </summary>
		public override string ElementName { get { return this.row.Band.NormalizedCalcReferenceName + "(" + this.row.Index + ")"; } }
	}

	/// <summary>The reference of a row.</summary>
	internal class RowReference : RowReferenceBase
	{
		internal RowReference(UltraGridRow row) : base(row)
		{
		}
	}

	/// <summary>The reference of a cell.</summary>
	internal class CellReference : UltraWebGridRefBase
	{
		private UltraGridRow row;
		private UltraGridColumn column;

		/// <summary>
		/// The context is the cell at the column's index in the row, so equality goes by that cell.
		/// </summary>
		internal CellReference(UltraGridRow row, UltraGridColumn column) : base(column.Band.Layout, row.Cells[column.Index])
		{
			this.row = row;
			this.column = column;
		}

		/// <summary>
		/// Builds a new RowReference on each call; it still equals any other for that row through
		/// Equals.
		/// </summary>
		public override Nav.RefBase BaseParent { get { return RefUtils.GetRowReference(this.row) as Nav.RefBase; } }

		public override string ElementName { get { return this.column.FormulaHolder.NormalizedCalcReferenceName; } }
	}

	/// <summary>The reference of a range of rows.</summary>
	internal class RangeReference : UltraWebGridRefBase
	{
		private UltraGridColumn column;

		internal RangeReference(UltraGridColumn column) : base(column.Band.Layout, column)
		{
			this.column = column;
		}

		public override Nav.RefBase BaseParent { get { return this.column.Band.CalcReference; } }

		public override string ElementName { get { return this.column.FormulaHolder.NormalizedCalcReferenceName; } }

		/// <summary>The range within the rows: the column of those rows.</summary>
		internal Nav.IUltraCalcReference GetResolvedRangeReference(RowsCollection rows, UltraGridRow rowContext)
		{
			// The range resolves to the column's own reference for any rows and row context.
			return RefUtils.GetNestedColumnReference(rows, this.column);
		}
	}

	#endregion Row and cell references

	#region FormulaHolder

	/// <summary>
	/// Holds the formula of a column or a footer and the normalized name it is referred to by.
	/// </summary>
	internal class FormulaHolder
	{
		private object owner;
		private string formula;

		internal FormulaHolder(object owner)
		{
			this.owner = owner;
		}

		/// <summary>The formula, or null.</summary>
		internal string Formula
		{
			get { return this.formula; }
			set { this.formula = value; }
		}

		/// <summary>The owner's key escaped for a reference.</summary>
		internal string NormalizedCalcReferenceName
		{
			get
			{
				// A footer is named through its column. With no column or no key, the empty string
				// is escaped.
				UltraGridColumn column = this.owner is ColumnFooter ? ((ColumnFooter)this.owner).Column : this.owner as UltraGridColumn;
				string name = column == null || column.Key == null ? string.Empty : column.Key;
				return Nav.RefParser.EscapeString(name, false);
			}
		}

		/// <summary>Moves the owner's reference from the old calc manager to the layout's.</summary>
		internal void ReAddReferenceToCalcNetwork(Nav.IUltraCalcManager oldCalcManager)
		{
			UltraGridColumn column = this.owner as UltraGridColumn;
			// Only a column owner is moved; a footer owner leaves the network unchanged.
			if (column != null)
				column.ReAddReferenceToCalcNetwork(oldCalcManager);
		}
	}

	#endregion FormulaHolder

	#region ReferenceNode

	/// <summary>
	/// A reference and its child references, as a designer lists them.
	/// </summary>
	internal class ReferenceNode
	{
		internal ReferenceNode(Nav.IUltraCalcReference reference, ReferenceNode[] children, bool isDataReference)
		{
		}
	}

	#endregion ReferenceNode

	#region RefUtils

	/// <summary>
	/// Finds the references of the grid's elements.
	/// </summary>
	internal sealed class RefUtils
	{
		private RefUtils()
		{
		}

		/// <summary>The culture formulas are read in.</summary>
		internal static CultureInfo UltraCalcCulture
		{
			// Formulas are read in the invariant culture, so they parse the same under any thread
			// culture.
			get { return CultureInfo.InvariantCulture; }
		}

		internal static Nav.IUltraCalcReference GetNestedBandReference(RowsCollection rows, UltraGridBand band)
		{
			return band.CalcReference;
		}

		internal static UltraGridColumn GetColumn(UltraGridBand band, string name, bool throwIfMissing)
		{
			UltraGridColumn column = band.Columns.FromKey(name);
			// Null is returned only when the caller asked for no exception, so it can build a
			// missing-column reference instead.
			if (column == null && throwIfMissing)
				throw new ArgumentException(SR.GetString("LE_Calc_InvalidReference", name));
			return column;
		}

		internal static Nav.IUltraCalcReference GetNestedColumnReference(RowsCollection rows, UltraGridColumn column)
		{
			return column.CalcReference;
		}

		internal static Nav.IUltraCalcReference GetNestedColumnReference(RowsCollection rows, UltraGridColumn column, Nav.RefTuple tuple)
		{
			return column.CalcReference;
		}

		internal static Nav.IUltraCalcReference CreateMissingColumnReference(UltraGridBand band, string name)
		{
			return new Nav.UltraCalcReferenceError(name, SR.GetString("LE_Calc_InvalidReference", name));
		}

		internal static Nav.IUltraCalcReference GetRowReference(UltraGridRow row)
		{
			return row == null ? null : new RowReference(row);
		}

		internal static Nav.IUltraCalcReference GetRowReference(RowsCollection rows, int index, string name)
		{
			// An index out of range gives an error reference, not an exception. The error is named
			// by the index text when no name is given.
			if (index < 0 || index >= rows.Count)
				return new Nav.UltraCalcReferenceError(name == null ? index.ToString() : name, SR.GetString("LE_Calc_InvalidReference", index));
			return new RowReference(rows[index]);
		}

		internal static Nav.IUltraCalcReference GetRowRelativeReference(UltraGridRow row, int offset, string name)
		{
			// The offset applies to the row's index in its own collection: index 2 with offset -1
			// gives row 1, and going past either end gives an error reference.
			return GetRowReference(row.ParentCollection, row.Index + offset, name);
		}

		internal static Nav.IUltraCalcReference FindRowReference(RowsCollection rows, UltraGridBand band, string id, string name)
		{
			foreach (UltraGridRow row in rows)
			{
				// Rows match on the string form of their DataKey, case-sensitively. The first
				// match wins, and rows without a DataKey are skipped.
				if (row.DataKey != null && row.DataKey.ToString() == id)
					return new RowReference(row);
			}
			return new Nav.UltraCalcReferenceError(id, SR.GetString("LE_Calc_InvalidReference", id));
		}

		internal static GroupByRow FindGroupByRow(RowsCollection rows, string value)
		{
			foreach (UltraGridRow row in rows)
			{
				GroupByRow groupByRow = row as GroupByRow;
				// Group values match on their string form, case-sensitively. Null is returned when
				// no group-by row matches.
				if (groupByRow != null && groupByRow.Value != null && groupByRow.Value.ToString() == value)
					return groupByRow;
			}
			return null;
		}

		internal static Nav.IUltraCalcReference GetCellReference(UltraGridRow row, UltraGridColumn column)
		{
			return new CellReference(row, column);
		}

		internal static Nav.IUltraCalcReference GetFooterValueReference(RowsCollection rows, ColumnFooter footer)
		{
			return footer.CalcReference;
		}

		internal static Nav.IUltraCalcReference GetNestedFooterReference(RowsCollection rows, FooterReference footerReference)
		{
			return footerReference;
		}
	}

	#endregion RefUtils
}
