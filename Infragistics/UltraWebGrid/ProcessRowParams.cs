namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// This is a parameter object passed to the export methods that process rows
	/// and is used by these methods to determine what action to perform.
	/// </summary>
	public class ProcessRowParams
	{
		/// <summary>
		/// If set to true export will skip processing descendant rows of the current row.
		/// </summary>
		public bool SkipDescendants		= false;

		/// <summary>
		/// If set to true export will skip processing sibling rows of the current row.
		/// </summary>
		public bool SkipSiblings		= false;

		/// <summary>
		/// If set to true export process will terminate.
		/// </summary>
		public bool TerminateExport		= false;

		internal void Reset()
		{
			// Clears every flag so that a reused instance carries no skip or terminate request
			// over to the next row.
			this.SkipDescendants = this.SkipSiblings = this.TerminateExport = false;
		}
	}
}
