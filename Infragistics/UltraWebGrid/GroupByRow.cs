namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Drawing.Design;
	using System.Web.UI;

	#region GroupByRow class
	/// <summary>
	/// The GroupByRow is a row object associated with a GroupBy band.
	/// </summary>
    public class GroupByRow : UltraGridRow, System.Web.UI.IStateManager
	{
		/// <summary>
		/// The <see cref="UltraGridColumn"/> by which the records are being grouped.
		/// </summary>
		internal UltraGridColumn column = null;

		/// <summary>
		/// Initializes a new GroupByRow instance.
		/// </summary>
		public GroupByRow( ) : base()
		{
		}

		/// <summary>
		/// Initializes a new GroupByRow instance with ViewState tracking
		/// </summary>
		public GroupByRow( bool bTrack ) : base( bTrack )
		{
		}

		/// <summary>
		/// Returns or sets the <see cref="UltraGridColumn"/> by which the record is being grouped.
		/// </summary>
		public UltraGridColumn Column
		{
			get { return this.column; }
			set 
			{ 
				this.column = value; 

				if ( this.column != null )
				{
					// Only the column key goes into ViewState, because the column object itself is
					// not persisted. Assigning null clears the field but leaves any earlier key in
					// ViewState.
					this.ViewState["GroupColumn"] = this.column.Key;
				}
			}
		}

		
		/// <summary>
		/// Returns or sets the value by which the records are being grouped.
		/// </summary>
		public object Value
		{
			get { return this.ViewState["Value"]; }
			set { this.ViewState["Value"] = value; }
		}

		
		/// <summary>
		/// Return or set's the group row's displayable text.
		/// </summary>
		public string Text
		{
			get
			{
				// An explicitly set Text always wins. Otherwise the text is rebuilt on every read
				// from the header, value and current row count, and it is never cached.
				if ( this.ViewState["Text"] == null && null != this.Column )
				{
					string strValue = String.Empty;

					// since multiple nulls are allowed, we can't do a contains or get on our
					// collection. By handling the null in the group by scenario, we can
					// differentiate the groupby row grouped on a subset of invalid date/numeric
					// values and/or null values
					//
					if ( null == this.Value )
					{
						// A null Value takes the band's null text instead of being passed to the
						// column formatter.
						strValue = this.Band.NullTextResolved;
					}
					else
					{
						strValue = this.Column.GetFormattedText( this.Value );
					}
					return this.Band.GroupByFormat( this.Column.HeaderText, strValue, this.Rows.Count, this.Rows );
				}

				// Falls through to this line when Text was never set and no column is known, and
				// then yields an empty string rather than null.
				return (string)(this.ViewState["Text"] == null ? String.Empty : this.ViewState["Text"]);
			}
			set { this.ViewState["Text"] = value; }
		}	

		#region IStateManager Members
		/// <summary>
		/// Called to enable viewstate tracking for the object
		/// </summary>
		void IStateManager.TrackViewState( )
		{
			base.TrackViewState( );
		}

		/// <summary>
		/// Restores the property values for this instance from the ViewState.
		/// </summary>
		/// <param name="savedState">the value of ViewState as of the last request</param>
		void IStateManager.LoadViewState( object savedState )
		{
			base.LoadViewState( savedState );

			// The column key only exists once base state is loaded, so the column must be resolved
			// after it.
			this.RestoreGroupColumn();
		}

		/// <summary>
		/// Restores the Column associated with this object in the LoadViewState. The reason for doing this at a
		/// later time is so we can resolve string references to columns. In other words, when we were restoring
		/// the viewstate from an BSC groupbyrow, the band used to resolve columns hadn't yet been set.
		/// </summary>
		internal void RestoreGroupColumn()
		{
			UltraGridBand band = this.Band;
			string colKey = (string)this.ViewState["GroupColumn"];

			// Without a key or a band, the current column is left as it was. This method can be
			// called again once the band is set.
			if ( null != colKey && null != band )
			{
				this.column = band.Columns.FromKey( colKey );
			}
		}

		/// <summary>
		/// Returns the state of the information for this object that needs to be persisted.
		/// </summary>
		/// <returns>the save object state</returns>
		object IStateManager.SaveViewState( )
		{
			object retVal = null;

			retVal = base.SaveViewState();
			return retVal;
		}
		#endregion //IStateManager Members	
	}
	#endregion //GroupByRow class

}
