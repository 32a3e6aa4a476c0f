using System;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region Event arguments

	/// <summary>Arguments of a row event: the row.</summary>
	public class RowEventArgs : EventArgs
	{
		private UltraGridRow row;
		private bool cancel = false;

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

		/// <summary>Set to cancel the action.</summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}

	/// <summary>Arguments of the SortColumn event: the band and column clicked.</summary>
	public class SortColumnEventArgs : EventArgs
	{
		private int bandNo;
		private int columnNo;
		private bool shiftKey;
		private bool cancel = false;

		/// <summary>Creates the arguments of the band and column.</summary>
		public SortColumnEventArgs(int bandNo, int columnNo, bool shiftKey)
		{
			this.bandNo = bandNo;
			this.columnNo = columnNo;
			this.shiftKey = shiftKey;
		}

		/// <summary>The index of the band.</summary>
		public int BandNo
		{
			get { return this.bandNo; }
		}

		/// <summary>The index of the column clicked.</summary>
		public int ColumnNo
		{
			get { return this.columnNo; }
		}

		/// <summary>Whether the sort adds to the sorted columns (shift held).</summary>
		public bool ShiftKey
		{
			get { return this.shiftKey; }
		}

		/// <summary>Set to cancel the sort.</summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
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
