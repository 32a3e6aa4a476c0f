using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region Event arguments

	/// <summary>Arguments of a row event: the row.</summary>
	public class RowEventArgs : EventArgs
	{
		private UltraGridRow row;

		/// <summary>Creates the arguments of the row.</summary>
		public RowEventArgs(UltraGridRow row)
		{
			this.row = row;
		}

		/// <summary>The row.</summary>
		public UltraGridRow Row
		{
			get { return this.row; }
		}
	}

	/// <summary>Arguments of the SortColumn event: the column clicked.</summary>
	public class SortColumnEventArgs : EventArgs
	{
		private int columnNo;

		/// <summary>Creates the arguments of the column.</summary>
		public SortColumnEventArgs(int columnNo)
		{
			this.columnNo = columnNo;
		}

		/// <summary>The index of the column clicked.</summary>
		public int ColumnNo
		{
			get { return this.columnNo; }
		}
	}

	#endregion Event arguments

	#region Delegates

	/// <summary>Handles InitializeRow.</summary>
	public delegate void InitializeRowEventHandler(object sender, RowEventArgs e);

	/// <summary>Handles SortColumn.</summary>
	public delegate void SortColumnEventHandler(object sender, SortColumnEventArgs e);

	#endregion Delegates
}
