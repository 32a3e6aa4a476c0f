using System;
using System.Data;
using System.Drawing.Printing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid.UltraCalc;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region UltraGridBand

	/// <summary>
	/// Represents band in hierarchical grid structure for multirow grid layout
	/// </summary>
	public class UltraGridBand : KeyedObjectBase, IStateManager, ISupportRollback
	{
		#region Constructors

		/// <summary>
		/// Band constructor.
		/// </summary>
		public UltraGridBand()
		{
			// Columns is created here and bound to the band, so the Columns getter's lazy branch
			// only runs after setColumns(null).
			this.columns = new ColumnsCollection();
			this.columns.setBand( this );
			// Summaries starts by pointing at the creating method. The first read builds the
			// collection and swaps the delegate to the plain getter, so every later read returns
			// the same instance.
			getSummaries = new GetSummariesDelegate( CreateSummariesCollection );
		}

		/// <summary>
		/// Band constructor which allows to start tracking view state.
		/// </summary>
		/// <param name="bTrackViewState">True to start tracking view state.</param>
		public UltraGridBand( bool bTrackViewState )
			: this()
		{
			// Tracking is switched on after this() has built the columns, so they receive
			// TrackViewState as well.
			if ( bTrackViewState )
				( (IStateManager)this ).TrackViewState();
		}

		#endregion Constructors

		#region Constants

		/// <summary>
		/// IndentationResolved treats this value as unset: an Indentation of exactly 22, set or
		/// not, yields the layout's IndentationDefault.
		/// </summary>
		private const int indentationDefault = 22;
		/// <summary>
		/// GroupByFormat fills in the bracketed tokens. A mask equal to this text counts as unset,
		/// and GroupByRowDescriptionMaskResolved returns the layout's mask instead.
		/// </summary>
		private const string groupByRowDescriptionMaskDefault = "[caption] : [value] ([count])";
		/// <summary>
		/// The editor type is given by name, so this assembly needs no compile-time reference to
		/// it.
		/// </summary>
		private const string styleEditorType = "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		#endregion Constants

		#region Public Members

		#region Properties

		#region Appearance

		#region RowStyle
		/// <summary>
		/// The style applied to all non-alternate rows in the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_RowStyle")]
		[LocalizedCategory("LC_Styles")]
		[DefaultValue(null)]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		public GridItemStyle RowStyle
		{
			get
			{
				// Reading the property creates an empty style, after which HasRowStyle is true and
				// the style takes part in save, reset and backup. Code that only inspects should
				// test HasRowStyle. The new style tracks view state when the band already does;
				// the other style getters work the same way.
				if ( this.rowStyle == null )
					this.rowStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.rowStyle;
			}
			set
			{
				this.rowStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged row style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle RowStyleMerged
		{
			get
			{
				// Built once and cached. Later changes to RowStyle or to the layout styles are not
				// seen until the setter stores null. Layout must be set before the first read;
				// layout styles are merged only when MergeStyles is on.
				if ( this.rowStyleMerged == null )
				{
					this.rowStyleMerged = new GridItemStyle();
					// HasRowStyle is tested instead of reading RowStyle, which would create an
					// empty style as a side effect.
					if ( this.HasRowStyle )
						this.rowStyleMerged.CopyFrom( this.RowStyle );
					if ( this.Layout.MergeStyles )
					{
						this.rowStyleMerged.MergeWith( this.Layout.RowStyleMerged );
						this.rowStyleMerged.MergeWith( this.Layout.RowStyleMerged, "height" );
					}
				}
				return this.rowStyleMerged;
			}
			set
			{
				this.rowStyleMerged = value;
			}
		}

		#endregion RowStyle

		#region RowExpAreaStyle
		/// <summary>
		/// Specifies the style for the row area used to display child rows in this band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_RowExpAreaStyle")]
		[LocalizedCategory("LC_Styles")]
		[DefaultValue(null)]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		public GridItemStyle RowExpAreaStyle
		{
			get
			{
				if ( this.rowExpAreaStyle == null )
					this.rowExpAreaStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.rowExpAreaStyle;
			}
			set
			{
				this.rowExpAreaStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged style of the row expansion area.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle RowExpAreaStyleMerged
		{
			get
			{
				if ( this.rowExpAreaStyleMerged == null )
				{
					this.rowExpAreaStyleMerged = new GridItemStyle();
					if ( this.HasRowExpAreaStyle )
						this.rowExpAreaStyleMerged.CopyFrom( this.RowExpAreaStyle );
					// Header background and padding are taken from the merged header style before
					// the layout default.
					if ( this.Layout.MergeStyles )
					{
						this.rowExpAreaStyleMerged.MergeWith( this.HeaderStyleMerged, "background;padding" );
						this.rowExpAreaStyleMerged.MergeWith( this.Layout.RowExpAreaStyleDefault );
					}
					#region Also remove appearance.header.BorderDetails.Width.Left/Right from RowExpAreaStyleMerged.Padding.Left/Right if appearance.header is used and BorderDetails.Width.Left/Right is set
					// Header border widths are added to the left and right padding of the
					// expansion area, whether or not MergeStyles is on. A side width in
					// BorderDetails wins over the general BorderWidth, and an empty padding takes
					// the border width as is.
					if ( this.HeaderStyleMerged.HasBorderDetails && !this.HeaderStyleMerged.BorderDetails.WidthLeft.IsEmpty )
					{
						if ( this.rowExpAreaStyleMerged.Padding.Left.IsEmpty )
						{
							this.rowExpAreaStyleMerged.Padding.Left = this.HeaderStyleMerged.BorderDetails.WidthLeft;
						}
						else
						{
							// The sum is of plain numbers, truncated to int and stored in pixels:
							// padding 4 plus border 2 gives 6px, and 1.5 plus 2 gives 3px.
							this.rowExpAreaStyleMerged.Padding.Left = 
								(Unit)(int)(this.rowExpAreaStyleMerged.Padding.Left.Value +
								this.HeaderStyleMerged.BorderDetails.WidthLeft.Value);
						}
					}
					else if ( !this.HeaderStyleMerged.BorderWidth.IsEmpty )
					{
						if ( this.rowExpAreaStyleMerged.Padding.Left.IsEmpty )
						{
							this.rowExpAreaStyleMerged.Padding.Left = this.HeaderStyleMerged.BorderWidth;
						}
						else
						{
							this.rowExpAreaStyleMerged.Padding.Left =
								(Unit)(int)(this.rowExpAreaStyleMerged.Padding.Left.Value +
								this.HeaderStyleMerged.BorderWidth.Value);
						}
					}

					// The right side follows the same rules as the left.
					if ( this.HeaderStyleMerged.HasBorderDetails && !this.HeaderStyleMerged.BorderDetails.WidthRight.IsEmpty )
					{
						if ( this.rowExpAreaStyleMerged.Padding.Right.IsEmpty )
						{
							this.rowExpAreaStyleMerged.Padding.Right = this.HeaderStyleMerged.BorderDetails.WidthRight;
						}
						else
						{
							this.rowExpAreaStyleMerged.Padding.Right =
								(Unit)(int)(this.rowExpAreaStyleMerged.Padding.Right.Value +
								this.HeaderStyleMerged.BorderDetails.WidthRight.Value);
						}
					}
					else if ( !this.HeaderStyleMerged.BorderWidth.IsEmpty )
					{
						if ( this.rowExpAreaStyleMerged.Padding.Right.IsEmpty )
						{
							this.rowExpAreaStyleMerged.Padding.Right = this.HeaderStyleMerged.BorderWidth;
						}
						else
						{
							this.rowExpAreaStyleMerged.Padding.Right =
								(Unit)(int)(this.rowExpAreaStyleMerged.Padding.Right.Value +
								this.HeaderStyleMerged.BorderWidth.Value);
						}
					}
					#endregion Also remove appearance.header.BorderDetails.Width.Left/Right from RowExpAreaStyleMerged.Padding.Left/Right if appearance.header is used and BorderDetails.Width.Left/Right is set
				}
				return this.rowExpAreaStyleMerged;
			}
			set
			{
				this.rowExpAreaStyleMerged = value;
			}
		}
		#endregion RowExpAreaStyle

		#region SelectedRowStyle
		/// <summary>
		/// The style applied to the selected rows in the band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_SelectedRowStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle SelectedRowStyle
		{
			get
			{
				if ( this.selectedRowStyle == null )
					this.selectedRowStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.selectedRowStyle;
			}
			set
			{
				this.selectedRowStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged selected row style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle SelectedRowStyleMerged
		{
			get
			{
				if ( this.selectedRowStyleMerged == null )
				{
					this.selectedRowStyleMerged = new GridItemStyle();
					if ( this.HasSelectedRowStyle )
						this.selectedRowStyleMerged.CopyFrom( this.SelectedRowStyle );
					if ( this.lo.MergeStyles )
					{
						this.selectedRowStyleMerged.MergeWith( this.lo.SelectedRowStyleMerged );
					}
				}
				return this.selectedRowStyleMerged;
			}
			set
			{
				this.selectedRowStyleMerged = value;
			}
		}
		#endregion SelectedRowStyle

		#region EditCellStyle
		/// <summary>
		/// The style applied to the cell when in black cell edit mode.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_EditCellStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle EditCellStyle
		{
			get
			{
				if (this.editCellStyle == null)
					this.editCellStyle = new GridItemStyle(this.IsTrackingViewState);
				return this.editCellStyle;
			}
			set
			{
				this.editCellStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged edit cell style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle EditCellStyleMerged
		{
			get
			{
				if (this.editCellStyleMerged == null)
				{
					this.editCellStyleMerged = new GridItemStyle();
					if ( this.HasEditCellStyle )
						this.editCellStyleMerged.CopyFrom(this.EditCellStyle);
					if (this.Layout.MergeStyles)
					{
						this.editCellStyleMerged.MergeWith(this.Layout.EditCellStyleDefault);
					}
				}
				return editCellStyleMerged;
			}
			set
			{
				this.editCellStyleMerged = value;
			}
		}
		#endregion EditCellStyle

		#endregion Appearance

		#region Data

		#region Key
		/// <summary>
		/// Gets/sets the key of the band.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public override string Key
		{
			get
			{
				// Unset reads as an empty string, never null; CalcReferenceName and ToString rely
				// on that for unkeyed bands.
				object val = this.ViewState["Key"];
				return ( val != null ) ? (string)val : "";
			}
			set
			{
				this.ViewState["Key"] = value;
			}
		}
		#endregion Key

		/// <summary>
		/// Getss GridID
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string GridID
		{
			get
			{
				string id = String.Empty;
				try
				{
					id = this.lo.Grid.ID;
				}
				catch (NullReferenceException) 
				{
					// Ignore this exception, cause grid's ID might not have been 
					// initialized, thus a NullReferenceException is raised.
				}
				return id;
			}
		}

		#region GroupByRowStyle
		/// <summary>
		/// Gets/sets the style applied to the GroupByRow.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_GroupByRowStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle GroupByRowStyle
		{
			get
			{
				if ( this.groupByRowStyle == null )
					this.groupByRowStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.groupByRowStyle;
			}
			set
			{
				this.groupByRowStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged GroupByRow style.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle GroupByRowStyleMerged
		{
			get
			{
				if ( this.groupByRowStyleMerged == null )
				{
					this.groupByRowStyleMerged = new GridItemStyle();
					if ( this.HasGroupByRowStyle )
						this.groupByRowStyleMerged.CopyFrom( this.GroupByRowStyle );
					if ( this.Layout.MergeStyles )
					{
						this.groupByRowStyleMerged.MergeWith( this.Layout.GroupByRowStyleMerged );
					}
				}
				return this.groupByRowStyleMerged;
			}
			set
			{
				this.groupByRowStyleMerged = value;
			}
		}
		#endregion GroupByRowStyle

		#region SelectedGroupByRowStyle
		/// <summary>
		/// Gets/sets the style applied to the GroupByRow.
		/// </summary>
		[ LocalizedDescription("LD_UltraGridBand_P_SelectedGroupByRowStyle") ]
		[ LocalizedCategory("LC_Styles") ]
		[ PersistenceMode( PersistenceMode.InnerProperty ) ]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle SelectedGroupByRowStyle
		{
			get
			{
				if ( this.selectedGroupByRowStyle == null )
					this.selectedGroupByRowStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.selectedGroupByRowStyle;
			}
			set
			{
				this.selectedGroupByRowStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged selected GroupByRow style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle SelectedGroupByRowStyleMerged
		{
			get
			{
				if ( this.selectedGroupByRowStyleMerged == null )
				{
					this.selectedGroupByRowStyleMerged = new GridItemStyle();
					if ( this.HasSelectedGroupByRowStyle )
						this.selectedGroupByRowStyleMerged.CopyFrom( this.SelectedGroupByRowStyle );
					if ( this.lo.MergeStyles )
					{
						this.selectedGroupByRowStyleMerged.MergeWith( this.SelectedRowStyleMerged );
						this.selectedGroupByRowStyleMerged.MergeWith( this.GroupByRowStyleMerged );
					}
				}
				return this.selectedGroupByRowStyleMerged;
			}
			set
			{
				this.selectedGroupByRowStyleMerged = value;
			}
		}
		#endregion SelectedGroupByRowStyle

		#region RowSelectors
		/// <summary>
		/// Gets/sets whether the band shows row selectors.
		/// </summary>
		[DefaultValue( RowSelectors.NotSet )]
		[NotifyParentProperty(true)]
		public RowSelectors RowSelectors
		{
			get
			{
				object serverRowSelectors = this.ViewState["RowSelectors"];
				return serverRowSelectors != null ? (RowSelectors)serverRowSelectors : RowSelectors.NotSet;
			}
			set
			{
				this.ViewState["RowSelectors"] = value;
			}
		}
		/// <summary>
		/// Resolves whether to show row selectors.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RowSelectors RowSelectorsResolved
		{
			get
			{
				// NotSet defers to the layout default, so Layout must be set before this or any
				// other Resolved property is read.
				if ( this.RowSelectors == RowSelectors.NotSet )
					return this.lo.RowSelectorsDefault;
				return this.RowSelectors;
			}
		}
		#endregion RowSelectors

		#region RowSelectorStyle
		/// <summary>
		/// The style applied to all row selectors. THe style will be treated as set only in the
		/// Layout//Bands//RowSelector//Style its width property is set
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_RowSelectorStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle RowSelectorStyle
		{
			get
			{
				if ( this.rowSelectorStyle == null )
					this.rowSelectorStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.rowSelectorStyle;
			}
			set
			{
				this.rowSelectorStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged row selector style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle RowSelectorStyleMerged
		{
			get
			{
				if ( this.rowSelectorStyleMerged == null )
				{
					this.rowSelectorStyleMerged = new GridItemStyle();
					if (this.HasRowSelectorStyle)
						this.rowSelectorStyleMerged.CopyFrom( this.RowSelectorStyle );
					if ( this.Layout.MergeStyles )
					{
						this.rowSelectorStyleMerged.MergeWith( this.Layout.RowSelectorStyleDefault );
						this.rowSelectorStyleMerged.MergeWith( this.Layout.RowSelectorStyleMerged, "width" );

						// Only the listed visual properties come from the merged header style, so
						// row selectors look like headers without taking header size or padding.
						this.rowSelectorStyleMerged.MergeWith( this.HeaderStyleMerged, "background;border-color;border-left-color;border-top-color;border-right-color;border-bottom-color;border-style;border-width;border-left-width;border-top-width;border-right-width;border-bottom-width;color;cursor;background-image;text-align;vertical-align;white-space;text-overflow;" );
					}
				}
				return this.rowSelectorStyleMerged;
			}
			set
			{
				this.rowSelectorStyleMerged = value;
			}
		}
		#endregion RowSelectorStyle

		#region DataKeyField
		/// <summary>
		/// Gets/sets the data key field.
		/// </summary>
		/// <remarks>
		/// <p class="body">If the DataKeyField property is specified for a band, the grid uses the column associated with the field as
		/// the unique identifier of the row. The DataKeyField property is useful in enabling
		/// specific opertaions to be performed when hierchical structures are involved. This field can
		/// also be a calculated column. </p>
		/// </remarks>
		[LocalizedDescription("LD_UltraGridBand_P_DataKeyField")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(typeof(DataKeyFieldEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DataKeyField
	  {
			get
			{
				object val = this.ViewState["DataKeyField"];  
				// Unset reads as null.
				return ( val != null ) ? (string)val : null;
			}
			set
			{
				this.ViewState["DataKeyField"] = value;
			}
		}
		#endregion DataKeyField

		#region RowAlternateStyle
		/// <summary>
		/// The style applied to all alternate rows in the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_RowAlternateStyle")]
		[LocalizedCategory("LC_Styles")]
		[DefaultValue(null)]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		public GridItemStyle RowAlternateStyle
		{
			get
			{
				if ( this.rowAlternateStyle == null )
					this.rowAlternateStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.rowAlternateStyle;
			}
			set
			{
				this.rowAlternateStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged alternate row style.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]
		internal GridItemStyle RowAlternateStyleMerged
		{
			get
			{
				if ( this.rowAlternateStyleMerged == null )
				{
					this.rowAlternateStyleMerged = new GridItemStyle();
					if ( this.HasRowStyle )
						this.rowAlternateStyleMerged.CopyFrom( this.RowStyle );
					if ( this.HasRowAlternateStyle )
						this.rowAlternateStyleMerged.CopyFrom( this.RowAlternateStyle );
					if ( this.Layout.MergeStyles )
					{
						this.rowAlternateStyleMerged.MergeWith( this.Layout.RowAlternateStyleMerged );
						this.rowAlternateStyleMerged.MergeWith( this.Layout.RowAlternateStyleMerged, "height" );
					}
				}
				return this.rowAlternateStyleMerged;
			}
			set
			{
				this.rowAlternateStyleMerged = value;
			}
		}
		#endregion RowAlternateStyle

		#region Columns
		/// <summary>
		/// Gets/sets columns in the band. A column specifies the properties of a set of data shown in a particular
		/// grid cell in every row of the Infragistics ASP.NET Web Grid.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_Columns")]
		[Editor( typeof( ColumnsEditor ) , typeof( System.Drawing.Design.UITypeEditor ))]
		public ColumnsCollection Columns
		{
			get
			{
				if ( this.columns == null )
				{
					this.columns = new ColumnsCollection();
					this.columns.setBand( this );
				}
				return this.columns;
			}
		}

		/// <summary>
		/// Designers find ShouldSerializeColumns and ResetColumns by name; columns are persisted
		/// only when there is at least one.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never)]
		protected bool ShouldSerializeColumns()
		{
			return this.columns != null && this.columns.Count > 0;
		}

		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetColumns()
		{
			// Nothing to do for an empty or absent collection, which also skips the designer
			// refresh.
			if ( !this.ShouldSerializeColumns() )
				return;

			this.columns.Clear();
			if ( this.lo == null )
				return;
			UltraWebGrid grid = this.lo.Grid;
			// Designer notification runs only at design time, and only when the band is attached
			// to a layout with a grid.
			if ( grid == null || !grid.IsDesign )
				return;

			Shared.Style.UpdateDesigner( grid, "Columns" );
			Shared.Style.UpdateDesigner( grid, "Bands" );
		}
        /// <summary>
        /// Defines the columns collection for this Band.
        /// </summary>
		internal void setColumns( ColumnsCollection columns )
		{
			this.columns = columns;
		}
		#endregion Columns

		#region DefaultColWidth
		/// <summary>
		/// Gets/sets the default colummns width of this band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_DefaultColWidth")]
		[DefaultValue(typeof(Unit), "")]
		[NotifyParentProperty(true)]
		public Unit DefaultColWidth
		{
			get
			{
				object val = this.ViewState["DefaultColWidth"]; 
				return (val != null) ? ((Unit)val) : Unit.Empty;
			}
			set
			{
				this.ViewState["DefaultColWidth"] = value;
			}
		} 
		#endregion DefaultColWidth

		#region DefaultRowHeight
		/// <summary>
		/// Gets/sets the default rows height of this band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_DefaultRowHeight")]
		[DefaultValue(typeof(Unit), "")]
		[NotifyParentProperty(true)]
		public Unit DefaultRowHeight
		{
			get
			{
				object val = this.ViewState["DefaultRowHeight"]; 
				return (val != null) ? ((Unit)val) : Unit.Empty;
			}
			set
			{
				this.ViewState["DefaultRowHeight"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of DefaultRowHeight. If DefaultRowHeight is not set, return default value of grid RowHeight.
		/// </summary>
		internal Unit RowHeightResolved
		{
			get
			{
				// An empty unit means unset and falls back to the layout's RowHeightDefault.
				if ( DefaultRowHeight.IsEmpty )
				{
					return this.lo.RowHeightDefault;
				}
				else
				{
					return DefaultRowHeight;
				}
			}
		}
		#endregion DefaultRowHeight

		#region IndentationType
		/// <summary>
		/// Gets/sets indentation type of the rows read only property
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_IndentationType")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(IndentationType.NotSet)]
		[NotifyParentProperty(true)]
		public IndentationType IndentationType
		{
			get
			{
				object val = this.ViewState["IndentationType"]; 
				return ( val != null ) ? (IndentationType)val : IndentationType.NotSet;
			}
			set
			{
				this.ViewState["IndentationType"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of IndentationType. Private.
		/// </summary>
		internal IndentationType IndentationTypeResolved
		{
			get
			{
				if ( this.IndentationType == IndentationType.NotSet )
				{
					return this.lo.IndentationTypeDefault;
				}
				return this.IndentationType;
			}
		}
		#endregion IndentationType

		#region Expandable
		/// <summary>
		/// Gets/sets expandable property of the details band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_Expandable")]
		[DefaultValue( Expandable.NotSet )]
		[NotifyParentProperty(true)]
		public Expandable Expandable
		{
			get
			{
				object val = this.ViewState["Expandable"]; 
				return ( val != null ) ? (Expandable)val : Expandable.NotSet;
			}
			set
			{
				this.ViewState["Expandable"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of Expandable. Private.
		/// </summary>
		internal Expandable ExpandableResolved
		{
			get
			{
				if ( this.Expandable == Expandable.NotSet )
				{
					return this.lo.ExpandableDefault;
				}
				return this.Expandable;
			}
		}
		#endregion Expandable

		#endregion Data

		#region Misc

		#region Index
		/// <summary>
		/// Gets zero based index of this band in the grid.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("LD_UltraGridBand_P_Index")]
		[DefaultValue(0)]
		public int Index
		{
			get
			{
				// Returns -1 while the band is not in a bands collection. The index is looked up
				// on every read, so it follows reordering at the cost of a search.
				if ( this.PrimaryCollection == null )
					return -1;

				BandsCollection bands = (BandsCollection)this.PrimaryCollection;
				int ind = bands.IndexOf( this );
				return ind;
			}
		}
		
		/// <summary>
		/// Sets Band collection.
		/// </summary>
		internal void setPrimaryCollection( BandsCollection bands )
		{
			this.PrimaryCollection = bands;
		}
		#endregion Index

		#region Tag
		/// <summary>
		/// Gets/sets the context wich is avaliable to the app programmer.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get
			{
				object val = this.ViewState["Tag"]; 
				return (val != null) ? (object)val : null;
			}
			set
			{
				this.ViewState["Tag"] = value;
			}
		}
		#endregion Tag 
	
		#endregion Misc

		#region Add Button
	
		#region AddButtonCaption
		/// <summary>
		/// Gets/sets the AddButtonCaption for the New Row 
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_AddButtonCaption")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string AddButtonCaption
		{
			get
			{
				object val = this.ViewState["AddButtonCaption"]; 
				return (val != null) ? (string)val : null;
			}
			set
			{
				this.ViewState["AddButtonCaption"] = value;
			}
		}
		#endregion AddButtonCaption

		#region AddButtonToolTipText
		/// <summary>
		/// Gets/sets  AddButtonToolTipText for the New Row 
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_AddButtonToolTipText")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string AddButtonToolTipText
		{
			get
			{
				object val = this.ViewState["AddButtonToolTipText"]; 
				return (val != null) ? (string)val : null;
			}
			set
			{
				this.ViewState["AddButtonToolTipText"] = value;
			}
		}
		#endregion AddButtonToolTipText

		#endregion Add Button

		//////////////////Permission Properties/////////////////////////
		#region Permissions

		#region AllowAdd
		/// <summary>
		/// Gets/sets the AllowAdd Row
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_AllowAdd")]
		[DefaultValue( AllowAddNew.NotSet )]
		[NotifyParentProperty(true)]
		public AllowAddNew AllowAdd
		{
			get
			{
				object val = this.ViewState["AllowAdd"]; 
				return ( val != null ) ? (AllowAddNew)val : AllowAddNew.NotSet;
			}
			set
			{
				this.ViewState["AllowAdd"] = value;
			}
		}
		#endregion AllowAdd

		#region AllowDelete
		/// <summary>
		/// Gets/sets Allow for delete
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_AllowDelete")]
		[DefaultValue( AllowDelete.NotSet )]
		[NotifyParentProperty(true)]
		public AllowDelete AllowDelete
		{
			get
			{
				object val = this.ViewState["AllowDelete"]; 
				return ( val != null ) ? (AllowDelete)val : AllowDelete.NotSet;
			}
			set
			{
				this.ViewState["AllowDelete"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved AllowDelete 
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AllowDelete AllowDeleteResolved
		{
			get
			{ 
				if ( this.AllowDelete != AllowDelete.NotSet )
				{
					return this.AllowDelete;
				}
				else
				{
					return this.lo.AllowDeleteDefault;
				}
			}
		}
		#endregion AllowDelete

		#region HeaderClickAction
		/// <summary>
		/// Gets/sets the HeaderClickAction for the Columns: causes if to be editable, sortable, or disables any of these interactions.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_HeaderClickAction")]
		[DefaultValue(typeof( HeaderClickAction ), "NotSet")]
		[NotifyParentProperty(true)]
		public HeaderClickAction HeaderClickAction
		{
			get
			{
				object val = this.ViewState["HeaderClickAction"]; 
				return ( val != null ) ? (HeaderClickAction)val : HeaderClickAction.NotSet;
			}
			set
			{
				this.ViewState["HeaderClickAction"] = value;
			}
		}
		#endregion HeaderClickAction

		#region HeaderStyle
		/// <summary>
		/// Gets/sets the HeaderStyle for the header of the cells.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_HeaderStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle HeaderStyle
		{
			get
			{
				if ( this.headerStyle == null )
					this.headerStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.headerStyle;
			}
			set
			{
				this.headerStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the HeaderStyleMerged for the header of the cells.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle HeaderStyleMerged
		{
			get
			{
				if ( this.headerStyleMerged == null )
				{
					this.headerStyleMerged = new GridItemStyle();
					if ( this.HasHeaderStyle )
						this.headerStyleMerged.CopyFrom( this.HeaderStyle );
					// Several other merged styles read this one, so its cached value is fixed at
					// the first of those reads.
					if ( this.Layout.MergeStyles )
					{
						this.headerStyleMerged.MergeWith( this.Layout.HeaderStyleMerged );
					}
				}
				return this.headerStyleMerged;
			}
			set
			{
				this.headerStyleMerged = value;
			}
		}
		#endregion HeaderStyle

		#region SelectedHeaderStyle
		/// <summary>
		/// Style of the band's header when it's column is sorted.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_SelectedHeaderStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle SelectedHeaderStyle
		{
			get
			{
				if ( this.selectedHeaderStyle == null )
					this.selectedHeaderStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.selectedHeaderStyle;
			}
			set
			{
				this.selectedHeaderStyle = value;
			}
		}

		/// <summary>
		/// Style of the band's header when it's column is sorted.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle SelectedHeaderStyleMerged
		{
			get
			{
				if ( this.selectedHeaderStyleMerged == null )
				{
					this.selectedHeaderStyleMerged = new GridItemStyle();

					if ( this.HasSelectedHeaderStyle )
						this.selectedHeaderStyleMerged.CopyFrom( this.SelectedHeaderStyle );
					if ( this.lo.MergeStyles )
					{
						this.selectedHeaderStyleMerged.MergeWith( this.SelectedRowStyleMerged );
						this.selectedHeaderStyleMerged.MergeWith( this.HeaderStyleMerged );
					}
				}
				return this.selectedHeaderStyleMerged;
			}
			set
			{
				this.selectedHeaderStyleMerged = value;
			}
		}
		#endregion SelectedHeaderStyle
		
		#region Hidden
		/// <summary>
		/// Gets/sets hidden property of the Band
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_Hidden")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool Hidden
		{
			get
			{
				object val = this.ViewState["Hidden"]; 
				return ( val != null ) ? ( (bool)val ) : false;
			}
			set
			{
				this.ViewState["Hidden"] = value;
			}
		}
		#endregion Hidden

		#region Indentation
		/// <summary>
		/// Gets/sets the indentation.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_Indentation")]
		[DefaultValue( indentationDefault )]
		[NotifyParentProperty(true)]
		public int Indentation
		{
			get
			{
				object val = this.ViewState["Indentation"]; 
				return ( val != null ) ? ((int)val) : indentationDefault;
			}
			set
			{
				this.ViewState["Indentation"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved Indentation
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int IndentationResolved
		{
			get
			{
				int val = this.Layout.IndentationDefault;
				// Example: with a layout default of 20, an unset Indentation or one set to 22
				// gives 20, while 30 gives 30.
				if ( this.Indentation != indentationDefault )
				{
					val = this.Indentation;
				}
				return val;
			}
		}
		#endregion Indentation

		#region SortedColumns
		/// <summary>
		/// Gets whether the band has SortedColumns 
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSortedColumns
		{
			get
			{
				// Does not create the collection, unlike SortedColumns.
				return ( ( this.sortedColumns != null ) && ( this.sortedColumns.Count != 0 ) );
			}
		}

		/// <summary>
		/// Gets SortedColumns collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public SortedColsCollection SortedColumns
		{
			get
			{
				if ( this.sortedColumns == null )
				{
					this.sortedColumns = new SortedColsCollection();
					this.sortedColumns.setBand( this );
				}
				return this.sortedColumns;
			}
		}
		#endregion SortedColumns

		#region ColFootersVisible
		/// <summary>
		/// Gets/sets footer visibility property
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_ColFootersVisible")]
		[DefaultValue( typeof(ShowMarginInfo), "NotSet" )]
		[NotifyParentProperty(true)]
		public ShowMarginInfo ColFootersVisible
		{
			get
			{
				object val = this.ViewState["ColFootersVisible"]; 
				return ( val != null ) ? (ShowMarginInfo)val : ShowMarginInfo.NotSet;
			}
			set
			{
				this.ViewState["ColFootersVisible"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of ColFootersVisible. Private.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ShowMarginInfo ColFootersVisibleResolved
		{
			get
			{
				if ( this.ColFootersVisible == ShowMarginInfo.NotSet )
				{
					return this.lo.ColFootersVisibleDefault;
				}
				return this.ColFootersVisible;
			}
		}
		#endregion ColFootersVisible

		#region ColHeadersVisible
		/// <summary>
		/// Gets/sets  header read only visibility property
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_ColHeadersVisible")]
		[DefaultValue( typeof(ShowMarginInfo), "NotSet" )]
		[NotifyParentProperty(true)]
		public ShowMarginInfo ColHeadersVisible
		{
			get
			{
				object val = this.ViewState["ColHeadersVisible"]; 
				return ( val != null ) ? (ShowMarginInfo)val : ShowMarginInfo.NotSet;
			}
			set
			{
				this.ViewState["ColHeadersVisible"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved ColHeaderVisible value. Private.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ShowMarginInfo ColHeadersVisibleResolved
		{
			get
			{
				if ( this.ColHeadersVisible == ShowMarginInfo.NotSet )
				{
					return this.lo.ColHeadersVisibleDefault;
				}
				return this.ColHeadersVisible;
			}
		}
		#endregion ColHeadersVisible
	
		#region ImageUrls

		#region CurrentRowImage
		/// <summary>
		/// Gets/sets  row image for the current row
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_CurrentRowImage")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CurrentRowImage
		{
			get
			{
				object val = this.ViewState["CurrentRowImage"]; 
				return ( val != null ) ? (string)val : "";
			}
			set
			{
				// Backslashes become forward slashes so file-style paths work as URLs; a null
				// value throws here. The other image setters do the same.
				string val = value;
				val = val.Replace('\\', '/');
				this.ViewState["CurrentRowImage"] = val;
			}
		}

		/// <summary>
		/// Gets resolved CurrentRowImage
		/// </summary>
		internal string CurrentRowImageResolved
		{
			get
			{
				if ( this.CurrentRowImage == "" )
				{
					return this.lo.ImageUrls.CurrentRowImageResolved;
				}
				return this.LocalImgPath(this.CurrentRowImage,"ig_tblTri.gif");
			}
		}

		#endregion CurrentRowImage

		#region CurrentEditRowImage
		/// <summary>
		/// Gets/sets the row image for the edited row
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_CurrentEditRowImage")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CurrentEditRowImage
		{
			get
			{
				object val = this.ViewState["CurrentEditRowImage"]; 
				return ( val != null ) ? (string)val : "";
			}
			set
			{
				string val = value;
				val = val.Replace('\\', '/');
				this.ViewState["CurrentEditRowImage"] = val;
			}
		}

		/// <summary>
		/// Resolves Editable Row Url
		/// </summary>
		internal string CurrentEditRowImageResolved
		{
			get
			{
				if ( this.CurrentEditRowImage == "" )
				{
					return this.lo.ImageUrls.CurrentEditRowImageResolved;
				}
				return this.LocalImgPath(this.CurrentEditRowImage,"ig_tblTriEdit.gif");
			}
		}
		#endregion CurrentEditRowImage

		#region CollapseImage
		/// <summary>
		/// Gets/sets the row collapse row image.
		/// The image specifies the image that provides the visual cue to collapse a multi-row.
		/// If no image is specified, the grid uses an image -
		/// ig_tblMinus.gif, which is included in your Infragistics installation.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_CollapseImage")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CollapseImage
		{
			get
			{
				object val = this.ViewState["CollapseImage"]; 
				return ( val != null ) ? (string)val : "";
			}
			set
			{
				string val = value;
				val = val.Replace('\\', '/');
				this.ViewState["CollapseImage"] = val;
			}
		}

		/// <summary>
		/// Paths starting with /, ./, ../ or ~ are resolved against the grid and used as given. Any
		/// other name is appended to the resolved image directory, and null or empty falls back to
		/// defImg. Example: "plus.gif" with image directory "img/" gives the resolved "img/"
		/// followed by "plus.gif".
		/// </summary>
		private string LocalImgPath ( string img, string defImg )
		{
			if ( img != null && 
				( img.StartsWith("/") || img.StartsWith("./") ||
				img.StartsWith("../") || img.StartsWith("~") ) )
			{
				return Shared.Util.ClientScript.ResolveUrl( img, this.lo.Grid );
			}

			if ( img == null || img == "" )
			{
				img = defImg;
			}

			// A null image directory is replaced on the layout itself, so the change outlives this
			// call.
			if ( null == this.lo.ImageUrls.ImageDirectory )
				this.lo.ImageUrls.ImageDirectory = "";

			return Shared.Util.ClientScript.ResolveImageDirectory( this.lo.ImageUrls.ImageDirectory, this.lo.Grid ) + img;
		}

		/// <summary>
		/// Resolves  collapsed row Url
		/// </summary>
		internal string CollapseImageResolved
		{
			get
			{
				if ( this.CollapseImage == "" )
				{
					return this.lo.ImageUrls.CollapseImageResolved;
				}
				return this.LocalImgPath(this.CollapseImage,"ig_tblMinus.gif");
			}
		}
		#endregion CollapseImage

		#region ExpandImage
		/// <summary>
		/// Gets/sets expanded row img
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_ExpandImage")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ExpandImage
		{
			get
			{
				object val = this.ViewState["ExpandImage"]; 
				return ( val != null ) ? (string)val : "";
			}
			set
			{
				string val = value;
				val = val.Replace('\\', '/');
				this.ViewState["ExpandImage"] = val;
			}
		}

		/// <summary>
		/// Resolves expanded row url
		/// </summary>
		internal string ExpandImageResolved
		{
			get
			{
				if ( this.ExpandImage == "" )
				{
					return this.lo.ImageUrls.ExpandImageResolved;
				}
				return this.LocalImgPath(this.ExpandImage,"ig_tblPlus.gif");
			}
		}
		#endregion ExpandImage
		#endregion ImageUrls

		#region Layout
		/// <summary>
		/// Most resolved and merged members dereference lo without a null check; the band needs a
		/// layout before they are read.
		/// </summary>
		[DefaultValue(null)]
		internal UltraGridLayout Layout
		{
			get
			{
				return this.lo;
			}
			set
			{
				this.lo = value;
			}
		} 
		#endregion Layout

		#region Activation

		#region SelectTypeCell
		/// <summary>
		/// Gets/sets  Select Type of Cell 
		/// </summary>
		[DefaultValue(typeof(SelectType), "NotSet")]
		[NotifyParentProperty(true)]
		public SelectType SelectTypeCell
		{
			get
			{
				object val = this.ViewState["SelectTypeCell"]; 
				return ( val != null ) ? (SelectType)val : SelectType.NotSet;
			}
			set
			{
				this.ViewState["SelectTypeCell"] = value;
			}
		}
		#endregion SelectTypeCell

		#region SelectTypeRow
		/// <summary>
		/// Gets/sets the SelectTypeRow: none, single, extended
		/// </summary>
		[DefaultValue(typeof(SelectType), "NotSet")]
		[NotifyParentProperty(true)]
		public SelectType SelectTypeRow
		{
			get
			{
				object val = this.ViewState["SelectTypeRow"]; 
				return ( val != null ) ? (SelectType)val : SelectType.NotSet;
			}
			set
			{
				this.ViewState["SelectTypeRow"] = value;
			}
		}
		#endregion SelectTypeRow

		#region SelectTypeCol
		/// <summary>
		/// Select type of Columns none, single
		/// </summary>
		[DefaultValue(typeof(SelectType), "NotSet")]
		[NotifyParentProperty(true)]
		public SelectType SelectTypeCol
		{
			get
			{
				object val = this.ViewState["SelectTypeCol"]; 
				return ( val != null ) ? (SelectType)val : SelectType.NotSet;
			}
			set
			{
				this.ViewState["SelectTypeCol"] = value;
			}
		}
		#endregion SelectTypeCol

		#region CellClickAction
		/// <summary>
		/// Gets/sets the Action that is performed when the client clicks on a cell
		/// </summary>
		[DefaultValue(typeof(CellClickAction), "NotSet")]
		[NotifyParentProperty(true)]
		public CellClickAction CellClickAction
		{
			get
			{
				object val = this.ViewState["CellClickAction"]; 
				return ( val != null ) ? (CellClickAction)val : CellClickAction.NotSet;
			}
			set
			{
				this.ViewState["CellClickAction"] = value;
			}
		}

		#endregion CellClickAction

		#endregion Activation

		#region Formatting

		#region CellPadding

		/// <summary>
		/// Gets/sets  the margin width between cell content and cell border
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_CellPadding")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int CellPadding
		{
			get
			{
				object val = this.ViewState["CellPadding"]; 
				return ( val != null ) ? ((int)val) : 0;
			}
			set
			{
				this.ViewState["CellPadding"] = (int)value;
			}
		}

		/// <summary>
		/// Gets the resolved CellPadding
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CellPaddingResolved
		{
			get
			{
				// Zero means unset, so an explicit 0 cannot override a non-zero layout default;
				// CellSpacingResolved works the same way.
				if ( this.CellPadding != 0 )
				{
					return this.CellPadding;
				}
				return this.lo.CellPaddingDefault;
			}
		}
		#endregion CellPadding

		#region CellSpacing
		/// <summary>
		/// Gets/sets  the cell spacing for the band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_CellSpacing")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public int CellSpacing
		{
			get
			{
				object val = this.ViewState["CellSpacing"]; 
				return ( val != null ) ? ((int)val) : 0;
			}
			set
			{
				this.ViewState["CellSpacing"] = (int)value;
			}
		}

		/// <summary>
		/// Gets the resolved value of CellSpacing
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CellSpacingResolved
		{
			get
			{
				if ( this.CellSpacing != 0 )
				{
					return this.CellSpacing;
				}
				return this.lo.CellSpacingDefault;
			}
		}
		#endregion CellSpacing

		#region AllowRowNumbering
		/// <summary>
		/// Gets/sets  row numbering schema integers, letters, roman integers or none
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_AllowRowNumbering")]
		[DefaultValue( RowNumbering.NotSet )]
		[NotifyParentProperty(true)]
		public RowNumbering AllowRowNumbering
		{
			get
			{
				object val = this.ViewState["AllowRowNumbering"]; 
				return ( val != null ) ? (RowNumbering)val : RowNumbering.NotSet;
			}
			set
			{
				this.ViewState["AllowRowNumbering"] = value;
			}
		}

		/// <summary>
		/// Gets AllowRowNumbering resolved.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RowNumbering AllowRowNumberingResolved
		{
			get
			{
				// Falls back from band to layout to None, so the result is never NotSet.
				if ( this.AllowRowNumbering != RowNumbering.NotSet )
				{
					return this.AllowRowNumbering;
				}
				if ( this.lo.AllowRowNumberingDefault != RowNumbering.NotSet )
				{
					return this.lo.AllowRowNumberingDefault;
				}
				return RowNumbering.None;
			}
		}

		/// <summary>
		/// Gets the current row number. Private.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal long CurrentRowNumber
		{
			get
			{
				return this.currentRowNumber;
			}
			set
			{
				this.currentRowNumber = value;
			}
		}

		#endregion AllowRowNumbering

		#region AllowUpdate
		/// <summary>
		/// Gets/sets  read only update option
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_AllowUpdate")]
		[DefaultValue( AllowUpdate.NotSet )]
		[NotifyParentProperty(true)]
		public AllowUpdate AllowUpdate
		{
			get
			{
				object val = this.ViewState["AllowUpdate"]; 
				return ( val != null ) ? (AllowUpdate)val : AllowUpdate.NotSet;
			}
			set
			{
	            // On a read-only layout, Yes and RowTemplateOnly are dropped and the stored value
	            // stays as it was. Other values, and any value while no layout is set, are stored.
	            if (this.lo == null || this.lo.ReadOnly == Infragistics.WebUI.UltraWebGrid.ReadOnly.No || (value != AllowUpdate.Yes && value != AllowUpdate.RowTemplateOnly))
					this.ViewState["AllowUpdate"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of AllowUpdate. Private.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public AllowUpdate AllowUpdateResolved
		{
			get
			{
				if ( this.AllowUpdate != AllowUpdate.NotSet )
				{
					return this.AllowUpdate;
				}
				return this.lo.AllowUpdateDefault;
			}
		}
		#endregion AllowUpdate

		#region AllowSorting
		/// <summary>
		/// Gets/sets a value indicating whether the Band can be sorted
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_AllowSorting")]
		[DefaultValue( AllowSorting.NotSet )]
		[NotifyParentProperty(true)]
		public AllowSorting AllowSorting
		{
			get
			{
				object val = this.ViewState["AllowSorting"]; 
				return ( val != null ) ? (AllowSorting)val : AllowSorting.NotSet;
			}
			set
			{
				this.ViewState["AllowSorting"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved AllowSorting value. Private.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AllowSorting AllowSortingResolved
		{
			get
			{
				if ( this.AllowSorting != AllowSorting.NotSet )
				{
					return this.AllowSorting;
				}
				return this.lo.AllowSortingDefault;
			}
		}
		#endregion AllowSorting

		#region AllowColSizing
		/// <summary>
		/// Gets/sets column sizing option
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_AllowColSizing")]
		[DefaultValue( AllowSizing.NotSet )]
		[NotifyParentProperty(true)]
		public AllowSizing AllowColSizing
		{
			get
			{
				object val = this.ViewState["AllowColSizing"];
				return ( val != null ) ? (AllowSizing)val : AllowSizing.NotSet;
			}
			set
			{
				this.ViewState["AllowColSizing"] = value;
			}
		}
		/// <summary>
		/// Gets the resolved Column Sizing option
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public AllowSizing AllowColSizingResolved
		{
			get
			{
				if ( this.AllowColSizing != AllowSizing.NotSet )
				{
					return this.AllowColSizing;
				}
				return this.lo.AllowColSizingDefault;
			}
		}
		#endregion AllowColSizing

		#region RowSizing
		/// <summary>
		/// Gets/sets row sizing option
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_RowSizing")]
		[DefaultValue( AllowSizing.NotSet )]
		[NotifyParentProperty(true)]
		public AllowSizing RowSizing
		{
			get
			{
				object val = this.ViewState["RowSizing"]; 
				return ( val != null ) ? (AllowSizing)val : AllowSizing.NotSet;
			}
			set
			{
				this.ViewState["RowSizing"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of RowSizing. Private.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public AllowSizing RowSizingResolved
		{
			get
			{
				if ( this.RowSizing != AllowSizing.NotSet )
				{
					return this.RowSizing;
				}
				return this.lo.RowSizingDefault;
			}
		}
		#endregion RowSizing

		#region FooterStyle
		/// <summary>
		/// The style applied to all footer cells in the band.  
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_FooterStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle FooterStyle
		{
			get
			{
				if ( this.footerStyle == null )
					this.footerStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.footerStyle;
			}
			set
			{
				this.footerStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged footer style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle FooterStyleMerged
		{
			get
			{
				if ( this.footerStyleMerged == null )
				{
					this.footerStyleMerged = new GridItemStyle();
					if ( this.HasFooterStyle )
						this.footerStyleMerged.CopyFrom( this.FooterStyle );
					if ( this.Layout.MergeStyles )
					{
						// The band's raw HeaderStyle, not the merged one, is used, and only when
						// the band has its own. The layout footer style and the layout header
						// height follow.
						if ( this.HasHeaderStyle )
						{
							this.footerStyleMerged.MergeWith( this.HeaderStyle );
							this.footerStyleMerged.MergeWith( this.HeaderStyle, "height" );
						}
						this.footerStyleMerged.MergeWith( this.Layout.FooterStyleMerged );
						this.footerStyleMerged.MergeWith( this.Layout.FooterStyleMerged, "height" );
						this.footerStyleMerged.MergeWith( this.Layout.HeaderStyleDefault, "height" );
					}
				}
				return this.footerStyleMerged;
			}
			set
			{
				this.footerStyleMerged = value;
			}
		}

		/// <summary>
		/// Gets whether the band has FooterStyle 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFooterStyle
		{
			get
			{
				return ( this.footerStyle != null );
			}
		}
		#endregion FooterStyle

		#region GridLines
		/// <summary>
		/// Gets/sets the GridLines: none, vertical, horizontal, or both.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_GridLines")]
		[DefaultValue( UltraGridLines.NotSet )]
		[NotifyParentProperty(true)]
		public UltraGridLines GridLines
		{
			get
			{
				object val = this.ViewState["GridLines"]; 
				return ( val != null ) ? (UltraGridLines)val : UltraGridLines.NotSet;
			}
			set
			{
				this.ViewState["GridLines"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of GridLines. Private.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public UltraGridLines GridLinesResolved
		{
			get
			{
				if ( this.GridLines == UltraGridLines.NotSet )
				{
					return this.lo.GridLinesDefault;
				}
				return this.GridLines;
			}
		}
		#endregion GridLines

		#region GroupByRowDescriptionMask
		/// <summary>
		/// Gets/sets  the description mask for the GroupByRow.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_GroupByRowDescriptionMask")]
		[DefaultValue(groupByRowDescriptionMaskDefault)]
		[NotifyParentProperty(true)]
		public string GroupByRowDescriptionMask
		{
			get
			{
				object val = this.ViewState["GroupByRowDescriptionMask"]; 
				return ( val != null ) ? (string)val : groupByRowDescriptionMaskDefault;
			}
			set
			{
				this.ViewState["GroupByRowDescriptionMask"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of GroupByRowDescriptionMask. Private.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public string GroupByRowDescriptionMaskResolved
		{
			get
			{
				// A mask equal to the built-in default counts as unset, even when assigned
				// explicitly.
				if ( this.GroupByRowDescriptionMask.Equals( groupByRowDescriptionMaskDefault ) )
				{
					return this.lo.GroupByRowDescriptionMaskDefault;
				}
				return this.GroupByRowDescriptionMask;
			}
		}
		#endregion GroupByRowDescriptionMask

		#region NullText
		/// <summary>
		/// Gets/sets the custom text that will be displayed in cells containing null.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_NullText")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string NullText
		{
			get
			{
				object val = this.ViewState["NullText"]; 
				return ( val != null ) ? (string)val : "";
			}
			set
			{
				this.ViewState["NullText"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of the NullText property. Private.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string NullTextResolved
		{
			get
			{
				string nullTextDef = this.Layout.NullTextDefault;

				// An empty NullText counts as unset and the layout's NullTextDefault is used.
				if ( this.NullText != null && this.NullText.Length > 0 )
				{
					nullTextDef = this.NullText;
				}
				return nullTextDef;
			}
		}
		#endregion NullText

		#region ParentBand
		/// <summary>
		/// Gets the parent band.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public UltraGridBand ParentBand
		{
			get
			{
				// The parent is the previous band by index, so bands are listed parent before
				// child; band 0 has none.
				if ( Index == 0 )
					return null;

				return this.Layout.Bands[ Index - 1 ];
			}
		}
		#endregion ParentBand

		#region BaseTableName
		/// <summary>
		/// Gets/sets the name of the base table. This property applies when the input data source has multiple tables.
		/// This property identifies which table (in a XmlDataSource or a DataSet object) is bound to this band.
		/// For the DataSet object it must be always set when DataSourceID is set.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_BaseTableName")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[ReadOnly(true)]
		public string BaseTableName
		{
			get
			{
				object val = this.ViewState["BaseTableName"]; 
				return ( val != null ) ? (string)val : null;
			}
			set
			{
				this.ViewState["BaseTableName"] = value;
			}
		}
		#endregion BaseTableName

		#region HasRowStyle
		/// <summary>
		/// Gets whether the band has RowStyle 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasRowStyle
		{
			get
			{
				return ( this.rowStyle != null );
			}
		}
		#endregion HasRowStyle

		#region HasRowExpAreaStyle
		/// <summary>
		/// Gets whether the band has RowExpAreaStyle 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowExpAreaStyle
		{
			get
			{
				return ( this.rowExpAreaStyle != null );
			}
		}
		#endregion HasRowExpAreaStyle

		#region HasSelectedRowStyle
		/// <summary>
		/// Gets whether the band has SelectedRowStyle 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedRowStyle
		{
			get
			{
				return ( this.selectedRowStyle != null );
			}
		}
		#endregion HasSelectedRowStyle

		#region HasEditCellStyle
		/// <summary>
		/// Gets whether the band has EditCellStyle 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasEditCellStyle
		{
			get
			{
				return ( this.editCellStyle != null );
			}
		}
		#endregion HasEditCellStyle

		#region HasGroupByRowStyle
		/// <summary>
		/// Gets whether the band has GroupByRowStyle 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasGroupByRowStyle
		{
			get
			{
				return ( this.groupByRowStyle != null );
			}
		}
		#endregion HasGroupByRowStyle

		#region HasSelectedGroupByRowStyle
		/// <summary>
		/// Gets whether the band has SelectedGroupByRowStyle 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedGroupByRowStyle
		{
			get
			{
				return ( this.selectedGroupByRowStyle != null );
			}
		}
		#endregion HasSelectedGroupByRowStyle

		#region HasRowSelectorStyle
		/// <summary>
		/// Gets whether the band has RowSelectorStyle 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowSelectorStyle
		{
			get
			{
				return ( this.rowSelectorStyle != null );
			}
		}
		#endregion HasRowSelectorStyle

		#region HasRowAlternateStyle
		/// <summary>
		/// Gets whether the band has RowAlternateStyle 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasRowAlternateStyle
		{
			get
			{
				return ( this.rowAlternateStyle != null );
			}
		}
		#endregion HasRowAlternateStyle

		#region HasHeaderStyle
		/// <summary>
		/// Gets whether the band has HeaderStyle 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasHeaderStyle
		{
			get
			{
				return ( this.headerStyle != null );
			}
		}
		#endregion HasHeaderStyle

		#region HasSelectedHeaderStyle
		/// <summary>
		/// Gets whether the band has SelectedHeaderStyle 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedHeaderStyle
		{
			get
			{
				return ( this.selectedHeaderStyle != null );
			}
		}
		#endregion HasSelectedHeaderStyle

		#region ChildBandColumn
		/// <summary>
		/// Gets/sets ChildBandColumn for the ChildBand used primarily for Add for the child Band  
		/// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Browsable(false)]
		[LocalizedCategory("LC_Data")]
		public string ChildBandColumn
		{
			get
			{
				object val = this.ViewState["ChildBandColumn"]; 
				return ( val != null ) ? (string)val : string.Empty;
			}
			set
			{
				this.ViewState["ChildBandColumn"] = value;
			}
		}

		#endregion ChildBandColumn

		#region UltraCalc

		/// <summary>
		/// Only ever increased, by one per Bump call; never reset in this class.
		/// </summary>
		internal int ColumnsVersion
		{
			get
			{
				return this.columnsVersion;
			}
		}

		internal void BumpColumnsVersion()
		{
			columnsVersion += 1;
		}

		internal int GroupByHierarchyVersion
		{
			get
			{
				return this.groupByHierarchyVersion;
			}
		}

		internal void BumpGroupByHierarchyVersion()
		{
			groupByHierarchyVersion += 1;
		}

		private void EnsureCalcReferenceNameInitialized()
		{
			// The cache is tied to the identity of the Key string. It is rebuilt when Key returns
			// a different string object or after ResetCalcReference clears it. A change of index
			// alone does not rebuild it.
			if ((null == cachedNormalizedCalcReferenceName) || !object.ReferenceEquals(lastKey, Key))
			{
				nameOfCalcRef = this.Key;

				if ((null == nameOfCalcRef) || (0 == nameOfCalcRef.Length))
				{
					int thisIndex = this.Index;

					// A band without a key is named by position, e.g. "_Band_2" for index 2.
					nameOfCalcRef = string.Format("_Band_{0}", thisIndex);
					if (null != PrimaryCollection)
					{
						// If the collection already holds an item under that generated name,
						// DuplicateNameException is thrown with both indexes.
						int index = PrimaryCollection.IndexOf(nameOfCalcRef);
						if (-1 != index)
						{
							throw new System.Data.DuplicateNameException(
								SR.GetString("LE_BandKeyContainsReservedTag",
								index, thisIndex));
						}
					}
				}
				
				// CalcReferenceName returns this escaped form; NormalizedCalcReferenceName returns
				// its lowercase in the calc culture, for comparisons that ignore case.
				nameOfCalcRef = Infragistics.WebUI.CalcEngine.RefParser.EscapeString(nameOfCalcRef, false);

				cachedNormalizedCalcReferenceName = 
					nameOfCalcRef.ToLower(RefUtils.UltraCalcCulture);
				// Stored last, so a throw above leaves lastKey unchanged and the next read tries
				// again.
				lastKey = Key;
			}
		}

		internal BandReference CalcReference
		{
			get
			{
				// Created on first read, and only when the band has a layout; otherwise null, and
				// HasCalcReference stays false.
				if ((null == calcReference) && (null != Layout))
				{
					calcReference = new BandReference(this);
				}
				return calcReference;
			}
		}

		internal bool HasCalcReference
		{
			get
			{
				return null != calcReference;
			}
		}

		internal void ResetCalcReference()
		{
			// Column and footer references are dropped before the band's own, and the name cache
			// is cleared so the next read rebuilds it.
			if (null != columns)
			{
				int cols = columns.Count;
				for (int i = 0; i < cols; i++)
				{
					UltraGridColumn column = columns[i];
					if (null != column)
					{
						if (column.HasCalcReference)
						{
							column.ResetCalcReference();
						}
						if (column.HasFooter)
						{
							ColumnFooter f = column.Footer;
							if (f.HasCalcReference)
								f.ResetCalcReference();
						}
					}
				}
			}

			calcReference = null;
			cachedNormalizedCalcReferenceName = null;
			lastKey = null;
		}
			
		#region FormulaErrorStyle

		/// <summary>
		/// Gets/sets an instance of <b>GridItemStyle</b> class that specifies style settings for the cell that contains formula and generates any error for its calculation or 
		/// any formula element (or any of the formula's elements dependencies) whose owner cell contains error.
		/// </summary>
		/// <remarks><para class="body">If this property is set the settings of this style are applied to the cell that generates any error for its calculation. The elements whose owner cells contain error are rendered without applying the settings of the style. In addition, any cell that contains formula element whose owner is an erroneous cell and is not an erroneous cell itself have only fore color of <b>FormulaErrorStyle</b> applied. This setting is not changable.</para>
		/// <para class="body">You can create a new instance of <b>GridItemStyle</b> via an overload of the Add method where the second parameter is not specified assigning the return value to the FormulaErrorStyle property.</para></remarks>
		/// <seealso cref="HasFormulaErrorStyle">UltraWebGrid.HasFormulaErrorStyle</seealso>
		[LocalizedDescription("LD_UltraWebGrid_P_FormulaErrorStyle")]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(null)]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle FormulaErrorStyle
		{
			get 
			{
				if ( this.formulaErrorStyle == null ) 
				{
					this.formulaErrorStyle = new GridItemStyle( this.IsTrackingViewState );
				}
				return this.formulaErrorStyle;
			}
			set
			{
				this.formulaErrorStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged formula error style.
		/// </summary>
		/// <remarks><para class="body">This property is for internal use.</para></remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle FormulaErrorStyleMerged
		{
			get
			{
				if ( this.formulaErrorStyleMerged == null )
				{
					this.formulaErrorStyleMerged = new GridItemStyle();
					
					if ( this.HasFormulaErrorStyle )
						this.formulaErrorStyleMerged.CopyFrom( this.FormulaErrorStyle );

					if ( this.Layout.MergeStyles )
					{
						formulaErrorStyleMerged.MergeWith( this.Layout.FormulaErrorStyleDefault );
						formulaErrorStyleMerged.MergeWith( this.Layout.FormulaErrorStyleDefault, "height" );
					}
				}
				return this.formulaErrorStyleMerged;
			}
			set
			{
				this.formulaErrorStyleMerged = value;
			}
		}

		/// <summary>
		/// Gets a value indicating if the control has a <b>FormulaErrorStyle</b> object.
		/// </summary>
		/// <remarks><para class="body">This property is read only.</para></remarks>
		/// <seealso cref="Infragistics.WebUI.UltraWebGrid.UltraWebGrid.FormulaErrorStyle">UltraWebGrid.FormulaErrorStyle</seealso> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasFormulaErrorStyle
		{
			get { return (this.formulaErrorStyle != null); }
		}

		#endregion FormulaErrorStyle
		#region Protected

		#region FormulaErrorStyleResolved

		/// <summary>
		/// Returns the resolved  <b>FormulaErrorStyle</b> instance.
		/// </summary>
		/// <remarks><para class="body">If <b>FormulaErrorStyle</b> property is not set, this method will return the default settings of the FormulaErrorStyle property. Otherwise the value returned will be the value of property FormulaErrorStyle.</para></remarks>
		/// <seealso cref="Infragistics.WebUI.UltraWebGrid.UltraWebGrid.FormulaErrorStyle">UltraWebGrid.FormulaErrorStyle</seealso> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public GridItemStyle FormulaErrorStyleResolved
		{
			get
			{
				// Returns the band's own style object when one exists, otherwise the layout
				// default; neither is merged.
				if ( this.HasFormulaErrorStyle ) 
				{
					return this.FormulaErrorStyle;
				}
				else 
				{
					return this.Layout.FormulaErrorStyleDefault;
				}
			}
		}


		#endregion FormulaErrorStyleResolved
		#endregion Protected

		#region Private

		#region Properties
		#region CalcReferenceName

		internal string CalcReferenceName
		{
			get
			{
				this.EnsureCalcReferenceNameInitialized();
				return nameOfCalcRef;
			}
		}

		#endregion CalcReferenceName

		#region FormulaRowIndexSourceResolved

		internal FormulaRowIndexSource FormulaRowIndexSourceResolved
		{
			get
			{
				// Always RowIndex; no band or layout setting changes it.
				return FormulaRowIndexSource.RowIndex;
			}
		}

		#endregion FormulaRowIndexSourceResolved
		#region NormalizedCalcReferenceName

		internal string NormalizedCalcReferenceName
		{
			get
			{
				this.EnsureCalcReferenceNameInitialized();

				return cachedNormalizedCalcReferenceName;
			}
		}
		#endregion NormalizedCalcReferenceName
		#endregion Properties
		#endregion Private
		#endregion UltraCalc

		#region Summaries

		private SummariesCollection GetSummariesCollection()
		{
			return summaries;
		}

		private SummariesCollection CreateSummariesCollection()
		{
			summaries = new SummariesCollection();
			getSummaries = new GetSummariesDelegate( GetSummariesCollection );
			return summaries;
		}

		internal SummariesCollection Summaries
		{
			get
			{
				return getSummaries();
			}
		}

		internal bool HasStationaryHeader
		{
			get
			{
				// Only the first band qualifies, only for the listed browser targets, and never
				// while grouped. Headers count as visible unless resolved to No, while
				// HasStationaryFooter needs footers resolved to Yes.
				if ( this.Index == 0 &&
					( this.lo.Browser == BrowserTarget.IE6 || 
					this.lo.Browser == BrowserTarget.IE5 || 
					this.lo.IsNetscapeUpLevelBrowser() ) &&
					!IsGrouped() && this.ColHeadersVisibleResolved != ShowMarginInfo.No )
				{
					return this.Layout.StationaryMargins == StationaryMargins.Header ||
						this.Layout.StationaryMargins == StationaryMargins.HeaderAndFooter;
				}
				return false;
			}
		}
		internal bool HasStationaryFooter
		{
			get
			{
				if ( this.Index == 0 &&
					( this.lo.Browser == BrowserTarget.IE6 || 
					this.lo.Browser == BrowserTarget.IE5 || 
					this.lo.IsNetscapeUpLevelBrowser() ) &&
					!IsGrouped() && this.ColFootersVisibleResolved == ShowMarginInfo.Yes )
				{
					return this.Layout.StationaryMargins == StationaryMargins.Footer ||
						this.Layout.StationaryMargins == StationaryMargins.HeaderAndFooter;
				}
				return false;
			}
		}

		#endregion Summaries

		[PersistenceMode( PersistenceMode.InnerProperty )]
		[Browsable(false)]
		[TemplateContainer( typeof( RowEditItem ) )]
		public ITemplate RowEditTemplate
		{
			get
			{
				return this.rowEditTemplate;
			}
			set
			{
				// The first template assignment also creates the RowEditItem, so a band with a
				// template has an edit item unless RowEditItem is replaced.
				if ( this.RowEditItem == null )
				{
					this.RowEditItem = new RowEditItem( this );
				}
				this.rowEditTemplate = value;
			}
		}

		/// <summary>
		/// Gets/Set the Row Edit Item
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RowEditItem RowEditItem 
		{
			get	{ return this.rowEditItem; }
			set	{ this.rowEditItem = value; }
		}

		/// <summary>
		/// Gets/Sets the RowExpandEffects
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_RowExpandEffects")]
		[NotifyParentProperty( true )]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		public ExpandEffects RowExpandEffects
		{
			get
			{
				if ( this.rowExpandEffects == null )
				{
					this.rowExpandEffects = new ExpandEffects();
				}
				return this.rowExpandEffects;
			}
			set
			{
				this.rowExpandEffects = value;
			}
		}

		/// <summary>
		/// Checks if the RowExpandEffects has been set
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowExpandEffects
		{
			get	{ return ( this.rowExpandEffects != null ); }
		}

		#region RowTemplateStyle
		/// <summary>
		/// The style applied to the row edit template of the band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_RowTemplateStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle RowTemplateStyle
		{
			get
			{
				if ( this.rowTemplateStyle == null )
					this.rowTemplateStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.rowTemplateStyle;
			}
			set
			{
				this.rowTemplateStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged row template style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle RowTemplateStyleMerged
		{
			get
			{
				if ( this.rowTemplateStyleMerged == null )
				{
					this.rowTemplateStyleMerged = new GridItemStyle();
					if (this.HasRowTemplateStyle)
						this.rowTemplateStyleMerged.CopyFrom( this.RowTemplateStyle );
					if ( this.Layout.MergeStyles )
					{
						this.rowTemplateStyleMerged.MergeWith( this.RowStyleMerged );
					}
				}
				return this.rowTemplateStyleMerged;
			}
			set
			{
				this.rowTemplateStyleMerged = value;
			}
		}

		/// <summary>
		/// Gets whether the band has RowTemplateStyle 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowTemplateStyle
		{
			get
			{
				return ( this.rowTemplateStyle != null );
			}
		}
		#endregion RowTemplateStyle

		#region BorderCollapse

		/// <summary>
		/// Gets or sets whether or not grid lines and cell borders should be collapsed producing the web browser's table border="0" collapse display.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_BorderCollapse")]
		[NotifyParentProperty(true)]
		[DefaultValue( BorderCollapse.NotSet )]
		public BorderCollapse BorderCollapse
		{
			get
			{
				object val = this.ViewState["BorderCollapse"]; 
				return ( val != null ) ? (BorderCollapse)val : BorderCollapse.NotSet;
			}
			set
			{
				// While the layout uses fixed headers, any assignment removes the stored value.
				// BorderCollapse then reads NotSet, and BorderCollapseResolved uses the layout
				// default.
				if ( this.Layout != null && this.Layout.UseFixedHeaders )
				{
					this.ViewState.Remove("BorderCollapse");
				}
				else
				{
					this.ViewState["BorderCollapse"] = value;
				}
			}
		}

		/// <summary>
		/// Gets the resolved value of BorderCollapse. Private.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public BorderCollapse BorderCollapseResolved
		{
			get
			{
				if ( this.BorderCollapse == BorderCollapse.NotSet )
				{
					return this.lo.BorderCollapseDefault;
				}
				return this.BorderCollapse;
			}
		}

		#endregion BorderCollapse

		#region AllowColumnMoving

		/// <summary>
		/// Gets or sets whether or not the user can move columns.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_AllowColumnMoving")]
		[NotifyParentProperty(true)]
		[DefaultValue( AllowColumnMoving.NotSet )]
		public AllowColumnMoving AllowColumnMoving
		{
			get
			{
				object val = this.ViewState["AllowColumnMoving"]; 
				return ( val != null ) ? (AllowColumnMoving)val : AllowColumnMoving.NotSet;
			}
			set
			{
				this.ViewState["AllowColumnMoving"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of AllowColumnMoving. Private.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public AllowColumnMoving AllowColumnMovingResolved
		{
			get
			{
				if ( this.AllowColumnMoving == AllowColumnMoving.NotSet )
				{
					return this.lo.AllowColumnMovingDefault;
				}
				return this.AllowColumnMoving;
			}
		}

		#endregion AllowColumnMoving

		#region Fixed Headers
		/// <summary>
		/// Gets or sets the indicator for column fixing. See FixedHeaderIndicator for details.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_FixedHeaderIndicator")]
		[NotifyParentProperty(true)]
		[DefaultValue( typeof( FixedHeaderIndicator ), "NotSet" )]
		public FixedHeaderIndicator FixedHeaderIndicator
		{
			get
			{
				object val = this.ViewState["FixedHeaderIndicator"]; 
				return ( val != null ) ? (FixedHeaderIndicator)val : FixedHeaderIndicator.NotSet;
			}
			set
			{
				this.ViewState["FixedHeaderIndicator"] = value;
			}
		}

		/// <summary>
		/// Gets the resolved value of FixedHeaderIndicator. Private.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public FixedHeaderIndicator FixedHeaderIndicatorResolved
		{
			get
			{
				// Reads the layout default first, so Layout must be set even when the band's own
				// value is used.
				FixedHeaderIndicator res = lo.FixedHeaderIndicatorDefault;

				if ( this.FixedHeaderIndicator != FixedHeaderIndicator.NotSet )
				{
					res = this.FixedHeaderIndicator;
				}
				return res;
			}
		}

		/// <summary>
		/// Gets/sets the FixedCellStyle style for all fixed cells in the band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_FixedCellStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle FixedCellStyle
		{
			get
			{
				if ( this.fixedCellStyle == null )
				{
					this.fixedCellStyle = new GridItemStyle( this.IsTrackingViewState );
				}
				return this.fixedCellStyle;
			}
			set
			{
				this.fixedCellStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged fixed cell style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle FixedCellStyleMerged
		{
			get
			{
				if ( this.fixedCellStyleMerged == null )
				{
					this.fixedCellStyleMerged = new GridItemStyle();
					if ( this.HasFixedCellStyle )
						this.fixedCellStyleMerged.CopyFrom( this.FixedCellStyle );
					if ( this.Layout.MergeStyles )
					{
						this.fixedCellStyleMerged.MergeWith( this.Layout.FixedCellStyleMerged );
					}
				}
				return this.fixedCellStyleMerged;
			}
			set
			{
				this.fixedCellStyleMerged = value;
			}
		}

		/// <summary>
		/// Gets/sets the FixedHeaderStyle style for all fixed headers in the band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_FixedHeaderStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle FixedHeaderStyle
		{
			get
			{
				if ( this.fixedHeaderStyle == null )
				{
					this.fixedHeaderStyle = new GridItemStyle( this.IsTrackingViewState );
				}
				return this.fixedHeaderStyle;
			}
			set
			{
				this.fixedHeaderStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged fixed header style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle FixedHeaderStyleMerged
		{
			get
			{
				if ( this.fixedHeaderStyleMerged == null )
				{
					this.fixedHeaderStyleMerged = new GridItemStyle();
					if ( this.HasFixedHeaderStyle )
						this.fixedHeaderStyleMerged.CopyFrom( this.FixedHeaderStyle );
					if ( this.Layout.MergeStyles )
					{
						this.fixedHeaderStyleMerged.MergeWith( this.Layout.FixedHeaderStyleMerged );
					}
				}
				return this.fixedHeaderStyleMerged;
			}
			set
			{
				this.fixedHeaderStyleMerged = value;
			}
		}

		/// <summary>
		/// Gets/sets the FixedFooterStyle style for all fixed cells in the band.
		/// </summary>
		[LocalizedDescription("LD_UltraGridBand_P_FixedFooterStyle")]
		[LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[NotifyParentProperty(true)]
		[Editor( styleEditorType, typeof( System.Drawing.Design.UITypeEditor ) )]
		public GridItemStyle FixedFooterStyle
		{
			get
			{
				if ( this.fixedFooterStyle == null )
				{
					this.fixedFooterStyle = new GridItemStyle( this.IsTrackingViewState );
				}
				return this.fixedFooterStyle;
			}
			set
			{
				this.fixedFooterStyle = value;
			}
		}

		/// <summary>
		/// Gets/sets the merged fixed footer style.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle FixedFooterStyleMerged
		{
			get
			{
				if ( this.fixedFooterStyleMerged == null )
				{
					this.fixedFooterStyleMerged = new GridItemStyle();
					if ( this.HasFixedFooterStyle )
						this.fixedFooterStyleMerged.CopyFrom( this.FixedFooterStyle );
					if ( this.Layout.MergeStyles )
					{
						// Fixed footers start from the band's merged fixed header style, then the
						// layout's fixed footer style.
						this.fixedFooterStyleMerged.MergeWith( this.FixedHeaderStyleMerged );
						this.fixedFooterStyleMerged.MergeWith( this.FixedHeaderStyleMerged, "height" );

						this.fixedFooterStyleMerged.MergeWith( this.Layout.FixedFooterStyleMerged);
						this.fixedFooterStyleMerged.MergeWith( this.Layout.FixedFooterStyleMerged, "height" );
					}
				}
				return this.fixedFooterStyleMerged;
			}
			set
			{
				this.fixedFooterStyleMerged = value;
			}
		}
		#endregion Fixed Headers

		/// <summary>
		/// Gets whether the band has FixedCellStyle 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasFixedCellStyle
		{
			get
			{
				return ( this.fixedCellStyle != null );
			}
		}
		/// <summary>
		/// Gets whether the band has FixedHeaderStyle 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasFixedHeaderStyle
		{
			get
			{
				return ( this.fixedHeaderStyle != null );
			}
		}
		/// <summary>
		/// Gets whether the band has FixedFooterStyle 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasFixedFooterStyle
		{
			get
			{
				return ( this.fixedFooterStyle != null );
			}
		}

		#endregion Formatting

		#endregion Permissions

		#endregion Properties

		#endregion Public Members


		#region Overrides

		/// <summary>
		/// Returns band's key or Key + index if key is empty string
		/// </summary>
		/// <returns>string</returns>
		public override string ToString()
		{
			// An unkeyed band shows as the localized band text plus its index in parentheses, e.g.
			// "Band (1)"; a band outside any collection shows index -1.
			if ( this.Key == null || this.Key.Length == 0 )
			{
				string idx = this.Index.ToString();
				return SR.GetString("Band") +" (" + idx + ")";
			}
			return this.Key;
		}
		#endregion Overrides

		#region Methods
		
		#region AddNew

		/// <summary>
		/// Adds a new row in the grid at the active cell if such exists, and at position (0,0) instead.
		/// </summary>
		/// <returns>The new row inserted.</returns>
		public UltraGridRow AddNew()
		{
			// Refused unless AllowAdd or the layout's AllowAddNewDefault is Yes. A band value
			// other than Yes does not block a layout Yes.
			if ( AllowAdd != AllowAddNew.Yes && Layout.AllowAddNewDefault != AllowAddNew.Yes)
				return null;
			UltraGridRow activeRow = Layout.ActiveRow;
			RowsCollection collection = null;
			// An active cell takes precedence over the active row when choosing where to insert.
			if ( Layout.ActiveCell != null )
			{
				activeRow = Layout.ActiveCell.Row;
			}
			// The target collection depends on the active row. In this band, its siblings are
			// used; in the parent band, its child rows. When the active row is deeper, the
			// ancestor collection of this band is used; in any other case nothing is added.
			if ( activeRow != null )
			{
				collection = activeRow.ParentCollection;
				if ( activeRow.Band != this )
				{
					if ( activeRow.Band.Index == Index - 1 )
					{
						collection = activeRow.Rows;
					}
					else if ( activeRow.Band.Index > Index )
					{
						for ( ; collection != null; collection = ((UltraGridRow)collection.Owner).ParentCollection )
						{
							if ( collection.Band.Index == Index )
								break;
						}
					}
					else
						return null;
				}
				// No row is added to a grouped band's collection, nor when no collection of this
				// band was found.
				if ( collection == null || collection.Band.IsGrouped() )
				{
					return null;
				}
			}
			else
			{
				// Without an active row or cell only the first band can add, and the row goes into
				// the root rows.
				if ( this.Index > 0 )
					return null;
				collection = Layout.Rows;
			}
			addNewRow = new UltraGridRow();
			collection.Add( addNewRow );
			addNewRow.setParentCollection( collection );
			// Cells take their column's DefaultValue where one is set; a null default leaves the
			// cell as created.
			for ( int i = 0; i < this.Columns.Count; i++ )
			{
				UltraGridCell cl = addNewRow.Cells[ i ];
				if ( this.Columns[ i ].DefaultValue != null )
				{
					cl.Value = this.Columns[ i ].DefaultValue;
				}
			}
			// InitializeRow is raised after defaults are in place and before the row is activated.
			Layout.Grid.OnInitializeRow( addNewRow );
			addNewRow.Activate();
			return addNewRow;
		}
		#endregion AddNew

		#region Reset

		/// <summary>
		/// Resets all settings of the band to default state.
		/// </summary>
		/// <remarks>Doesn't reset the structure of the band, i.e. doesn't change its columns.</remarks>
		public void Reset()
		{
			// Dropping the bag returns every property kept in ViewState to its default. The next
			// read creates a new bag, which tracks if the band does.
			_viewState = null;

			// Styles are reset in place, not released, so their Has... flags stay true; columns
			// and sorted columns are left as they are.
			if ( HasEditCellStyle )
			{
				this.EditCellStyle.Reset();
			}
			if ( HasFooterStyle )
			{
				this.FooterStyle.Reset();
			}
			if ( HasGroupByRowStyle )
			{
				this.GroupByRowStyle.Reset();
			}
			if ( HasRowTemplateStyle )
			{
				this.RowTemplateStyle.Reset();
			}
			if ( HasHeaderStyle )
			{
				this.HeaderStyle.Reset();
			}
			if ( HasRowAlternateStyle )
			{
				this.RowAlternateStyle.Reset();
			}
			if ( HasRowSelectorStyle )
			{
				this.RowSelectorStyle.Reset();
			}
			if ( HasRowStyle )
			{
				this.RowStyle.Reset();
			}
			if ( HasRowExpAreaStyle )
			{
				this.RowExpAreaStyle.Reset();
			}
			if ( HasSelectedGroupByRowStyle )
			{
				this.SelectedGroupByRowStyle.Reset();
			}
			if ( HasSelectedHeaderStyle )
			{
				this.SelectedHeaderStyle.Reset();
			}
			if ( this.HasSelectedRowStyle )
			{
				this.SelectedRowStyle.Reset();
			}
			if ( this.HasRowExpandEffects )
			{
				this.RowExpandEffects.Reset();
			}
			if ( this.HasFixedCellStyle )
			{
				this.FixedCellStyle.Reset();
			}
			if ( this.HasFixedHeaderStyle )
			{
				this.FixedHeaderStyle.Reset();
			}
			if ( this.HasFixedFooterStyle )
			{
				this.FixedFooterStyle.Reset();
			}
		}
		#endregion Reset

		#region GrouppedColumnsCount
		internal int GrouppedColumnsCount()
		{
			int count = 0;
			foreach(UltraGridColumn col in this.Columns)
			{
				if(col.IsGroupByColumn)
					count ++;
			}
			return count;
		}
		#endregion GrouppedColumnsCount

		#region IsDescendantOfBand
		internal bool IsDescendantOfBand(UltraGridBand band)
		{
		    // Pure index comparison: any band with a higher index counts as a descendant.
		    return (this.Index > band.Index);
		}
		#endregion IsDescendantOfBand

		#region IsTrivialDescendantOf
		internal bool IsTrivialDescendantOf(UltraGridBand band)
		{
			// Same as IsDescendantOfBand, but a band also counts as its own descendant.
			return (this.Index >= band.Index);
		}
		
		#endregion IsTrivialDescendantOf

		#region IsGrouped
		internal bool IsGrouped()
		{
			// Grouped only in OutlookGroupBy view and when the first sorted column is a group-by
			// column; grouping columns are expected at the front of SortedColumns.
			if ( this.Layout.ViewType == Infragistics.WebUI.UltraWebGrid.ViewType.OutlookGroupBy )
				if ( this.SortedColumns.Count > 0 )
					if ( this.SortedColumns[ 0 ].IsGroupByColumn )
						return true;
			return false;
		}
		#endregion IsGrouped

		#region GroupByFormat
		/// <summary>
		/// Format string with token subtituting.
		/// </summary>
		/// <param name="caption">Column caption.</param>
		/// <param name="value">Value for the column.</param>
		/// <param name="count">Count of the elements in the group.</param>
		/// <param name="rows">Rows collection for this group.</param>
		internal string GroupByFormat( string caption, string value, int count, RowsCollection rows )
		{
			// [caption], [value] and [count] replace every occurrence. Summary tokens are filled
			// only when the rows belong to a GroupByRow. A "[count,...]" option list is handled
			// last.
			string res = "";
			res = this.GroupByRowDescriptionMaskResolved;
			if ( res.IndexOf ( "[caption]" ) >= 0 )
			{
				res = res.Replace( "[caption]", caption );
			}

			if ( res.IndexOf ( "[value]" ) >= 0 )
			{
				res = res.Replace( "[value]", value );
			}
		
			if ( res.IndexOf ( "[count]" ) >= 0 )
			{
				res = res.Replace( "[count]", count.ToString() );
			}
			// [sum], [avg], [min] and [max] use the grouping column. "[sum:Key]" and the like use
			// the band column with that key, and an unknown key is left in the text.
			if ( rows.Owner is GroupByRow )
			{
				if ( res.IndexOf ( "[sum]" ) >= 0 )
				{
					res = res.Replace ( "[sum]", RenderDHTMLGrid.ColumnFooterSummary ( rows, ( (GroupByRow) rows.Owner ).Column, SummaryInfo.Sum ) );
				}
				int idx = res.IndexOf ( "[sum:" );
				while ( idx >= 0 )
				{
					idx += 5;
					int idx1 = res.IndexOf( "]", idx );
					if ( idx1 < 0 )
					{
						idx1 = res.Length;
					}
					// len counts the characters after the closing bracket and stays valid after
					// the replacement, so the next search starts just past the inserted value.
					// Example: "[sum:Price] x" gives len 3; with "42" inserted the text is "42 x"
					// and the search resumes at 4 - 3 + 1 = 2.
					int len = res.Length - idx1;
					UltraGridColumn sum_col = rows.Band.Columns.FromKey( res.Substring( idx, idx1 - idx ) );
					if ( sum_col != null )
					{
						// Replace swaps every copy of this token in the text at once, not just the
						// one found.
						res = res.Replace( res.Substring( idx - 5 , idx1 - idx + 6 ), RenderDHTMLGrid.ColumnFooterSummary ( rows, sum_col, SummaryInfo.Sum ) );
					}
					idx = res.IndexOf ( "[sum:", ( res.Length - len + 1 ) );
				}

				if ( res.IndexOf ( "[avg]" ) >= 0 )
				{
					res = res.Replace ( "[avg]", RenderDHTMLGrid.ColumnFooterSummary ( rows, ( (GroupByRow)rows.Owner ).Column, SummaryInfo.Avg ) );
				}
				idx = res.IndexOf ( "[avg:" );
				while ( idx >= 0 )
				{
					idx += 5;
					int idx1 = res.IndexOf( "]", idx );
					if ( idx1 < 0 )
					{
						idx1 = res.Length;
					}
					int len = res.Length - idx1;
					UltraGridColumn sum_col = rows.Band.Columns.FromKey( res.Substring( idx, idx1 - idx ) );
					if ( sum_col != null )
					{
						res = res.Replace( res.Substring( idx - 5 , idx1 - idx + 6 ), RenderDHTMLGrid.ColumnFooterSummary ( rows, sum_col, SummaryInfo.Avg ) );
					}
					idx = res.IndexOf ( "[avg:", ( res.Length - len + 1 ) );
				}
				if ( res.IndexOf ( "[min]" ) >= 0 )
				{
					res = res.Replace ( "[min]", RenderDHTMLGrid.ColumnFooterSummary ( rows, ( (GroupByRow) rows.Owner ).Column, SummaryInfo.Min ) );
				}
				idx = res.IndexOf ( "[min:" );
				while ( idx >= 0 )
				{
					idx += 5;
					int idx1 = res.IndexOf( "]", idx );
					if ( idx1 < 0 )
					{
						idx1 = res.Length;
					}
					int len = res.Length - idx1;
					UltraGridColumn sum_col = rows.Band.Columns.FromKey( res.Substring( idx, idx1 - idx ) );
					if ( sum_col != null )
					{
						res = res.Replace( res.Substring( idx - 5 , idx1 - idx + 6 ), RenderDHTMLGrid.ColumnFooterSummary ( rows, sum_col, SummaryInfo.Min ) );
					}
					idx = res.IndexOf ( "[min:", ( res.Length - len + 1 ) );
				}
				if ( res.IndexOf ( "[max]" ) >= 0 )
				{
					res = res.Replace ( "[max]", RenderDHTMLGrid.ColumnFooterSummary ( rows, ( (GroupByRow) rows.Owner ).Column, SummaryInfo.Max ) );
				}
				idx = res.IndexOf ( "[max:" );
				while ( idx >= 0 )
				{
					idx += 5;
					int idx1 = res.IndexOf( "]", idx );
					if ( idx1 < 0 )
					{
						idx1 = res.Length;
					}
					int len = res.Length - idx1;
					UltraGridColumn sum_col = rows.Band.Columns.FromKey( res.Substring( idx, idx1 - idx ) );
					if ( sum_col != null )
					{
						res = res.Replace( res.Substring( idx - 5 , idx1 - idx + 6 ), RenderDHTMLGrid.ColumnFooterSummary ( rows, sum_col, SummaryInfo.Max ) );
					}
					idx = res.IndexOf ( "[max:", ( res.Length - len + 1 ) );
				}
			}
			// Only the first "[count" token is handled here, since plain "[count]" was replaced
			// above. The option at position count, counting from zero, is used. With
			// "[count,none,one,many]", 0 gives none, 1 gives one and 2 gives many. A count of 3 or
			// more gives the number itself, and so does an empty option.
			int indexOf = 0;
			int index = indexOf = res.IndexOf ( "[count",indexOf );
			if ( indexOf >= 0 )
			{
				string str = "";
				indexOf = res.IndexOf( "," ,indexOf );
				int i, ind1;
				for ( i = 0; i <= count && indexOf > 0; indexOf = ind1, i++ )
				{
					ind1 = res.IndexOf( "," ,indexOf + 1 );
					if ( ind1 == -1 )
					{
						ind1 = res.IndexOf( "]" ,indexOf + 1 );
					}
					if ( ind1 != -1 )
					{
						str = res.Substring( indexOf + 1, ind1 - indexOf - 1 );
					}
					else
					{
						str = "";
					}
				}
				indexOf = res.IndexOf( "]" ,index );
				string part_1 = res.Substring( 0, index );
				string part_2 = res.Substring( indexOf + 1, res.Length - indexOf - 1 );
				res = part_1 + ( str.Length == 0 ? count.ToString() : str ) + part_2;
				
			}
			return res;
		}
		#endregion  GroupByFormat

		#region CopyFrom
		/// <summary>
		/// Copies settings from specified band to the current one.
		/// </summary>
		/// <param name="source">The band to copy settings from.</param>
		/// <remarks>This method will implicitly reset the current instance before copying,
		/// i.e. any values set for the current instance and not set for the source instance
		/// will be set to Empty or NotSet.</remarks>
		/// <returns>The UltraGridBand after the copy operation is complete.</returns>
		public UltraGridBand CopyFrom ( UltraGridBand source )
		{
			// Copying onto itself would reset styles before reading them, so it returns at once.
			if ( source == this )
			{
				return this;
			}

			this.Key = source.Key;

			// Each style is reset before copying, so a style the source lacks ends up empty but
			// still present on this band.
			if ( this.HasEditCellStyle )
			{
				this.EditCellStyle.Reset();
			}
			if ( source.HasEditCellStyle )
			{
				this.EditCellStyle.CopyFrom( source.EditCellStyle );
			}
			if ( this.HasRowStyle )
			{
				this.RowStyle.Reset();
			}
			if ( source.HasRowStyle )
			{
				this.RowStyle.CopyFrom( source.RowStyle );
			}
			if ( this.HasRowExpAreaStyle )
			{
				this.RowExpAreaStyle.Reset();
			}
			if ( source.HasRowExpAreaStyle )
			{
				this.RowExpAreaStyle.CopyFrom( source.RowExpAreaStyle );
			}
			if ( this.HasRowTemplateStyle )
			{
				this.RowTemplateStyle.Reset();
			}
			if ( source.HasRowTemplateStyle )
			{
				this.RowTemplateStyle.CopyFrom( source.RowTemplateStyle );
			}
			if ( this.HasSelectedRowStyle )
			{
				this.SelectedRowStyle.Reset();
			}
			if ( source.HasSelectedRowStyle )
			{
				this.SelectedRowStyle.CopyFrom( source.SelectedRowStyle );
			}
			if ( this.HasRowAlternateStyle )
			{
				this.RowAlternateStyle.Reset();
			}
			if ( source.HasRowAlternateStyle )
			{
				this.RowAlternateStyle.CopyFrom( source.RowAlternateStyle );
			}
			if ( this.HasGroupByRowStyle )
			{
				this.GroupByRowStyle.Reset();
			}
			if ( source.HasGroupByRowStyle )
			{
				this.GroupByRowStyle.CopyFrom( source.GroupByRowStyle );
			}
			if ( this.HasSelectedGroupByRowStyle )
			{
				this.SelectedGroupByRowStyle.Reset();
			}
			if ( source.HasSelectedGroupByRowStyle )
			{
				this.SelectedGroupByRowStyle.CopyFrom( source.SelectedGroupByRowStyle );
			}
			if ( this.HasHeaderStyle )
			{
				this.HeaderStyle.Reset();
			}
			if ( source.HasHeaderStyle )
			{
				this.HeaderStyle.CopyFrom( source.HeaderStyle );
			}
			if ( this.HasSelectedHeaderStyle )
			{
				this.SelectedHeaderStyle.Reset();
			}
			if ( source.HasSelectedHeaderStyle )
			{
				this.SelectedHeaderStyle.CopyFrom( source.SelectedHeaderStyle );
			}

			// Layout is taken over before the scalar properties. The AllowUpdate and
			// BorderCollapse setters below therefore apply the source layout's read-only and
			// fixed-header rules.
			this.Layout = source.Layout;

			this.Columns.Clear();
			for ( int i = 0; i < source.Columns.Count; i++ )
			{
				UltraGridColumn col;
				// Columns are rebuilt as new objects of the same kind, templated or plain, with
				// this band's tracking state.
				if ( source.Columns[ i ] is TemplatedColumn )
				{
					col = new TemplatedColumn( this.IsTrackingViewState );
				}
				else
				{
					col = new UltraGridColumn( this.IsTrackingViewState );
				}
				this.Columns.Add( col );
				col.CopyFrom( source.Columns[ i ] );
			}

			this.BaseTableName = source.BaseTableName;
			this.DataKeyField = source.DataKeyField;
			this.DefaultColWidth = source.DefaultColWidth;
			this.DefaultRowHeight = source.DefaultRowHeight;
			this.Expandable = source.Expandable;
			this.GroupByRowDescriptionMask = source.GroupByRowDescriptionMask;
			this.GridLines = source.GridLines;
			this.Tag = source.Tag;
			this.AddButtonCaption = source.AddButtonCaption;
			this.AddButtonToolTipText = source.AddButtonToolTipText;
			this.AllowAdd = source.AllowAdd;
			this.AllowDelete = source.AllowDelete;
			this.HeaderClickAction = source.HeaderClickAction;
			this.Hidden = source.Hidden;
			this.Indentation = source.Indentation;
			this.NullText = source.NullText;

			this.SortedColumns.Clear();
			for ( int i = 0; i < source.SortedColumns.Count; i++ )
			{
				// Sorted columns are mapped by position. Each one must be in the source's Columns,
				// and the copy at the same index is used.
				this.SortedColumns.Add( this.Columns[ source.Columns.IndexOf( source.SortedColumns[ i ] ) ] );
				this.Columns[ source.Columns.IndexOf( source.SortedColumns[ i ] ) ].setPrimaryCollection( this.Columns );
			}

			this.ColFootersVisible = source.ColFootersVisible;
			this.ColHeadersVisible = source.ColHeadersVisible;
			this.CurrentRowImage = source.CurrentRowImage;
			this.CollapseImage = source.CollapseImage;
			this.ExpandImage = source.ExpandImage;
			this.SelectTypeCell = source.SelectTypeCell;
			this.SelectTypeRow = source.SelectTypeRow;
			this.SelectTypeCol = source.SelectTypeCol;
			this.CellClickAction = source.CellClickAction;
			this.AllowUpdate = source.AllowUpdate;
			this.AllowSorting = source.AllowSorting;
			this.AllowColSizing = source.AllowColSizing;
			this.RowSizing = source.RowSizing;
			this.CellPadding = source.CellPadding;
			this.CellSpacing = source.CellSpacing;
			if ( this.HasFooterStyle )
			{
				this.FooterStyle.Reset();
			}
			if ( source.HasFooterStyle )
			{
				this.FooterStyle.CopyFrom( source.FooterStyle );
			}
			if ( this.HasRowSelectorStyle )
			{
				this.RowSelectorStyle.Reset();
			}
			if ( source.HasRowSelectorStyle )
			{
				this.RowSelectorStyle.CopyFrom( source.RowSelectorStyle );
			}
			this.RowSelectors = source.RowSelectors;
			if ( this.HasRowExpandEffects )
			{
				this.RowExpandEffects.Reset();
			}
			if ( source.HasRowExpandEffects )
			{
				this.RowExpandEffects.CopyFrom( source.RowExpandEffects );
			}
			this.BorderCollapse = source.BorderCollapse;
			this.AllowColumnMoving = source.AllowColumnMoving;
			// Template and edit item are shared by reference with the source. They replace this
			// band's only when the source has them.
			if ( source.RowEditTemplate != null )
			{
				this.RowEditTemplate = source.RowEditTemplate;
			}
			if ( source.RowEditItem != null )
			{
				this.RowEditItem = source.RowEditItem;
			}
			if ( HasFixedCellStyle )
			{
				this.FixedCellStyle.Reset();
			}
			if ( source.HasFixedCellStyle )
			{
				this.FixedCellStyle.CopyFrom( source.FixedCellStyle );
			}
			if ( HasFixedHeaderStyle )
			{
				this.FixedHeaderStyle.Reset();
			}
			if ( source.HasFixedHeaderStyle )
			{
				this.FixedHeaderStyle.CopyFrom( source.FixedHeaderStyle );
			}
			if ( HasFixedFooterStyle )
			{
				this.FixedFooterStyle.Reset();
			}
			if ( source.HasFixedFooterStyle )
			{
				this.FixedFooterStyle.CopyFrom( source.FixedFooterStyle );
			}
			this.FixedHeaderIndicator = source.FixedHeaderIndicator;
			return this;
		}
		#endregion CopyFrom

		#region GetBatchUpdates

		/// <summary>
		/// Returns an enumirator object that implements UltraGridRowsEnumerator
		/// which can be used to iterate through the edited rows
		/// in this band.
		/// </summary>
		/// <returns>An object implementing the UltraGridRowsEnumerator to iterate through the
		/// edited rows in this band.</returns>
		public UltraGridRowsEnumerator GetBatchUpdates()
		{
			return new UltraGridRowsEnumerator( this, RowsEnumMode.ChangedRows );
		}

		#endregion GetBatchUpdates

		#region GetRowsEnumerator

        /// <summary>
        /// Gets a UltraGridRowsEnumerator object that can be used to enumerate over the 
        /// UltraGridRows collection.
        /// </summary>
        /// <returns>An instance of UltraGridRowsEnumerator containing all the UltraGridRow
        /// objects in the band.</returns>
		public UltraGridRowsEnumerator GetRowsEnumerator()
		{
			return new UltraGridRowsEnumerator( this );
		}
		#endregion GetRowsEnumerator

		#region ExpandAll

		/// <summary>
		/// Causes the grid to expand all the rows in the band and hierarchic child bands.
		/// </summary>
		public void ExpandAll()
		{
			// Starts from the grid's root rows, whatever this band's level is.
			this.Layout.Grid.ExpandRows(this, this.Layout.Grid.Rows, true);
		}
		/// <summary>
		/// Causes the grid to expand all the rows in the band and hierarchic child bands.
		/// </summary>
		/// <param name="expand">Specifies if we expand or collapse all rows</param>
		public void ExpandAll(bool expand)
		{
			this.Layout.Grid.ExpandRows(this, this.Layout.Grid.Rows, expand);
		}
		#endregion ExpandAll

		#region Find

		#region Find(string lookingString, bool backward, bool findExact)

        /// <summary>
        /// Performs a find operation in the grid.
        /// </summary>
        /// <param name="lookingString">A string that will be searched for across all cells in the grid.</param>
        /// <param name="backward">true to search backwards (up) the grid; false to search forwards (down) the grid.</param>
        /// <param name="findExact">true to find the exact match only; false to also match rows with the matching substring.</param>
        /// <returns>The cell where the specified string was found.</returns>
		public UltraGridCell Find(string lookingString, bool backward, bool findExact)
		{
			UltraWebGrid grid = Layout.Grid;
			// A null string keeps the grid's previous search text. The text is lowercased in the
			// current culture and stored on the grid, as are the direction and exact flags, for
			// FindNext to reuse.
			if(lookingString != null)
				grid.lookingString = lookingString.ToLower(System.Globalization.CultureInfo.CurrentCulture);

			if (grid.lookingString == null)
				return null;

			// Cleared first, so the grid's lastSearchedCell stays null unless a row search sets
			// it.
			grid.lastSearchedCell = null;
			grid.backwardSearch = backward;
			grid.findExact = findExact;

			UltraGridRow row = null;

			if (!grid.backwardSearch)
			{
			    UltraGridRowsEnumerator rowsEnum = GetRowsEnumerator();
				rowsEnum.MoveNext();
				row = rowsEnum.Current;

				// Hidden rows are skipped. The loop stops at the first row whose Find returns a
				// cell, or at the end of the rows.
				while (row != null && (row.Hidden || row.Find() == null))
				{
					rowsEnum.MoveNext();
					row = rowsEnum.Current;
				}
			}
			else 
			{
			    UltraGridRowsEnumerator rowsEnum = GetRowsEnumerator();
				FindRowsBck(rowsEnum);
			}

			return grid.lastSearchedCell;
		}
		#endregion Find(string lookingString, bool backward, bool findExact)

		#region Find(string lookingString, bool backward)

        /// <summary>
        /// Performs a find operation in the grid.
        /// </summary>
        /// <param name="lookingString">A string that will be searched for across all cells in the grid.</param>
        /// <param name="backward">true to search backwards (up) the grid; false to search forwards (down) the grid.</param>
        /// <returns>The cell where the specified string was found.</returns>
		public UltraGridCell Find(string lookingString, bool backward)
		{
			// The shorter overloads reuse the settings stored on the grid.
			return Find(lookingString, backward, Layout.Grid.findExact);
		}
		#endregion Find(string lookingString, bool backward)

		#region Find(string lookingString)

        /// <summary>
        /// Performs a find operation in the grid.
        /// </summary>
        /// <param name="lookingString">A string that will be searched for across all cells in the grid.</param>
        /// <returns>The cell where the specified string was found.</returns>
		public UltraGridCell Find(string lookingString)
		{
			return Find(lookingString, Layout.Grid.backwardSearch);
		}
		#endregion Find(string lookingString)

		#region Find()

        /// <summary>
        /// Performs a find operation in the grid.
        /// </summary>
        /// <returns>The cell where the last specified string was found.</returns>
		public UltraGridCell Find()
		{
			return Find(Layout.Grid.lookingString, Layout.Grid.backwardSearch);
		}
		#endregion Find()
		#endregion Find

		#region FindNext

		#region FindNext()

        /// <summary>
        /// Performs a find operation in the grid based on the specifications of the last search operation.
        /// </summary>
        /// <returns>The cell where the specified string was found.</returns>
		public UltraGridCell FindNext()
		{
			UltraWebGrid grid = Layout.Grid;

			// With no previous match, or one from another band, this is a fresh Find.
			if (grid.lastSearchedCell == null || grid.lastSearchedCell.Row.Band != this)
			{
				return Find(grid.lookingString, grid.backwardSearch, grid.findExact);
			}

			if (grid.lookingString == null)
				return null;

			UltraGridRow row = null;

			if (!grid.backwardSearch)
			{
				UltraGridRowsEnumerator rowsEnum = GetRowsEnumerator();
				
				rowsEnum.MoveNext();
				row = rowsEnum.Current;
				
				// Skips forward to the row of the last match, so the search resumes with that
				// row's FindNext.
				while(row != null && row != grid.lastSearchedCell.Row)
				{
					rowsEnum.MoveNext();
					row = rowsEnum.Current;
				}
				
				while(row != null && (row.Hidden || row.FindNext() == null))
				{
					rowsEnum.MoveNext();
					row = rowsEnum.Current;
				}
			}
			else 
			{
				UltraGridRowsEnumerator rowsEnum = GetRowsEnumerator();
				FindRowsBck(rowsEnum);
			}

			return grid.lastSearchedCell;
		}
		#endregion FindNext()

		#region FindNext(string lookingString)

        /// <summary>
        /// Performs a find operation in the grid based on the specifications of the last search operation.
        /// </summary>
        /// <param name="lookingString">A string that will be searched for across all cells in the grid.</param>
        /// <returns>The cell where the specified string was found.</returns>
		public UltraGridCell FindNext(string lookingString)
		{
			// Unlike Find, a null string clears the stored text, and FindNext then returns null.
			Layout.Grid.lookingString = lookingString == null ? null : lookingString.ToLower(CultureInfo.CurrentCulture);
			return FindNext();
		}
		#endregion FindNext(string lookingString)

		#region FindNext(string lookingString, bool backward)

        /// <summary>
        /// Performs a find operation in the grid.
        /// </summary>
        /// <param name="lookingString">A string that will be searched for across all cells in the grid.</param>
        /// <param name="backward">true to search backwards (up) the grid; false to search forwards (down) the grid.</param>
        /// <returns>The cell where the specified string was found.</returns>
		public UltraGridCell FindNext(string lookingString, bool backward)
		{
			Layout.Grid.lookingString = lookingString == null ? null : lookingString.ToLower(CultureInfo.CurrentCulture);
			Layout.Grid.backwardSearch = backward;

			return FindNext();
		}
		#endregion FindNext(string lookingString, bool backward)

		#region FindNext(string lookingString, bool backward, bool findExact)

        /// <summary>
        /// Performs a find operation in the grid.
        /// </summary>
        /// <param name="lookingString">A string that will be searched for across all cells in the grid.</param>
        /// <param name="backward">true to search backwards (up) the grid; false to search forwards (down) the grid.</param>
        /// <param name="findExact">true to find the exact match only; false to also match rows with the matching substring.</param>
        /// <returns>The cell where the specified string was found.</returns>
		public UltraGridCell FindNext(string lookingString, bool backward, bool findExact)
		{
			Layout.Grid.lookingString = lookingString == null ? null : lookingString.ToLower(CultureInfo.CurrentCulture);
			Layout.Grid.backwardSearch = backward;
			Layout.Grid.findExact = findExact;

			return FindNext();
		}
		#endregion FindNext(string lookingString, bool backward, bool findExact)

		#region FindRowsBck
		//** Recursive backward search
		private bool FindRowsBck(UltraGridRowsEnumerator rowsEnum)
		{
			// Recurses down to the end of the rows, or to the row of the last match in this band.
			// It then tries FindNext on each row while unwinding, so rows are searched from the
			// last towards the first.
			UltraGridRow row = null;
			bool bFlag = false;

			if (Layout.Grid.lastSearchedCell == null || Layout.Grid.lastSearchedCell.Band != this)
			{
				rowsEnum.MoveNext(); 
				if (rowsEnum.Current == null)
				{
					// Reaching the end with no row clears the last match.
					Layout.Grid.lastSearchedCell = null;
					return false;
				}

				row = rowsEnum.Current;
				bFlag = FindRowsBck(rowsEnum);
			}
			else if (rowsEnum.Current != Layout.Grid.lastSearchedCell.Row)
			{
				rowsEnum.MoveNext(); 
				row = rowsEnum.Current;
				// Stops descending at the last match's row, so that row is the first one searched
				// when unwinding.
				if (rowsEnum.Current != Layout.Grid.lastSearchedCell.Row)
				{
					bFlag = FindRowsBck(rowsEnum);
				}
			}

			if (!bFlag)
				return row != null && row.FindNext() != null;

			return bFlag;
		}
		#endregion FindRowsBck
		#endregion FindNext

		#endregion Methods

		#region Private

		#region Members

		#region Constants

		internal class SummariesCollection : KeyedObjectCollectionBase
		{
			#region IsReadOnly overriden
			/// <summary>
			/// Always returns false.
			/// </summary>
			public override bool IsReadOnly
			{
				get
				{
					return false;
				}
			}
			#endregion IsReadOnly overriden

			#region to add and to remove columns
			public int Add ( ColumnFooter footer )
			{
				return InternalAdd( footer );
			}

			public void Remove ( ColumnFooter footer )
			{
				InternalRemove( footer );
			}
			#endregion to add and to remove columns
		}

		#endregion Constants

		#region Variables

		#region Original Variables

		////////////FromPost////////////////
		internal string sqlWhere = null;
		///////////////////////////////////

		/// <summary>
		/// Represents the sort order in the grid.
		/// </summary>
		internal string sortOrder = "";

		/// <summary>
		/// Represents Column Names collection
		/// </summary>
		internal string columnsOrder = null;

		/// <summary>
		/// Represents the index of the row which has to be expanded
		/// </summary>
		internal int rowToExpand = -1;

		/// <summary>
		/// Represents RowStyle of the band.
		/// </summary>
		private GridItemStyle rowStyle = null;

		/// <summary>
		/// Merged caches: null means rebuild on the next read, and only the setters put null back.
		/// </summary>
		private GridItemStyle rowStyleMerged = null;

		private GridItemStyle rowExpAreaStyle = null;
		private GridItemStyle rowExpAreaStyleMerged = null;


		/// <summary>
		/// Represents SelectedRowStyle of the band.
		/// </summary>
		internal GridItemStyle selectedRowStyle = null;

		private GridItemStyle selectedRowStyleMerged = null;

		/// <summary>
		/// Represents threed state for Cells.
		/// </summary>
		internal GridItemStyle editCellStyle = null;

		private GridItemStyle editCellStyleMerged = null;

		/// <summary>
		/// Represents GroupByRowStyle style of the Band.
		/// </summary>
		internal GridItemStyle groupByRowStyle = null;

		private GridItemStyle groupByRowStyleMerged = null;

		/// <summary>
		/// Represents SelectedGroupByRowStyle style of the Band.
		/// </summary>
		internal GridItemStyle selectedGroupByRowStyle = null;

		private GridItemStyle selectedGroupByRowStyleMerged = null;

		/// <summary>
		/// Represents rowSelectorStyle style of the Band.
		/// </summary>
		internal GridItemStyle rowSelectorStyle = null;

		private GridItemStyle rowSelectorStyleMerged = null;

		/// <summary>
		/// Represents rowAlternateStyle of the Band.
		/// </summary>
		private GridItemStyle rowAlternateStyle = null;

		private GridItemStyle rowAlternateStyleMerged = null;

		/// <summary>
		/// Represents Columns collection.
		/// </summary>
		private ColumnsCollection columns = null;

		/// <summary>
		/// Represents headerStyle of the Band.
		/// </summary>
		internal GridItemStyle headerStyle = null;

		private GridItemStyle headerStyleMerged = null;

		/// <summary>
		/// Represents SelectedHeaderStyle of the Band.
		/// </summary>
		internal GridItemStyle selectedHeaderStyle = null;

		private GridItemStyle selectedHeaderStyleMerged = null;

		/// <summary>
		/// Represents sorted columns collection.
		/// </summary>
		private SortedColsCollection sortedColumns = null;

		/// <summary>
		/// Represents parent control.
		/// </summary>
		private UltraGridLayout lo = null;

		/// <summary>
		/// Represents currnet row number value while iterating the band.
		/// </summary>
		private long currentRowNumber = 0;

		/// <summary>
		/// Represents a flag showing if the columns may be resized.
		/// </summary>
		internal AllowSizing allowColSizing = AllowSizing.NotSet;

		/// <summary>
		/// Represents a flag showing if the rows may be resized.
		/// </summary>
		internal AllowSizing rowSizing = AllowSizing.NotSet;

		/// <summary>
		/// Represents FooterStyle of the band.
		/// </summary>
		internal GridItemStyle footerStyle = null;

		private GridItemStyle footerStyleMerged = null;

		#endregion Original Variables

		#region UltraCalc variables

		/// <summary>
		/// Gets or sets the name of the reference.
		/// </summary>
		private string nameOfCalcRef = null;
		
		/// <summary>
		/// Caches the normalized calc reference/name for the column
		/// </summary>
		private string cachedNormalizedCalcReferenceName = null;
		
		/// <summary>
		/// Contains the reference specific to this instance.
		/// </summary>
		private BandReference calcReference = null;

		private int columnsVersion = 0;
		private int groupByHierarchyVersion = 0;

		/// <summary>
		/// The Key string object the calc name cache was built from; null forces a rebuild.
		/// </summary>
		internal string lastKey = null;
		#endregion UltraCalc variables

		/// <summary>
		/// Represents the FormulaErrorStyle of the Band.
		/// </summary>
		private GridItemStyle formulaErrorStyle = null;

		private GridItemStyle formulaErrorStyleMerged = null;

		private SummariesCollection summaries = null;

		private delegate SummariesCollection GetSummariesDelegate ();

		private GetSummariesDelegate getSummaries = null;

		/// <summary>
		/// Represents the PropertyDescriptor for the property used as next level
		/// </summary>
		internal System.ComponentModel.PropertyDescriptor nextLevelPropDescriptor = null;

		/// <summary>
		/// Row Editable Template for Editing and Updating rows
		/// </summary>
		private ITemplate rowEditTemplate = null;

		private ExpandEffects rowExpandEffects = null;

		internal GridItemStyle rowTemplateStyle = null;

		private GridItemStyle rowTemplateStyleMerged = null;

		/// <summary>
		/// Represents style for fixed cells.
		/// </summary>
		internal GridItemStyle fixedCellStyle = null;

		private GridItemStyle fixedCellStyleMerged = null;
		/// <summary>
		/// Represents style for fixed headers.
		/// </summary>
		internal GridItemStyle fixedHeaderStyle = null;

		private GridItemStyle fixedHeaderStyleMerged = null;
		/// <summary>
		/// Represents style for fixed footers.
		/// </summary>
		internal GridItemStyle fixedFooterStyle = null;

		private GridItemStyle fixedFooterStyleMerged = null;

		private RowEditItem rowEditItem = null;
		/// <summary>
		/// Represents the row that is newly added on the client
		/// </summary>
		internal UltraGridRow addNewRow = null;

		#endregion Constants

		#region ViewState

		private StateBag _viewState;

		/// <summary>
		/// Returns the System.Web.UI.StateBag that contains the property values
		/// for the user control. If the StateBag does not already exist, it is
		/// created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected  StateBag ViewState
		{
			get
			{
				if ( this._viewState == null )
				{
					// StateBag(false) keeps keys case-sensitive. A bag created after tracking
					// began tracks at once, so its first changes are saved.
					this._viewState = new StateBag( false );
					if ( this.IsTrackingViewState )
						((IStateManager)this._viewState).TrackViewState();
				}
				return this._viewState;
			}
		}

		internal void SetDirty()
		{
			// Marks every stored value dirty so the next SaveViewState writes all of them, not
			// only those changed since tracking began. Does nothing before the bag exists.
			if ( this._viewState != null )
			{
				ICollection keys = this._viewState.Keys;
				foreach ( string key in keys )
				{
					this._viewState.SetItemDirty( key, true );
				}
			}
		}
		#endregion ViewState

		#region ISupportRollback

		private StateBag backupCopy;

		/// <summary>
		/// Gets whether any view state item of the band has changed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual bool HasChanges
		{
			get
			{
				// Reading ViewState creates an empty bag if none exists; only values set while
				// tracking count as changed.
				foreach ( string str in ViewState.Keys )
				{
					if ( ViewState.IsItemDirty( str ) )
					{
						return true;
					}
				}
				return false;

			}
		}

		/// <summary>
		/// Creates backup of the object.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void CreateBackup()
		{
			// The band goes on editing a fresh copy of its values, and backupCopy keeps the
			// original bag. Copied values are not dirty, and tracking starts only at the end, so
			// afterwards only edits made after the backup are dirty.
			backupCopy = new StateBag();
			foreach (string str in ViewState.Keys)
			{
				backupCopy[ str ] = ViewState[ str ];
			}
			StateBag tmp = this.ViewState;
			this._viewState = backupCopy;
			backupCopy = tmp;

			if ( HasRowStyle )
				( (Shared.ISupportRollback)RowStyle ).CreateBackup();
			if ( HasRowExpAreaStyle )
				( (Shared.ISupportRollback)RowExpAreaStyle ).CreateBackup();
			if ( HasSelectedRowStyle )
				( (Shared.ISupportRollback)SelectedRowStyle ).CreateBackup();
			if ( HasEditCellStyle )
				( (Shared.ISupportRollback)EditCellStyle ).CreateBackup();
			if ( HasGroupByRowStyle )
				( (Shared.ISupportRollback)GroupByRowStyle ).CreateBackup();
			if ( HasSelectedGroupByRowStyle )
				( (Shared.ISupportRollback)SelectedGroupByRowStyle ).CreateBackup();
			if ( HasRowSelectorStyle )
				( (Shared.ISupportRollback)RowSelectorStyle ).CreateBackup();
			if ( HasRowAlternateStyle )
				( (Shared.ISupportRollback)RowAlternateStyle ).CreateBackup();
			if ( HasHeaderStyle )
				( (Shared.ISupportRollback)HeaderStyle ).CreateBackup();
			if ( HasSelectedHeaderStyle )
				( (Shared.ISupportRollback)SelectedHeaderStyle ).CreateBackup();
			if ( HasRowTemplateStyle )
				( (Shared.ISupportRollback)RowTemplateStyle ).CreateBackup();
			if ( HasFooterStyle )
				( (Shared.ISupportRollback)FooterStyle ).CreateBackup();
			if ( this.Columns != null )
				( (Shared.ISupportRollback)Columns ).CreateBackup();

			if ( HasRowExpandEffects )
				( (Shared.ISupportRollback)RowExpandEffects ).CreateBackup();

			((IStateManager)ViewState).TrackViewState();
		}

		/// <summary>
		/// Applies any tracked 'temporary' changes.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void Commit()
		{
			// Puts the original bag back and replays onto it only the dirty values of the working
			// bag. A StateBag saves only dirty items, so only edits made since CreateBackup are
			// applied.
			StateBag tmp = ViewState;
			this._viewState = backupCopy;

			if ( HasRowStyle )
				( (Shared.ISupportRollback)RowStyle ).Commit();
			if ( HasRowExpAreaStyle )
				( (Shared.ISupportRollback)RowExpAreaStyle ).Commit();
			if ( HasSelectedRowStyle )
				( (Shared.ISupportRollback)SelectedRowStyle ).Commit();
			if ( HasEditCellStyle )
				( (Shared.ISupportRollback)EditCellStyle ).Commit();
			if ( HasGroupByRowStyle )
				( (Shared.ISupportRollback)GroupByRowStyle ).Commit();
			if ( HasSelectedGroupByRowStyle )
				( (Shared.ISupportRollback)SelectedGroupByRowStyle ).Commit();
			if ( HasRowSelectorStyle )
				( (Shared.ISupportRollback)RowSelectorStyle ).Commit();
			if ( HasRowAlternateStyle )
				( (Shared.ISupportRollback)RowAlternateStyle ).Commit();
			if ( HasHeaderStyle )
				( (Shared.ISupportRollback)HeaderStyle ).Commit();
			if ( HasSelectedHeaderStyle )
				( (Shared.ISupportRollback)SelectedHeaderStyle ).Commit();
			if ( HasRowTemplateStyle )
				( (Shared.ISupportRollback)RowTemplateStyle ).Commit();
			if ( HasFooterStyle )
				( (Shared.ISupportRollback)FooterStyle ).Commit();
			if ( this.Columns != null )
				( (Shared.ISupportRollback)Columns ).Commit();

			if ( HasRowExpandEffects )
				( (Shared.ISupportRollback)RowExpandEffects ).Commit();

			((IStateManager)ViewState).LoadViewState(((IStateManager)tmp).SaveViewState());
		}

		/// <summary>
		/// Reverts the changes tracked.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void Rollback()
		{
			// Discards every edit since CreateBackup by restoring the original bag. backupCopy is
			// cleared, so CreateBackup must run again before the next Commit or Rollback.
			this._viewState = backupCopy;
			backupCopy = null;

			if ( HasRowStyle )
				( (Shared.ISupportRollback)RowStyle ).Rollback();
			if ( HasRowExpAreaStyle )
				( (Shared.ISupportRollback)RowExpAreaStyle ).Rollback();
			if ( HasSelectedRowStyle )
				( (Shared.ISupportRollback)SelectedRowStyle ).Rollback();
			if ( HasEditCellStyle )
				( (Shared.ISupportRollback)EditCellStyle ).Rollback();
			if ( HasGroupByRowStyle )
				( (Shared.ISupportRollback)GroupByRowStyle ).Rollback();
			if ( HasSelectedGroupByRowStyle )
				( (Shared.ISupportRollback)SelectedGroupByRowStyle ).Rollback();
			if ( HasRowSelectorStyle )
				( (Shared.ISupportRollback)RowSelectorStyle ).Rollback();
			if ( HasRowAlternateStyle )
				( (Shared.ISupportRollback)RowAlternateStyle ).Rollback();
			if ( HasHeaderStyle )
				( (Shared.ISupportRollback)HeaderStyle ).Rollback();
			if ( HasSelectedHeaderStyle )
				( (Shared.ISupportRollback)SelectedHeaderStyle ).Rollback();
			if ( HasRowTemplateStyle )
				( (Shared.ISupportRollback)RowTemplateStyle ).Rollback();
			if ( HasFooterStyle )
				( (Shared.ISupportRollback)FooterStyle ).Rollback();
			if ( this.Columns != null )
				( (Shared.ISupportRollback)Columns ).Rollback();

			if ( HasRowExpandEffects )
				( (Shared.ISupportRollback)RowExpandEffects ).Rollback();
		}
		#endregion ISupportRollback

		#endregion Members

		#region Getters&Setters

		private bool isTrackingViewState;

		protected bool IsTrackingViewState
		{
			get
			{
				return isTrackingViewState;
			}
			set
			{
				isTrackingViewState = value;
			}
		}

		#endregion Getters&Setters

		#region Implementation of IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return IsTrackingViewState;
			}
		}

		void IStateManager.LoadViewState( object savedState )
		{
			object[] saved = null;

			// Null means the band saved nothing; see SaveViewState.
			if ( savedState == null )
				return;

			saved = (object[])savedState;

			// The slot layout must match SaveViewState. Slot 0 holds the band values and 1 to 12
			// the styles; 13 holds columns, 14 sorted columns, 15 expand effects and 16 the
			// formula error style. Adding a slot means changing the count in both methods.
			if ( saved.Length != 17 )
				throw new ArgumentException( "Invalid ViewState" );
		
			if ( saved[ 0 ] != null )
				( (IStateManager)ViewState ).LoadViewState( saved[ 0 ] );
			// Loading goes through the getters, so each style with saved state is created and its
			// Has... flag becomes true.
			if ( saved[ 1 ] != null )
				( (IStateManager)RowStyle ).LoadViewState( saved[ 1 ] );
			if ( saved[ 2 ] != null )
				( (IStateManager)RowExpAreaStyle ).LoadViewState( saved[ 2 ] );
			if ( saved[ 3 ] != null )
				( (IStateManager)SelectedRowStyle ).LoadViewState( saved[ 3 ] );
			if ( saved[ 4 ] != null )
				( (IStateManager)EditCellStyle ).LoadViewState( saved[ 4 ] );
			if ( saved[ 5 ] != null )
				( (IStateManager)GroupByRowStyle ).LoadViewState( saved[ 5 ] );
			if ( saved[ 6 ] != null )
				( (IStateManager)SelectedGroupByRowStyle ).LoadViewState( saved[ 6 ] );
			if ( saved[ 7 ] != null )
				( (IStateManager)RowSelectorStyle ).LoadViewState( saved[ 7 ] );
			if ( saved[ 8 ] != null )
				( (IStateManager)RowAlternateStyle ).LoadViewState( saved[ 8 ] );
			if ( saved[ 9 ] != null )
				( (IStateManager)HeaderStyle ).LoadViewState( saved[ 9 ] );
			if ( saved[ 10 ] != null )
				( (IStateManager)SelectedHeaderStyle ).LoadViewState( saved[ 10 ] );
			if ( saved[ 11 ] != null )
				( (IStateManager)RowTemplateStyle ).LoadViewState( saved[ 11 ] );
			if ( saved[ 12 ] != null )
				( (IStateManager)FooterStyle ).LoadViewState( saved[ 12 ] );
			if ( saved[ 13 ] != null )
				( (IStateManager)Columns ).LoadViewState( saved[ 13 ] );
			if ( saved[ 14 ] != null )
				( (IStateManager)SortedColumns ).LoadViewState( saved[ 14 ] );
			if ( saved[ 15 ] != null )
				( (IStateManager)RowExpandEffects ).LoadViewState( saved[ 15 ] );
			if ( saved[ 16 ] != null )
				( (IStateManager)FormulaErrorStyle ).LoadViewState( saved[ 16 ] );
		}

		object IStateManager.SaveViewState()
		{
			object[] viewState = new object[ 17 ];

			if ( this._viewState != null )
				viewState[ 0 ] = ( (IStateManager)this._viewState ).SaveViewState();

			if ( this.HasRowStyle )
				viewState[ 1 ] = ( (IStateManager)this.RowStyle ).SaveViewState();

			if ( this.HasRowExpAreaStyle )
				viewState[ 2 ] = ( (IStateManager)this.RowExpAreaStyle ).SaveViewState();

			if ( this.HasSelectedRowStyle )
				viewState[ 3 ] = ( (IStateManager)this.SelectedRowStyle ).SaveViewState();

			if ( this.HasEditCellStyle )
				viewState[ 4 ] = ( (IStateManager)this.EditCellStyle ).SaveViewState();

			if ( this.HasGroupByRowStyle )
				viewState[ 5 ] = ( (IStateManager)this.GroupByRowStyle ).SaveViewState();

			if ( this.HasSelectedGroupByRowStyle )
				viewState[ 6 ] = ( (IStateManager)this.SelectedGroupByRowStyle ).SaveViewState();

			if ( this.HasRowSelectorStyle )
				viewState[ 7 ] = ( (IStateManager)this.RowSelectorStyle ).SaveViewState();

			if ( this.HasRowAlternateStyle )
				viewState[ 8 ] = ( (IStateManager)this.RowAlternateStyle ).SaveViewState();

			if ( this.HasHeaderStyle )
				viewState[ 9 ] = ( (IStateManager)this.HeaderStyle ).SaveViewState();

			if ( this.HasSelectedHeaderStyle )
				viewState[ 10 ] = ( (IStateManager)this.SelectedHeaderStyle ).SaveViewState();

			if ( this.HasRowTemplateStyle )
				viewState[ 11 ] = ( (IStateManager)this.RowTemplateStyle ).SaveViewState();

			if ( this.HasFooterStyle )
				viewState[ 12 ] = ( (IStateManager)this.FooterStyle ).SaveViewState();

			// Columns are saved only when there are any; reading Count creates an empty collection
			// if needed.
			if ( this.Columns.Count > 0 )
				viewState[ 13 ] = ( (IStateManager)this.Columns ).SaveViewState();

			if ( this.HasSortedColumns )
				viewState[ 14 ] = ( (IStateManager)this.SortedColumns ).SaveViewState();

			if ( this.HasRowExpandEffects )
				viewState[ 15 ] = ( (IStateManager)this.RowExpandEffects ).SaveViewState();

			if ( this.HasFormulaErrorStyle )
				viewState[ 16 ] = ( (IStateManager)this.FormulaErrorStyle ).SaveViewState();

			// Returns null when no slot holds anything, so an untouched band adds nothing to the
			// page state.
			for ( int i = 0; i < viewState.Length; i++ )
			{
				if ( viewState[ i ] != null )
					return viewState;
			}
			return null;
		}

		void IStateManager.TrackViewState()
		{
			// The flag is set first so any style created later through a getter starts tracking at
			// creation. Only parts that already exist are told to track.
			this.IsTrackingViewState = true;

			if ( this._viewState != null )
				( (IStateManager)this._viewState ).TrackViewState();

			if ( this.HasRowStyle )
				( (IStateManager)this.RowStyle ).TrackViewState();

			if ( this.HasRowExpAreaStyle )
				( (IStateManager)this.RowExpAreaStyle ).TrackViewState();

			if ( this.HasSelectedRowStyle )
				( (IStateManager)this.SelectedRowStyle ).TrackViewState();

			if ( this.HasEditCellStyle )
				( (IStateManager)this.EditCellStyle ).TrackViewState();

			if ( this.HasGroupByRowStyle )
				( (IStateManager)this.GroupByRowStyle ).TrackViewState();

			if ( this.HasSelectedGroupByRowStyle )
				( (IStateManager)this.SelectedGroupByRowStyle ).TrackViewState();

			if ( this.HasRowSelectorStyle )
				( (IStateManager)this.RowSelectorStyle ).TrackViewState();

			if ( this.HasRowAlternateStyle )
				( (IStateManager)this.RowAlternateStyle ).TrackViewState();

			if ( this.HasHeaderStyle )
				( (IStateManager)this.HeaderStyle ).TrackViewState();

			if ( this.HasSelectedHeaderStyle )
				( (IStateManager)this.SelectedHeaderStyle ).TrackViewState();

			if ( this.HasRowTemplateStyle )
				( (IStateManager)this.RowTemplateStyle ).TrackViewState();

			if ( this.HasFooterStyle )
				( (IStateManager)this.FooterStyle ).TrackViewState();

			if ( this.Columns != null )
				( (IStateManager)this.Columns ).TrackViewState();

			if ( this.HasSortedColumns )
				( (IStateManager)this.SortedColumns ).TrackViewState();

			if ( this.HasRowExpandEffects )
				( (IStateManager)this.RowExpandEffects ).TrackViewState();

			if ( this.HasFormulaErrorStyle )
				( (IStateManager)this.FormulaErrorStyle ).TrackViewState();
		}
		#endregion Implementation of IStateManager
		#endregion Private
	}
	#endregion UltraGridBand
}
