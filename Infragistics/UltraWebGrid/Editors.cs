using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	// Designer editors named by the grid's Editor attributes. They only act in a designer,
	// which the web client never runs: an empty class is their whole form here.

	/// <summary>Designer editor of a band's DataKeyField.</summary>
	public class DataKeyFieldEditor { }
	/// <summary>Designer editor of a band's columns.</summary>
	public class ColumnsEditor { }
	/// <summary>Designer editor of the layout.</summary>
	public class GridLayoutEditor { }
	/// <summary>Designer editor of a column's DataType.</summary>
	public class DataTypeEditor { }
	/// <summary>Designer editor of a column's input mask.</summary>
	public class MaskEditor { }
	/// <summary>Designer editor of a column's validators.</summary>
	public class ValidatorsEditor { }
	/// <summary>Designer editor of a column's editor control id.</summary>
	public class ColumnControlIDEditor { }
}
