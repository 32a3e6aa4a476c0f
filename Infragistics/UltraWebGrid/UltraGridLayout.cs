using System;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region SortedColsCollection

   /// <summary>
   /// Ordered sort columns of a band. Group-by columns are expected at the front, ahead of plain
   /// sorted columns. View state stores each entry as its index in Band.Columns, written as a
   /// string.
   /// </summary>
   [ PersistenceMode(PersistenceMode.InnerProperty),  Serializable  ]
   public class SortedColsCollection : ColumnsCollection, IStateManager
   {   
      private bool _isTrackingViewState;      
      ArrayList serStrings = null;
      private bool _saveAll = true;

		public SortedColsCollection(){}

		public override int Add( UltraGridColumn webGridColumn )
		{
         // Only a group-by column is rejected as a duplicate. A plain column that is already
         // present is appended again.
         if  ( webGridColumn.IsGroupByColumn &&  ( IndexOf( webGridColumn ) != -1 ) )
         {
            return -1;
         }

         // Single-column sorting applies when the band asks for it, or when the band says Default
         // and the layout default is SortSingle. The loop only strips non-group-by columns from
         // the end, so the leading group-by block survives. Group-by columns never trigger the
         // trimming.
         if  ( !webGridColumn.IsGroupByColumn  &&  ( Band != null )  &&  ( this.Count > 0 )  &&  ( ( Band.HeaderClickAction == HeaderClickAction.SortSingle )  ||  ( ( Band.HeaderClickAction == HeaderClickAction.Default )  &&  ( Band.Layout.HeaderClickActionDefault == HeaderClickAction.SortSingle ) ) ) )
         {
            // clear any existing sortedcols
            while  ( ( this.Count > 0 )  &&  ( !this[ this.Count - 1 ].IsGroupByColumn ) )
            {
               RemoveAt( this.Count - 1 );
            }
         }

 		   // InternalAdd appends without reordering, so the group-by-first order depends on how
 		   // callers add columns.
 		   int retVal = InternalAdd( webGridColumn );
   		if ( Band != null )
   			webGridColumn.setPrimaryCollection(Band.Columns);

         return retVal;
		}

      /// <summary>
      /// Adds an element to the collection.
      /// </summary>
      /// <param name="webGridColumn"> The element to add.</param>
      /// <returns> The new count of elements on success or -1 on failure</returns>
      public int Add( UltraGridColumn webGridColumn, bool performSort )
      {
         int retVal = Add( webGridColumn );

         // The regroup flag is set only when the add succeeded and a layout is attached. The
         // grouping itself happens wherever needPerformGroupRows is read.
         if  ( ( retVal != -1 )  &&  ( Band != null )  &&  ( Band.Layout != null ) )
         {
            if ( performSort )
               Band.Layout.Grid.needPerformGroupRows = true;
         }


         return retVal;
      }

      /// <summary>
      /// Inserts an element at a specified index.
      /// </summary>
      /// <param name="index">the index at which to insert</param>
      /// <param name="webGridColumn">The element to insert</param>
		public override void Insert( int index, UltraGridColumn webGridColumn )
		{
			// A column found at another position is removed first, which also resets its
			// SortIndicator. The later indexes are then taken from the shortened list. Example:
			// moving the column at 1 to index 3 in a list of 4 leaves 3 items, so the insert at 3
			// appends it.
			int currentindex = this.index( webGridColumn );
			if ( currentindex == index )
				return;  // nothing to do

			if ( currentindex != -1 ) // already exist
				Remove( webGridColumn );


         if  ( Band != null )
         {
            if  ( !webGridColumn.IsGroupByColumn  &&  ( this.Count > 0 )  &&  ( ( Band.HeaderClickAction == HeaderClickAction.SortSingle )  ||  ( ( Band.HeaderClickAction == HeaderClickAction.Default )  &&  ( Band.Layout.HeaderClickActionDefault == HeaderClickAction.SortSingle ) ) ) )
            {
               // clear any existing sortedcols
               while  ( ( this.Count > 0 )  &&  ( !this[ this.Count - 1 ].IsGroupByColumn ) )
               {
                  RemoveAt( this.Count - 1 );
               }
            }

				webGridColumn.setPrimaryCollection(Band.Columns);
         }


			// check index boundary. firsk groupcolumns will be positioned on top
         int lastgroupindex = -1;
         // lastgroupindex ends at the last index of the leading group-by block, or -1 when there
         // is none. Example: for [G, G, S] it is 1, so the boundary is 2.
         while ( (this.Count > 0) && ( lastgroupindex < this.Count - 1 ) && ( this[lastgroupindex + 1].IsGroupByColumn == true) )
            lastgroupindex++;

         // A group-by column asked to go past the boundary, or a plain column asked to go inside
         // the group-by block, is placed at the boundary instead. Example: with boundary 2,
         // inserting a plain column at 0 puts it at 2.
         if ( ( webGridColumn.IsGroupByColumn && index > lastgroupindex + 1 ) ||
              ( !webGridColumn.IsGroupByColumn && index < lastgroupindex + 1 ) )
			{
            InternalInsert( lastgroupindex + 1, webGridColumn );
				return;
			}

			InternalInsert( index, webGridColumn );

		}

      /// <summary>
      /// Inserts an element at a specified index.
      /// </summary>
      /// <param name="index">the index at which to insert</param>
      /// <param name="webGridColumn">The element to insert</param>
      public void Insert( int index, UltraGridColumn webGridColumn, bool performSort )
      {
			// Unlike the two-argument Insert, this overload does nothing for a column that is
			// already present, so it can never move a column.
			if ( this.index( webGridColumn ) != -1 ) // already exist
				return;

         Insert( index, webGridColumn );
         
         if  ( ( Band != null )  &&  ( Band.Layout != null ) )
         {
            if ( performSort )
               Band.Layout.Grid.needPerformGroupRows = true;
         }
      }

      /// <summary>
      /// Removes the specified element from the collection.
      /// </summary>
      /// <param name="webGridColumn">The element to remove.</param>
      public override void Remove( UltraGridColumn webGridColumn )
      {
			if ( !Contains( webGridColumn ))
				return;

			// A Disabled indicator is kept. Any other indicator is reset to None as the column
			// leaves the sort.
			if ( webGridColumn.SortIndicator != SortIndicator.Disabled )
			{
				webGridColumn.SortIndicator = SortIndicator.None;
			}
			
         InternalRemove( webGridColumn );
      }

      public void Remove( UltraGridColumn webGridColumn, bool performSort )
      {
			// Because of this check, the regroup flag is set only when a column was actually
			// removed.
			if ( !Contains( webGridColumn ))
				return;

         Remove( webGridColumn );
         
         if  ( ( Band != null )  &&  ( Band.Layout != null ) )
         {
            if ( performSort )
               Band.Layout.Grid.needPerformGroupRows = true;
         }
      }

      /// <summary>
      /// Removes the element at the specified index.
      /// </summary>
      /// <param name="index">The zero based index of the element to remove... if its out of range, function will return without any action</param>
      public override void RemoveAt( int index ) 
      {
			// Out-of-range indexes are ignored rather than throwing. The trimming loops in Add and
			// Insert rely on this method to reset indicators.
			if ( index >= List.Count || (index < 0) )
				return;

			if ( this[index].SortIndicator != SortIndicator.Disabled )
			{
				this[index].SortIndicator = SortIndicator.None;
			}

			InternalRemoveAt(index);
      }

		protected void RemoveAt(int index,bool performSort) 
		{
			if ( index >= List.Count || (index < 0) )
				return;

         RemoveAt( index );
         
         if  ( ( Band != null )  &&  ( Band.Layout != null ) )
         {
            if ( performSort )
               Band.Layout.Grid.needPerformGroupRows = true;
         }
      }

      public override void Clear()
      {
         // Indicators are reset before the list is emptied, because after InternalClear the
         // columns can no longer be reached from here.
         for ( int i = 0; i < this.Count; i++ )
         {
            if ( this[i].SortIndicator != SortIndicator.Disabled )
               this[i].SortIndicator = SortIndicator.None;		
         }

         // Band is used without a null check, so Clear needs an attached band, unlike the other
         // members.
         Band.sortOrder = "";
         InternalClear();
      }

      public void Clear( bool performSort )
      { 
         Clear();
         
         if  ( ( Band != null )  &&  ( Band.Layout != null ) )
         {
            if ( performSort )
               Band.Layout.Grid.needPerformGroupRows = true;
         }
      }

      /// <summary>
      /// Replays the indexes kept by LoadViewState once Band.Columns can resolve them. Each entry
      /// goes through Add again, so single-sort trimming and the group-by duplicate check apply. A
      /// non-numeric entry makes Int32.Parse throw FormatException.
      /// </summary>
      internal void RestoreFromStrings() 
      {
         if (serStrings == null) 
            return;

			
      	for (int i = 0; i < serStrings.Count; i++ )
      	{
      		UltraGridColumn col = Band.Columns[System.Int32.Parse((string)serStrings[i])];
            if (col != null)
               Add( col );
      	}
      
	      // Dropping the list makes a second call a no-op until the next LoadViewState.
	      serStrings.Clear();
		   serStrings = null;
      }

      bool IStateManager.IsTrackingViewState 
      {
         get
         {
            return _isTrackingViewState; 
         }
      }

      void IStateManager.LoadViewState( Object savedState )
      {
         if ( savedState == null )
            return;

         // The saved indexes are only stored here and not applied, because the columns they name
         // may not exist yet. Current entries are cleared only when the saved list is non-empty.
         ArrayList stateArray = (ArrayList)savedState;
         int count = stateArray.Count;
         if  ( count > 0 )
         {
			Clear();
         }
         serStrings = stateArray;
      }

     void IStateManager.TrackViewState() 
        {
            _isTrackingViewState = true;

            // Only columns held at this moment start tracking. Columns added later are not
            // switched on here.
            foreach ( UltraGridColumn col in this.InnerList)
				((IStateManager)col).TrackViewState();
        }

        Object IStateManager.SaveViewState() 
        {
			if (_saveAll)
			{
				// An empty collection saves null, so nothing is written to view state. Otherwise
				// the result is the Band.Columns indexes in sort order. Example: sorting by the
				// columns at positions 3 and then 0 saves ["3", "0"].
				if (this.InnerList.Count == 0)
					return null; 
			
				ArrayList arr;

				arr = new ArrayList(Count);
                       
				for ( int i = 0; i < Count; i++)
                       arr.Add(Band.Columns.IndexOf(this[i]).ToString() );
			
				if (arr.Count > 0)
					return arr;
				else
					return null;
			}
			else
				return null;

        }
	}
	#endregion SortedCols

	#region Strings
	/// <summary>
	/// Strings
	/// </summary>
   public class Strings : IStateManager
   {
		#region Nested Types

		/// <summary>
		/// Default values for the Strings
		/// </summary>
		internal const string downLevelEditColumnHeader = "Edit Column";
		internal const string downLevelDeleteColumnHeader = "Delete Column";
		internal const string downLevelEditPrompt = "Edit";
		internal const string downLevelUpdatePrompt = "Update";
		internal const string downLevelCancelPrompt = "Cancel";
		internal const string downLevelDeletePrompt = "Delete";

      	#endregion Nested Types


		#region Private Variables

		private bool _isTrackingViewState;

		private  StateBag _viewState;

		internal UltraGridLayout lo = null;

		#endregion Private Variables

		#region Constructors

        /// <summary>
        /// A localized text is stored only when it differs from the built-in constant, so without a
        /// translation the bag stays empty. The bag is not tracking yet, so these values are not
        /// marked dirty and are rebuilt on every construction instead of being saved.
        /// </summary>
        public Strings()
		{
			string newValue = SR.GetString( "IV_Strings_P_DownlevelCancelPrompt" );
			if (newValue != downLevelCancelPrompt) DownLevelCancelPrompt = newValue;

			newValue = SR.GetString( "IV_Strings_P_DownlevelDeleteColumnHeader" );
			if (newValue != downLevelDeleteColumnHeader) DownLevelDeleteColumnHeader = newValue;

			newValue = SR.GetString( "IV_Strings_P_DownlevelDeletePrompt" );
			if (newValue != downLevelDeletePrompt) DownLevelDeletePrompt = newValue;

			newValue = SR.GetString( "IV_Strings_P_DownlevelEditColumnHeader" );
			if (newValue != downLevelEditColumnHeader) DownLevelEditColumnHeader = newValue;

			newValue = SR.GetString( "IV_Strings_P_DownlevelEditPropmpt" );
			if (newValue != downLevelEditPrompt) DownLevelEditPrompt = newValue;

			newValue = SR.GetString( "IV_Strings_P_DownlevelUpdatePropmpt" );
			if (newValue != downLevelUpdatePrompt) DownLevelUpdatePrompt = newValue;
		}

        #endregion Constructors

		#region Private Methods

		/// <summary>
		/// Returns an empty string.
		/// </summary>
		public override string ToString()
		{
			return "";
	}

  
		#endregion Private Methods

		#region Public Properties


		/// <summary>
		/// Allows the non-default prompt text to be displayed within the Row or Cell of the grid that is used to add new non-bound user rows to the underlying data source.
		/// 
		/// <p class="body">Use the 
		/// <b>AddNewPrompt</b> property to specify the string that will allow the user to add a new non-bound data row to the underlying data source.
		///</p>
		/// </summary> 



		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_Strings_P_AddNewPrompt")]
		[DefaultValue("Add...")]		
		public String AddNewPrompt
		{
			get
			{
				// While no layout is attached, this and the other layout-backed properties below
				// read as null and ignore writes. They do not fall back to their DefaultValue.
				if (  lo == null )
					return null;
				return lo.AddNewBox.Prompt;
			}
			set
			{
                if (lo != null)
                {
                    lo.AddNewBox.Prompt = value;
                }
            }
        }  

		/// <summary>
		/// Text to be displayed in the GroupBy Box when the GroupBy box is empty.
		/// 
		/// <p class="body">The 
		/// <b>GroupByBoxPrompt</b> property specifies the string that will be displayed in the GroupBy Box while the GroupBy Box is empty. This can be used to provide instructions to the end user. By default the prompt reads "Drag a column header here to group by that column".
		///</p>
		/// </summary> 
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
      [NotifyParentProperty(true)]
		[LocalizedDescription("LD_Strings_P_GroupByBoxPrompt")]
      [DefaultValue("Drag a column header here to group by that column")]
		public String GroupByBoxPrompt
		{
			get
			{
				if (  lo == null )
					return null;
				return lo.GroupByBox.Prompt;
			}
			set
			{
                if (lo != null)
                {
                    lo.GroupByBox.Prompt = value;
                }
            }
        }

		/// <summary>
		/// Returns or sets a string containing the default mask used to display the value of the column.
		/// 
		/// <p class="body">Use the
		/// <b>GroupByRowDescriptionMaskDefault</b> property to control how the rows of data displayed in the grid when rows are grouped. Any static text that is part of the mask will be displayed wherever it appears in the mask. It lets you control how the caption and value are displayed along with custom information you can specify within the mask. If you do not specify a mask, then the caption and value of the column will be displayed along with the number of the records (the default mask will look like: [caption] : [value] ([count])).
		///<p class="body">
		/// The mask can contain strings that act as place holders and which are replaced in the display by values specified by the mask.  Any static text that is part of the mask will be displayed wherever it appears in the mask.  The following place holders  can be used:
		///</p>
		/// 	
		/// <ul>
		///		<li class="worddash"><b> [caption]</b> - this will be replaced by the column caption</li>
		///		<li class="worddash"><b> [value]</b> - this will be replaced by the value of the Band column</li>
		///		<li class="worddash"><b> [count]</b> - this will be replaced by the number of rows within the group </li>
		///	</ul> 
		///
		/// </summary> 

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
      [NotifyParentProperty(true)]
      [LocalizedDescription("LD_Strings_P_GroupByRowDescriptionMaskDefault")]
      [DefaultValue("[caption] : [value] ([count])")]
		public String GroupByRowDescriptionMaskDefault
		{
			get
			{
				if (  lo == null )
					return null;
				return lo.GroupByRowDescriptionMaskDefault;
			}
			set
			{
                if (lo != null)
                {
                    lo.GroupByRowDescriptionMaskDefault = value;
                }
            }
        }
  
		/// <summary>
		/// Specifies the string that will be displayed in the grid when the data source is empty.
		/// <p class="body">Use the
		/// <b>NoDataMessage</b> property to specify the text that will be displayed in the grid when the data source is empty.</p>
		/// </summary> 

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
      [NotifyParentProperty(true)]
      [LocalizedDescription("LD_UltraGridLayout_P_NoDataMessage")]
      [DefaultValue("No Data To Display")]
		public String NoDataMessage
		{
			get
			{
				if (  lo == null )
					return null;
				return lo.NoDataMessage;
			}
			set
			{
                if (lo != null)
                {
                    lo.NoDataMessage = value;
                }
            }
        }
		 


		/// <summary>
		/// Returns or sets the default string that will be displayed in grid columns when the TopMost (outermost) dataset contains a DBNull-valued field. 
		/// 
		/// <p class="body">Use the
		/// <b>NullTextDefault</b> property to indicate the string that will be displayed if the data source contains a null value. The NullTextDefault property is intended to display the text that will be displayed in bands with the DataCursor's Mode property set to Child. In this scenario, the DataCursor will execute as many queries as there are records in the TopMost data set (i.e. the parent records). For child bands, typically these special queries result in missing (DBNull) fields. To display something meaningful to the user about this fact, you can use the NullTextDefault property of the DataCursor's Strings property. If you don't set it, stings for all DBNull fields will be empty.
		/// </p>
		/// </summary> 

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
      [NotifyParentProperty(true)]
      [LocalizedDescription("LD_Strings_P_NullTextDefault")]
      [DefaultValue("")]
		public String NullTextDefault
		{
			get
			{
				if (  lo == null )
					return null;
				return lo.NullTextDefault;
			}
			set
			{
                if (lo != null)
                {
                    lo.NullTextDefault = value;
                }
            }
        }

		/// <summary>
		/// Specifies the string that will be displayed for the paging "next" button.
		/// <p class="body">Use the 
		/// <b>PagerNextText</b> property specify the string that will be displayed for the paging "next" button.
		/// </p>
		/// <p class="note"><b>Note: </b>This property will not affect the images displayed on the buttons.
		/// </p>
		/// </summary> 

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
      [NotifyParentProperty(true)]
      [LocalizedDescription("LD_Strings_P_PagerNextText")]
      [DefaultValue("Next")]
		public String PagerNextText
		{
			get
			{
				if (  lo == null )
					return null;
				return lo.Pager.NextText;
			}
			set
			{
                if (lo != null)
                {
                    lo.Pager.NextText = value;
                }
            }


		}

		/// <summary>
		/// Specifies the string that will be displayed for the paging "previous" button.
		/// <p class="body">Use the 
		/// <b>PagerPrevText</b> property specify the string that will be displayed for the paging "previous" button.
		/// </p>
		/// <p class="note"><b> Note: </b>This property will not affect the images displayed on the buttons.
		/// </p>
		/// </summary> 

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
      [NotifyParentProperty(true)]
      [LocalizedDescription("LD_Strings_P_PagerPrevText")]
      [DefaultValue("Prev")]
		public String PagerPrevText
		{
			get
			{
				if (  lo == null )
					return null;
				return lo.Pager.PrevText;
			}
			set
			{
                if (lo != null)
                {
                    lo.Pager.PrevText = value;
                }
            }

		}


		[LocalizedDescription("LD_Strings_P_DownLevelEditColumnHeader")]
		[DefaultValue(downLevelEditColumnHeader)]
      [NotifyParentProperty(true)]
		public string DownLevelEditColumnHeader 
		{	      
			get 
			{
				// A missing or null entry falls back to the constant, so assigning null makes the
				// getter return the default again. The same pattern holds for the other down-level
				// properties.
				object val = ViewState["DownLevelEditColumnHeader"];


				if ( val != null )
                        return (string)val;

                    return downLevelEditColumnHeader;

            }
			set 
			{                     
                ViewState["DownLevelEditColumnHeader"] = value;
	       }
		}

		[LocalizedDescription("LD_Strings_P_DownLevelDeleteColumnHeader")]
		[DefaultValue(downLevelDeleteColumnHeader)]
      [NotifyParentProperty(true)]
		public string DownLevelDeleteColumnHeader 
		{	      
			get 
			{
				object val = ViewState["DownLevelDeleteColumnHeader"];


				if ( val != null )
					return (string)val;

				return downLevelDeleteColumnHeader;

			}
			set 
			{                     
				ViewState["DownLevelDeleteColumnHeader"] = value;
			}
		}

		[LocalizedDescription("LD_Strings_P_DownLevelEditPrompt")]
		[DefaultValue(downLevelEditPrompt)]
      [NotifyParentProperty(true)]
		public string DownLevelEditPrompt 
		{	      
			get 
			{
				object val = ViewState["DownLevelEditPrompt"];


				if ( val != null )
					return (string)val;

				return downLevelEditPrompt;

			}
			set 
			{                     
				ViewState["DownLevelEditPrompt"] = value;

			}
		}

		[LocalizedDescription("LD_Strings_P_DownLevelUpdatePrompt")]
		[DefaultValue(downLevelUpdatePrompt)]
      [NotifyParentProperty(true)]
		public string DownLevelUpdatePrompt 
		{	      
			get 
			{
				object val = ViewState["DownLevelUpdatePrompt"];


				if ( val != null )
					return (string)val;

				return downLevelUpdatePrompt;

			}
			set 
			{                     
				ViewState["DownLevelUpdatePrompt"] = value;

			}
		}

		[LocalizedDescription("LD_Strings_P_DownLevelCancelPrompt")]
		[DefaultValue(downLevelCancelPrompt)]
      [NotifyParentProperty(true)]
		public string DownLevelCancelPrompt 
		{	      
			get 
			{
				object val = ViewState["DownLevelCancelPrompt"];


				if ( val != null )
					return (string)val;

				return downLevelCancelPrompt;

			}
			set 
			{                     
				ViewState["DownLevelCancelPrompt"] = value;

			}
		}

		[LocalizedDescription("LD_Strings_P_DownLevelDeletePrompt")]
		[DefaultValue(downLevelDeletePrompt)]
      [NotifyParentProperty(true)]
		public string DownLevelDeletePrompt 
		{	      
			get 
			{
				object val = ViewState["DownLevelDeletePrompt"];


				if ( val != null )
					return (string)val;

				return downLevelDeletePrompt;

			}
			set 
			{                     
				ViewState["DownLevelDeletePrompt"] = value;

			}
		}

		#endregion Public Properties

		#region Public Methods
		/// <summary>
		/// This method will cause the serializer to reset a property back to its default.
		/// This function is called based on the naming convention property name "Reset" + <property name>
		/// </summary>
		public void Reset()
		{  
			// Discarding the bag also drops the localized down-level texts set by the constructor,
			// so afterwards they read as the built-in constants. The assignments below are ignored
			// while no layout is attached.
			_viewState = null;
			
			AddNewPrompt = "Add...";
			 GroupByBoxPrompt = "Drag a column header here to group by that column";
			 GroupByRowDescriptionMaskDefault = "[caption] : [value] ([count])";
			 NoDataMessage = "No Data To Display";
			 NullTextDefault = "";
			 PagerNextText = "Next";
			 PagerPrevText = "Prev";
			 }

		/// <summary>
		/// Clone
		/// </summary>
		public Strings Clone()  
		{
			// The copy has no layout, so the layout-backed values are ignored by its setters. Only
			// the down-level texts carry over.
			Strings strings = new Strings();
			
			strings.CopyFrom(this);
			return strings;
		}

		/// <summary>
		/// CopyFrom
		/// </summary>
		public Strings CopyFrom(Strings passin)  
			{
			// Copying onto itself returns early. Otherwise passin must not be null. Every
			// down-level value, even one equal to its constant, becomes an explicit entry in this
			// bag.
			if ( passin == this )
				return this;
			
					AddNewPrompt = passin.AddNewPrompt;
					DownLevelCancelPrompt = passin.DownLevelCancelPrompt;
					DownLevelDeleteColumnHeader = passin.DownLevelDeleteColumnHeader;
					DownLevelDeletePrompt = passin.DownLevelDeletePrompt;
					DownLevelEditColumnHeader = passin.DownLevelEditColumnHeader;
					DownLevelEditPrompt = passin.DownLevelEditPrompt;
					DownLevelUpdatePrompt = passin.DownLevelUpdatePrompt;
					GroupByBoxPrompt = passin.GroupByBoxPrompt;
					GroupByRowDescriptionMaskDefault = passin.GroupByRowDescriptionMaskDefault;
					NoDataMessage = passin.NoDataMessage;
					NullTextDefault = passin.NullTextDefault;
					PagerNextText = passin.PagerNextText;
					PagerPrevText = passin.PagerPrevText;
					
			return this;
         }

		#endregion Public Methods

		#region Protected Properties

		/// <summary>
		/// the collection of elements used by this object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		protected StateBag ViewState
		{
			get
			{
			if (_viewState == null)
			{
			
				// The bag is created on first use. StateBag(false) makes its keys case-sensitive.
				_viewState = new StateBag(false);

				//track viewstate right away
				if (_isTrackingViewState)
				{
					((IStateManager)_viewState).TrackViewState();
				}
            }
				return _viewState;
			}
		}

		#endregion Protected Properties


		#region IStateManager Members

		bool IStateManager.IsTrackingViewState 
		{
			get { return _isTrackingViewState;  }
		}
        
		void IStateManager.LoadViewState(Object savedState)
		{
		 	 ((IStateManager)ViewState).LoadViewState(savedState);
       }

		Object IStateManager.SaveViewState() 
		{
			// A bag that was never created saves null instead of an empty state entry.
			return (_viewState != null)? 
				((IStateManager)_viewState).SaveViewState( ) :
				null;
		}

		void IStateManager.TrackViewState() 
		{

			// The flag is set first, so a bag created later by the ViewState getter starts
			// tracking straight away and its changes are saved.
			_isTrackingViewState = true;
			
			if (_viewState != null)
				 ((IStateManager)_viewState).TrackViewState( );

		}
		#endregion
	}
	#endregion Strings

	#region StyleResolver

	/// <summary>
	/// StyleResolver implements a ResolveWebGridStyle method in the IResolveStyles interface.
	/// </summary> 
	internal class StyleResolver : IResolveStyles
	{
      
		private UltraGridLayout _lo;
		private StyleContext _context;

		public StyleResolver( UltraGridLayout layout )
		{			
			_lo = layout;
			_context = StyleContext.Default;
		}

		public StyleContext Context
		{
			get
			{
				return _context;
			}
			set
			{
				_context = value;
			}
		}

		/// <summary>
		/// The first match wins. Any selection, whether of the cell, its row or its column,
		/// outranks all cell, row and column styles. Alternate styles are used only when
		/// IsAlternate is true, and the layout row style is the final fallback.
		/// </summary>
		public virtual GridItemStyle Resolve( UltraGridCell cell )
		{

			GridItemStyle tmp = null;

			// no need to track here, we merged everything in the master styles to reduce the size of the viewstate
			// object.
				//  handle selected style if necessary
			if ( _lo.SelectedCells.Contains( cell ) || _lo.SelectedRows.Contains( cell.Row )|| _lo.SelectedColumns.Contains( cell.Column ) )
			{
				// set the default selected row style
				tmp = _lo.SelectedRowStyleMerged;

				// if the column has a selected cell style
				if( cell.Column.HasSelectedCellStyle )  
				{
					// use the column selected cell style
					tmp = cell.Column.SelectedCellStyleMerged;
				}
				// if the band has a seleceted row style
				else if ( cell.Column.Band.HasSelectedRowStyle ) 
				{
					// use the band's selected row style
					tmp = cell.Column.Band.SelectedRowStyleMerged;
				}
			}

			// ok, its not a selected cell..
			// Now check for cell .. row... column .. styles
			else	if ( (cell.HasStyle || cell.Row.HasStyle || cell.Column.HasCellStyle) )
			{
				tmp = cell.StyleMerged;
			}
			// Now check for row alternate.. row then layout alternates
			else if ( cell.Row.Band.HasRowAlternateStyle && cell.Row.IsAlternate() )
				 {
				 tmp = cell.Row.Band.RowAlternateStyleMerged;

				 }
			// now band regular style only
			else	if ( cell.Row.Band.HasRowStyle )
			{
				tmp = cell.Row.Band.RowStyleMerged;
			}
			// band.. column ... cell defaults are handled above
			// now layout alternate
			else if (_lo.HasRowAlternateStyleDefault && cell.Row.IsAlternate() )
         {
				tmp = _lo.RowAlternateStyleMerged;
         } else {
				tmp = _lo.RowStyleMerged;
			}

			return tmp;
		}

		public virtual GridItemStyle Resolve( UltraGridColumn column )
		{
			// This placeholder is always replaced by one of the branches below, so every path
			// returns a merged style from the column, the band or the layout.
			GridItemStyle tmp = new GridItemStyle( );

			// Any context other than Footer resolves header styles.
			if (_context != StyleContext.Footer )
			{
				// header needs selected style
				if ( _lo.SelectedColumns.Contains( column ) )
				{
					// set the default selected header style
					tmp = _lo.SelectedHeaderStyleMerged;

					if( column.HasSelectedCellStyle )  
					{
						// use the column selected header style
						tmp = column.SelectedHeaderStyleMerged;
					}
					// if the band has a selected Header style
					else if ( column.Band.HasSelectedHeaderStyle ) 
					{
						// use the band's selected header style
						tmp = column.Band.SelectedHeaderStyleMerged;
					}

				}
				else if ( column.HasHeaderStyle ) 
				{
					// use the column's  style
					tmp = column.HeaderStyleMerged;
				}
				else if ( column.Band.HasHeaderStyle ) 
				{
					// use the band's  style
					tmp = column.Band.HeaderStyleMerged;
				}
				else
				{
					tmp = _lo.HeaderStyleMerged;
				}
			}
			else
			{
                // A column without a band always falls back to the layout footer style.
                if ( column.Band != null &&  column.HasFooterStyle )
				{
					tmp = column.FooterStyleMerged;
				}
				else	
				{
                    if ( column.Band != null &&  ( column.Band.HasFooterStyle || column.Band.HasHeaderStyle ) ) 
					{
						tmp = column.Band.FooterStyleMerged;
					}
					else
						tmp = _lo.FooterStyleMerged;
				
				}
			}

			return tmp;
		}
	}
	#endregion StyleResolver	

	
    #region UltraGridRowsEnumerator

	/// <summary>
	/// Walks the tree depth-first from the layout's root rows and yields only rows of the given
	/// band, skipping GroupByRow. In ChangedRows mode it also skips rows whose DataChanged is None.
	/// </summary>
	public class UltraGridRowsEnumerator : IEnumerator
		{
		private RowsEnumMode mode = RowsEnumMode.AllRows;
		private UltraGridBand band = null;
		private UltraGridRow row = null;

		public UltraGridRowsEnumerator(UltraGridBand band)
		{
			this.band = band;
		}

		public UltraGridRowsEnumerator(UltraGridBand band, RowsEnumMode mode)
		{
			this.band = band;
			this.mode = mode;
		}

		public bool MoveNext()
		{
			// A null row means not started or Reset. After the end, row stays null, so the next
			// MoveNext restarts from the first row.
			if ( row == null )
			{
				row = GetFirst(this.band.Layout.Rows);

				if ( row == null )
					return false;
			}
			else
			{
				row = GetNext(this.row);

				if ( row == null )
					return false;
			}
			return true;
		}

		private UltraGridRow GetFirst(RowsCollection rows)
		{
			foreach(UltraGridRow row in rows)
			{
				if ( (band == rows.Band) && !(row is GroupByRow) )
				{
					if ( mode == RowsEnumMode.ChangedRows )
					{
						if ( row.DataChanged == DataChanged.None )
							continue;

						return row;
					}
					return row;
				}
				else if ( row.HasChildRows )
				{
					UltraGridRow theRow = GetFirst(row.Rows);

					if ( theRow != null )
						return theRow;
				}
			}
			return null;
		}
		private UltraGridRow GetNext(UltraGridRow row)
		{
			// Scans the later siblings by position, so row.Index must match the row's place in
			// ParentCollection.
			for ( int cnt = row.Index + 1; cnt < row.ParentCollection.Count; cnt++ )
			{
				UltraGridRow newrow = row.ParentCollection[cnt];

				if ( (band == newrow.Band) && !(newrow is GroupByRow) )
				{
					if ( mode == RowsEnumMode.ChangedRows )
					{
						if ( newrow.DataChanged != DataChanged.None )
							return newrow;
					} 
					else
						return newrow;
				}
				else if ( newrow.HasChildRows )
				{
					UltraGridRow theRow = GetFirst(newrow.Rows);

					if ( theRow != null )
						return theRow;
				}
			}

			// When the siblings run out, the walk climbs and resumes after the parent, so no stack
			// is kept and the parent is not returned twice.
			if ( row.ParentRow != null )
				return GetNext(row.ParentRow);

			return null;
		}

		Object System.Collections.IEnumerator.Current
		{
			get
			{
				return this.row;
			}
		}

		/// <summary>
		/// Null before the first MoveNext and after the walk ends.
		/// </summary>
		public UltraGridRow Current
		{
			get
			{
				return this.row;
			}
		}

		public void Reset()
		{
			this.row = null;
		}

	}
	#endregion UltraGridRowsEnumerator
	
	#region StateChanges

	/// <summary>
	/// Summary description for StateChanges.
	/// </summary>
	[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
	public class StateChanges : CollectionBase
	{
		public StateChanges()
		{
		}
		
		public StateChange this[int index]
		{
			get
			{
				// Out-of-range indexes return null instead of throwing.
				if ( index >= List.Count || (index < 0) )
					return null;

				return (StateChange) List[index];
			}
		}
	}
	#endregion StateChanges	

	#region StateChange

	/// <summary>
	/// Summary description for StateChange.
	/// </summary>
	[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
	public class StateChange
	{
		private string type = null;
		private string level = null;
		private string value = null;
		private object oldValue = null;
		private bool applied = false;
		private bool fireEvent = true;
		private object tag = null;

		public StateChange()
		{

		}

		public string Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		public string Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
			}
		}

		public string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		public object OldValue
		{
			get
			{
				return this.oldValue;
			}
			set
			{
				this.oldValue = value;
			}
		}

		public bool Applied
		{
			get
			{
				return this.applied;
			}
			set
			{
				this.applied = value;
			}
		}

		public bool FireEvent
		{
			get
			{
				return this.fireEvent;
			}
			set
			{
				this.fireEvent = value;
			}
		}

		public object Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}
	}
	#endregion StateChange	

    	

}
