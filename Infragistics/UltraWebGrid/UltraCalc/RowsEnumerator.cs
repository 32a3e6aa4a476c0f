using System;
using System.Collections;

namespace Infragistics.WebUI.UltraWebGrid.UltraCalc
{
	/// <summary>
	/// Lightweight enumerator to walk down a set of rows collection and pull out all the rows
	/// that are available at the specified level (and at no other level).
	/// </summary>
	internal class RowsEnumerator : IEnumerator
	{
        private RowsCollection      rows               = null;
		private IEnumerator         rowsEnumerator     = null;
		private UltraGridBand       lowestLevelBand = null;
		private RowsEnumerator		child				= null;
		private UltraGridRow		currentRow			= null;
		private bool				skipGroupByRows		= false;

        internal RowsEnumerator(RowsCollection rows, UltraGridBand lowestLevelBand, bool skipGroupByRows)
        {
            this.rows = rows;
			this.skipGroupByRows = skipGroupByRows;
            this.lowestLevelBand = lowestLevelBand;
            Reset();
        }

        #region IEnumerator members

        public void Reset()
        {
            // Make our enumerator current.
            //
            rowsEnumerator = rows.GetEnumerator();
			child			= null;
            currentRow      = null; 
        }

		
        /// <summary>
        /// Depth-first walk: rows from an active child enumerator come before the next sibling, so
        /// child rows follow the row that owns them. Group-by rows are stepped over, not returned,
        /// when skipGroupByRows is set.
        /// </summary>
        public bool MoveNext()
        {
			do
			{
				if (child != null && child.MoveNext() )
				{
					currentRow = child.Current;
					return true;
				}
			    
				if (currentRow != null && currentRow.HasChildRows )
				{
					UltraGridBand nextChildBand = this.GetNextChildBand(null != child ? child.rows.Band : this.rows.Band);
					// Descends only when the child rows belong to lowestLevelBand; rows of this
					// collection are still returned, but child rows of other bands are never
					// walked.
					if((null != nextChildBand || currentRow is GroupByRow) && this.lowestLevelBand == currentRow.Rows.Band)
					{
						//Create a new child enumerator
						child = new RowsEnumerator(currentRow.Rows, this.lowestLevelBand, this.skipGroupByRows);
						// Clearing the group-by row keeps the next call from building its child
						// enumerator a second time.
						if (currentRow is GroupByRow)
							currentRow = null; // returned already, before its rows
						continue;
					}
				}

				if (rowsEnumerator.MoveNext())
				{
					currentRow = (UltraGridRow) (rowsEnumerator.Current);
					child = null;
				}
				else
				{
					currentRow = null;
					break;
				}
			}
			while(currentRow == null || (this.skipGroupByRows && currentRow is GroupByRow));

            return (null != currentRow);
        }


        public UltraGridRow Current
        {
            get 
            {
                return this.currentRow;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get 
            {
                return this.currentRow;
			}
        }

        /// <summary>
        /// The next band is the next index in the same bands collection; null for the last band.
        /// </summary>
        private UltraGridBand GetNextChildBand(UltraGridBand band)
        {
            // if this is the last band on the grid then exit
            //
            if (band.PrimaryCollection.Count <= (band.Index + 1))
                return null;

            UltraGridBand nextChildBand = band.PrimaryCollection.GetItem(band.Index + 1) as UltraGridBand;
            return nextChildBand;
        }
        #endregion IEnumerator members	
	}
}
