using System;
using System.ComponentModel;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Globalization;
using System.Drawing.Design;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
    using Infragistics.WebUI.CalcEngine;
    using Infragistics.WebUI.Shared;
    using Infragistics.WebUI.UltraWebGrid.UltraCalc;

    /// <summary>
    /// Represents a column object within an <see cref="UltraGridBand"/> object.
    /// </summary>
    public class UltraGridColumn : KeyedObjectBase, IFormulaProvider, IStateManager
    {
        internal PropertyDescriptor propertyDescriptor;

		private StateBag backupCopy;
		private bool _isTrackingViewState;
		private StateBag _viewState;
    
		internal bool isInitialized;

        internal GridItemStyle cellButtonStyle = null;

        private ValueList valueList = null;
		private GridItemStyle cellStyle = null;
		private GridItemStyle cellStyleMerged = null;
		private GridItemStyle selectedCellStyle = null;
        private GridItemStyle selectedCellStyleMerged = null;
        private ValidatorItemsCollection validators = null;

		private static String      BR ="<BR/>";

		private static Hashtable dataTypeIndexes;

        internal Infragistics.WebUI.Shared.IProvidesEmbeddableEditor editorControl = null;

        private ColumnHeader header = null;
        private ColumnFooter footer = null;

        private string deferredFormula;
		
		/// <summary>
		/// Initializes a new <see cref="UltraGridColumn"/> instance.
		/// </summary>
		public UltraGridColumn ()
		{
		}

        /// <summary>
        /// Initializes a new <see cref="UltraGridColumn"/> instance.
        /// </summary>
        /// <param name="bTrackViewState">Specifies whether to track view state or not.</param>
        public UltraGridColumn (bool bTrackViewState)
        {
            // Tracking starts before isInitialized is set. A formula assigned later is applied at
            // once instead of being deferred.
            if (bTrackViewState)
                this.TrackViewState();
            isInitialized = true;
        }

		/// <summary>
		/// Initializes a new <see cref="UltraGridColumn"/> instance.
		/// </summary>
		/// <param name="key">The key of the new column.</param>
		/// <param name="columnHeaderText">The text that will be shown in the header of the new column.</param>
		/// <param name="colType">One of the <see cref="ColumnType"/> values that specifies the type of the column.</param>
		/// <param name="defaultValue">The default value for the column.</param>
		public UltraGridColumn (string key, string columnHeaderText, ColumnType colType, object defaultValue)
		{
			// These values are set before any tracking starts, so StateBag does not mark them
			// dirty.
			this.Key = key;
			this.HeaderText = columnHeaderText;
			this.Type = colType;
			this.DefaultValue = defaultValue;
			isInitialized = true;
		}

        /// <summary>
        /// Gets or sets the unique key for the object.
        /// </summary>
        [DefaultValue(null), 
		NotifyParentProperty(true),
        LocalizedCategory("LC_Data")]
        public override string Key
        {
            get
            {
                // Returns an empty string when unset, never null.
                object obj_local = this.ViewState["Key"];
                if (obj_local != null)
                    return (string)obj_local;
                else return "";
            }
            set
            {
                this.ViewState["Key"] = value;
            }
        }

		private UltraGridLayout Layout
		{
			get
			{
				UltraGridBand band = this.Band;
				return band == null ? null : band.Layout;
			}
		}

        /// <summary>
        /// Indicates whether the column is bound or it's an unbound data column. 
        /// </summary>
        [DefaultValue(false), 
         LocalizedCategory("LC_Data")]
		public bool IsBound
		{
			get
			{
				object obj_local = this.ViewState["IsBound"];
				return (obj_local != null && (bool)obj_local);
			}
			set
			{
				this.ViewState["IsBound"] = value;
			}
		}

        /// <summary>
        /// Internal Implementation of DataType property
        /// </summary>
	    internal Type internalDataType
	    {
		    get
		    {
			    object obj_local = this.ViewState["DataType"];
			    // GetType returns null for a name it cannot resolve.
			    return obj_local == null? System.Type.GetType("System.String") : System.Type.GetType((string)obj_local);
		    }
		    set
		    {
                string dataType = "System.String"; 
			    if (this.ViewState["DataType"] != null)
				    dataType = (string)this.ViewState["DataType"];

                // Writes only on a real change, so assigning the default type does not dirty view
                // state. Type.ToString gives the full name, for example "System.Int32", and a null
                // value throws.
                if (value.ToString() != dataType)
				    this.ViewState["DataType"] = value.ToString();
		    }
	    }



	    /// <summary>
        /// Gets or sets the data type of the values in the column.
		/// Note: enum datatypes are supported...Just make sure you put the assembly qualified name in as a string!
        /// </summary>
		[LocalizedDescription("LD_UltraGridColumn_M_DataType"),
		 Editor(typeof(DataTypeEditor),
		        typeof(UITypeEditor)),
		 LocalizedCategory("LC_Data"),
		 NotifyParentProperty(true),
		 DefaultValue("System.String")]
        public string DataType
        {
            get
            {
                object obj_local = this.ViewState["DataType"];
				return obj_local == null? "System.String" : (string)obj_local;
            }
            set
            {
                this.ViewState["DataType"] = value;
            }
        }
		
        /// <summary>
        /// Gets or sets the user-defined value that the developer must add to ensure he can retrieve certain data.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		 Browsable(false)]
		public object Tag
		{
			get
			{
				return this.ViewState["Tag"];
			}
			set
			{
				this.ViewState["Tag"] = value;
			}
		}

        /// <summary>
        /// Gets the UltraGridBand that represents the band to which this column belongs. 
        /// </summary>
        [Browsable(false), 
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UltraGridBand Band
        {
            get
            {
				// Null until the column is added to a ColumnsCollection.
				if (this.PrimaryCollection != null)
					return ((ColumnsCollection)this.PrimaryCollection).Band;
                else return null;
            }
        }

        /// <summary>
        /// Specifies whether the value will word wrap.
        /// </summary>
        [LocalizedDescription("LD_UltraGridColumn_P_CellMultiline"),
		 NotifyParentProperty(true),
         LocalizedCategory("LC_Behavior"),
        DefaultValue(typeof(CellMultiline), "NotSet")]
        public CellMultiline CellMultiline
        {
            get
            {
                object obj_local = this.ViewState["CellMultiline"];
                if (obj_local != null) return (CellMultiline)obj_local;
                else return Infragistics.WebUI.UltraWebGrid.CellMultiline.NotSet;
            }
            set
            {
                this.ViewState["CellMultiline"] = value;
            }
        }

        /// <summary>
        /// Indicates whether or not the end-user can group by values in the column.
        /// </summary>
		[NotifyParentProperty(true),
         LocalizedCategory("LC_Behavior"),
        LocalizedDescription("LD_UltraGridColumn_P_AllowGroupBy"),
        DefaultValue(typeof(AllowGroupBy), "Yes")]
        public AllowGroupBy AllowGroupBy
        {
            get
            {
                object obj_local = this.ViewState["AllowGroupBy"];
                if (obj_local != null) return (AllowGroupBy)obj_local;
                else return Infragistics.WebUI.UltraWebGrid.AllowGroupBy.Yes;
            }
            set
            {
                this.ViewState["AllowGroupBy"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the default value for the the <see cref="UltraGridColumn"/>.
        /// </summary>
		[DefaultValue(null), 
		LocalizedDescription("LD_UltraGridColumn_P_DefaultValue"),
		NotifyParentProperty(true),
        LocalizedCategory("LC_Behavior")]
		public object DefaultValue 
		{
			get 
			{
				return this.ViewState["DefaultValue"];
			}
			set 
			{
				this.ViewState["DefaultValue"] = value;
			}
		}

        /// <summary>
        /// Specifies whether the columns can be resized by the end-user and how much space will it be resized by.
        /// </summary>
        [NotifyParentProperty(true),
        LocalizedDescription("LD_UltraGridColumn_P_AllowResize"),
         LocalizedCategory("LC_Behavior"),
        DefaultValue(typeof(AllowSizing), "NotSet")]
        public AllowSizing AllowResize
        {
            get
            {
                object obj_local = this.ViewState["AllowResize"];
                if (obj_local != null) return (AllowSizing)obj_local;
                else return Infragistics.WebUI.UltraWebGrid.AllowSizing.NotSet;
            }
            set
            {
                this.ViewState["AllowResize"] = value;
            }
        }

		/// <summary>
		/// Same as <see cref="AllowResize"/> but will return the resolved value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
				public AllowSizing AllowResizeResolved
		{
			get	

			{
				// Column setting wins, then the band's, then the layout default. The column must
				// be in a band.
				if (this.AllowResize != AllowSizing.NotSet)
				return this.AllowResize;
				if(this.Band.AllowColSizing != AllowSizing.NotSet)
					return this.Band.AllowColSizing;
				return this.Band.Layout.AllowColSizingDefault;
		

			}
		}

        /// <summary>
        /// Gets or sets the action that occurs when the end user clicks the column header. This property is deprecated and no longer supported, use AllowGroupBy and AllowSorting instead.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
        LocalizedDescription("LD_UltraGridColumn_P_HeaderClickAction"), 
		Browsable(false),
		NotifyParentProperty(true),
        LocalizedCategory("LC_Behavior"),
        DefaultValue(typeof(HeaderClickAction), "NotSet")]
        public HeaderClickAction HeaderClickAction
        {
            get
            {
                return this.Header.ClickAction;
            }
            set
            {
                this.Header.ClickAction = value;
            }
        }

        /// <summary>
        /// The action that will happen when the header is clicked. Based on the HeaderClickAction of the Header, and the other properties on the column and band.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HeaderClickAction HeaderClickActionResolved
        {
            get
            {
                return this.Header.ClickActionResolved;
                
            }
        }

        /// <summary>
        /// Gets or sets the case for the string values that the <see cref="UltraGridColumn"/> will contain.
        /// </summary>
        [DefaultValue(typeof(Case), "Unchanged"), 
         LocalizedCategory("LC_Behavior"), 
		 NotifyParentProperty(true),
        LocalizedDescription("LD_UltraGridColumn_P_Case")]
        public Case Case
		{
			get
			{
				object obj_local = this.ViewState["Case"];

				if (obj_local != null)
					return (Case)obj_local;
				else
					return Infragistics.WebUI.UltraWebGrid.Case.Unchanged;
			}
			set
			{
			    this.ViewState["Case"] = value;
			}
		}

        /// <summary>
        /// Returns a value from the type enumeration that defines what data type the <see cref="UltraGridColumn.DataType"/> property represents.
        /// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_Type"), 
         LocalizedCategory("LC_Behavior"), 
		 NotifyParentProperty(true),
        DefaultValue(typeof(ColumnType), "NotSet")]
		public ColumnType Type 
		{
			get 
			{
				object obj_local = this.ViewState["ColumnType"];

				if (obj_local != null) return (ColumnType)obj_local;
				else return ColumnType.NotSet;
			}
			set 
			{
				// While a value list has a WebCombo attached, any type other than Custom is stored
				// as Custom. HasValueList is tested first so the lazy ValueList getter does not
				// create an empty list.
				if (HasValueList && ValueList.WebCombo != null && value != ColumnType.Custom)
				{
				    this.ViewState["ColumnType"] = ColumnType.Custom;
					return;
				}
				this.ViewState["ColumnType"] = value;
			}
		}

        /// <summary>
        /// Gets or sets the name of the field from which this column gets its data.
        /// </summary>
		[DefaultValue(null), 
		 NotifyParentProperty(true),
         LocalizedDescription("LD_UltraGridColumn_P_BaseColumnName"),
         LocalizedCategory("LC_Data")]
        public string BaseColumnName
		{
			get
			{
				object obj_local = this.ViewState["BaseColumnName"];

				if (obj_local != null)
					return (string)obj_local;
				else return "";
			}
			set
			{
				this.ViewState["BaseColumnName"] = value;
			}
		}

        /// <summary>
        /// Gets or sets the maximum number of chracters that the grid will return from the data has been attached to the field for this column.
        /// </summary>
		[NotifyParentProperty(true),
         LocalizedDescription("LD_UltraGridColumn_P_FieldLen"), 
         DefaultValue(0), 
		 LocalizedCategory("LC_Data")]
        public int FieldLen
		{
			get
			{
				object obj_local = this.ViewState["FieldLen"];
				
				if (obj_local != null)
					return (int)obj_local;
				else return 0;
			}
			set
			{
				this.ViewState["FieldLen"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="GridItemStyle"/> properties for the footer of this <see cref="UltraGridColumn"/>.
		/// </summary>
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
        Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		NotifyParentProperty(true),
        LocalizedCategory("LC_Headers and Footers"), 
		PersistenceMode(PersistenceMode.InnerProperty),
        DefaultValue(null)]
		public GridItemStyle FooterStyle
		{
			get
			{
				return Footer.Style;
			}
			set
			{
				Footer.Style = value;
			}
		}

		/// <summary>
		/// Gets or sets the resolved GridItemStyle object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle FooterStyleMerged
		{
			get
			{
				return Footer.StyleMerged;
			}
			set
			{
				Footer.StyleMerged = value;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the <see cref="UltraGridColumn"/> has a <see cref="GridItemStyle"/> associated with it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public  bool HasFooterStyle
		{
			get
			{
				return Footer.HasStyle;
			}
		}

        /// <summary>
        /// Same as <see cref="FooterStyle"/> but will return the resolved value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridItemStyle FooterStyleResolved
        {
            get
            {
                // Column style, then band style, then the layout default. The column must be in a
                // band.
                if (this.HasFooterStyle)
                    return this.FooterStyle;
                else if (this.Band.HasFooterStyle)
                    return this.Band.FooterStyle;
                else return this.Band.Layout.FooterStyleDefault;
            }
        }

		/// <summary>
		/// Gets or sets the text that will be shown in the footer.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_FooterText"),
        Browsable(false),
		NotifyParentProperty(true),
        DefaultValue(null),
        LocalizedCategory("LC_Headers and Footers")]
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string FooterText
		{
			get
			{
				return Footer.Caption;
			}
			set
			{
				Footer.Caption = value;
			}
		}

		/// <summary>
		/// Gest or sets the type of calculation that should occur in the footer.
		/// </summary>
		[LocalizedCategory("LC_Headers and Footers"),
		NotifyParentProperty(true),
        LocalizedDescription("LD_UltraGridColumn_P_FooterTotal"),
        Browsable(false),
        DefaultValue(SummaryInfo.Text),
		EditorBrowsable(EditorBrowsableState.Never)]
        public SummaryInfo FooterTotal
		{
			get
			{
				return Footer.Total;
			}
			set
			{
				Footer.Total = value;
			}
		}

        /// <summary>
        /// Gets or sets the value that indicates when the <see cref="UltraGridColumn"/>'s <see cref="CellButtonStyle"/> will be shown.
        /// </summary>
        [LocalizedCategory("LC_Behavior"),
        DefaultValue(CellButtonDisplay.OnMouseEnter),
        LocalizedDescription("LD_UltraGridColumn_P_CellButtonDisplay"),
		NotifyParentProperty(true)]
        public CellButtonDisplay CellButtonDisplay
        {
            get
            {
                object obj_local = this.ViewState["CellButtonDisplay"];

                if (obj_local != null)
                    return (CellButtonDisplay)obj_local;
                else
                    return CellButtonDisplay.OnMouseEnter;
            }
            set
            {
                this.ViewState["CellButtonDisplay"] = value;
            }
        }

		/// <summary>
		/// Gets or sets a <see cref="GridItemStyle"/> object that defines the appearance of the cell buttons in the column.
		/// </summary>
		[DefaultValue(""),
		NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty), 
        LocalizedCategory("LC_Appearance"), 
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", 
        typeof(UITypeEditor))]
        public GridItemStyle CellButtonStyle
        {
            get
            {
                if (this.cellButtonStyle == null)
                    this.cellButtonStyle = new GridItemStyle(this.IsTrackingViewState);
                return this.cellButtonStyle;
            }
            set
            {
                this.cellButtonStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="GridItemStyle"/> for the end-user to view and use, giving the column header an appearance based on the values in the <see cref="UltraGridColumn"/>.
        /// </summary>
        [DefaultValue(null), 
	    Browsable(false),
		NotifyParentProperty(true),
        LocalizedCategory("LC_Headers and Footers"), 
		PersistenceMode(PersistenceMode.InnerProperty), 
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", 
        typeof(UITypeEditor)),
		EditorBrowsable(EditorBrowsableState.Never)]
        public GridItemStyle HeaderStyle
        {
            get
            {
                return Header.Style;
            }
            set
            {
				Header.Style = value;
            }
        }

		/// <summary>
		/// Gets or sets a value for the resolved <see cref="GridItemStyle"/> used in the column header.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		internal GridItemStyle HeaderStyleMerged
		{
			get
			{
				return Header.StyleMerged;
			}
			set
			{
				Header.StyleMerged = value;
			}
		}

        /// <summary>
        /// Gets or sets the <see cref="GridItemStyle"/> for a selected column header.
        /// </summary>
        [Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		NotifyParentProperty(true),
        LocalizedCategory("LC_Appearance"),
        DefaultValue(null),
		PersistenceMode(PersistenceMode.InnerProperty), 
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", 
        typeof(UITypeEditor))]
        public GridItemStyle SelectedHeaderStyle
        {
            get
            {
                return Header.SelectedStyle;
            }
            set
            {
                Header.SelectedStyle  = value;
            }
        }


		/// <summary>
		/// Gets or sets value for the resolved <see cref="GridItemStyle"/> used in the selected header.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		 Browsable(false)]
		internal GridItemStyle SelectedHeaderStyleMerged
		{
			get
			{
				return Header.SelectedStyleMerged;
			}
			set
			{
				Header.SelectedStyleMerged = value;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the <see cref="UltraGridColumn"/> has a <see cref="GridItemStyle"/> associated with it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public  bool HasHeaderStyle
		{
			get
			{
				return Header.HasStyle;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the <see cref="UltraGridColumn"/> has a <see cref="GridItemStyle"/> associated with it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public  bool HasSelectedHeaderStyle
		{
			get
			{
				return Header.HasSelectedStyle;
			}
		}

        /// <summary>
        /// Gets or sets the text that will be shown in the header of the column.
        /// </summary>
        [DefaultValue(null), EditorBrowsable(EditorBrowsableState.Never),
        LocalizedCategory("LC_Headers and Footers"), 
		LocalizedDescription("LD_UltraGridColumn_P_HeaderText"),
        Browsable(false),
		NotifyParentProperty(true)]
        public string HeaderText
        {
            get
            {
                return Header.Caption;
            }
            set
            {
                Header.Caption = value;
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="UltraGridColumn"/> isn't displayed and essentially disabled.
        /// </summary>
        [LocalizedCategory("LC_Behavior"), 
         DefaultValue(false), 
        LocalizedDescription("LD_UltraGridColumn_P_Hidden"),
		NotifyParentProperty(true)]
        public bool Hidden
		{
			get
			{
				object obj_local = this.ViewState["Hidden"];
				return (obj_local != null && (bool)obj_local);
			}
			set
			{
				this.ViewState["Hidden"] = value;
				// A hidden column cannot stay grouped. Ungrouping goes through the IsGroupByColumn
				// setter and follows its rules, so outside OutlookGroupBy view the flag is left as
				// it is.
				if (value == true && this.IsGroupByColumn)
				this.IsGroupByColumn = false;
			}
		}

        /// <summary>
        /// Specifies whether the cell's UI is suppressed but still the column data is being loaded and maintained so that calculations that are based on it can occur.
        /// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_ServerOnly"), 
         DefaultValue(false),
		 NotifyParentProperty(true),
         LocalizedCategory("LC_Behavior")]
        public bool ServerOnly
		{
			get
			{
				object obj_local = this.ViewState["ServerOnly"];
				return (obj_local != null && (bool)obj_local);
			}
			set
			{
				this.ViewState["ServerOnly"] = value;
			}
		}
		
		/// <summary>
		/// Gets the index of the <see cref="UltraGridColumn"/> object in the associated collection
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
		public int Index
		{
			get
			{
				// Returns -1 while the column is in no collection.
				if (this.PrimaryCollection == null)
					return -1;

				ColumnsCollection temp = (ColumnsCollection)this.PrimaryCollection;
				int i = temp.IndexOf(this);

				return i;
			}
		}

		/// <summary>
		/// OnInit runs only if the collection is already initialized. Otherwise initialization
		/// waits for the collection.
		/// </summary>
		internal void setPrimaryCollection(ColumnsCollection cols)
		{
			this.PrimaryCollection = cols;
			if (cols.IsInitialized)
				OnInit();
		}

		internal bool IsGroupByColumnInternal
		{			
			// Writes the flag directly and skips the SortedColumns and layout bookkeeping done by
			// IsGroupByColumn.
			set
			{
				this.ViewState["IsGroupByColumn"] = value;
			}
		}

		/// <summary>
		/// Determines whether the Column is grouped or not
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_IsGroupByColumn"),
			DefaultValue(false),
		Browsable(false),
		NotifyParentProperty(true)]
		public bool IsGroupByColumn
		{			
			get
			{
				object obj_local = this.ViewState["IsGroupByColumn"];
				return (obj_local != null && (bool)obj_local);
			}
			// Setting the current stored value is a no-op. Outside OutlookGroupBy view, or before
			// the column is in a band and layout, the request is dropped and the flag is not
			// stored.
			set
			{
				object obj_local = this.ViewState["IsGroupByColumn"];
				if (obj_local != null && (bool)obj_local == value)
					return;
				if (this.Band == null ||this.Band.Layout == null)
					return;
				if (this.Band.Layout.ViewType != ViewType.OutlookGroupBy)
					return;
				if (value == true)
				{
					// Grouping is refused unless AllowGroupBy is exactly Yes.
					if (this.AllowGroupBy != Infragistics.WebUI.UltraWebGrid.AllowGroupBy.Yes)
						return;
					// The column is removed first so it cannot appear twice in SortedColumns.
					if (this.Band.SortedColumns.Contains(this))
						this.Band.SortedColumns.Remove(this);
					// Group-by columns must stay a prefix of SortedColumns, so the column is
					// inserted after the last one. Example: [G1, G2, S1] becomes [G1, G2, this,
					// S1].
					int i = 0;
					int count = this.Band.SortedColumns.Count;
					for (; i < count; i++)
					{
						if (!this.Band.SortedColumns[i].IsGroupByColumn)
							break;
					}
					this.Band.SortedColumns.Insert(i, this);
					// Re-attaching to the band's columns calls OnInit when that collection is
					// already initialized.
					this.setPrimaryCollection(this.Band.Columns);
				// A grouped column is always sorted, so a missing or disabled indicator becomes
				// Ascending.
				if (this.SortIndicator == Infragistics.WebUI.UltraWebGrid.SortIndicator.None || this.SortIndicator == Infragistics.WebUI.UltraWebGrid.SortIndicator.Disabled)
						this.SortIndicator = Infragistics.WebUI.UltraWebGrid.SortIndicator.Ascending;
					this.HeaderClickAction = Infragistics.WebUI.UltraWebGrid.HeaderClickAction.SortMulti;
				}
				else
				{
					if (this.Band.SortedColumns.Contains(this))
					{
						// The column is unregistered from the layout before it leaves
						// SortedColumns. Its indicator and click action are reset only if it was
						// actually sorted.
						this.Band.Layout.UnRegisterGroupByColumn(this);
						this.Band.SortedColumns.Remove(this);
					this.SortIndicator = Infragistics.WebUI.UltraWebGrid.SortIndicator.None;
					this.HeaderClickAction = Infragistics.WebUI.UltraWebGrid.HeaderClickAction.NotSet;
					}
				}
				// The flag is stored only after the sorted-column bookkeeping succeeds. The grid
				// is then told to rebuild its group rows.
				this.ViewState["IsGroupByColumn"] = value;
				this.Band.Layout.Grid.needPerformGroupRows = true;
			}
		}

        /// <summary>
        /// The format that will be used when a cell value is displayed in an edit mode.
        /// </summary>
        [LocalizedDescription("LD_UltraGridColumn_P_Format"),
		NotifyParentProperty(true),
         LocalizedCategory("LC_Behavior"),
        DefaultValue(null),
		Editor(typeof(MaskEditor), 
        typeof(UITypeEditor))]
        public string Format
        {
            get
            {
                object obj_local = this.ViewState["Format"];
                if (obj_local != null)
                    return (string)obj_local;
                else
                    return null;
            }
            set
			{
					this.ViewState["Format"] = value;
			}
        }

        /// <summary>
        /// Indicates whether a column is selected by the user.
        /// </summary>
        [LocalizedDescription("LD_UltraGridColumn_P_Selected"), Browsable(false),
        DefaultValue(false), 
		NotifyParentProperty(true),
        LocalizedCategory("LC_Behavior")]
        public bool Selected
        {
            get
            {
                // A column outside a band or layout always reads as unselected.
                if (this.Band == null || this.Band.Layout == null)
                    return false;
                return this.Band.Layout.SelectedColumns.Contains(this);
            }
            set
            {
                if (this.Band == null || this.Band.Layout == null)
                    return;
                if (value)
                {
                    // Band selection type wins, then the layout default. NotSet or None blocks
                    // selection, and Single clears the other selected columns first.
                    SelectType selType = Band.SelectTypeCol;

                    if (selType == SelectType.NotSet)
                        selType = Band.Layout.SelectTypeColDefault;

                    if (selType == SelectType.NotSet ||selType == SelectType.None)
                        return;

                    if (selType == SelectType.Single)
                      this.Band.Layout.SelectedColumns.Clear();
                    
                    this.Band.Layout.SelectedColumns.Add(this);
                }
                else
                {
                    if (this.Band.Layout.SelectedColumns.Contains(this))
                        this.Band.Layout.SelectedColumns.Remove(this);
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="UltraGridColumn"/> has been sorted.
        /// </summary>
		[DefaultValue(typeof(SortIndicator), "None"), 
		LocalizedDescription("LD_UltraGridColumn_P_SortIndicator"),
		NotifyParentProperty(true),
        LocalizedCategory("LC_Appearance")]
		public SortIndicator SortIndicator
		{
			get
			{
				object obj_local = this.ViewState["SortIndicator"];
				if (obj_local != null)
					return (SortIndicator)obj_local;
				else
					return Infragistics.WebUI.UltraWebGrid.SortIndicator.None;
			}
			set
			{
					this.ViewState["SortIndicator"] = value;
			}
		}

		internal string SortIndicatorHTMLCode
		{
			get
			{
				SortIndicator sortIndicator = this.SortIndicator;
				
				switch (sortIndicator)
				{
					case Infragistics.WebUI.UltraWebGrid.SortIndicator.Ascending :
						// alt is added only in Section 508 mode. Both images are 12 by 12.
						return GridRendererBase.concat(new System.Text.StringBuilder(), 
							"<img src='", 
							this.Band.Layout.ImageUrls.SortAscendingResolved,
							"' border='0'",
							(this.Band.Layout.Section508Compliant) ? " alt=''" : "",
							" width='12' height='12' imgType='sort'>");
					case Infragistics.WebUI.UltraWebGrid.SortIndicator.Descending :
						return GridRendererBase.concat(new System.Text.StringBuilder(), 
							"<img src='", 
							this.Band.Layout.ImageUrls.SortDescendingResolved,
							"' border='0'",
							(this.Band.Layout.Section508Compliant) ? " alt=''" : "",
							" width='12' height='12' imgType='sort'>");
					default :
						return "";
				}
			}
		}

        /// <summary>
        /// Gets or sets the <see cref="ValueList"/> to be used to determine what values are displayed in the <see cref="SelectEditor"/>. 
        /// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter)), 
		NotifyParentProperty(true),
        LocalizedCategory("LC_Data"), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)]
        public ValueList ValueList
        {
            get
            {
                if (this.valueList == null)
                {
                    this.valueList = new ValueList(this.IsTrackingViewState);
                    this.valueList.Column = this;
                }
                return this.valueList;
            }
			set
			{
				this.valueList = value;
				// A newly assigned list starts tracking when the column already tracks, so its
				// later changes are saved. The value must not be null.
				if (this.IsTrackingViewState && !((IStateManager)this.valueList).IsTrackingViewState)
					((IStateManager)this.valueList).TrackViewState();
				
				this.valueList.Column = this;
			}
		}

		/// <summary>
		/// Returns a value that indicates whether a <see cref="ValueList"/> is associated with the <see cref="UltraGridColumn"/>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasValueList
		{
			get
			{
				// Checks the field, so it never creates a list as a side effect.
				return this.valueList != null;
			}
		}

        /// <summary>
        /// Gets or sets the text to be shown if the value to be displayed is null or an empty string.
        /// </summary>
		[NotifyParentProperty(true),
         DefaultValue(""),
         LocalizedCategory("LC_Data"), 
		 LocalizedDescription("LD_UltraGridColumn_P_NullText")]
        public string NullText
        {
            get
            {
                object obj_local = this.ViewState["NullText"];
                if (obj_local != null)
                    return (string)obj_local;
                else return "";
            }
            set
            {
                this.ViewState["NullText"] = value;
            }
        }

        /// <summary>
        /// Gets the NullText that is currently being used in the Column.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string NullTextResolved
		{
			get
			{
				// Empty strings count as unset at both column and band level.
				string resolved = this.Band.Layout.NullTextDefault;
				if (this.NullText != null && this.NullText.Length > 0)
					resolved = this.NullText;
				else if (this.Band.NullText != null && this.Band.NullText.Length > 0)
					resolved = this.Band.NullText;
				return resolved;
			}
		}
	
        /// <summary>
        /// Gets or sets the width for the specified <see cref="UltraGridColumn"/> object.
        /// </summary>
        [DefaultValue(typeof(Unit), ""), 
		NotifyParentProperty(true),
        LocalizedDescription("LD_UltraGridColumn_P_Width"),
        LocalizedCategory("LC_Appearance")]
        public Unit Width
        {
            get
            {
                object obj_local = this.ViewState["Width"];
                if (obj_local != null)
                    return (Unit)obj_local;
                else
                    return Unit.Empty;
            }
            set
            {
                this.ViewState["Width"] = value;
            } 
        }
	
		/// <summary>
		/// Same as <see cref="Width"/> but will return the resolved value
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public Unit WidthResolved
		{
			get	

			{
				// Unit.Empty counts as unset at column and band level.
				Unit resolved = this.Band.Layout.ColWidthDefault;
				if (this.Width != Unit.Empty )
					resolved = this.Width;
				else  if(this.Band.DefaultColWidth != Unit.Empty)
					resolved = this.Band.DefaultColWidth ;
		
				return resolved;

			}
		}

#region Display Related
        /// <summary>
        /// Gets or sets the sizing, coloring, and shading attributes for the text contained in the cells of the <see cref="UltraGridColumn"/>.
        /// </summary>
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", 
        typeof(UITypeEditor)),
         LocalizedCategory("LC_Appearance"),
		PersistenceMode(PersistenceMode.InnerProperty)]
        public GridItemStyle CellStyle
        {
            get
            {
                if (this.cellStyle == null)
                    this.cellStyle = new GridItemStyle(this.IsTrackingViewState);
                return this.cellStyle;
            }
            set
            {
                this.cellStyle = value;
            }
        }
	
		/// <summary>
		/// Returns the cell style of the column, merged with the row style of its parent <see cref="UltraGridBand"/> 
		/// when the layout merges styles. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle CellStyleMerged
		{
			get
			{
				// Built once and cached. Later changes to CellStyle or the band's row style are
				// not seen until the cache is reset through the setter. Being untracked, it never
				// enters view state.
				if (this.cellStyleMerged == null)
				{
					this.cellStyleMerged = new GridItemStyle();

					// Copy the cell's style into our local version of it
					//
					if (this.HasCellStyle)
						this.cellStyleMerged.CopyFrom(this.CellStyle);

					// The band's row style only fills properties the column style leaves unset,
					// and only when the layout merges styles.
					if (this.Band.Layout.MergeStyles)
					{

						this.cellStyleMerged.MergeWith(this.Band.RowStyleMerged);

					}
				}
				return this.cellStyleMerged;			
			}
			set
			{
				this.cellStyleMerged = value;
			}
		}
	
        /// <summary>
        /// Gets or sets the sizing, coloring, and shading attributes for a selected cell.
        /// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), 
         LocalizedCategory("LC_Appearance"),
		 Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", 
        typeof(UITypeEditor))]
        public GridItemStyle SelectedCellStyle 
        {
            get
            {
                if (this.selectedCellStyle == null)
                    this.selectedCellStyle = new GridItemStyle(this.IsTrackingViewState);
                return this.selectedCellStyle;
            }
            set
            {
                this.selectedCellStyle = value;
            }
        }

		/// <summary>
		/// Returns the selected cell style of the column, merged with the selected row style of its parent band when the layout merges styles. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle SelectedCellStyleMerged
		{
			get
			{
				if (this.selectedCellStyleMerged == null)
				{
					this.selectedCellStyleMerged = new GridItemStyle();

					// Copy the cell's style into our local version of it
					//
					if (this.HasSelectedCellStyle)
						this.selectedCellStyleMerged.CopyFrom(this.SelectedCellStyle);

					// Get the row style and apply any propeties that are not already set in our style
					//
					if (this.Band.Layout.MergeStyles)
						this.selectedCellStyleMerged.MergeWith(this.Band.SelectedRowStyleMerged);
				}
				return this.selectedCellStyleMerged;
			}
			set
			{
				this.selectedCellStyleMerged = value;
			}
		}
 #endregion

        /// <summary>
        /// Gets or sets whether an end-user can edit values in the <see cref="UltraGridColumn"/>.
        /// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_AllowUpdate"), 
		NotifyParentProperty(true),
        DefaultValue(AllowUpdate.NotSet), 
        LocalizedCategory("LC_Behavior")]
		public AllowUpdate AllowUpdate
		{
			get
			{
				object obj_local = this.ViewState["AllowUpdate"];
				if (obj_local != null)
					return (AllowUpdate)obj_local;

				return AllowUpdate.NotSet;				
			}
			set
			{
				if (this.Band != null && this.Band.Layout != null)
				{
					// While the layout's ReadOnly is anything but NotSet, setting Yes is silently
					// dropped. Other values are always stored, and so is every value before the
					// column has a layout.
					if (this.Band.Layout.ReadOnly != Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet &&
						value == AllowUpdate.Yes)
						return;
				}
				this.ViewState["AllowUpdate"] = value;
			}

		}

		/// <summary>
		/// Returns the resolved <see cref="AllowUpdate"/> to try to cascade the resolved value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public AllowUpdate AllowUpdateResolved
		{
			get
			{
				if (this.AllowUpdate != AllowUpdate.NotSet) 
					return this.AllowUpdate;
				
				return this.Band.AllowUpdateResolved;
			}
		}

		#region Props Exposed for Internal Use

        /// <summary>
        /// Returns a value that determines whether the column has a cell style associated with it.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public bool HasCellStyle
		{
			get
			{
				return this.cellStyle != null;
			}
		}

        /// <summary>
        /// Returns a value that determines whether the column has a selected cell style associated with it.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public bool HasSelectedCellStyle
		{
			get
			{
				return this.selectedCellStyle != null;
			}
		}
		#endregion

        /// <summary>
        /// Returns a value that indicates whether the column has a cell button style associated with it.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public bool HasCellButtonStyle
		{
			get
			{
				return this.cellButtonStyle != null;
			}
		}
		
#region Internal Functions that return HTML
		
		internal string Id
		{
			get
			{
				// Example: layout "G", band 0, column 2 gives "Gc_0_2", or "Gcg_0_2" when grouped.
				// The ID changes when the column moves or its grouping changes.
				return	GridRendererBase.concat(new System.Text.StringBuilder(), this.Band.Layout.Name, this.IsGroupByColumn ? "cg_" : "c_",
					this.Band.Index.ToString(), "_", this.Index.ToString());
			}
		}


		#endregion

#region MergeCells
        /// <summary>
        /// Gets or sets whether cells in the <see cref="UltraGridColumn"/> will be merged when they have like values.
        /// </summary>
		[DefaultValue(false), 
		NotifyParentProperty(true),
        LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_UltraGridColumn_P_MergeCells")]
		public bool MergeCells
		{
			get
			{
				object obj_local = this.ViewState["MergeCells"];
				return (obj_local != null ) && (bool)obj_local ;
			}
			set
			{
				this.ViewState["MergeCells"] = value;
			}
		}
#endregion MergeCells

#region Validation

        /// <summary>
        /// Returns the <see cref="ValidatorItemsCollection"/> that are associated with the column, which are used to filter out unneccessary characters when an end-user is trying to enter a cell value.
        /// </summary>
		[DefaultValue(""),
		Editor(typeof(ValidatorsEditor), typeof(UITypeEditor)), 
		NotifyParentProperty(true),
        LocalizedCategory("LC_Behavior"), 
		LocalizedDescription("LD_UltraGridColumn_P_Validators"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)]
		public ValidatorItemsCollection Validators
		{
			get
			{
				if (this.validators == null)
				{
					this.validators = new ValidatorItemsCollection(this.IsTrackingViewState);
					this.validators.column = this;
				}
				return this.validators;
			}
		}

		/// <summary>
		/// Returns a boolean value that indicates whether the <see cref="UltraGridColumn"/> has validators associated with it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public bool HasValidators
		{
			get
			{
				return this.validators != null;
			}
		}

#endregion Validation

		/// <summary>
		/// Gets or sets whether the cells of the <see cref="UltraGridColumn"/> accept empty values.
		/// </summary>
		[LocalizedCategory("LC_Behavior"),
		NotifyParentProperty(true),
		DefaultValue(true),
		LocalizedDescription("LD_UltraGridColumn_P_AllowNull")]
		public bool AllowNull
		{
			get
			{
				object obj_local = this.ViewState["AllowNull"];
				// True when unset.
				return (obj_local == null || (bool)obj_local);
			}
			set
			{
				this.ViewState["AllowNull"] = value;
			}
		}

#region Coloring

		/// <summary>
		/// Gets or sets whether or not links in this column will change in appearance once they've been visited in the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_ChangeLinksColor"),
		NotifyParentProperty(true),
		DefaultValue(false), 
		LocalizedCategory("LC_Appearance")]
		public bool ChangeLinksColor
		{
			get
			{
				object obj_local = this.ViewState["ChangeLinksColor"];
				return (obj_local != null) && (bool)obj_local;
			}
			set
			{
				this.ViewState["ChangeLinksColor"] = value;
			}
		}

#endregion Coloring

		/// <summary>
		/// Indicates whether the <see cref="UltraGridColumn"/> should HTML encode its content. Can be inherited from the Band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_P_HTMLEncodeContent"),
		NotifyParentProperty(true),
        DefaultValue(false),
        LocalizedCategory("LC_Behavior")]
		public bool HTMLEncodeContent
		{
			get
			{
				object obj_local = this.ViewState["HTMLEncodeContent"];
				return (obj_local != null && (bool)obj_local);
			}
			set
			{
				this.ViewState["HTMLEncodeContent"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the control id for an embedded editor in a column.
		/// </summary>
        [DefaultValue(null),
		 LocalizedDescription("LD_UltraGridColumn_P_EditorControlID"),
		NotifyParentProperty(true),
		Editor(typeof(ColumnControlIDEditor), typeof(UITypeEditor)),
        LocalizedCategory("LC_Behavior")]
		public string EditorControlID
		{
			get
			{
				object obj_local = this.ViewState["EditorControlID"];
				string result = (obj_local == null ? null : (string)obj_local);
				// The editor is resolved lazily. It is used only if it can edit the type named by
				// DataType, and the lookup is skipped once an editor is cached.
				if (this.editorControl == null && result != null && result.Length > 0 && this.Band != null)
				{
					Control c = Infragistics.WebUI.UltraWebGrid.RenderDHTMLGrid.FindControlNearGrid(this.Band.Layout.Grid, result);
					IProvidesEmbeddableEditor ed = c as IProvidesEmbeddableEditor;
					if (ed != null && ed.CanEditType(System.Type.GetType(this.DataType)))
						this.editorControl = ed;
				}
				return result;
			}
			set
			{
				// The ID is always stored. An editor is resolved only when the column already has
				// a band, and otherwise the getter resolves it later.
				this.ViewState["EditorControlID"] = value;
				if (value != null && value.Length > 0 && this.Band != null)
				{
					//look if the editor control is near grid
					Control c = Infragistics.WebUI.UltraWebGrid.RenderDHTMLGrid.FindControlNearGrid(this.Band.Layout.Grid, value);
					// When the control is not found near the grid, it is searched for page-wide,
					// then looked up near the grid again by its own ID. That ID replaces the
					// stored one.
					if(c == null )
					{
						Control control = this.Band.Layout.Grid.Page.FindControl(value);
						if(control!= null)
						{
							c = Infragistics.WebUI.UltraWebGrid.RenderDHTMLGrid.FindControlNearGrid(this.Band.Layout.Grid, control.ID);
							if(c!= null)
							{
								value = c.ID;
								this.ViewState["EditorControlID"] = value;
							}
						}
					}

					if (c != null && c is Infragistics.WebUI.Shared.IProvidesEmbeddableEditor && ((Infragistics.WebUI.Shared.IProvidesEmbeddableEditor)c).CanEditType(System.Type.GetType(this.DataType)))
					{
						this.editorControl = (Infragistics.WebUI.Shared.IProvidesEmbeddableEditor)c;
						// A control whose first child is a grid is treated as a drop-down combo
						// and set as the value list's WebCombo. The Type setter then forces
						// Custom.
						if(c.Controls != null && c.Controls.Count > 0 && c.Controls[0] is UltraWebGrid && ValueList.WebCombo != c)
						{
							ValueList.WebCombo = (WebControl)c;
						}
						// The editor's client ID is kept in view state, and the control itself is
						// hidden on the page.
						this.EditorClientID = editorControl.EditorClientID;			
						((WebControl)c).Style.Add("display", "none");
					}
					else
					{
						this.editorControl = null;
					}
				}
				else
				{
					this.editorControl = null;

					// An empty ID also detaches the combo, but only from a value list that already
					// exists, so none is created.
					if (HasValueList && ValueList.WebCombo != null)
						ValueList.WebCombo = null;
				}
			}
		}

		/// <summary>
		/// Returns the Client id of the editor control.
		/// </summary>
		internal string EditorClientID
		{
			get
			{
				object obj_local = this.ViewState["EditorClientID"];
				return (obj_local != null ? (string)obj_local : null);
			}
			set
			{
				this.ViewState["EditorClientID"] = value;
			}
		}
#region Header & Footer Methods

		/// <summary>
		/// Gets the <see cref="ColumnHeader"/> object for the header of this <see cref="UltraGridColumn"/>.
		/// </summary>	
		[NotifyParentProperty(true),
        DefaultValue(null),
		PersistenceMode(PersistenceMode.InnerProperty),
        LocalizedCategory("LC_Headers and Footers")]
		public ColumnHeader Header
		{
			get
			{
				// Created lazily and re-bound to this column whenever it has no owner, for example
				// after being assigned through the setter.
				if (this.header == null)
					this.header = new ColumnHeader();
				if (this.header.Column == null)
					this.header.SetColumn(this);
				return this.header;
			}
			set
			{
				this.header = value;
			}
		}

        /// <summary>
        /// Gets a value that indicates whether the <see cref="UltraGridColumn"/> has a header associated with it.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool HasHeader
		{
			get
			{
				return this.header != null;
			}
		}


		/// <summary>
		/// Gets the <see cref="ColumnFooter"/> object for the footer of this <see cref="UltraGridColumn"/>.
		/// </summary>	
		[NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
        LocalizedCategory("LC_Headers and Footers"),
        DefaultValue(null)]
		public ColumnFooter Footer
		{
			get
			{
				if (this.footer == null)
					this.footer = new ColumnFooter();
				// Also re-bound when the footer has lost its collection.
				if (this.footer.Column == null || this.footer.PrimaryCollection == null)
					this.footer.SetColumn(this);
				return this.footer;
			}
			set
			{
				this.footer = value;
			}
		}

        /// <summary>
        /// Gets a value that indicates whether the <see cref="UltraGridColumn"/> has a footer associated with it.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool HasFooter
		{
			get
			{
				return this.footer != null;
			}
		}
		#endregion Header & Footer Methods

        /// <summary>
        /// Returns the string representation of the <see cref="UltraGridColumn"/>
        /// </summary>
        /// <returns>Returns the column's Header's caption or the the entire string if no caption exists.</returns>
        public override string ToString()
		{
			if (this.HeaderText == null || this.HeaderText.Length == 0)
			{
				// Without header text, the localized "Column" label and the index are used. Index
				// is -1 when the column is not in a collection.
				string name = this.Index.ToString();
				return Infragistics.WebUI.Shared.SR.GetString("Column") + " (" + name + ")";
			}
			return this.HeaderText;
		}

        /// <summary>
        /// Resets the default values and styles of the <see cref="UltraGridColumn"/>.
        /// </summary>
        public void Reset()
        {
            // Dropping the whole bag returns every stored property to its default. Header and
            // Footer are created if they are missing so they can be reset. Validators and the
            // formula error style are left as they are.
            this._viewState = null;

			this.cellButtonStyle = null;
			this.cellStyle = null;
			this.Header.Reset();
			this.Footer.Reset();
			this.selectedCellStyle = null;
            this.valueList = null;
        }

		internal int DataTypeInt()
		{
			if (dataTypeIndexes == null)
			{
				// The table is filled in a local and stored only when complete. Two racing callers
				// would each build identical contents.
				Hashtable indexes = new Hashtable(32, 0.5f);
				indexes.Add("System.SByte", 0);
				indexes.Add("System.Int16", 1);
				indexes.Add("System.Int32", 2);
				indexes.Add("System.Int64", 3);
				indexes.Add("System.Byte", 4);
				indexes.Add("System.UInt16", 5);
				indexes.Add("System.UInt32", 6);
				indexes.Add("System.UInt64", 7);
				indexes.Add("System.Single", 8);
				indexes.Add("System.Double", 9);
				indexes.Add("System.Decimal", 10);
				indexes.Add("System.Boolean", 11);
				indexes.Add("System.Char", 12);
				indexes.Add("System.Object", 13);
				indexes.Add("System.DateTime", 14);
				dataTypeIndexes = indexes;
			}

			// A null DataType, or a name not in the table, returns 8. That includes System.String
			// and assembly-qualified names.
			if (this.DataType == null )
				return 8;

			string s = this.DataType.ToString();
			object o = s;
			if (o != null)
			{
				o = dataTypeIndexes[o];
				if (o != null)
				{
					switch ((int)o)
					{
						// SByte and Char both map to 17.
						case 0: //"SByte"
							return 17;
						case 1: //"Int16":
							return 2;
        
						case 2: //"Int32":
							return 3;
        
						case 3: //"Int64":
							return 20;

						case 4: //"Byte":
							return 16;

						case 5: //"UInt16":
							return 18;

						case 6: //"UInt32":
							return 19;

						case 7: //"UInt64":
							return 21;

						case 8: //"Single":
							return 4;

						case 9: //"Double":
							return 5;

						case 10: //"Decimal":
							return 14;

						case 11: //"Boolean":
							return 11;

						case 12: //"Char":
							return 17;

						case 13: //"Object":
							return 12;

						case 14: //"DateTime":
							return 7;

					}
				}
			}
			return 8;
		}

        /// <summary>
        /// Gets a value that indicates whether the column is editable.
        /// </summary>
		public bool IsEditable()
		{
			// Column, then band, then layout default. Anything other than Yes at the deciding
			// level means the column is not editable.
			if (this.AllowUpdate != AllowUpdate.NotSet)
				return this.AllowUpdate == AllowUpdate.Yes;
			else if (this.Band.AllowUpdate != AllowUpdate.NotSet)
				return this.Band.AllowUpdate == AllowUpdate.Yes;
			else
				return this.Band.Layout.AllowUpdateDefault == AllowUpdate.Yes;
		}

        /// <summary>
        /// Gets a value that indicates whether the column can be sorted.
        /// </summary>
		public bool IsSortable()
		{
			// Allowed sorting is not enough on its own: the resolved header click must also be a
			// sort action. Without a band this is always false.
			if(this.Band != null && this.Band.AllowSorting != AllowSorting.NotSet)
                return this.Band.AllowSorting == AllowSorting.Yes &&
					(this.HeaderClickActionResolved == HeaderClickAction.SortSingle ||
					this.HeaderClickActionResolved == HeaderClickAction.SortMulti);
			else  if (this.Band != null)
				return this.Band.Layout.AllowSortingDefault == AllowSorting.Yes &&
					(this.HeaderClickActionResolved == HeaderClickAction.SortSingle ||
					this.HeaderClickActionResolved == HeaderClickAction.SortMulti);
			else 
				return false;
		}

        /// <summary>
        /// Gets a value that indicates whether the column can be selected by the end-user.
        /// </summary>
		public bool IsSelectable()
		{
			// A band-level selection type wins over the layout default. In both cases the header
			// click must resolve to Select.
			if(this.Band != null && this.Band.SelectTypeCol != SelectType.NotSet)
				return (this.Band.SelectTypeCol == SelectType.Single ||
					this.Band.SelectTypeCol == SelectType.Extended)&&
					this.HeaderClickActionResolved == HeaderClickAction.Select;
			if (this.Band != null && (this.Band.Layout.SelectTypeColDefault == SelectType.Single ||
				this.Band.Layout.SelectTypeColDefault == SelectType.Extended))
				return this.HeaderClickActionResolved == HeaderClickAction.Select;
			return false;
		}

		/// <summary>
		/// Copies the values of all of the properties of one instance of the <see cref="UltraGridColumn"/> to another.
		/// </summary>
		/// <param name="source">The <see cref="UltraGridColumn"/> object which holds the values to be copied.</param>
		/// <returns>The <see cref="UltraGridColumn"/> object that called the method.</returns>
		/// <remarks>	 
		/// <p class="body">You can use this method to copy all of the default settings of a <see cref="UltraGridColumn"/> to another <see cref="UltraGridColumn"/> object.</p>
		/// </remarks>
		/// <seealso cref="UltraGridColumn"/>
		public virtual UltraGridColumn CopyFrom(UltraGridColumn source)
		{
			// Copying onto itself is a no-op.
			if (source == this) 
				return this;

			this.Key = source.Key;
			this.IsBound = source.IsBound;
			this.propertyDescriptor = source.propertyDescriptor;
		  this.DataType = source.DataType;
			this.Tag = source.Tag;
			this.CellMultiline = source.CellMultiline;
			this.AllowGroupBy = source.AllowGroupBy;
			this.AllowResize = source.AllowResize;
			this.Case = source.Case;
			this.Type = source.Type;
			this.NullText = source.NullText;
			this.BaseColumnName = source.BaseColumnName;
			this.FieldLen = source.FieldLen;
            this.CellButtonDisplay = source.CellButtonDisplay;
            this.Header.CopyFrom(source.Header);
            this.Footer.CopyFrom(source.Footer);
			// Target styles are reset before copying, so properties absent from the source do not
			// survive.
			if (this.HasCellButtonStyle == true)
				this.CellButtonStyle.Reset();
			if (source.HasCellButtonStyle == true)
				this.CellButtonStyle.CopyFrom(source.CellButtonStyle);
			this.Hidden = source.Hidden;
			this.ServerOnly = source.ServerOnly;
			this.Format = source.Format;
			this.SortIndicator = source.SortIndicator;
			if (source.HasValueList)
			{
				// The list is bound to this column before its contents are copied.
				this.ValueList.Column = this;
				this.ValueList.CopyFrom(source.ValueList);
			}
			this.Width = source.Width;
			if (this.HasCellStyle == true)
				this.CellStyle.Reset();
			if (source.HasCellStyle == true)
				this.CellStyle.CopyFrom(source.CellStyle);
			if (this.HasSelectedCellStyle == true)
				this.SelectedCellStyle.Reset();
			if (source.HasSelectedCellStyle == true)
				this.SelectedCellStyle.CopyFrom(source.SelectedCellStyle);
			// May be dropped by the AllowUpdate setter when the layout is read-only.
			this.AllowUpdate = source.AllowUpdate;
			this.MergeCells = source.MergeCells;			
			this.AllowNull = source.AllowNull;
			this.HTMLEncodeContent = source.HTMLEncodeContent;
			// The editor is resolved relative to this column's band and not the source's.
			this.EditorControlID = source.EditorControlID;
			this.ChangeLinksColor = source.ChangeLinksColor;
            if (source.Formula != null && source.Formula.Length > 0)
            {
                // The cached holder is discarded so the source formula goes through the setter
                // against a fresh holder.
                this.formulaHolder = null;
                this.Formula = source.Formula;
            }
            if (source.HasFormulaErrorStyle == true)
                this.FormulaErrorStyle.CopyFrom(source.FormulaErrorStyle);
			
			this.Validators.Clear();

			for (int i = 0; i < source.Validators.Count; i++)
			{
				this.Validators.Add(source.Validators[i]);
			}
			// Written straight to view state to skip the group-by bookkeeping. Only a true value
			// is copied, so a target that is already grouped stays flagged.
			if (source.IsGroupByColumn)
				this.ViewState["IsGroupByColumn"] = source.IsGroupByColumn;
			return this;
		}
        
		
		/// <summary>
		/// Relocates a <see cref="UltraGridColumn"/> to the location specified by the value of the position parameter. If the value specified for position lays outside the range 0 to the number of elements in the collection, then the value is set to the closest extreme in the collection.
		/// </summary>
		/// <param name="position">Required. Integer value specifying where the element should move.</param>
		public void Move(int position)
		{
			// Out-of-range positions are clamped. With 5 columns, Move(9) goes to 4 and Move(-2)
			// goes to 0.
			if (position < 0)
				position = 0;
			if (position >= this.PrimaryCollection.Count)
				position = this.PrimaryCollection.Count - 1;

			if (this.Index == position)
				return;

			// The old index is captured before the move, because Index changes once the column is
			// reinserted.
			int index = this.Index;
            ColumnsCollection columns = (ColumnsCollection)this.PrimaryCollection;
			// While the collection tracks state, a Remove entry is added to its change log before
			// the reorder.
			if (((IStateManager)columns).IsTrackingViewState)
				columns.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet((int)KeyedObjectCollectionBase.KeyedCollectionChange.Remove, (uint)0, 0));
			// The active cell's row is remembered before the move, because cell indexes shift and
			// the active cell must follow the column.
			UltraGridRow row = (this.Band.Layout.ActiveCell != null && this.Band.Layout.ActiveCell.Column.Index == index) ? this.Band.Layout.ActiveCell.Row : null;

            columns.RemoveAt(index, false);
			columns.Insert(position, this, false);

			// Fixed headers must stay contiguous. A fixed column dropped after an unfixed one
			// loses Fixed, and an unfixed column dropped before a fixed one gains it.
			if (this.Band.Layout.UseFixedHeaders)
			{
				if (this.Header.Fixed && this.Index > 0 && !this.Band.Columns[this.Index - 1].Header.Fixed)
					this.Header.Fixed = false;
				else if (!this.Header.Fixed && this.Index < this.Band.Columns.Count - 1 && this.Band.Columns[this.Index + 1].Header.Fixed)
					this.Header.Fixed = true;
			}

			// Every row's cells are moved the same way, so cell index keeps matching column index.
			UltraGridRowsEnumerator rows = this.Band.GetRowsEnumerator();
			while (rows.MoveNext())
			{
				UltraGridRow r = rows.Current;
				UltraGridCell c = r.Cells[index];
				if (((IStateManager)r.Cells).IsTrackingViewState)
					r.Cells.changes.Add(UltraWebGrid.CreateCollectionChangeTriplet((int)KeyedObjectCollectionBase.KeyedCollectionChange.Remove, (uint)0, 0));
				r.Cells.RemoveAt(index);
				r.Cells.Insert(position, c);
			}

			if (row != null)
				this.Band.Layout.ActiveCell = row.Cells[position];
		}
        
        internal string GetText(object value)
		{
			return GetText(value, CultureInfo.CurrentCulture);
		}

		internal string GetText(object value, CultureInfo ci)
		{
			if (this.ValueList != null)
			{
				if (this.Type == ColumnType.DropDownList
					|| (this.Type == ColumnType.Custom && this.ValueList.WebCombo != null))
				{
					// Display text is used only for drop-down lists, or for Custom columns with a
					// combo, when the display style is NotSet or DisplayText.
					if (this.ValueList.DisplayStyle  == ValueListDisplayStyle.NotSet || this.ValueList.DisplayStyle == ValueListDisplayStyle.DisplayText)
					{
						if (this.ValueList.ValueListItems.Count > 0)
						{
							for (int i = 0; i < this.ValueList.ValueListItems.Count; i++)
							{
								// The first item whose DataValue equals the value decides the
								// result. If that item has empty display text, the
								// culture-formatted value is used instead.
								if (value != null && value.Equals(this.ValueList.ValueListItems[i].DataValue))
								{
									if (this.ValueList.ValueListItems[i].DisplayText != null && this.ValueList.ValueListItems[i].DisplayText.Length > 0)
									{
										return this.ValueList.ValueListItems[i].DisplayText;
									}
									break;
								}
							}
						}
					}
				}
			}
		
			return GetCulturedText(value, ci);
		}

		internal string GetCulturedText(object value, CultureInfo ci)
		{
			if (value != null)
			{
				// IsInterned returns null for a name that is not interned, and a null switch value
				// falls to default. Only these four types are formatted with the given culture.
				// Everything else uses plain ToString.
				switch (string.IsInterned(value.GetType().ToString()))
				{
					case "System.DateTime": 
						return ((System.DateTime)value).ToString(ci);
					case "System.Single": 
						return ((System.Single)value).ToString(ci);
					case "System.Double": 
						return ((System.Double)value).ToString(ci);
					case "System.Decimal": 
						return ((System.Decimal)value).ToString(ci);
					default: 
						return value.ToString();
				}
			}

			// A null value yields null, not NullText.
			return null;
		}

		internal static String TranslateLineBreaks(String multiText) 
		{
			#region TranslateLineBreaks

								
			// multiText must not be null. Two-character pairs are replaced before single
			// characters so that "\r\n" becomes one break and not two.
			int nFoundN = multiText.IndexOf('\n', 0);
			int nFoundR = multiText.IndexOf('\r', 0);
									
			// Both indexes are -1 only when neither character occurs, and then their sum is -2.
			// Any single hit lifts the sum to at least -1. Example: "a\nb" gives 1 + (-1) = 0, so
			// it is translated.
			if ((nFoundN + nFoundR) >= -1)
			{
			                                        
				StringBuilder sb2 = new StringBuilder(multiText);
				if (nFoundN != -1)
				{
					if (nFoundR != -1)
					{
						// The pair that starts earlier is replaced first. Each Replace only scans
						// from its first known position to the end of the buffer.
						if (nFoundN < nFoundR)
						{
							sb2 = sb2.Replace("\n\r", "<br/>", nFoundN, sb2.Length - nFoundN);
							sb2 = sb2.Replace("\r\n", "<br/>", nFoundR, sb2.Length - nFoundR);
						}
						else
						{
							sb2 = sb2.Replace("\r\n", "<br/>", nFoundR, sb2.Length - nFoundR);
							sb2 = sb2.Replace("\n\r", "<br/>", nFoundN, sb2.Length - nFoundN);
						}
				
                        sb2 = sb2.Replace("\n\r", BR, nFoundN, sb2.Length - nFoundN);
                        sb2 = sb2.Replace("\r\n", BR, nFoundR, sb2.Length - nFoundR); 
					}				
				
					// Lone "\n" left after the pair replacements become BR. Characters before the
					// first "\n" are never scanned, because none can be there.
					sb2 = sb2.Replace("\n", BR, nFoundN, sb2.Length - nFoundN);
				}
			
				if (nFoundR != -1)
				{
					// Lone "\r" characters are handled last, so they cannot break up a pair that
					// was already replaced.
					sb2 = sb2.Replace("\r", BR, nFoundR, sb2.Length - nFoundR); 
				}

			    multiText = sb2.ToString();
			}
									
			return multiText;
					
			#endregion				
		}

        internal string GetSortableDate(Object date)
        {
            if (date is DateTime)
            {
                // The "u" pattern (yyyy-MM-dd HH:mm:ssZ) sorts correctly as plain text. It does
                // not convert the value to UTC. A null date throws.
                return ((DateTime)date).ToString("u");
            }
            else
            {
                return date.ToString();
            }
        }

		internal string GetFormattedText(Object value)
		{
            string strValue = null;
            // Rendering by a custom editor takes priority. Its result is returned as it is,
            // without Format, Case or FieldLen.
            if (this.Type == ColumnType.Custom && this.editorControl != null && this.editorControl.CanRenderType(System.Type.GetType(this.DataType)))
                strValue = this.editorControl.RenderValue(value);

            if (strValue == null)
                strValue = this.GetText(value);
            else
                return strValue;
			
			if (strValue == null)
				return null;

			// Format is applied to the raw value and not to the text from GetText. Drop-down lists
			// are excluded so their display text is kept. Example: Format "N2" builds "{0:N2}".
			if (this.Format != null && this.Format.Length > 0 && this.Type != ColumnType.DropDownList)
			{
				CultureInfo ci = CultureInfo.CurrentCulture;

                strValue = String.Format(ci, GridRendererBase.concat(new System.Text.StringBuilder(), "{0:", Format, "}"), value);
			}
			else
			{
				// Case and FieldLen apply only when no Format is used.
				if (this.Case != Infragistics.WebUI.UltraWebGrid.Case.Unchanged)
				{
					if (this.Case == Infragistics.WebUI.UltraWebGrid.Case.Lower)
						strValue = strValue.ToLower(CultureInfo.CurrentCulture);
					else
						strValue = strValue.ToUpper(CultureInfo.CurrentCulture);
				}
				// FieldLen 0 or less means no limit. Math.Min stops the cut from running past
				// short values. Example: "abcdef" with FieldLen 3 gives "abc", and "ab" stays
				// "ab".
				if (this.FieldLen > 0)
					strValue = strValue.Substring(0, Math.Min(this.FieldLen, strValue.Length) );
			
			}
		
			return strValue;
		}

        /// <summary>
        /// Gets the first <see cref="UltraGridCell"/> object in the associated collection that matches the specified criteria.
        /// </summary>
        /// <param name="lookingString">Required. String value that represents the search criteria.</param>
        /// <param name="backward">Required. Boolean value specifying direction. True indicates backward searching. False indicates forward searching. </param>
        /// <param name="findExact">Required. Boolean value indicating if only exact matches are to be returned. True to find exact matches only; false to find cells whose value starts with the <i>lookingString</i> value.</param>
        /// <returns>An <see cref="UltraGridCell"/> object representing the cell which meets the specified criteria.</returns>
        /// <seealso cref="FindNext()"/>
        /// <seealso cref="UltraGridCell"/>
        /// <seealso cref="UltraGridRow"/>
		public UltraGridCell Find(string lookingString, bool backward, bool findExact)
		{
			UltraWebGrid grid = this.Band.Layout.Grid;


            // Search state lives on the grid, so it is shared by every column. A null string keeps
            // the previous one. Text is lowered with the current culture, which makes matching
            // case-insensitive.
            if (lookingString != null)
            {
                grid.lookingString = lookingString.ToLower(CultureInfo.CurrentCulture);
            }
            if (grid.lookingString == null)
            {
                return null;
            }

			// Cleared first so a failed search always returns null.
			grid.lastSearchedCell = null;

			grid.backwardSearch = backward;
			grid.findExact = findExact;

			UltraGridRow returnRow = null;

			if (! grid.backwardSearch)
			{
				//forward search
				UltraGridRowsEnumerator rowEnum = this.Band.GetRowsEnumerator();
				rowEnum.MoveNext();
				returnRow = rowEnum.Current;
				if (findExact)
				{
					while (returnRow != null)
					{
						// Hidden rows and null cell values are skipped. An exact match compares
						// the whole lowered text.
						if (returnRow.Hidden || returnRow.GetCellValue(this) == null || !returnRow.GetCellValue(this).ToString().ToLower(CultureInfo.CurrentCulture).Equals(grid.lookingString))
						{
							rowEnum.MoveNext();
							returnRow = rowEnum.Current;
						}
						else
							break;
					}
				}
				else
				{
					while (returnRow != null)
					{
						// A prefix match uses StartsWith on the lowered cell text.
						if (returnRow.Hidden || returnRow.GetCellValue(this) == null || !returnRow.GetCellValue(this).ToString().ToLower(CultureInfo.CurrentCulture).StartsWith(grid.lookingString))
						{
							rowEnum.MoveNext();
							returnRow = rowEnum.Current;
						}
						else
							break;
					}
				}
				if (returnRow != null)
					grid.lastSearchedCell = returnRow.Cells[Index];
			}
			else
			{
				//backwardSearch
				UltraGridRowsEnumerator rowEnum = this.Band.GetRowsEnumerator();
				FindRowsBck(rowEnum);
			}
			return grid.lastSearchedCell;
		}
        
        /// <summary>
        /// Gets the first <see cref="UltraGridCell"/> object in the associated collection that matches the specified criteria.
        /// </summary>
        /// <param name="lookingString">Required. String value that represents the search criteria.</param>
        /// <param name="backward">Required. Boolean value specifying direction. True indicates backward searching. False indicates forward searching. </param>
        /// <returns>An <see cref="UltraGridCell"/> object representing the cell which meets the specified criteria.</returns>
        /// <seealso cref="FindNext()"/>
        /// <seealso cref="UltraGridCell"/>
        /// <seealso cref="UltraGridRow"/>
		public UltraGridCell Find(string lookingString, bool backward)
		{
			return Find(lookingString, backward, this.Band.Layout.Grid.findExact);
		}
        
        /// <summary>
        /// Returns the first <see cref="UltraGridCell"/> object in the associated collection that matches the specified criteria.
        /// </summary>
        /// <param name="lookingString">Required. String value that represents the search criteria.</param>
        /// <returns>An <see cref="UltraGridCell"/> object representing the cell which meets the specified criteria.</returns>
        /// <seealso cref="UltraGridCell"/>
        /// <seealso cref="FindNext()"/>
        /// <seealso cref="UltraGridRow"/>
        public UltraGridCell Find(string lookingString)
		{
			return Find(lookingString, 
				this.Band.Layout.Grid.backwardSearch,
				this.Band.Layout.Grid.findExact);
		}

		  /// <summary>
        /// Returns the first <see cref="UltraGridCell"/> object in the associated collection. This property takes no arguments and uses the search criteria, direction, and row search behavior last specified in the <see cref="Find(String,Boolean,Boolean)">Find</see> method.
        /// </summary>
        /// <returns>An <see cref="UltraGridCell"/> object representing the cell which meets the specified criteria.</returns>
        /// <seealso cref="FindNext()"/>
        /// <seealso cref="UltraGridCell"/>
        /// <seealso cref="UltraGridRow"/>
       public UltraGridCell Find()
		{
			return Find(
				this.Band.Layout.Grid.lookingString,
				this.Band.Layout.Grid.backwardSearch, 
				this.Band.Layout.Grid.findExact);
		}
        
        /// <summary>
        /// Returns the next <see cref="UltraGridCell"/> object in the associated collection based on the criteria specified in the <see cref="Find()">Find</see> method.
        /// </summary>
        /// <returns>An <see cref="UltraGridCell"/> object representing the cell which meets the search criteria.</returns>
        /// <seealso cref="Find()"/>
        /// <seealso cref="UltraGridCell"/>
        /// <seealso cref="UltraGridRow"/>
		public UltraGridCell FindNext()
		{
			UltraWebGrid grid = this.Band.Layout.Grid;

			// With no previous hit, or a hit in another band, this falls back to a fresh Find with
			// the stored criteria.
			if (grid.lastSearchedCell == null || grid.lastSearchedCell.Row.Band != this.Band)
				return Find(grid.lookingString, grid.backwardSearch, grid.findExact);

			if (grid.lookingString == null)
			{
				return null;
			}

			UltraGridRow returnRow = null;


			if (! grid.backwardSearch)
			{
				//forward search
				UltraGridRowsEnumerator rowEnum = this.Band.GetRowsEnumerator();
				rowEnum.MoveNext();
				returnRow = rowEnum.Current;
				// Skips ahead to the previous hit's row, then moves one further. If that row is no
				// longer enumerated, the search runs off the end and returns null.
				while (returnRow != null && returnRow != grid.lastSearchedCell.Row)
				{
					rowEnum.MoveNext();
					returnRow = rowEnum.Current;
				}
				rowEnum.MoveNext();
				returnRow = rowEnum.Current;
				if (grid.findExact)
				{
					while (returnRow != null)
					{
						if (returnRow.Hidden || returnRow.GetCellValue(this) == null || !returnRow.GetCellValue(this).ToString().ToLower(CultureInfo.CurrentCulture).Equals(grid.lookingString))
						{
							rowEnum.MoveNext();
							returnRow = rowEnum.Current;
						}
						else
							break;
					}
				}
				else
				{
					while (returnRow != null)
					{
						if (returnRow.Hidden || returnRow.GetCellValue(this) == null || !returnRow.GetCellValue(this).ToString().ToLower(CultureInfo.CurrentCulture).StartsWith(grid.lookingString))
						{
							rowEnum.MoveNext();
							returnRow = rowEnum.Current;
						}
						else
							break;
					}
				}
				if (returnRow != null)
					grid.lastSearchedCell = returnRow.Cells[Index];
			}
			else
			{
				//backwardSearch
				UltraGridRowsEnumerator rowEnum = this.Band.GetRowsEnumerator();
				FindRowsBck(rowEnum);
			}
			return grid.lastSearchedCell;
		}
        
        /// <summary>
        /// Returns the next <see cref="UltraGridCell"/> object in the associated collection based on the specified <b>lookingString</b> value.
        /// </summary>
        /// <param name="lookingString">Required. String indicating the cell value to find.</param>
        /// <returns>An <see cref="UltraGridCell"/> object representing the cell which meets the search criteria.</returns>
        /// <seealso cref="Find()"/>
        /// <seealso cref="UltraGridCell"/>
        /// <seealso cref="UltraGridRow"/>
       public UltraGridCell FindNext(string lookingString)
		{
			this.Band.Layout.Grid.lookingString = lookingString == null ? null : lookingString.ToLower(CultureInfo.CurrentCulture);
			return FindNext();
		}
        
        /// <summary>
        /// Returns the next <see cref="UltraGridCell"/> object based on the specified search criteria and direction.
        /// </summary>
        /// <param name="lookingString">Required. String indicating the cell value to find.</param>
        /// <param name="backward">Required. Boolean value indicating search direction. True indicates backward searching. False indicates forward searching.</param>
        /// <returns>An <see cref="UltraGridCell"/> object representing the cell which meets the search criteria.</returns>
        /// <seealso cref="Find()"/>
        /// <seealso cref="UltraGridCell"/>
        /// <seealso cref="UltraGridRow"/>
       public UltraGridCell FindNext(string lookingString, bool backward)
        {
            this.Band.Layout.Grid.lookingString = lookingString == null ? null : lookingString.ToLower(CultureInfo.CurrentCulture);
            this.Band.Layout.Grid.backwardSearch = backward;
			return FindNext();
		}
        
        /// <summary>
        /// Returns the next <see cref="UltraGridCell"/> object in the associated collection based on the specified search criteria, direction, and search behavior.
        /// </summary>
        /// <param name="lookingString">Required. String indicating the cell value to find.</param>
        /// <param name="backward">Required. Boolean value indicating search direction. True indicates backward searching. False indicates forward searching.</param>
        /// <param name="findExact">Required. Boolean value indicating if only exact matches are to be returned. True to find exact matches only; false to find cells whose value starts with the <i>lookingString</i> value.</param>
        /// <returns><see cref="UltraGridCell"/> object that meets the specified criteria.</returns>
		public UltraGridCell FindNext(string lookingString, bool backward, bool findExact)
		{
            this.Band.Layout.Grid.lookingString = lookingString == null ? null : lookingString.ToLower(CultureInfo.CurrentCulture);
            this.Band.Layout.Grid.backwardSearch = backward;
            this.Band.Layout.Grid.findExact = findExact;

			return FindNext();
		}

		/// <summary>
		/// Finds the row for a backward search by recursion. Each call advances the shared
		/// enumerator one row and recurses. Rows are then tested while the calls unwind, last row
		/// first, so the first match on the way back is the nearest match above the stopping point.
		/// Recursion depth grows with the number of rows in the band. Example: rows A, B, C where B
		/// and C match. A fresh search returns C, and the next FindNext stops at C and returns B.
		/// </summary>
		private bool FindRowsBck(UltraGridRowsEnumerator rowsEnum)
		{
			UltraGridRow oldRow = null;
			bool found = false;

			// No previous hit in this band means the whole band is walked to its end before
			// anything is compared.
			if (this.Band.Layout.Grid.lastSearchedCell == null || this.Band.Layout.Grid.lastSearchedCell.Band != this.Band)
			{
				rowsEnum.MoveNext();
				
				// The enumerator is past the last row. Clearing lastSearchedCell here matters,
				// because callers further up only compare their own row and never read it.
				if (rowsEnum.Current == null)
				{
					this.Band.Layout.Grid.lastSearchedCell = null;
					return false;
				}
				
				oldRow = rowsEnum.Current;
				found = FindRowsBck(rowsEnum);
			}
			else
				if (rowsEnum.Current != this.Band.Layout.Grid.lastSearchedCell.Row)
			{
				rowsEnum.MoveNext();

				oldRow = rowsEnum.Current;
				if (rowsEnum.Current != this.Band.Layout.Grid.lastSearchedCell.Row)
					found = FindRowsBck(rowsEnum);
				else
				{
					// The row just reached is the previous hit. It is neither tested nor passed,
					// which leaves an empty result if no earlier row matches.
					this.Band.Layout.Grid.lastSearchedCell = null;
					return false;
				}
			}
			else
			{
				this.Band.Layout.Grid.lastSearchedCell = null;
				return false;
			}


			// No deeper call matched, so this row is the next candidate. lastSearchedCell is
			// cleared on a miss so the caller above can try its own row.
			if (!found)
			{
				//search in this row
				if (this.Band.Layout.Grid.findExact)
				{
					if (oldRow != null && oldRow.GetCellValue(this) != null && oldRow.GetCellValue(this).ToString().ToLower(CultureInfo.CurrentCulture).Equals(this.Band.Layout.Grid.lookingString))
					{
						this.Band.Layout.Grid.lastSearchedCell = oldRow.Cells[Index];
						return true;
					}
				}
				else
				{
					if (oldRow != null && oldRow.GetCellValue(this) != null && oldRow.GetCellValue(this).ToString().ToLower(CultureInfo.CurrentCulture).StartsWith(this.Band.Layout.Grid.lookingString))
					{
						this.Band.Layout.Grid.lastSearchedCell = oldRow.Cells[Index];
						return true;
					}
				}
				this.Band.Layout.Grid.lastSearchedCell = null;
				return false;
			}
			return found;
		}

		internal string ConvertToBrowserFriendly(string s)
		{
			if (s == null || !this.HTMLEncodeContent)
				return s;

			return HttpUtility.HtmlEncode(s).Replace(" ", "&nbsp;");
		}

		internal string ConvertToBrowserFriendly(string s, bool force)
		{
			if (!force)
				return ConvertToBrowserFriendly(s);

			if (s == null)
				return s;

			return HttpUtility.HtmlEncode(s).Replace(" ", "&nbsp;");
		}

		internal string ConvertToBrowserFriendly(string s, bool force, bool noSpace)
		{
			if (!force)
				return ConvertToBrowserFriendly(s);

			if (s == null)
				return s;

			// noSpace keeps plain spaces and only applies HTML encoding.
			if (noSpace)
				return HttpUtility.HtmlEncode(s);
			
			return HttpUtility.HtmlEncode(s).Replace(" ", "&nbsp;");
		}

		/// <summary>
		/// Decodes only when the column does not encode content. With HTMLEncodeContent on, the
		/// text is returned unchanged. HtmlDecode turns &amp;nbsp; into a non-breaking space, not a
		/// plain space.
		/// </summary>
		internal string ConvertFromBrowserFriendly(string s)
		{
			if (s == null || this.HTMLEncodeContent)
				return s;

			return HttpUtility.HtmlDecode(s);
		}

		internal string ConvertFromBrowserFriendly(string s, bool force)
		{
			if (!force)
				return ConvertFromBrowserFriendly(s);

			if (s == null)
				return s;

			return HttpUtility.HtmlDecode(s);
		}

        /// <summary>
        /// Returns a value that determines whether the component contains any uncommitted changes.
        /// </summary>
        [Browsable(false), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool HasChanges
        {
            get
            {
                // Only the column's own bag is checked, not its styles, header or footer.
                foreach (string key in this.ViewState.Keys)
                    if (this.ViewState.IsItemDirty(key))
                        return true;

                return false;
            }
        }

		#region ISupportRollback Members

        /// <summary>
        /// Makes a copy of current state of component so it is able to rollback to it later.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void CreateBackup()
		{
			// The copy is built in an untracked bag, so none of its entries start dirty.
			this.backupCopy = new StateBag();
			foreach(string key in this.ViewState.Keys)			
				this.backupCopy[key] = this.ViewState[key];

			// The bags are swapped. Later edits go to the copy, and the original bag is held as
			// the backup.
			StateBag tmp = this.ViewState;
			this._viewState = this.backupCopy;
			this.backupCopy = tmp;

			if (this.HasCellButtonStyle)
				((ISupportRollback)this.CellButtonStyle).CreateBackup();

			if (this.HasCellStyle)
				((ISupportRollback)this.CellStyle).CreateBackup();

			if (this.HasFooterStyle)
				((ISupportRollback)this.FooterStyle).CreateBackup();

			if (this.HasHeaderStyle)
				((ISupportRollback)this.HeaderStyle).CreateBackup();


			if (this.HasSelectedCellStyle)
				((ISupportRollback)this.SelectedCellStyle).CreateBackup();

			if (this.HasSelectedHeaderStyle)
				((ISupportRollback)this.SelectedHeaderStyle).CreateBackup();

			((IStateManager)this.ViewState).TrackViewState();
		}

        /// <summary>
        /// Clears a backup version of state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Commit()
		{
			// The original bag becomes live again and is loaded with the edited bag's saved state.
			// StateBag saves only dirty items, so only edits made after CreateBackup carry over.
			StateBag tmp = this.ViewState;
			this._viewState = this.backupCopy;
			((IStateManager)this.ViewState).LoadViewState(((IStateManager)tmp).SaveViewState());

			if (this.HasCellButtonStyle)
				((ISupportRollback)this.CellButtonStyle).Commit();

			if (this.HasCellStyle)
				((ISupportRollback)this.CellStyle).Commit();

			if (this.HasFooterStyle)
				((ISupportRollback)this.FooterStyle).Commit();

			if (this.HasHeaderStyle)
				((ISupportRollback)this.HeaderStyle).Commit();

			if (this.HasSelectedCellStyle)
				((ISupportRollback)this.SelectedCellStyle).Commit();

			if (this.HasSelectedHeaderStyle)
				((ISupportRollback)this.SelectedHeaderStyle).Commit();
		}
        
        /// <summary>
        /// Reverts to previous version of state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Rollback()
		{
			// The edited bag is discarded. Without an earlier CreateBackup this leaves no bag, and
			// the ViewState getter then starts an empty one.
			this._viewState = this.backupCopy;
			this.backupCopy = null;

			if (this.HasCellButtonStyle)
				((ISupportRollback)this.CellButtonStyle).Rollback();

			if (this.HasCellStyle)
				((ISupportRollback)this.CellStyle).Rollback();
			
			if (this.HasFooterStyle)
				((ISupportRollback)this.FooterStyle).Rollback();

			if (this.HasHeaderStyle)
				((ISupportRollback)this.HeaderStyle).Rollback();

			if (this.HasSelectedCellStyle)
				((ISupportRollback)this.SelectedCellStyle).Rollback();

			if (this.HasSelectedHeaderStyle)
				((ISupportRollback)this.SelectedHeaderStyle).Rollback();
		}

		#endregion

		#region IStateManager Members

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		protected StateBag ViewState
		{
			get
			{
				if (this._viewState == null)
				{
                    // Keys are case-sensitive. A bag created after tracking has begun tracks
                    // immediately.
                    this._viewState = new StateBag(false);
					if (this._isTrackingViewState)
						((IStateManager)this._viewState).TrackViewState();
				}	 
				return this._viewState;
			}
		}
		
		protected bool IsTrackingViewState { get { return this._isTrackingViewState; } set { this._isTrackingViewState = value;} }

		bool IStateManager.IsTrackingViewState { get { return this.IsTrackingViewState; } }

		/// <summary>
        /// Restores a previously saved view state of the component.
        /// </summary>
        /// <param name="savedState">An object containing the previous view state of the component.</param>
		protected virtual void LoadViewState(object savedState)
		{
			object[] state = null;
			if (savedState == null)
				return;

			state = (object[])savedState;
			// The slot layout must match SaveViewState exactly: own state, cell button style, cell
			// style, selected cell style, value list, validators, header, footer, formula error
			// style.
			if (state.Length != 9)
				throw new ArgumentException("Invalid ViewState");

			// Null slots are skipped so that lazily created parts are not built just to load
			// nothing.
			if (state[0] != null)
				((IStateManager)this.ViewState).LoadViewState(state[0]);

			if (state[1] != null)
				((IStateManager)this.CellButtonStyle).LoadViewState(state[1]);

			if (state[2] != null)
				((IStateManager)this.CellStyle).LoadViewState(state[2]);

			if (state[3] != null)
				((IStateManager)this.SelectedCellStyle).LoadViewState(state[3]);

			if (state[4] != null)
				((IStateManager)this.ValueList).LoadViewState(state[4]);
			
			if (state[5] != null)
				((IStateManager)this.Validators).LoadViewState(state[5]);

			if (state[6] != null)
				((IStateManager)this.Header).LoadViewState(state[6]);

			if (state[7] != null)
				((IStateManager)this.Footer).LoadViewState(state[7]);

            if (state[8] != null)
                ((IStateManager)this.FormulaErrorStyle).LoadViewState(state[8]);
			
			// Only templated columns notify the grid. This path requires the column to already be
			// in a band with a layout.
			if (this is TemplatedColumn)
				this.Band.Layout.Grid.OnTemplatedColumnRestored(this);
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.LoadViewState(savedState);

            // Restore ('recook') the Formula property
            string formula = (string)this.ViewState["Formula"];
            if (formula != null)
                FormulaHolder.Formula = formula;
		}

		/// <summary>
        /// Saves any state that has been modified since the time the <see cref="TrackViewState"/> method was invoked. 
        /// </summary>
        /// <returns>An object containing the state of the component.</returns>
        protected virtual object SaveViewState()
		{
			object viewState = null;
			object cellButtonState = null;
			object cellState = null;
			object selectedCellState = null;
			object valueListState = null;
			object valState = null;
			object footerState = null;
			object headerState = null;
            object syleState = null;
		
			if (this._viewState != null)
				viewState = ((IStateManager)this._viewState).SaveViewState();

			if (this.HasCellButtonStyle)
				cellButtonState = ((IStateManager)this.CellButtonStyle).SaveViewState();

			if (this.HasCellStyle)
				cellState = ((IStateManager)this.CellStyle).SaveViewState();

			if (this.HasSelectedCellStyle)
				selectedCellState = ((IStateManager)this.SelectedCellStyle).SaveViewState();

			if (this.HasValueList)
				valueListState = ((IStateManager)this.ValueList).SaveViewState();

			if (this.HasValidators)
				valState = ((IStateManager)this.Validators).SaveViewState();

			if (this.HasFooter)
				footerState = ((IStateManager)this.Footer).SaveViewState();

			if (this.HasHeader)
				headerState = ((IStateManager)this.Header).SaveViewState();

            if (this.HasFormulaErrorStyle)
                syleState = ((IStateManager)this.FormulaErrorStyle).SaveViewState();

			// Returns null when there is nothing to save, so an unchanged column adds nothing to
			// the page state.
			if (viewState != null || cellButtonState != null || cellState != null || selectedCellState != null || valueListState != null || valState != null ||
				footerState != null || headerState != null || syleState != null ||this.formulaErrorValue != null)
				return new object[] { viewState, cellButtonState, cellState, selectedCellState, valueListState, valState, headerState, footerState, syleState};
			else
				return null;
		}

		internal void SetDirty()
		{

			// Every existing key is marked dirty, so the next save writes all values and not only
			// the changed ones.
			if (this._viewState != null)
            {
                ICollection keys = _viewState.Keys;
                foreach (string key in keys)
                {
                    _viewState.SetItemDirty(key, true);
                }
            }

			if (this.HasHeader)
				this.Header.SetDirty();

			if (this.HasFooter)
				this.Footer.SetDirty();

			if (this.HasValueList)
				this.ValueList.SetDirty();

			if (this.HasValidators)
				this.Validators.SetDirty();

			
		}

        object IStateManager.SaveViewState()
        {
            return this.SaveViewState();
        }

		/// <summary>
		/// Starts tracking changes that occur to items in the component.
		/// </summary>
		protected virtual void TrackViewState()
		{
			// Parts created later pick up tracking from IsTrackingViewState in their lazy getters.
			this._isTrackingViewState = true;
			if (this._viewState != null)
				((IStateManager)this._viewState).TrackViewState();
			if (this.HasCellButtonStyle)
				((IStateManager)this.CellButtonStyle).TrackViewState();
			if (this.HasCellStyle)
				((IStateManager)this.CellStyle).TrackViewState();

			if (this.HasHeader)
				((IStateManager)this.Header).TrackViewState();
			if (this.HasFooter)
				((IStateManager)this.Footer).TrackViewState();

            if (this.HasFormulaErrorStyle)
                ((IStateManager)this.FormulaErrorStyle).TrackViewState();

			if (this.HasSelectedCellStyle)
				((IStateManager)this.SelectedCellStyle).TrackViewState();

			if (this.HasValueList)
				((IStateManager)this.ValueList).TrackViewState();

			if (this.HasValidators)
				((IStateManager)this.Validators).TrackViewState();
		}

        void IStateManager.TrackViewState()
        {
            this.TrackViewState();
        }


		#endregion

		#region UltraCalc support

		/// <summary>
		/// Gets or sets the formula for the <see cref="UltraGridColumn"/>.
		/// </summary>
		/// <remarks>
		///		<para>The Formula property is used to set a formula for a <see cref="UltraGridColumn"/>. This property can also be used to get the formula for a <see cref="UltraGridColumn"/>.</para>		
		///	</remarks>
		[
		Browsable(true),
        Editor("Infragistics.WebUI.UltraWebCalcManager.Design.FormulaUITypeEditor, Infragistics.WebUI.UltraWebCalcManager.v5.2.Design, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
        PersistenceMode(PersistenceMode.Attribute),
        LocalizedDescription("LD_UltraWebGrid_P_ColumnFormula"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
			NotifyParentProperty(true)
		]
		public string Formula
        {
            get
            {
                // The holder is re-synced from view state on every read, so view state is the
                // source of truth.
                this.FormulaHolder.Formula = this.ViewState["Formula"] as string;
                return this.FormulaHolder.Formula;
            }
            set
            {
                if (value != this.FormulaHolder.Formula)
                {
                    // Before initialization the value is parked in deferredFormula, and OnInit
                    // applies it. The comparison is made against the holder and not the view
                    // state.
                    if (isInitialized)
                    {
                        this.FormulaHolder.Formula = value;
                        this.ViewState["Formula"] = value;
                        
                        // Registration is skipped while the layout has no calc manager or its
                        // notifications are suspended.
                        this.ReAddFormulaToCalcNetwork();
                    }
                    else
                        deferredFormula = value;
                }
            }
        }
        
        /// <summary>
        /// Adds the object to the specifided Key Collection.
        /// </summary>
        /// <param name="primaryCollection">Key Collection to which the object needs to be added</param>
        protected override void OnAddedToCollection(KeyedObjectCollectionBase primaryCollection)
        {
            // In design mode the column is initialized as soon as it joins a collection.
            if (this.Layout != null
                && this.Layout.Grid != null
                && this.Layout.Grid.Site != null
                && this.Layout.Grid.Site.DesignMode)
                this.OnInit();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeFormula()
        {
            return null != this.FormulaHolder.Formula && 0 < this.FormulaHolder.Formula.Length;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFormula()
        {
            this.Formula = null;
        }

        private FormulaHolder formulaHolder = null;

        internal FormulaHolder FormulaHolder
        {
            get
            {
                if (this.formulaHolder == null)
                    this.formulaHolder = new FormulaHolder(this);

                return this.formulaHolder;
            }
        }
        private int groupByHierarchyVersion = 0;
        internal int GroupByHierarchyVersion { get { return this.groupByHierarchyVersion; } }
        internal void BumpGroupByHierarchyVersion()
        {
            // The band's version is bumped before this column's own counter.
            this.Band.BumpGroupByHierarchyVersion();
            ++this.groupByHierarchyVersion;
        }

        internal bool HasActiveFormula
        {
            // Requires the column to be in a layout, because Layout is dereferenced when a formula
            // is set.
            get { return null != this.FormulaHolder.Formula && 0 < this.FormulaHolder.Formula.Length && null != this.Layout.CalcManager; }
        }
        

        /// <summary>
        /// Gets or sets the style for a cell whose formula generates an error.
        /// </summary>        
        [DefaultValue(null),
        NotifyParentProperty(true),
        PersistenceMode(PersistenceMode.InnerProperty),
        LocalizedCategory("LC_Appearance"),
        LocalizedDescription("LD_UltraWebGrid_P_FormulaErrorStyle"),
        Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", 
        typeof(UITypeEditor))]
        public GridItemStyle FormulaErrorStyle
        {
            get
            {
                if (this.formulaErrorStyle == null)
                    this.formulaErrorStyle = new GridItemStyle(this.IsTrackingViewState);
                return this.formulaErrorStyle;
            }
            set
            {
                this.formulaErrorStyle = value;
            }
        }
        
        private GridItemStyle formulaErrorStyle = null;
        private GridItemStyle formulaErrorStyleMerged = null;
        /// <summary>
        /// Returns the result of merging with the resolved display style the for the column if no local style exists and <see cref="UltraWebGrid.MergeStyles"/> is true. 
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
        Browsable(false)]
        internal GridItemStyle FormulaErrorStyleMerged
        {
            get
            {
                if (this.formulaErrorStyleMerged == null)
                {
                    this.formulaErrorStyleMerged = new GridItemStyle();

                    // Copy the column's style into our local version of it
                    //
                    if (this.HasFormulaErrorStyle)
                        this.formulaErrorStyleMerged.CopyFrom(this.FormulaErrorStyle);

                    // The band's merged error style only fills properties left unset by the
                    // column's own style.
                    if (this.Band.Layout.MergeStyles)
                        this.formulaErrorStyleMerged.MergeWith(Band.FormulaErrorStyleMerged);
                }
                return this.formulaErrorStyleMerged;
            }
            set
            {
                this.formulaErrorStyleMerged = value;
            }
        }

        /// <summary>
		/// Returns a boolean value that indicates whether the column has a style to use when the formula produces an error.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
        public bool HasFormulaErrorStyle
		{
			get
			{
                return this.formulaErrorStyle != null;
			}
		}

        /// <summary>
        /// Returns a GridItemStyle of the formula error style with respect to "merge styles" level
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridItemStyle FormulaErrorStyleResolved
        {
            get
            {
                if (this.HasFormulaErrorStyle)
                    return this.FormulaErrorStyle;
                else if (this.Band.HasFormulaErrorStyle)
                    return this.Band.FormulaErrorStyle;
                else return this.Band.Layout.FormulaErrorStyleDefault;
            }
        }
        
        private object formulaErrorValue = null;

        /// <summary>
        /// Returns or sets the value that should be displayed when the formula for a cell generates an error value.
        /// </summary>
		[System.ComponentModel.TypeConverter(typeof(Infragistics.WebUI.Shared.PrimitiveTypeConverter))]
		[Editor("Infragistics.WebUI.Design.PrimitiveTypeUITypeEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public object FormulaErrorValue
		{
			get
			{
				return this.formulaErrorValue;
			}
			set
			{
				if (this.formulaErrorValue != value)
				{
					this.formulaErrorValue = value;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeFormulaErrorValue()
		{
			return (null != this.formulaErrorValue);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFormulaErrorValue()
		{
			this.FormulaErrorValue = null;
		}

        internal object FormulaErrorValueResolved
        {
            get
            {
                if (this.formulaErrorValue == null)
                    return null;
                return formulaErrorValue;
            }
        }


	

		private ColumnReference calcReference = null;
		internal ColumnReference CalcReference
		{
			get
			{
				// Stays null until the column belongs to a layout.
				if (null == this.calcReference && null != this.Layout)
				{
					this.calcReference = new ColumnReference(this);
				}

				return this.calcReference;
			}
		}
		internal bool HasCalcReference
		{
			get
			{
				return null != this.calcReference;
			}
		}

		internal void ResetCalcReference()
		{
			this.calcReference = null;

            this.deferredFormula = null;
		}

		internal void AddReferenceToCalcNetwork()
		{
			this.ReAddReferenceToCalcNetwork(null);
		}

        private bool IsDesignMode
        {
            get { return this.Layout != null && this.Layout.Grid != null && this.Layout.Grid.Site != null && this.Layout.Grid.Site.DesignMode; }
        }

        internal void OnInit()
        {
            this.isInitialized = true;

            // The deferred formula is applied through the setter now that isInitialized is true.
            // It is cleared only in design mode, and otherwise stays until ResetCalcReference.
            if (this.deferredFormula != null)
            {
                this.Formula = this.deferredFormula;
                if (this.IsDesignMode)
                    this.deferredFormula = null;
            }

            if (this.HasFooter)
                this.footer.OnInit();
        }

		internal void RemoveReferenceFromCalcNetwork()
		{
			UltraGridLayout layout = this.Layout;
			if (null != layout && null != layout.CalcManager && this.HasCalcReference)
			{
				layout.CalcManager.RemoveReference(this.CalcReference);
			}
		}

		/// <summary>
		/// The reference is removed from the old manager before it is added to the new one. The
		/// formula is then re-registered, because it belongs to the new network.
		/// </summary>
		internal void ReAddReferenceToCalcNetwork(IUltraCalcManager oldCalcManager)
		{
			UltraGridLayout layout = this.Layout;
			IUltraCalcManager calcManager = null != layout ? layout.CalcManager : null;

			if (null != oldCalcManager)
				oldCalcManager.RemoveReference(this.CalcReference);

			if (null != calcManager)
			{
				calcManager.AddReference(this.CalcReference);
				if (null != this.Formula && 0 < this.Formula.Length)
					this.ReAddFormulaToCalcNetwork();
			}
		}

		private void ReAddFormulaToCalcNetwork()
		{
			UltraGridLayout layout = this.Layout;
			// Skipped while calc notifications are suspended.
			if (null != layout && null != layout.CalcManager && null != this.CalcReference && !this.Layout.CalcManagerNotificationsSuspended)
			{
                this.CalcReference.RegisterFormula(this.FormulaHolder.Formula);
			}
		}

		IUltraCalcParticipant IFormulaProvider.Participant
		{
			get
			{
				UltraGridLayout layout = this.Layout;
				return null != layout ? layout.Grid : null;
			}
		}

		IUltraCalcReference IFormulaProvider.Reference
		{
			get
			{
				return this.CalcReference;
			}
		}

		internal static ReferenceNode GetReferenceNode(UltraGridBand band)
		{
			if (null == band)
				throw new ArgumentNullException("band");

			ReferenceNode result = null;
			ArrayList arrayList = new ArrayList();

			ColumnsCollection columns = band.Columns;
			for (int i = 0, count = columns.Count; i < count; ++i)
			{
				UltraGridColumn column = columns[i];
				arrayList.Add(new ReferenceNode(column.CalcReference, null, true));
			}
            
            // A band with no columns yields null and not an empty node.
            if ( 0 != arrayList.Count )
            {
                result = new ReferenceNode(band.CalcReference, (ReferenceNode[])arrayList.ToArray(typeof(ReferenceNode)), false);
            }

            return result;
		}

		internal ReferenceNode GetDesignerReferences()
		{
			ReferenceNode result = null;

			UltraGridLayout layout = this.Layout;
			if (null != layout
				&& null != layout.Bands
				&& 0 < layout.Bands.Count)
			{
				// Only the first band is offered to the designer.
				result = GetReferenceNode(layout.Bands[0]);
			}

			return result;
		}

		IUltraCalcManager IFormulaProvider.CalcManager
		{
			get
			{
				UltraGridLayout layout = this.Layout;
				if (null != layout)
					return layout.CalcManager;

				return null;
			}
		}

		#endregion UltraCalc support
	}

}
