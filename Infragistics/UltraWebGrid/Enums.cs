using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region Layout and band settings

	/// <summary>Whether the add-new box is shown in full or compact.</summary>
	public enum AddNewBoxView { Full, Compact }
	/// <summary>Whether rows can be added.</summary>
	public enum AllowAddNew { NotSet, Yes, No }
	/// <summary>Whether and where columns can be moved.</summary>
	public enum AllowColumnMoving { NotSet, None, OnClient, OnServer }
	/// <summary>Whether rows can be deleted.</summary>
	public enum AllowDelete { NotSet, Yes, No }
	/// <summary>Whether columns can be grouped by.</summary>
	public enum AllowGroupBy { NotSet, Yes, No }
	/// <summary>Whether columns and rows can be resized.</summary>
	public enum AllowSizing { NotSet, Free, Fixed }
	/// <summary>Whether columns can be sorted.</summary>
	public enum AllowSorting { NotSet, Yes, No, OnClient }
	/// <summary>Whether cells can be edited.</summary>
	public enum AllowUpdate { NotSet, Yes, No, RowTemplateOnly }
	/// <summary>The table's border-collapse mode.</summary>
	public enum BorderCollapse { NotSet, Collapse, Separate }
	/// <summary>Where a special box is shown.</summary>
	public enum BoxLocation { Top, Bottom }
	/// <summary>The browser the grid renders for.</summary>
	public enum BrowserTarget { Auto, UpLevel, DownLevel, IE5, IE6, Net4, Net6, Net7, FireFox }
	/// <summary>Case of text entered in a cell.</summary>
	public enum Case { Unchanged, Lower, Upper }
	/// <summary>When a cell's button is shown.</summary>
	public enum CellButtonDisplay { OnMouseEnter, Always }
	/// <summary>What a click on a cell does.</summary>
	public enum CellClickAction { NotSet, Edit, CellSelect, RowSelect }
	/// <summary>Whether a cell shows several lines.</summary>
	public enum CellMultiline { NotSet, No, Yes }
	/// <summary>The kind of a column's cells.</summary>
	public enum ColumnType { NotSet, CheckBox, DropDownList, Button, Custom, HyperLink }
	/// <summary>Whether rows can be expanded.</summary>
	public enum Expandable { NotSet, Yes, No }
	/// <summary>How fixed columns scroll.</summary>
	public enum FixedColumnScrollType { Pixel, Column }
	/// <summary>Whether headers show the fix button.</summary>
	public enum FixedHeaderIndicator { NotSet, None, Button }
	/// <summary>What a click on a column header does.</summary>
	public enum HeaderClickAction { NotSet, Default, Select, SortSingle, SortMulti }
	/// <summary>How child bands are indented.</summary>
	public enum IndentationType { NotSet, Indented, Flat }
	/// <summary>How rows are loaded.</summary>
	public enum LoadOnDemand { NotSet, Automatic, Manual, Xml }
	/// <summary>Alignment of the pager.</summary>
	public enum PagerAlignment { Left, Center, Right }
	/// <summary>Where the pager is shown.</summary>
	public enum PagerAppearance { Top, Bottom, Both }
	/// <summary>How the pager shows pages.</summary>
	public enum PagerStyleMode { Numeric, PrevNext, CustomLabels, QuickPages, ComboBox }
	/// <summary>Levels of read-only rendering: LevelZero renders plain HTML only.</summary>
	public enum ReadOnly { NotSet, No, LevelZero, LevelOne, LevelTwo }
	/// <summary>Whether rows are numbered.</summary>
	public enum RowNumbering { NotSet, None, ByDataIsland, ByBandLevel }
	/// <summary>Whether row selectors are shown.</summary>
	public enum RowSelectors { NotSet, Yes, No }
	/// <summary>Which rows an enumerator walks.</summary>
	public enum RowsEnumMode { AllRows, ChangedRows }
	/// <summary>Whether scroll bars are shown.</summary>
	public enum ScrollBar { Auto, Always, Never }
	/// <summary>Which scroll bars are shown.</summary>
	public enum ScrollBarView { Both, Horizontal, Vertical }
	/// <summary>How items are selected.</summary>
	public enum SelectType { NotSet, None, Single, Extended }
	/// <summary>Whether band labels are shown in the group-by box.</summary>
	public enum ShowBandLabels { Default, Yes, No }
	/// <summary>Whether headers and footers are shown.</summary>
	public enum ShowMarginInfo { NotSet, Yes, No }
	/// <summary>The sort state shown in a column header.</summary>
	public enum SortIndicator { None, Ascending, Descending, Disabled }
	/// <summary>Which margins stay put when the grid scrolls.</summary>
	public enum StationaryMargins { No, Header, Footer, HeaderAndFooter }
	/// <summary>The context a style is resolved for.</summary>
	public enum StyleContext { Default, Header, Footer }
	/// <summary>Tab order of cells.</summary>
	public enum TabDirection { LeftToRight, TopToBottom }
	/// <summary>The table-layout of the grid's table.</summary>
	public enum TableLayout { Auto, Fixed }
	/// <summary>Which grid lines are drawn.</summary>
	public enum UltraGridLines { NotSet, None, Horizontal, Vertical, Both }
	/// <summary>The view of the grid.</summary>
	public enum ViewType { Flat, Hierarchical, OutlookGroupBy }
	/// <summary>What a drop-down cell shows of its value list items.</summary>
	public enum ValueListDisplayStyle { NotSet, DisplayText, DataValue }
	/// <summary>A column footer's summary.</summary>
	public enum SummaryInfo { Sum, Avg, Min, Max, Count, Text }
	/// <summary>How a formula's row index is found.</summary>
	public enum FormulaRowIndexSource { RowIndex, VisibleIndex, ListIndex }

	#endregion Layout and band settings

	#region Data and XmlHTTP

	/// <summary>How a row's data changed.</summary>
	public enum DataChanged { None, Added, Modified, Deleted }
	/// <summary>The kind of an XmlHTTP request of the client.</summary>
	public enum XmlHTTPRequestType { None, LoadChildRows, LoadMoreRows, Sort, UpdateCell, UpdateRow, AddNewRow, DeleteRow, Custom }
	/// <summary>The result of an XmlHTTP request.</summary>
	public enum XmlHTTPResponseStatus { Success, Fail }

	#endregion Data and XmlHTTP
}
