namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.IO;
    using System.Security.Permissions;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Xml;
	using Infragistics.WebUI.UltraWebGrid.Resizing;
	using Infragistics.WebUI.Shared;
    using Infragistics.WebUI.Util.Serialization;

    using Infragistics.WebUI.CalcEngine;
	using Infragistics.WebUI.UltraWebGrid.Internal;

	/// <summary>
	/// Provides a named collection of <see cref="UltraGridBand"/> objects that have a hierarchical relationship with each other.
	/// </summary>
	/// <remarks>
	/// This class is used to arrange the display of <see cref="UltraGridBand"/>s in hierarchical
	/// grids. For more information, see the <see cref="UltraWebGrid.Bands"/> property of the <see cref="UltraWebGrid"/> class, and the UltraGridBand class in general.
	/// </remarks>
	[ Serializable(), ParseChildren( true ),ToolboxItem( false ), DefaultProperty("Bands"), Editor(typeof(GridLayoutEditor), typeof(System.Drawing.Design.UITypeEditor)) ]
		public class UltraGridLayout : IStateManager, ISupportPresetSerialization
	{
		internal const string JS_FileNameDef = "ig_WebGrid.js";
		internal const string JS_FileNameDef_dl = "ig_WebGrid_dl.js";
        internal const string JS_FileNameDef_dom = "ig_WebGrid_dom.js";
		internal const string JS_FileNameDef_srt = "ig_WebGrid_srt.js";
        internal const string JS_FileNameDef_nn = "ig_WebGrid_nn.js";
        internal const string JS_FileNameDef_ie = "ig_WebGrid_ie.js";
        internal const string JS_FileNameDef_an = "ig_WebGrid_an.js";
        internal const string JS_FileNameDef_kb = "ig_WebGrid_kb.js";
        internal const string JS_FileNameDef_ml = "ig_WebGrid_ml.js";
        internal const string JS_FileNameDef_ie6 = "ig_WebGrid_ie6.js";
        internal const string JS_FileNameDef_gb = "ig_WebGrid_gb.js";
        internal const string JS_FileNameDef_ft = "ig_WebGrid_ft.js"; 
		internal const string JS_FileNameDef_ro = "ig_WebGrid_ro.js";
		internal const string JS_FileNameDef_ro2 = "ig_WebGrid_ro2.js";
		internal const string JS_FileNameDef_xml = "ig_WebGrid_xml.js";
        internal const string JS_FileNameDef_cb = "ig_WebGrid_cb.js";

		internal const string groupByRowDescriptionMaskDefault  = "[caption] : [value] ([count])" ;
		internal const string javaScriptFileNameDefault         = "/ig_common/20052/scripts/" + JS_FileNameDef;
		internal const string javaScriptFileNameCommonDefault   = "/ig_common/20052/Scripts/ig_shared.js";
		internal const string nullTextDefault                   = "";
 

		internal const string noDataMessage = "No Data To Display";

		private const string styleEditorType = "Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		internal string name;
		/// <summary>
		/// Indicates whether the UltraGridLayout object is tracking its viewstate changes.
		/// </summary>
		/// <exclude/>
		private bool isTrackingViewState;
		private System.Web.UI.StateBag _viewState;
		private SortedList groupByColumns;

		/// <summary>
		/// Provides a named collection of <see cref="UltraGridBand"/> objects that have a hierarchical relationship with each other.
		/// </summary>
		internal BandsCollection bands = new BandsCollection();

		/// <summary>
		/// Provides for a caption to be shown displaying the hierarchy level of a band and information about the group associated with that level. 
		/// </summary>
		internal Pager pager = new Pager();

		internal bool allowStyleCreation = true;

		internal bool trial = false;
		/// <summary>
		/// Scroll position of the Grid, represents the amount of offset from the left of the grid.
		/// </summary>
		/// <exclude/>
		internal int scrollLeft = 0;
		/// <summary>
		/// Scroll position of the Grid, represents the amount of offset from the top of the grid.
		/// </summary>
		/// <exclude/>
		internal int scrollTop = 0;
		/// <summary>
		/// Reserved for internal use.
		/// </summary>
		internal int browserLevel = 0;
		private BrowserTarget browser = BrowserTarget.IE5;
		
		/// <summary>
		/// Gets or sets the value indicating which client-side browser is used.
		/// </summary>
		internal BrowserTarget Browser
		{
			get { return browser; }
			set { browser = value; }
		}

		/// <summary>
		/// Provides a named collection of <see cref="UltraGridRow"/> objects that have a hierarchical relationship with each other.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public RowsCollection Rows
		{
			get 
			{
				// Bands can be added after this collection exists, so the top-level rows take band
				// 0 on the first read once one is present.
				if (rows.Band == null && Bands.Count > 0) 
					rows.Band = Bands[0];
				return rows;
			}
			set { rows = value; }
		}
		internal void setRows(RowsCollection rows)
		{
			this.rows = rows;
		}
		
		internal RowsCollection rows = new RowsCollection();

		internal bool bDesignTime = false;

		internal GridItemStyle frameStyle = new GridItemStyle();

		private ImageUrls imageUrls = null;

		internal GridItemStyle rowAlternateStyleDefault = null;
		private GridItemStyle rowAlternateStyleMerged = null;
		private ClientSideEvents clientSideEvents = null;
		internal GridItemStyle editCellStyleDefault = null;
		internal GridItemStyle footerStyleDefault = null;
		private GridItemStyle footerStyleMerged = null;
		internal GridItemStyle headerStyleDefault = null;
		private GridItemStyle headerStyleMerged = null;
		internal GridItemStyle rowSelectorStyleDefault = null;
		private GridItemStyle rowSelectorStyleMerged = null;
		internal GridItemStyle selectedHeaderStyleDefault = null;
		private GridItemStyle selectedHeaderStyleMerged = null;
		internal GridItemStyle rowStyleDefault = null;
		private GridItemStyle rowStyleMerged = null;
		internal GridItemStyle groupByRowStyleDefault = null;
		private GridItemStyle groupByRowStyleMerged = null;
		internal GridItemStyle selectedGroupByRowStyleDefault = null;
		private GridItemStyle selectedGroupByRowStyleMerged = null;
		internal GridItemStyle selectedRowStyleDefault = null;
		private GridItemStyle selectedRowStyleMerged = null;

		internal string serActiveRowString = "";
		internal UltraGridRow activeRow = null;
		internal string serActiveCellString = "";
		private UltraGridCell activeCell = null;


		

		
		internal AllowDelete allowDeleteDefault = AllowDelete.No;
		private long currentRowNumber = 0;

		internal ViewType viewType = ViewType.Flat;
		private UltraWebGrid grid = null;

		private string position = null;
		private string left = null;
		private string top = null;

		internal SelectedRowsCollection selectedRows = new SelectedRowsCollection();
		internal SelectedCellsCollection selectedCells = new SelectedCellsCollection();
		internal SelectedColsCollection selectedColumns = new SelectedColsCollection();

		private GroupByBox groupByBox = new GroupByBox();

		private AddNewBox addNewBox = null;
		private ActivationObject activationObject = null;

		internal GridItemStyle rowExpAreaStyleDefault = null;
		private GridItemStyle rowExpAreaStyleMerged = null;
		private Strings strings = null;
		/// <summary>
		/// The UltraGridLayout constructor.
		/// </summary>
		public UltraGridLayout() 
		{
			// Sub-objects created with the layout get their back-reference here. The add-new box
			// and the strings get theirs when they are created lazily.
			selectedCells.lo = this;
			selectedRows.lo = this;
			selectedColumns.lo = this;
			pager.lo = this;
			groupByBox.lo = this;
			if (addNewBox != null) 
				addNewBox.lo = this;

			// Make sure we are not using the invariant culture resource
			// since otherwise the client script will end up being english
			//
			string noData = SR.GetString("IV_UltraGridLayout_P_NoDataMessage");
			// The key is written only when the localized text differs from the built-in default.
			// For the default text nothing is stored, and DefaultValue still matches.
			if (noData != noDataMessage)
				this.NoDataMessage = noData;
		}

		internal StateChanges stateChanges = null;
		/// <summary>
		/// Indicates changes in the UltraGridLayout object's state, such as its viewstate, color, font, and style changes.
		/// </summary>
		/// <exclude/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)] 
		public StateChanges StateChanges 
		{
			get 
			{
				if (stateChanges == null) 
				{
					stateChanges = new StateChanges();
				}
				return stateChanges;
			}
		}

		internal GridItemStyle fixedCellStyleDefault = null;
		private GridItemStyle fixedCellStyleMerged = null;
		internal GridItemStyle fixedHeaderStyleDefault = null;
		private GridItemStyle fixedHeaderStyleMerged = null;
		internal GridItemStyle fixedFooterStyleDefault = null;
		private GridItemStyle fixedFooterStyleMerged = null;

		//DOM-DOCUMENT
		private System.Xml.XmlDocument filterDoc = null;

		private Infragistics.WebUI.UltraWebGrid.UltraCalc.GridReference calcReference = null;

		#region Properties

		/// <summary>
		/// Gets or sets the version string stored with the layout.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string Version
		{
			get
			{
				object val = ViewState["Version"];
				if (val != null)
					return (string)val;
				return null;
			}
			set { ViewState["Version"] = value; }
		}

		/// <summary>
		/// Gets or sets the default selection type for cells.
		/// </summary>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_SelectTypeCellDefault")]
		[DefaultValue(typeof(SelectType), "None"), NotifyParentProperty(true)]
		public SelectType SelectTypeCellDefault
		{
			get
			{
				object val = ViewState["SelectTypeCellDefault"];
				if (val != null)
					return (SelectType)val;
				return SelectType.None;
			}
			set { ViewState["SelectTypeCellDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default selection type for rows.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("LC_Behavior")]
		[DefaultValue(typeof(SelectType), "None"), LocalizedDescription("LD_UltraGridLayout_P_SelectTypeRowDefault")]
		public SelectType SelectTypeRowDefault
		{
			get
			{
				object val = ViewState["SelectTypeRowDefault"];
				if (val != null)
					return (SelectType)val;
				return SelectType.None;
			}
			set { ViewState["SelectTypeRowDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default selection type for columns.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_SelectTypeColDefault"), NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior"), DefaultValue(typeof(SelectType), "None")]
		public SelectType SelectTypeColDefault
		{
			get
			{
				object val = ViewState["SelectTypeColDefault"];
				if (val != null)
					return (SelectType)val;
				return SelectType.None;
			}
			set { ViewState["SelectTypeColDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the style of the frame around the grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter))]
		[Editor(styleEditorType, typeof(UITypeEditor)), LocalizedDescription("LD_UltraGridLayout_P_FrameStyle")]
		public GridItemStyle FrameStyle
		{
			get { return frameStyle; }
			set { frameStyle = value; }
		}

		/// <summary>
		/// Resets the <see cref="FrameStyle"/> to its default.
		/// </summary>
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetFrameStyle()
		{
			if (frameStyle != null)
			{
				frameStyle.Reset();
				return;
			}
			// A missing frame style is recreated rather than left null, so FrameStyle is never
			// null after a reset.
			frameStyle = new GridItemStyle(IsTrackingViewState);
		}

		/// <summary>
		/// Returns true if the <see cref="FrameStyle"/> needs to be serialized.
		/// </summary>
		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFrameStyle()
		{
			return frameStyle != null && !frameStyle.IsEmpty();
		}

		/// <summary>
		/// Gets or sets the default indentation of child bands in pixels.
		/// </summary>
		[NotifyParentProperty(true), LocalizedDescription("LD_UltraGridLayout_P_IndentationDefault")]
		[LocalizedCategory("LC_Appearance"), DefaultValue(22)]
		public int IndentationDefault
		{
			get
			{
				object val = ViewState["IndentationDefault"];
				if (val != null)
					return (int)val;
				return 22;
			}
			set { ViewState["IndentationDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default mask used for the description of group-by rows.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(groupByRowDescriptionMaskDefault)]
		[LocalizedDescription("LD_UltraGridLayout_P_GroupByRowDescriptionMaskDefault"), LocalizedCategory("LC_Behavior")]
		public string GroupByRowDescriptionMaskDefault
		{
			get
			{
				object val = ViewState["GroupByRowDescriptionMask"];
				if (val != null)
					return (string)val;
				return groupByRowDescriptionMaskDefault;
			}
			set { ViewState["GroupByRowDescriptionMask"] = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="ImageUrls"/> object has been created.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasImageUrls
		{
			get { return imageUrls != null; }
		}

		/// <summary>
		/// Gets or sets the urls of the images used by the grid.
		/// </summary>
		[NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_UltraGridLayout_P_ImageUrls"), LocalizedCategory("LC_Images")]
		[PersistenceMode(PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter))]
		public ImageUrls ImageUrls
		{
			get
			{
				if (imageUrls == null)
				{
					imageUrls = new ImageUrls();
					// A box created after tracking began starts tracking too, so its changes are
					// saved with the layout.
					if (IsTrackingViewState)
						((IStateManager)imageUrls).TrackViewState();
					imageUrls.grid = grid;
				}
				// The grid can be assigned after the image urls are created, so the back-reference
				// is filled in on each read while it is still null.
				if (imageUrls.grid == null)
					imageUrls.grid = grid;
				return imageUrls;
			}
			set { imageUrls = value; }
		}

		/// <summary>
		/// Resets the <see cref="ImageUrls"/> to their defaults.
		/// </summary>
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetImageUrls()
		{
			this.ImageUrls.Reset();
		}

		/// <summary>
		/// Returns true if the <see cref="ImageUrls"/> need to be serialized.
		/// </summary>
		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeImageUrls()
		{
			return imageUrls != null;
		}

		/// <summary>
		/// Gets or sets the path of the grid's client-side script file.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileName"), NotifyParentProperty(true)]
		[DefaultValue(javaScriptFileNameDefault), LocalizedCategory("LC_JavaScript")]
		public string JavaScriptFileName
		{
			get
			{
				object val = ViewState["JavaScriptFileName"];
				if (val != null)
					return (string)val;
				return javaScriptFileNameDefault;
			}
			set { ViewState["JavaScriptFileName"] = value; }
		}

		/// <summary>
		/// Gets or sets the path of the shared client-side script file.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_JavaScriptFileNameCommon"), LocalizedCategory("LC_JavaScript")]
		[NotifyParentProperty(true), DefaultValue(javaScriptFileNameCommonDefault)]
		public string JavaScriptFileNameCommon
		{
			get
			{
				object val = ViewState["JavaScriptFileNameCommon"];
				if (val != null)
					return (string)val;
				return javaScriptFileNameCommonDefault;
			}
			set { ViewState["JavaScriptFileNameCommon"] = value; }
		}

		/// <summary>
		/// Gets or sets whether rows can be expanded by default.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_ExpandableDefault"), NotifyParentProperty(true)]
		[DefaultValue(Expandable.Yes), LocalizedCategory("LC_Behavior")]
		public Expandable ExpandableDefault
		{
			get
			{
				object val = ViewState["ExpandableDefault"];
				if (val != null)
					return (Expandable)val;
				return Expandable.Yes;
			}
			set { ViewState["ExpandableDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets whether styles are merged with the styles they derive from.
		/// </summary>
		[NotifyParentProperty(true), LocalizedDescription("LD_UltraGridLayout_P_MergeStyles")]
		[DefaultValue(true), LocalizedCategory("LC_Styles")]
		public bool MergeStyles
		{
			get
			{
				object val = ViewState["MergeStyles"];
				// An unset key counts as true, matching DefaultValue(true).
				return val == null || (bool)val;
			}
			set { ViewState["MergeStyles"] = value; }
		}

		/// <summary>
		/// Gets or sets the name of the layout.
		/// </summary>
		[Browsable(false), DefaultValue("")]
		[LocalizedDescription("LD_UltraGridLayout_P_Name"), NotifyParentProperty(true)]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets whether sorting is allowed by default.
		/// </summary>
		[NotifyParentProperty(true), LocalizedDescription("LD_UltraGridLayout_P_AllowSortingDefault")]
		[LocalizedCategory("LC_Behavior"), DefaultValue(AllowSorting.No)]
		public AllowSorting AllowSortingDefault
		{
			get
			{
				object val = ViewState["AllowSortingDefault"];
				if (val != null)
					return (AllowSorting)val;
				return AllowSorting.No;
			}
			set { ViewState["AllowSortingDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default style of alternate rows.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_RowAlternateStyleDefault"), LocalizedCategory("LC_Styles")]
		[Editor(styleEditorType, typeof(UITypeEditor)), PersistenceMode(PersistenceMode.InnerProperty)]
		[DefaultValue(null), NotifyParentProperty(true)]
		public GridItemStyle RowAlternateStyleDefault
		{
			get
			{
				if (rowAlternateStyleDefault == null)
					rowAlternateStyleDefault = new GridItemStyle(IsTrackingViewState);
				return rowAlternateStyleDefault;
			}
			set { rowAlternateStyleDefault = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle RowAlternateStyleMerged
		{
			get
			{
				if (rowAlternateStyleMerged == null)
				{
					// Merged styles are built once on first read and cached. A later change to the
					// defaults or to MergeStyles is not seen until the cache is set to null
					// through the setter.
					rowAlternateStyleMerged = new GridItemStyle();
					if (HasRowAlternateStyleDefault)
						rowAlternateStyleMerged.CopyFrom(RowAlternateStyleDefault);
					if (MergeStyles)
					{
						rowAlternateStyleMerged.MergeWith(RowStyleMerged);
						// Height is merged in a second call of its own, naming only "height".
						rowAlternateStyleMerged.MergeWith(RowStyleMerged, "height");
					}
				}
				return rowAlternateStyleMerged;
			}
			set { rowAlternateStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the default cell padding.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), NotifyParentProperty(true)]
		[DefaultValue(0), LocalizedDescription("LD_UltraGridLayout_P_CellPaddingDefault")]
		public int CellPaddingDefault
		{
			get
			{
				object val = ViewState["CellPaddingDefault"];
				if (val != null)
					return (int)val;
				return 0;
			}
			set { ViewState["CellPaddingDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default cell spacing.
		/// </summary>
		[DefaultValue(0), NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_CellSpacingDefault"), LocalizedCategory("LC_Appearance")]
		public int CellSpacingDefault
		{
			get
			{
				object val = ViewState["CellSpacingDefault"];
				if (val != null)
					return (int)val;
				return 0;
			}
			set { ViewState["CellSpacingDefault"] = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="ClientSideEvents"/> object has been created.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasClientSideEvents
		{
			get { return clientSideEvents != null; }
		}

		/// <summary>
		/// Gets or sets the names of the client-side event handlers.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_UltraGridLayout_P_ClientSideEvents"), DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true), LocalizedCategory("LC_Behavior")]
		public ClientSideEvents ClientSideEvents
		{
			get
			{
				if (clientSideEvents == null)
				{
					clientSideEvents = new ClientSideEvents();
					if (IsTrackingViewState)
						((IStateManager)clientSideEvents).TrackViewState();
				}
				return clientSideEvents;
			}
			set { clientSideEvents = value; }
		}

		/// <summary>
		/// Gets the collection of bands of the grid.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public BandsCollection Bands
		{
			get { return bands; }
		}
		internal void setBands(BandsCollection passInBands)
		{
			bands = passInBands;
		}

		/// <summary>
		/// Gets the pager of the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_Pager"), PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true), LocalizedCategory("LC_Appearance")]
		public Pager Pager
		{
			get { return pager; }
		}
		internal void setPager(Pager passInPager)
		{
			pager = passInPager;
		}

		/// <summary>
		/// Gets or sets the default style of cells being edited.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), Editor(styleEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_UltraGridLayout_P_EditCellStyleDefault"), DefaultValue(null)]
		[LocalizedCategory("LC_Styles"), NotifyParentProperty(true)]
		public GridItemStyle EditCellStyleDefault
		{
			get
			{
				if (editCellStyleDefault == null)
					editCellStyleDefault = new GridItemStyle(IsTrackingViewState);
				return editCellStyleDefault;
			}
			set { editCellStyleDefault = value; }
		}

		/// <summary>
		/// Gets or sets the default style of footers.
		/// </summary>
		[DefaultValue(null), LocalizedDescription("LD_UltraGridLayout_P_FooterStyleDefault")]
		[NotifyParentProperty(true), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty), Editor(styleEditorType, typeof(UITypeEditor))]
		public GridItemStyle FooterStyleDefault
		{
			get
			{
				if (footerStyleDefault == null)
					footerStyleDefault = new GridItemStyle(IsTrackingViewState);
				return footerStyleDefault;
			}
			set { footerStyleDefault = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle FooterStyleMerged
		{
			get
			{
				if (footerStyleMerged == null)
				{
					footerStyleMerged = new GridItemStyle();
					if (HasFooterStyleDefault)
						footerStyleMerged.CopyFrom(FooterStyleDefault);
					// Footers merge with the merged header style, not with the row style.
					if (MergeStyles)
						footerStyleMerged.MergeWith(HeaderStyleMerged);
				}
				return footerStyleMerged;
			}
			set { footerStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the default grid lines.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_GridLinesDefault"), NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance"), DefaultValue(typeof(UltraGridLines), "Both")]
		public UltraGridLines GridLinesDefault
		{
			get
			{
				object val = ViewState["GridLinesDefault"];
				if (val != null)
					return (UltraGridLines)val;
				return UltraGridLines.Both;
			}
			set { ViewState["GridLinesDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default style of column headers.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), LocalizedCategory("LC_Styles")]
		[Editor(styleEditorType, typeof(UITypeEditor)), LocalizedDescription("LD_UltraGridLayout_P_HeaderStyleDefault")]
		[DefaultValue(null), NotifyParentProperty(true)]
		public GridItemStyle HeaderStyleDefault
		{
			get
			{
				if (headerStyleDefault == null)
					headerStyleDefault = new GridItemStyle(IsTrackingViewState);
				return headerStyleDefault;
			}
			set { headerStyleDefault = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle HeaderStyleMerged
		{
			get
			{
				if (headerStyleMerged == null)
				{
					headerStyleMerged = new GridItemStyle();
					if (HasHeaderStyleDefault)
						headerStyleMerged.CopyFrom(HeaderStyleDefault);
					if (MergeStyles)
						headerStyleMerged.MergeWith(RowStyleMerged);
				}
				return headerStyleMerged;
			}
			set { headerStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the number of rows loaded at a time.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_RowRange"), NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior"), DefaultValue(50)]
		public int RowsRange
		{
			get
			{
				object val = ViewState["RowsRange"];
				if (val != null)
					return (int)val;
				return 50;
			}
			set { ViewState["RowsRange"] = value; }
		}

		internal int getRowsRange()
		{
			// Grouping on the first band's leading sorted column gives -1, so all rows are loaded
			// instead of RowsRange at a time.
			if (Bands != null && Bands.Count > 0 && Bands[0].SortedColumns.Count > 0 && Bands[0].SortedColumns[0].IsGroupByColumn)
				return -1;
			return RowsRange;
		}

		/// <summary>
		/// Gets or sets the default style of row selectors.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_RowSelectorStyleDefault"), NotifyParentProperty(true)]
		[LocalizedCategory("LC_Styles"), PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor(styleEditorType, typeof(UITypeEditor)), DefaultValue(null)]
		public GridItemStyle RowSelectorStyleDefault
		{
			get
			{
				if (rowSelectorStyleDefault == null)
					rowSelectorStyleDefault = new GridItemStyle(IsTrackingViewState);
				return rowSelectorStyleDefault;
			}
			set { rowSelectorStyleDefault = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle RowSelectorStyleMerged
		{
			get
			{
				if (rowSelectorStyleMerged == null)
				{
					rowSelectorStyleMerged = new GridItemStyle();
					if (HasRowSelectorStyleDefault)
						rowSelectorStyleMerged.CopyFrom(RowSelectorStyleDefault);
					if (MergeStyles)
					{
						// Row selectors take only border, color, background, cursor and alignment
						// properties from the header style.
						rowSelectorStyleMerged.MergeWith(HeaderStyleMerged, "background;border-color;border-left-color;border-top-color;border-right-color;border-bottom-color;border-style;border-width;border-left-width;border-top-width;border-right-width;border-bottom-width;color;cursor;background-image;text-align;vertical-align;white-space;text-overflow;");
						// With a non-zero default cell padding and no padding of its own, the row
						// selector gets explicit zero padding on all four sides.
						if (CellPaddingDefault != 0 && rowSelectorStyleMerged.Padding.IsEmpty())
						{
							rowSelectorStyleMerged.Padding.Left = new Unit("0px");
							rowSelectorStyleMerged.Padding.Top = new Unit("0px");
							rowSelectorStyleMerged.Padding.Right = new Unit("0px");
							rowSelectorStyleMerged.Padding.Bottom = new Unit("0px");
						}
					}
				}
				return rowSelectorStyleMerged;
			}
			set { rowSelectorStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the default style of selected column headers.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), LocalizedCategory("LC_Styles")]
		[LocalizedDescription("LD_UltraGridLayout_P_SelectedHeaderStyleDefault"), DefaultValue(null)]
		[Editor(styleEditorType, typeof(UITypeEditor))]
		public GridItemStyle SelectedHeaderStyleDefault
		{
			get
			{
				if (selectedHeaderStyleDefault == null)
					selectedHeaderStyleDefault = new GridItemStyle(IsTrackingViewState);
				return selectedHeaderStyleDefault;
			}
			set { selectedHeaderStyleDefault = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle SelectedHeaderStyleMerged
		{
			get
			{
				if (selectedHeaderStyleMerged == null)
				{
					selectedHeaderStyleMerged = new GridItemStyle();
					if (HasSelectedHeaderStyleDefault)
						selectedHeaderStyleMerged.CopyFrom(SelectedHeaderStyleDefault);
					if (MergeStyles)
					{
						// Selected headers merge with the selected row style first and the header
						// style second.
						selectedHeaderStyleMerged.MergeWith(SelectedRowStyleMerged);
						selectedHeaderStyleMerged.MergeWith(HeaderStyleMerged);
					}
				}
				return selectedHeaderStyleMerged;
			}
			set { selectedHeaderStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the default style of rows.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_RowStyleDefault"), DefaultValue(null)]
		[NotifyParentProperty(true), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty), Editor(styleEditorType, typeof(UITypeEditor))]
		public GridItemStyle RowStyleDefault
		{
			get
			{
				if (rowStyleDefault == null)
					rowStyleDefault = new GridItemStyle(IsTrackingViewState);
				return rowStyleDefault;
			}
			set { rowStyleDefault = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle RowStyleMerged
		{
			get
			{
				if (rowStyleMerged == null)
				{
					rowStyleMerged = new GridItemStyle();
					if (HasRowStyleDefault)
						rowStyleMerged.CopyFrom(RowStyleDefault);
					// Row styles take only the listed properties from the frame style: background,
					// font, color, cursor, alignment and overflow. The frame's borders and sizes
					// are not inherited.
					if (MergeStyles)
						rowStyleMerged.MergeWith(FrameStyle, "background;font;color;cursor;text-align;vertical-align;white-space;text-overflow");
				}
				return rowStyleMerged;
			}
			set { rowStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the default style of group-by rows.
		/// </summary>
		[DefaultValue(null), NotifyParentProperty(true), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty), Editor(styleEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_UltraGridLayout_P_GroupByRowStyleDefault")]
		public GridItemStyle GroupByRowStyleDefault
		{
			get
			{
				if (groupByRowStyleDefault == null)
					groupByRowStyleDefault = new GridItemStyle(IsTrackingViewState);
				return groupByRowStyleDefault;
			}
			set { groupByRowStyleDefault = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle GroupByRowStyleMerged
		{
			get
			{
				if (groupByRowStyleMerged == null)
				{
					groupByRowStyleMerged = new GridItemStyle();
					if (HasGroupByRowStyleDefault)
						groupByRowStyleMerged.CopyFrom(GroupByRowStyleDefault);
					if (MergeStyles)
						groupByRowStyleMerged.MergeWith(HeaderStyleMerged);
				}
				return groupByRowStyleMerged;
			}
			set { groupByRowStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the default style of selected group-by rows.
		/// </summary>
		[DefaultValue(null), NotifyParentProperty(true), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty), Editor(styleEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_UltraGridLayout_P_SelectedGroupByRowStyleDefault")]
		public GridItemStyle SelectedGroupByRowStyleDefault
		{
			get
			{
				if (selectedGroupByRowStyleDefault == null)
					selectedGroupByRowStyleDefault = new GridItemStyle(IsTrackingViewState);
				return selectedGroupByRowStyleDefault;
			}
			set { selectedGroupByRowStyleDefault = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle SelectedGroupByRowStyleMerged
		{
			get
			{
				if (selectedGroupByRowStyleMerged == null)
				{
					selectedGroupByRowStyleMerged = new GridItemStyle();
					if (HasSelectedGroupByRowStyleDefault)
						selectedGroupByRowStyleMerged.CopyFrom(SelectedGroupByRowStyleDefault);
					if (MergeStyles)
					{
						// Selected group-by rows merge with the selected row style first and the
						// group-by row style second.
						selectedGroupByRowStyleMerged.MergeWith(SelectedRowStyleMerged);
						selectedGroupByRowStyleMerged.MergeWith(GroupByRowStyleMerged);
					}
				}
				return selectedGroupByRowStyleMerged;
			}
			set { selectedGroupByRowStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the default style of selected rows.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), Editor(styleEditorType, typeof(UITypeEditor))]
		[LocalizedCategory("LC_Styles"), NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_SelectedRowStyleDefault"), DefaultValue(null)]
		public GridItemStyle SelectedRowStyleDefault
		{
			get
			{
				if (selectedRowStyleDefault == null)
					selectedRowStyleDefault = new GridItemStyle(IsTrackingViewState);
				return selectedRowStyleDefault;
			}
			set { selectedRowStyleDefault = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle SelectedRowStyleMerged
		{
			get
			{
				if (selectedRowStyleMerged == null)
				{
					selectedRowStyleMerged = new GridItemStyle();
					if (HasSelectedRowStyleDefault)
						selectedRowStyleMerged.CopyFrom(SelectedRowStyleDefault);
					if (MergeStyles)
						selectedRowStyleMerged.MergeWith(RowStyleMerged);
				}
				return selectedRowStyleMerged;
			}
			set { selectedRowStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the active row. Setting a row clears the active cell.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public UltraGridRow ActiveRow
		{
			get
			{
				// An active cell takes precedence, and its row is reported as the active row.
				if (activeCell != null)
					return activeCell.Row;
				return activeRow;
			}
			set
			{
				// Only a non-null row clears the active cell. Setting null clears activeRow, but
				// while a cell is active the getter still reports that cell's row.
				activeRow = value;
				if (activeRow != null)
					activeCell = null;
			}
		}

		/// <summary>
		/// Gets or sets the active cell. Setting a cell clears the active row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public UltraGridCell ActiveCell
		{
			get { return activeCell; }
			set
			{
				// The active cell and the active row exclude each other. A non-null cell clears
				// the stored row.
				activeCell = value;
				if (activeCell != null)
					activeRow = null;
			}
		}

		/// <summary>
		/// Gets or sets whether adding new rows is allowed by default.
		/// </summary>
		[NotifyParentProperty(true), LocalizedDescription("LD_UltraGridLayout_P_AllowAddNewDefault")]
		[LocalizedCategory("LC_Behavior"), DefaultValue(AllowAddNew.No)]
		public AllowAddNew AllowAddNewDefault
		{
			get
			{
				object val = ViewState["AllowAddNewDefault"];
				if (val != null)
					return (AllowAddNew)val;
				return AllowAddNew.No;
			}
			set { ViewState["AllowAddNewDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets whether deleting rows is allowed by default.
		/// </summary>
		[LocalizedCategory("LC_Behavior"), DefaultValue(AllowDelete.No)]
		[NotifyParentProperty(true), LocalizedDescription("LD_UltraGridLayout_P_AllowDeleteDefault")]
		public AllowDelete AllowDeleteDefault
		{
			get
			{
				object val = ViewState["AllowDeleteDefault"];
				if (val != null)
					return (AllowDelete)val;
				return AllowDelete.No;
			}
			set { ViewState["AllowDeleteDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default row numbering.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("LC_Behavior")]
		[DefaultValue(RowNumbering.None), LocalizedDescription("LD_UltraGridLayout_P_AllowRowNumbering")]
		public RowNumbering AllowRowNumberingDefault
		{
			get
			{
				object val = ViewState["AllowRowNumbering"];
				if (val != null)
					return (RowNumbering)val;
				return RowNumbering.None;
			}
			set
			{
				ViewState["AllowRowNumbering"] = value;
				// Changing the numbering mode restarts the counters kept on the layout, on every
				// band and on every rows collection.
				ResetCurrentRowNumber();
			}
		}

		/// <summary>
		/// Gets or sets whether rows are renumbered on the client.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_EnableClientSideRenumbering"), LocalizedCategory("LC_Behavior")]
		[DefaultValue(false), NotifyParentProperty(true)]
		public bool EnableClientSideRenumbering
		{
			get
			{
				object val = ViewState["EnableClientSideRenumbering"];
				return val != null && (bool)val;
			}
			set { ViewState["EnableClientSideRenumbering"] = value; }
		}

		private void ResetCurrentRowNumber()
		{
			currentRowNumber = 0;
			foreach (UltraGridBand band in bands)
				band.CurrentRowNumber = 0;
			// The walk reads each row's rows field rather than Rows, so rows without children do
			// not get empty child collections created.
			ClearRowNumberOffRows(rows);
		}

		private void ClearRowNumberOffRows(RowsCollection rc)
		{
			if (rc == null)
				return;
			rc.CurrentRowNumber = 0;
			foreach (UltraGridRow row in rc)
				ClearRowNumberOffRows(row.rows);
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal long CurrentRowNumber
		{
			get { return currentRowNumber; }
			set { currentRowNumber = value; }
		}

		/// <summary>
		/// Gets or sets whether updating cells is allowed by default.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_AllowUpdateDefault"), LocalizedCategory("LC_Behavior")]
		[DefaultValue(AllowUpdate.No), NotifyParentProperty(true)]
		public AllowUpdate AllowUpdateDefault
		{
			get
			{
				object val = ViewState["AllowUpdateDefault"];
				if (val != null)
					return (AllowUpdate)val;
				return AllowUpdate.No;
			}
			set
			{
				// While ReadOnly is set, Yes and RowTemplateOnly are ignored without error. No and
				// NotSet are still stored.
				if (this.ReadOnly != Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet
					&& (value == AllowUpdate.Yes || value == AllowUpdate.RowTemplateOnly))
					return;
				ViewState["AllowUpdateDefault"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether columns can be resized by default.
		/// </summary>
		[DefaultValue(AllowSizing.Fixed), LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true), LocalizedDescription("LD_UltraGridLayout_P_AllowColSizingDefault")]
		public AllowSizing AllowColSizingDefault
		{
			get
			{
				object val = ViewState["AllowColSizingDefault"];
				if (val != null)
					return (AllowSizing)val;
				return AllowSizing.Fixed;
			}
			set { ViewState["AllowColSizingDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets whether rows can be resized by default.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("LC_Behavior")]
		[DefaultValue(AllowSizing.Fixed), LocalizedDescription("LD_UltraGridLayout_P_RowSizingDefault")]
		public AllowSizing RowSizingDefault
		{
			get
			{
				object val = ViewState["RowSizingDefault"];
				if (val != null)
					return (AllowSizing)val;
				return AllowSizing.Fixed;
			}
			set { ViewState["RowSizingDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default column width.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit), "100px"), LocalizedDescription("LD_UltraGridLayout_P_ColWidthDefault")]
		public Unit ColWidthDefault
		{
			get
			{
				object val = ViewState["ColWidthDefault"];
				if (val != null)
					return (Unit)val;
				// A new Unit is built on every read of the unset default, so callers get a value
				// they can keep.
				return new Unit("100px");
			}
			set { ViewState["ColWidthDefault"] = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="RowAlternateStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowAlternateStyleDefault
		{
			get { return rowAlternateStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="SelectedHeaderStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedHeaderStyleDefault
		{
			get { return selectedHeaderStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="RowSelectorStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowSelectorStyleDefault
		{
			get { return rowSelectorStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="EditCellStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasEditCellStyleDefault
		{
			get { return editCellStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="FrameStyle"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFrameStyle
		{
			get { return frameStyle != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="HeaderStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasHeaderStyleDefault
		{
			get { return headerStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="FooterStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFooterStyleDefault
		{
			get { return footerStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="RowStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowStyleDefault
		{
			get { return rowStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="RowExpAreaStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasRowExpAreaStyleDefault
		{
			get { return rowExpAreaStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="SelectedRowStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedRowStyleDefault
		{
			get { return selectedRowStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="GroupByRowStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasGroupByRowStyleDefault
		{
			get { return groupByRowStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="SelectedGroupByRowStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasSelectedGroupByRowStyleDefault
		{
			get { return selectedGroupByRowStyleDefault != null; }
		}

		/// <summary>
		/// Gets or sets the default text shown for null values.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("LC_Appearance")]
		[DefaultValue(nullTextDefault), LocalizedDescription("LD_UltraGridLayout_P_NullTextDefault")]
		public string NullTextDefault
		{
			get
			{
				object val = ViewState["NullTextDefault"];
				if (val != null)
					return (string)val;
				return nullTextDefault;
			}
			set { ViewState["NullTextDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default row height.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_RowHeightDefault"), DefaultValue(typeof(Unit), "")]
		[NotifyParentProperty(true), LocalizedCategory("LC_Appearance")]
		public Unit RowHeightDefault
		{
			get
			{
				object val = ViewState["RowHeightDefault"];
				if (val != null)
					return (Unit)val;
				return Unit.Empty;
			}
			set { ViewState["RowHeightDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default indentation type of child bands.
		/// </summary>
		[LocalizedCategory("LC_Behavior"), DefaultValue(IndentationType.Indented)]
		[LocalizedDescription("LD_UltraGridLayout_P_IndentationType"), NotifyParentProperty(true)]
		public IndentationType IndentationTypeDefault
		{
			get
			{
				object val = ViewState["IndentationTypeDefault"];
				if (val != null)
					return (IndentationType)val;
				return IndentationType.Indented;
			}
			set { ViewState["IndentationTypeDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the table layout of the grid. Fixed headers and stationary margins require a fixed layout.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraGridLayout_P_TableLayout"), DefaultValue(Infragistics.WebUI.UltraWebGrid.TableLayout.Auto)]
		public TableLayout TableLayout
		{
			get
			{
				object val = ViewState["TableLayout"];
				if (val != null)
					return (TableLayout)val;
				return Infragistics.WebUI.UltraWebGrid.TableLayout.Auto;
			}
			set
			{
				// A value is stored when neither stationary margins nor fixed headers are on, or
				// when the value is Fixed. Otherwise Auto is refused, because both features need a
				// fixed layout.
				if (this.StationaryMargins == Infragistics.WebUI.UltraWebGrid.StationaryMargins.No && !UseFixedHeaders
					|| value == Infragistics.WebUI.UltraWebGrid.TableLayout.Fixed)
				{
					ViewState["TableLayout"] = value;
					return;
				}
				if (this.StationaryMargins != Infragistics.WebUI.UltraWebGrid.StationaryMargins.No || UseFixedHeaders)
				{
					// The message box is shown only at design time. At run time a refused value is
					// dropped silently.
					if (Grid != null && Grid.Page != null && Grid.Page.Site != null && Grid.Page.Site.DesignMode)
						System.Windows.Forms.MessageBox.Show(SR.GetString("TableLayoutFixedHeadersNoAuto"), SR.GetString("MBUltraWebGrid"),
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Gets or sets an object with user data.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get
			{
				object val = ViewState["Tag"];
				if (val != null)
					return val;
				return null;
			}
			set { ViewState["Tag"] = value; }
		}

		/// <summary>
		/// Gets or sets the view type of the grid.
		/// </summary>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_UltraGridLayout_P_ViewType")]
		[DefaultValue(Infragistics.WebUI.UltraWebGrid.ViewType.Flat), NotifyParentProperty(true)]
		public ViewType ViewType
		{
			get
			{
				object val = ViewState["ViewType"];
				if (val != null)
					return (ViewType)val;
				return Infragistics.WebUI.UltraWebGrid.ViewType.Flat;
			}
			set
			{
				// While the grid is read-only, OutlookGroupBy is ignored. Every other view is
				// accepted.
				if (this.ReadOnly == Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet
					|| value != Infragistics.WebUI.UltraWebGrid.ViewType.OutlookGroupBy)
				{
					// Leaving OutlookGroupBy ungroups the columns of every band before the new
					// view is stored.
					if (this.ViewType == Infragistics.WebUI.UltraWebGrid.ViewType.OutlookGroupBy
						&& value != Infragistics.WebUI.UltraWebGrid.ViewType.OutlookGroupBy)
					{
						for (int i = 0; i < Bands.Count; i++)
						{
							// The loop re-reads SortedColumns[0] on each pass and stops at the
							// first sorted column that is not a group-by column.
							while (Bands[i].SortedColumns.Count > 0 && Bands[i].SortedColumns[0].IsGroupByColumn)
								Bands[i].SortedColumns[0].IsGroupByColumn = false;
						}
					}
					ViewState["ViewType"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether row selectors are shown by default.
		/// </summary>
		[NotifyParentProperty(true), LocalizedDescription("LD_UltraGridLayout_P_RowSelectorsDefault")]
		[LocalizedCategory("LC_Appearance"), DefaultValue(RowSelectors.Yes)]
		public RowSelectors RowSelectorsDefault
		{
			get
			{
				object val = ViewState["RowSelectorsDefault"];
				if (val != null)
					return (RowSelectors)val;
				return RowSelectors.Yes;
			}
			set { ViewState["RowSelectorsDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default action when a cell is clicked.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_CellClickActionDefault"), LocalizedCategory("LC_Behavior")]
		[DefaultValue(typeof(CellClickAction), "CellSelect"), NotifyParentProperty(true)]
		public CellClickAction CellClickActionDefault
		{
			get
			{
				object val = ViewState["CellClickActionDefault"];
				if (val != null)
					return (CellClickAction)val;
				return CellClickAction.CellSelect;
			}
			set { ViewState["CellClickActionDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the grid that owns this layout.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public UltraWebGrid Grid
		{
			get { return grid; }
			set { grid = value; }
		}

		/// <summary>
		/// Gets or sets whether column footers are shown by default.
		/// </summary>
		[DefaultValue(typeof(ShowMarginInfo), "No"), NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_ColFootersVisibleDefault"), LocalizedCategory("LC_Appearance")]
		public ShowMarginInfo ColFootersVisibleDefault
		{
			get
			{
				object val = ViewState["ColFootersVisibleDefault"];
				if (val != null)
					return (ShowMarginInfo)val;
				return ShowMarginInfo.No;
			}
			set { ViewState["ColFootersVisibleDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets whether column headers are shown by default.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_ColHeadersVisibleDefault"), NotifyParentProperty(true)]
		[DefaultValue(typeof(ShowMarginInfo), "Yes"), LocalizedCategory("LC_Appearance")]
		public ShowMarginInfo ColHeadersVisibleDefault
		{
			get
			{
				object val = ViewState["ColHeadersVisibleDefault"];
				if (val != null)
					return (ShowMarginInfo)val;
				return ShowMarginInfo.Yes;
			}
			set { ViewState["ColHeadersVisibleDefault"] = value; }
		}

		[Browsable(false)]
		internal string Position
		{
			get { return position; }
			set { position = value; }
		}

		[Browsable(false)]
		internal string Left
		{
			get { return left; }
			set { left = value; }
		}

		[Browsable(false)]
		internal string Top
		{
			get { return top; }
			set { top = value; }
		}

		/// <summary>
		/// Gets the collection of selected rows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public SelectedRowsCollection SelectedRows
		{
			get { return selectedRows; }
		}

		/// <summary>
		/// Gets the collection of selected cells.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedCellsCollection SelectedCells
		{
			get { return selectedCells; }
		}

		/// <summary>
		/// Gets the collection of selected columns.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public SelectedColsCollection SelectedColumns
		{
			get { return selectedColumns; }
		}

		/// <summary>
		/// Gets the group-by box of the grid.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), LocalizedDescription("LD_UltraGridLayout_P_GroupByBox")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public GroupByBox GroupByBox
		{
			get { return groupByBox; }
		}
		internal void setGroupByBox(GroupByBox gbb)
		{
			groupByBox = gbb;
		}

		/// <summary>
		/// Gets or sets whether the grid manages its rows internally.
		/// </summary>
		[DefaultValue(false), LocalizedDescription("LD_UltraGridLayout_P_EnableInternalRowsManagement")]
		[LocalizedCategory("LC_Data"), NotifyParentProperty(true)]
		public bool EnableInternalRowsManagement
		{
			get
			{
				object val = ViewState["EnableInternalRowsManagement"];
				return val != null && (bool)val;
			}
			set { ViewState["EnableInternalRowsManagement"] = value; }
		}

		/// <summary>
		/// Gets or sets whether columns can be moved by default.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraGridLayout_P_AllowColumnMoveDefault1"), DefaultValue(AllowColumnMoving.None)]
		public AllowColumnMoving AllowColumnMovingDefault
		{
			get
			{
				object val = ViewState["AllowColumnMovingDefault"];
				if (val != null)
					return (AllowColumnMoving)val;
				return AllowColumnMoving.None;
			}
			set
			{
				// OnClient moving is accepted only while the grid renders at the Xml browser
				// level, or when no grid is attached yet.
				if (value == AllowColumnMoving.OnClient && Grid != null && Grid.Browser != BrowserLevel.Xml)
					return;
				ViewState["AllowColumnMovingDefault"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the default action when a column header is clicked.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_HeaderClickActionDefault"), DefaultValue(typeof(HeaderClickAction), "Select")]
		[NotifyParentProperty(true), LocalizedCategory("LC_Behavior")]
		public HeaderClickAction HeaderClickActionDefault
		{
			get
			{
				object val = ViewState["HeaderClickActionDefault"];
				if (val != null)
					return (HeaderClickAction)val;
				return HeaderClickAction.Select;
			}
			set { ViewState["HeaderClickActionDefault"] = value; }
		}

		/// <summary>
		/// Gets the add-new box of the grid.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_AddNewBox")]
		[TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty)]
		public AddNewBox AddNewBox
		{
			get
			{
				if (addNewBox == null)
				{
					addNewBox = new AddNewBox();
					if (IsTrackingViewState)
						((IStateManager)addNewBox).TrackViewState();
					// A lazily created add-new box gets its layout back-reference here. The
					// constructor only sets it when the box already exists, which it does not at
					// that point.
					addNewBox.lo = this;
				}
				return addNewBox;
			}
		}
		internal void setAddNewBox(AddNewBox anb)
		{
			addNewBox = anb;
		}

		/// <summary>
		/// Gets the object that describes how the active cell or row is shown.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_ActivationObject"), NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance"), PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ActivationObject ActivationObject
		{
			get
			{
				if (activationObject == null)
				{
					activationObject = new ActivationObject();
					if (IsTrackingViewState)
						((IStateManager)activationObject).TrackViewState();
				}
				return activationObject;
			}
		}
		internal void setActivationObject(ActivationObject ao)
		{
			activationObject = ao;
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="AddNewBox"/> has been created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasAddNewBox
		{
			get { return addNewBox != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="ActivationObject"/> has been created.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasActivationObject
		{
			get { return activationObject != null; }
		}

		/// <summary>
		/// Gets or sets whether the grid is rendered in compact form.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_CompactRendering"), LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true), DefaultValue(true)]
		public bool CompactRendering
		{
			get
			{
				object val = ViewState["CompactRendering"];
				return val == null || (bool)val;
			}
			set { ViewState["CompactRendering"] = value; }
		}

		/// <summary>
		/// Gets or sets the century used for two-digit years. Only non-negative multiples of 100 are accepted.
		/// </summary>
		[Category("Behavior"), DefaultValue(1900)]
		[LocalizedDescription("LD_UltraGridLayout_P_DefaultCentury"), NotifyParentProperty(true)]
		public int DefaultCentury
		{
			get
			{
				object val = ViewState["DefaultCentury"];
				if (val != null)
					return (int)val;
				return 1900;
			}
			set
			{
				// Only non-negative multiples of 100 are stored. 2000 is accepted. 1950 is
				// dropped, since 1950 / 100 * 100 is 1900.
				if (value < 0 || value / 100 * 100 != value)
					return;
				ViewState["DefaultCentury"] = value;
			}
		}

		/// <summary>
		/// Gets or sets which margins of the grid stay in place while scrolling.
		/// </summary>
		[DefaultValue(Infragistics.WebUI.UltraWebGrid.StationaryMargins.No), LocalizedDescription("LD_UltraGridLayout_P_StationaryView")]
		[NotifyParentProperty(true), LocalizedCategory("LC_Behavior")]
		public StationaryMargins StationaryMargins
		{
			get
			{
				object val = ViewState["StationaryMargins"];
				if (val != null)
					return (StationaryMargins)val;
				return Infragistics.WebUI.UltraWebGrid.StationaryMargins.No;
			}
			set
			{
				// The margins are stored first, then the layout is forced to Fixed, which the
				// TableLayout setter always accepts.
				ViewState["StationaryMargins"] = value;
				if (value != Infragistics.WebUI.UltraWebGrid.StationaryMargins.No)
					this.TableLayout = Infragistics.WebUI.UltraWebGrid.TableLayout.Fixed;
			}
		}

		/// <summary>
		/// Gets or sets the read-only mode of the grid. Setting it turns off editing features that don't apply.
		/// </summary>
		[LocalizedCategory("LC_Data"), NotifyParentProperty(true)]
		[LocalizedDescription("LD_UltraGridLayout_P_ReadOnly"), DefaultValue(Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet)]
		public ReadOnly ReadOnly
		{
			get
			{
				object val = ViewState["ReadOnly"];
				if (val != null)
					return (ReadOnly)val;
				return Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet;
			}
			set
			{
				// The value is stored before the cascade below, so the setters it calls already
				// see the grid as read-only.
				ViewState["ReadOnly"] = value;
				if (value != Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet)
				{
					// Read-only rendering does not use the XML browser level, so that level is
					// lowered to Auto.
					if (Grid != null && Grid.Browser == BrowserLevel.Xml)
						Grid.Browser = BrowserLevel.Auto;
					// The LoadOnDemand setter accepts NotSet even while read-only, so this always
					// takes effect.
					if (this.LoadOnDemand != Infragistics.WebUI.UltraWebGrid.LoadOnDemand.NotSet)
						this.LoadOnDemand = Infragistics.WebUI.UltraWebGrid.LoadOnDemand.NotSet;
					// The ViewType setter refuses OutlookGroupBy while read-only. Switching to
					// Hierarchical also clears the group-by columns of every band.
					if (this.ViewType == Infragistics.WebUI.UltraWebGrid.ViewType.OutlookGroupBy)
						this.ViewType = Infragistics.WebUI.UltraWebGrid.ViewType.Hierarchical;
					if (AllowUpdateDefault == AllowUpdate.Yes || AllowUpdateDefault == AllowUpdate.RowTemplateOnly)
						AllowUpdateDefault = AllowUpdate.No;
					// Reading AddNewBox creates it if it does not exist yet, so a read-only layout
					// always ends up with a hidden add-new box.
					if (!this.AddNewBox.Hidden)
						this.AddNewBox.Hidden = true;
					// Band and column edit permissions are reset to NotSet rather than No, so they
					// fall back to the layout default, which is already No at this point.
					for (int i = 0; i < Bands.Count; i++)
					{
						if (Bands[i].AllowUpdate == AllowUpdate.Yes || Bands[i].AllowUpdate == AllowUpdate.RowTemplateOnly)
							Bands[i].AllowUpdate = AllowUpdate.NotSet;
						for (int j = 0; j < Bands[i].Columns.Count; j++)
						{
							if (Bands[i].Columns[j].AllowUpdate == AllowUpdate.Yes || Bands[i].Columns[j].AllowUpdate == AllowUpdate.RowTemplateOnly)
								Bands[i].Columns[j].AllowUpdate = AllowUpdate.NotSet;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the default border collapse mode. Fixed headers always use separate borders.
		/// </summary>
		[NotifyParentProperty(true), LocalizedDescription("LD_UltraGridLayout_P_BorderCollapseDefault")]
		[LocalizedCategory("LC_Appearance"), DefaultValue(BorderCollapse.Collapse)]
		public BorderCollapse BorderCollapseDefault
		{
			get
			{
				object val = ViewState["BorderCollapseDefault"];
				if (val != null)
					return (BorderCollapse)val;
				return BorderCollapse.Collapse;
			}
			set
			{
				// While fixed headers are on, every value is stored as Separate, because fixed
				// headers need separate borders.
				if (UseFixedHeaders)
				{
					ViewState["BorderCollapseDefault"] = BorderCollapse.Separate;
					return;
				}
				ViewState["BorderCollapseDefault"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the default style of the row expansion area.
		/// </summary>
		[Editor(styleEditorType, typeof(UITypeEditor)), NotifyParentProperty(true)]
		[DefaultValue(null), LocalizedDescription("LD_UltraGridLayout_P_RowExpAreaStyleDefault")]
		[PersistenceMode(PersistenceMode.InnerProperty), LocalizedCategory("LC_Styles")]
		public GridItemStyle RowExpAreaStyleDefault
		{
			get
			{
				if (rowExpAreaStyleDefault == null)
					rowExpAreaStyleDefault = new GridItemStyle(IsTrackingViewState);
				return rowExpAreaStyleDefault;
			}
			set { rowExpAreaStyleDefault = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle RowExpAreaStyleMerged
		{
			get
			{
				if (rowExpAreaStyleMerged == null)
				{
					rowExpAreaStyleMerged = new GridItemStyle();
					if (HasRowExpAreaStyleDefault)
						rowExpAreaStyleMerged.CopyFrom(RowExpAreaStyleDefault);
					// Only background and padding come from the header style. The border widening
					// below runs whether or not MergeStyles is on.
					if (MergeStyles)
						rowExpAreaStyleMerged.MergeWith(HeaderStyleMerged, "background;padding");

					// widen the left padding by the header's left border
					if (HeaderStyleMerged.HasBorderDetails && !HeaderStyleMerged.BorderDetails.WidthLeft.IsEmpty)
					{
						// Each side is widened by the header's border on that side. A
						// side-specific border width wins over the general BorderWidth. With 3px
						// of left padding and a 1px header border, the padding becomes 4px.
						if (rowExpAreaStyleMerged.Padding.Left.IsEmpty)
							rowExpAreaStyleMerged.Padding.Left = HeaderStyleMerged.BorderDetails.WidthLeft;
						else
							rowExpAreaStyleMerged.Padding.Left = (Unit)(int)(rowExpAreaStyleMerged.Padding.Left.Value + HeaderStyleMerged.BorderDetails.WidthLeft.Value);
					}
					else if (!HeaderStyleMerged.BorderWidth.IsEmpty)
					{
						if (rowExpAreaStyleMerged.Padding.Left.IsEmpty)
							rowExpAreaStyleMerged.Padding.Left = HeaderStyleMerged.BorderWidth;
						else
							rowExpAreaStyleMerged.Padding.Left = (Unit)(int)(rowExpAreaStyleMerged.Padding.Left.Value + HeaderStyleMerged.BorderWidth.Value);
					}

					// widen the right padding by the header's right border
					if (HeaderStyleMerged.HasBorderDetails && !HeaderStyleMerged.BorderDetails.WidthRight.IsEmpty)
					{
						// The right side follows the same rule as the left.
						if (rowExpAreaStyleMerged.Padding.Right.IsEmpty)
							rowExpAreaStyleMerged.Padding.Right = HeaderStyleMerged.BorderDetails.WidthRight;
						else
							rowExpAreaStyleMerged.Padding.Right = (Unit)(int)(rowExpAreaStyleMerged.Padding.Right.Value + HeaderStyleMerged.BorderDetails.WidthRight.Value);
					}
					else if (!HeaderStyleMerged.BorderWidth.IsEmpty)
					{
						if (rowExpAreaStyleMerged.Padding.Right.IsEmpty)
							rowExpAreaStyleMerged.Padding.Right = HeaderStyleMerged.BorderWidth;
						else
							rowExpAreaStyleMerged.Padding.Right = (Unit)(int)(rowExpAreaStyleMerged.Padding.Right.Value + HeaderStyleMerged.BorderWidth.Value);
					}
				}
				return rowExpAreaStyleMerged;
			}
			set { rowExpAreaStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets whether columns are generated from the data source.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_AutoGenerateColumns"), LocalizedCategory("LC_Data")]
		[DefaultValue(true), NotifyParentProperty(true)]
		public bool AutoGenerateColumns
		{
			get
			{
				object val = ViewState["AutoGenerateColumns"];
				return val == null || (bool)val;
			}
			set { ViewState["AutoGenerateColumns"] = value; }
		}

		/// <summary>
		/// Gets or sets how rows are loaded on demand.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_LoadOnDemand"), DefaultValue(Infragistics.WebUI.UltraWebGrid.LoadOnDemand.NotSet)]
		[NotifyParentProperty(true), LocalizedCategory("LC_Behavior")]
		public LoadOnDemand LoadOnDemand
		{
			get
			{
				object val = ViewState["LoadOnDemand"];
				if (val != null)
					return (LoadOnDemand)val;
				return Infragistics.WebUI.UltraWebGrid.LoadOnDemand.NotSet;
			}
			set
			{
				// While ReadOnly is set, only NotSet is accepted here. Other values are dropped.
				if (this.ReadOnly == Infragistics.WebUI.UltraWebGrid.ReadOnly.NotSet
					|| value == Infragistics.WebUI.UltraWebGrid.LoadOnDemand.NotSet)
				{
					// XML load-on-demand needs the grid's browser level to be Xml. Otherwise the
					// value is dropped. With no grid attached it is accepted.
					if (value == Infragistics.WebUI.UltraWebGrid.LoadOnDemand.Xml && Grid != null && Grid.Browser != BrowserLevel.Xml)
						return;
					// XML load-on-demand and paging do not combine, so paging is turned off.
					if (value == Infragistics.WebUI.UltraWebGrid.LoadOnDemand.Xml && this.Pager != null && this.Pager.AllowPaging)
						this.Pager.AllowPaging = false;
					ViewState["LoadOnDemand"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets when scroll bars are shown.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_ScrollBar"), DefaultValue(Infragistics.WebUI.UltraWebGrid.ScrollBar.Auto)]
		[NotifyParentProperty(true), LocalizedCategory("LC_Appearance")]
		public ScrollBar ScrollBar
		{
			get
			{
				object val = ViewState["ScrollBar"];
				if (val != null)
					return (ScrollBar)val;
				return Infragistics.WebUI.UltraWebGrid.ScrollBar.Auto;
			}
			set { ViewState["ScrollBar"] = value; }
		}

		/// <summary>
		/// Gets or sets which scroll bars are shown.
		/// </summary>
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_UltraGridLayout_P_ScrollBarView")]
		[DefaultValue(Infragistics.WebUI.UltraWebGrid.ScrollBarView.Both), NotifyParentProperty(true)]
		public ScrollBarView ScrollBarView
		{
			get
			{
				object val = ViewState["ScrollBarView"];
				if (val != null)
					return (ScrollBarView)val;
				return Infragistics.WebUI.UltraWebGrid.ScrollBarView.Both;
			}
			set { ViewState["ScrollBarView"] = value; }
		}

		/// <summary>
		/// Gets or sets the message shown when the grid has no data.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(noDataMessage)]
		[LocalizedDescription("LD_UltraGridLayout_P_NoDataMessage"), LocalizedCategory("LC_Appearance")]
		public string NoDataMessage
		{
			get
			{
				object val = ViewState["NoDataMessage"];
				if (val != null)
					return (string)val;
				return noDataMessage;
			}
			set { ViewState["NoDataMessage"] = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="Strings"/> object has been created.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasStrings
		{
			get { return strings != null; }
		}

		/// <summary>
		/// Gets or sets the texts used by the grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), LocalizedDescription("LD_UltraGridLayout_P_Strings")]
		[TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance"), PersistenceMode(PersistenceMode.InnerProperty)]
		public Strings Strings
		{
			get
			{
				if (strings == null)
				{
					strings = new Strings();
					strings.lo = this;
					if (IsTrackingViewState)
						((IStateManager)strings).TrackViewState();
				}
				return strings;
			}
			set { strings = value; }
		}

		/// <summary>
		/// Same as <see cref="Section508Compliant"/>.
		/// </summary>
		/// <exclude/>
		[DefaultValue(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool Section508Complaint
		{
			// This is an alias. Both names read and write the same Section508Compliant key.
			get { return Section508Compliant; }
			set { Section508Compliant = value; }
		}

		/// <summary>
		/// Gets or sets whether the grid renders for Section 508 accessibility.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_Section508Compliant"), NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance"), DefaultValue(false)]
		public bool Section508Compliant
		{
			get
			{
				object val = ViewState["Section508Compliant"];
				return val != null && (bool)val;
			}
			set { ViewState["Section508Compliant"] = value; }
		}

		/// <summary>
		/// Gets or sets the direction of tabbing between cells.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_TabDirection"), DefaultValue(Infragistics.WebUI.UltraWebGrid.TabDirection.LeftToRight)]
		[LocalizedCategory("LC_Behavior"), NotifyParentProperty(true)]
		public TabDirection TabDirection
		{
			get
			{
				object val = ViewState["TabDirection"];
				if (val != null)
					return (TabDirection)val;
				return Infragistics.WebUI.UltraWebGrid.TabDirection.LeftToRight;
			}
			set { ViewState["TabDirection"] = value; }
		}

		/// <summary>
		/// Gets or sets the vertical scroll position of the grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int ScrollTop
		{
			get { return scrollTop; }
			set { scrollTop = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal scroll position of the grid.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ScrollLeft
		{
			get { return scrollLeft; }
			set { scrollLeft = value; }
		}

		/// <summary>
		/// Gets or sets whether headers stay fixed while scrolling. This requires a fixed table layout and separate borders.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_UseFixedHeaders"), LocalizedCategory("LC_Behavior")]
		[DefaultValue(false), NotifyParentProperty(true)]
		public bool UseFixedHeaders
		{
			get
			{
				object val = ViewState["UseFixedHeaders"];
				return val != null && (bool)val;
			}
			set
			{
				// The flag is stored first. The TableLayout setter below then accepts Fixed, and
				// BorderCollapseDefault sees fixed headers and stores Separate.
				ViewState["UseFixedHeaders"] = value;
				if (value)
				{
					if (this.TableLayout != Infragistics.WebUI.UltraWebGrid.TableLayout.Fixed)
						this.TableLayout = Infragistics.WebUI.UltraWebGrid.TableLayout.Fixed;
					// The layout default becomes Separate. Bands that asked for Collapse are set
					// to NotSet so they inherit it.
					if (BorderCollapseDefault != BorderCollapse.Separate)
						BorderCollapseDefault = BorderCollapse.Separate;
					for (int i = 0; i < Bands.Count; i++)
					{
						if (Bands[i].BorderCollapse == BorderCollapse.Collapse)
							Bands[i].BorderCollapse = BorderCollapse.NotSet;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the default indicator shown on fixed headers.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_FixedHeaderIndicatorDefault"), DefaultValue(typeof(FixedHeaderIndicator), "None")]
		[NotifyParentProperty(true)]
		public FixedHeaderIndicator FixedHeaderIndicatorDefault
		{
			get
			{
				object val = ViewState["FixedHeaderIndicatorDefault"];
				if (val != null)
					return (FixedHeaderIndicator)val;
				return FixedHeaderIndicator.None;
			}
			set { ViewState["FixedHeaderIndicatorDefault"] = value; }
		}

		/// <summary>
		/// Gets or sets the default style of fixed cells.
		/// </summary>
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(null)]
		[LocalizedCategory("LC_Styles"), Editor(styleEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_UltraGridLayout_P_FixedCellStyleDefault")]
		public GridItemStyle FixedCellStyleDefault
		{
			get
			{
				// While allowStyleCreation is false, this getter may return null. Callers check
				// HasFixedCellStyleDefault first.
				if (fixedCellStyleDefault == null && allowStyleCreation)
					fixedCellStyleDefault = new GridItemStyle(IsTrackingViewState);
				return fixedCellStyleDefault;
			}
			set { fixedCellStyleDefault = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle FixedCellStyleMerged
		{
			get
			{
				if (fixedCellStyleMerged == null)
				{
					fixedCellStyleMerged = new GridItemStyle();
					if (HasFixedCellStyleDefault)
						fixedCellStyleMerged.CopyFrom(FixedCellStyleDefault);
					if (MergeStyles)
						fixedCellStyleMerged.MergeWith(RowStyleMerged);
				}
				return fixedCellStyleMerged;
			}
			set { fixedCellStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the default style of fixed headers.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), LocalizedCategory("LC_Styles")]
		[Editor(styleEditorType, typeof(UITypeEditor)), LocalizedDescription("LD_UltraGridLayout_P_FixedHeaderStyleDefault")]
		[DefaultValue(null)]
		public GridItemStyle FixedHeaderStyleDefault
		{
			get
			{
				if (fixedHeaderStyleDefault == null && allowStyleCreation)
					fixedHeaderStyleDefault = new GridItemStyle(IsTrackingViewState);
				return fixedHeaderStyleDefault;
			}
			set { fixedHeaderStyleDefault = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle FixedHeaderStyleMerged
		{
			get
			{
				if (fixedHeaderStyleMerged == null)
				{
					fixedHeaderStyleMerged = new GridItemStyle();
					if (HasFixedHeaderStyleDefault)
						fixedHeaderStyleMerged.CopyFrom(FixedHeaderStyleDefault);
					if (MergeStyles)
						fixedHeaderStyleMerged.MergeWith(HeaderStyleMerged);
				}
				return fixedHeaderStyleMerged;
			}
			set { fixedHeaderStyleMerged = value; }
		}

		/// <summary>
		/// Gets or sets the default style of fixed footers.
		/// </summary>
		[DefaultValue(null), NotifyParentProperty(true), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty), Editor(styleEditorType, typeof(UITypeEditor))]
		[LocalizedDescription("LD_UltraGridLayout_P_FixedFooterStyleDefault")]
		public GridItemStyle FixedFooterStyleDefault
		{
			get
			{
				if (fixedFooterStyleDefault == null && allowStyleCreation)
					fixedFooterStyleDefault = new GridItemStyle(IsTrackingViewState);
				return fixedFooterStyleDefault;
			}
			set { fixedFooterStyleDefault = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal GridItemStyle FixedFooterStyleMerged
		{
			get
			{
				if (fixedFooterStyleMerged == null)
				{
					fixedFooterStyleMerged = new GridItemStyle();
					if (HasFixedFooterStyleDefault)
						fixedFooterStyleMerged.CopyFrom(FixedFooterStyleDefault);
					// Fixed footers derive from the merged fixed header style, which in turn
					// derives from the header style.
					if (MergeStyles)
						fixedFooterStyleMerged.MergeWith(FixedHeaderStyleMerged);
				}
				return fixedFooterStyleMerged;
			}
			set { fixedFooterStyleMerged = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="FixedCellStyleDefault"/> has been initialized.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool HasFixedCellStyleDefault
		{
			get { return fixedCellStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="FixedHeaderStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFixedHeaderStyleDefault
		{
			get { return fixedHeaderStyleDefault != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="FixedFooterStyleDefault"/> has been initialized.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFixedFooterStyleDefault
		{
			get { return fixedFooterStyleDefault != null; }
		}

		/// <summary>
		/// Gets or sets how fixed columns scroll.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_FixedColumnScrollType"), NotifyParentProperty(true)]
		[DefaultValue(typeof(FixedColumnScrollType), "Pixel")]
		public FixedColumnScrollType FixedColumnScrollType
		{
			get
			{
				object val = ViewState["FixedColumnScrollType"];
				if (val != null)
					return (FixedColumnScrollType)val;
				return Infragistics.WebUI.UltraWebGrid.FixedColumnScrollType.Pixel;
			}
			set { ViewState["FixedColumnScrollType"] = value; }
		}

		#endregion Properties

		/// <summary>
		/// Loads previously saved grid persisted layout information stored in an XML string.
		/// </summary>
		/// <param name="xmlString">String containing XML content to be loaded into the grid.</param>
		public void LoadLayout(string xmlString)
		{
			LoadLayout(xmlString,
				true,
				true,
				true,
				true);
		}
		/// <summary>
		/// Loads previously saved grid layout information stored in XML string.
		/// </summary>
		/// <param name="xmlString">String containing XML content to be loaded into the grid.</param>
		/// <param name="bReadStyles">Restore style properties.</param>
		/// <param name="bReadBehaviors">Restore behavior properties.</param>
		/// <param name="bReadColumns">Restore column/band properties.</param>
		/// <param name="bReadData">Restore data.</param>
		public void LoadLayout(string xmlString,
			bool bReadStyles,
			bool bReadBehaviors,
			bool bReadColumns,
			bool bReadData
			)
		{
			// With XmlNodeType.Document, the string is parsed as the XML text itself, not as a
			// file name or url.
			System.Xml.XmlTextReader xmlReader = new XmlTextReader(xmlString, XmlNodeType.Document, (System.Xml.XmlParserContext)null);
			// Without a resolver, external entities and DTDs named in the document are not
			// fetched.
			xmlReader.XmlResolver = null;
			LoadLayout(xmlReader, 
				bReadStyles,
				bReadBehaviors,
				bReadColumns,
				bReadData
				);
			xmlReader.Close();
		}
		/// <summary>
		/// Loads previously saved grid persisted layout information from an XML file.
		/// </summary>
		/// <param name="xmlReader">A file reference of reader type .<see cref="XmlTextReader"/>.</param>
		public void LoadLayout(XmlTextReader xmlReader) 
		{
			LoadLayout(  xmlReader, 
				true,
				true,
				true,
				true);
		}
		/// <summary>
		/// Loads previously saved grid persisted layout information stored from an XML file.
		/// </summary>
		/// <param name="xmlReader">An object of type <see cref="System.Xml.XmlTextReader"/> containing a reference to the file</param>
		/// <param name="bReadStyles">Restore style properties.</param>
		/// <param name="bReadBehaviors">Restore behavior properties.</param>
		/// <param name="bReadColumns">Restore column/band properties.</param>
		/// <param name="bReadData">Restore data.</param>
		public void LoadLayout(XmlTextReader xmlReader,
			bool bReadStyles,
			bool bReadBehaviors,
			bool bReadColumns,
			bool bReadData
			)
		{
			XmlRead loader = new XmlRead();
			loader.LoadLayout(this, xmlReader, bReadStyles, bReadBehaviors, bReadColumns, bReadData);
		}
		/// <summary>
		/// Saves persisted grid layout information to an XML file.
		/// </summary>
		/// <param name="filename">The full path of the XML file and it filename to be saved.</param>
		public void SaveLayout(
			string filename
			) 
		{
			SaveLayout( filename,
				true,
				true,
				true,
				true);
		}
		/// <summary>
		/// Saves persisted grid layout information to an XML file.
		/// </summary>
		/// <param name="filename">The full path of the XML file and it filename to be saved.</param>
		/// <param name="bWriteStyles">Boolean which indicate if style properties should be stored</param>
		/// <param name="bWriteBehaviors">Boolean which indicate if behavior properties should be stored</param>
		/// <param name="bWriteColumns">Boolean which indicate if column/band properties should be stored</param>
		/// <param name="bWriteData">Boolean which indicate if data objects should be stored</param>
		public void SaveLayout(
			string filename,
			bool bWriteStyles, 
			bool bWriteBehaviors,
			bool bWriteColumns,
			bool bWriteData) 
		{
			XmlTextWriter xmlWriter = new XmlTextWriter(filename, null);
			SaveLayout(xmlWriter, bWriteStyles, bWriteBehaviors, bWriteColumns, bWriteData);
			xmlWriter.Close();
		}
		/// <summary>
		/// Saves persisted grid layout info to a string. Stores all grid configuration properties.
		/// </summary>
		/// <returns>This method returns the XML data with the grid properties.</returns>
		public string SaveLayout()
		{
			return SaveLayout(true, true, true, true);
		}
		/// <summary>
		/// Saves persisted grid layout info to an XmlTextWriter.
		/// </summary>
		/// <param name="bWriteStyles">Boolean which indicate if style data shoudl be stored</param>
		/// <param name="bWriteBehaviors">Boolean which indicate if behavior data should be stored</param>
		/// <param name="bWriteColumns">Boolean which indicate if column/band data should be stored</param>
		/// <param name="bWriteData">Boolean which indicate if row data should be stored</param>
		/// <returns>This method returns the XML data with the grid properties.</returns>
		public string SaveLayout(bool bWriteStyles, 
			bool bWriteBehaviors,
			bool bWriteColumns,
			bool bWriteData
			)
		{
			Stream stream = null;
			StreamWriter sw = null;
			StreamReader sr = null;
			XmlTextWriter xmlWriter = null;

			stream = new MemoryStream();
			sw = new StreamWriter(stream);
			xmlWriter = new XmlTextWriter(sw);

			SaveLayout(xmlWriter, bWriteStyles, bWriteBehaviors, bWriteColumns, bWriteData);
			// The writer must be flushed before the stream is rewound. Otherwise buffered XML is
			// missing from the text read back.
			xmlWriter.Flush();

			// Reading starts at the beginning of the memory stream, because writing left the
			// position at the end.
			stream.Seek(0, System.IO.SeekOrigin.Begin); 
			sr = new StreamReader(stream);
			string txt = sr.ReadToEnd();
			xmlWriter.Close();
			stream.Close();
			return txt;
		}
		/// <summary>
		/// Saves persisted grid layout information to an XML file using the XmlTextWriter object.
		/// </summary>
		/// <param name="xmlWriter">An XmlTextWriter object.</param>
		public void SaveLayout(XmlTextWriter xmlWriter) 
		{
			SaveLayout(xmlWriter, true,true,true,true);
		}
		/// <summary>
		/// Saves persisted grid layout information to an XML file using the XmlTextWriter object.
		/// </summary>
		/// <param name="xmlWriter">An XmlTextWriter object.</param>
		/// <param name="bWriteStyles">Boolean which indicate if style properties should be stored.</param>
		/// <param name="bWriteBehaviors">Boolean which indicate if behavior properties should be stored</param>
		/// <param name="bWriteColumns">Boolean which indicate if column/band properties should be stored</param>
		/// <param name="bWriteData">Boolean which indicate if data objects should be stored</param>
		public void SaveLayout(XmlTextWriter xmlWriter,bool bWriteStyles, bool bWriteBehaviors, bool bWriteColumns, bool bWriteData) 
		{
			XmlWrite writer = new XmlWrite();
			writer.SaveLayout(this, xmlWriter, bWriteStyles, bWriteBehaviors, bWriteColumns, bWriteData);
		}
		/// <summary>
		/// Converts the UltraGridLayout object's value to a human readable string. This method allways returns an empty string.
		/// </summary>
		/// <returns>Returns an empty string.</returns>
		public override string ToString() 
		{
			return "";
		}
		/// <summary>
		/// Causes the grid to clear all values and release all objects.
		/// </summary>
		public void Reset() 
		{
			// Dropping the state bag returns every ViewState-backed property to its default at
			// once. Style objects are reset only if they were ever created.
			this._viewState = null;
			if (this.HasActivationObject) this.ActivationObject.Reset();
			if (this.HasAddNewBox) this.AddNewBox.Reset();
			if (this.HasEditCellStyleDefault) this.EditCellStyleDefault.Reset();
			if (this.HasFooterStyleDefault) this.FooterStyleDefault.Reset();
			if (this.HasFrameStyle) this.FrameStyle.Reset();
			// The group-by box and the pager always exist, so they are reset without a check.
			this.GroupByBox.Reset();
			if (this.HasGroupByRowStyleDefault) this.GroupByRowStyleDefault.Reset();
			if (this.HasHeaderStyleDefault) this.HeaderStyleDefault.Reset();
			if (this.HasImageUrls) this.ImageUrls.Reset();
			this.Pager.Reset();
			if (this.HasRowAlternateStyleDefault) this.RowAlternateStyleDefault.Reset();
			if (this.HasRowSelectorStyleDefault) this.RowSelectorStyleDefault.Reset();
			if (this.HasRowStyleDefault) this.RowStyleDefault.Reset();
			if (this.HasRowExpAreaStyleDefault) this.RowExpAreaStyleDefault.Reset();
			if (this.HasSelectedGroupByRowStyleDefault) this.SelectedGroupByRowStyleDefault.Reset();
			if (this.HasSelectedHeaderStyleDefault) this.SelectedHeaderStyleDefault.Reset();
			if (this.HasSelectedRowStyleDefault) this.SelectedRowStyleDefault.Reset();
			if (this.HasStrings) this.Strings.Reset();
			if (this.HasFixedCellStyleDefault) this.FixedCellStyleDefault.Reset();
			if (this.HasFixedHeaderStyleDefault) this.FixedHeaderStyleDefault.Reset();
			if (this.HasFixedFooterStyleDefault) this.FixedFooterStyleDefault.Reset();
		}
		/// <summary>
		/// Creates a clone of this UltraGridLayout.
		/// </summary>
		/// <returns>Object - A UltraGridLayout object that is a clone of this instance.</returns>
		public UltraGridLayout Clone() 
		{
			UltraGridLayout cloned = new UltraGridLayout();

			cloned.CopyFrom(this);

			return cloned;
		}

		/// <summary>
		/// Copies the property values from an instance of the <see cref="UltraGridLayout"/>
		/// class into this instance.
		/// </summary>
		/// <remarks>
		/// The grid reference, the default properties, the styles and the sub-objects are copied.
		/// The bands and rows are rebuilt from the source, and the selected rows, cells and columns
		/// as well as the active row or cell are mapped onto the new rows.
		/// </remarks>
		/// <param name="passin">An <see cref="UltraGridLayout"/> object whose properties are to be copied.</param>
		public UltraGridLayout CopyFrom(UltraGridLayout passin) 
		{
			// if passin is this, return
			//
			if (passin == this)
				return this;

			// The grid reference is shared, not copied.
			Grid = passin.Grid;

			// ActivationObject, ClientSideEvents, ImageUrls and Strings are read through their
			// getters, so both layouts end up with these objects even if the source never created
			// them.
			this.ActivationObject.CopyFrom(passin.ActivationObject);
			// Each style is reset first and then copied from the source only when the source has
			// one. Copying from itself would empty a style before reading it, which the check
			// above rules out.
			if (this.HasAddNewBox) this.AddNewBox.Reset();
			if (passin.HasAddNewBox) 
				this.AddNewBox.CopyFrom(passin.AddNewBox);
			this.AllowAddNewDefault = passin.AllowAddNewDefault;
			this.AllowColSizingDefault = passin.AllowColSizingDefault;
			this.AllowDeleteDefault = passin.AllowDeleteDefault;
			this.AllowSortingDefault = passin.AllowSortingDefault;
			// The property setters apply their rules here. At this point this layout's own
			// ReadOnly still holds its previous value, so Yes or RowTemplateOnly can be refused.
			this.AllowUpdateDefault = passin.AllowUpdateDefault;
			this.CellClickActionDefault = passin.CellClickActionDefault;
			this.CellPaddingDefault = passin.CellPaddingDefault;
			this.CellSpacingDefault = passin.CellSpacingDefault;
			this.ClientSideEvents.CopyFrom(passin.ClientSideEvents);
			this.ColFootersVisibleDefault = passin.ColFootersVisibleDefault;
			this.ColHeadersVisibleDefault = passin.ColHeadersVisibleDefault;
			this.ColWidthDefault = passin.ColWidthDefault;
			if (this.HasEditCellStyleDefault) this.EditCellStyleDefault.Reset();
			if (passin.HasEditCellStyleDefault) this.EditCellStyleDefault.CopyFrom(passin.EditCellStyleDefault);
			this.EnableInternalRowsManagement = passin.EnableInternalRowsManagement;
			this.AllowColumnMovingDefault = passin.AllowColumnMovingDefault;
			this.ExpandableDefault = passin.ExpandableDefault;

			if (this.HasFooterStyleDefault) this.FooterStyleDefault.Reset();
			if (passin.HasFooterStyleDefault) this.FooterStyleDefault.CopyFrom(passin.FooterStyleDefault);
			if (this.HasFrameStyle) this.FrameStyle.Reset();
			if (passin.HasFrameStyle) this.FrameStyle.CopyFrom(passin.FrameStyle);
			this.GridLinesDefault = passin.GridLinesDefault;
			this.GroupByBox.CopyFrom(passin.GroupByBox);
			this.GroupByRowDescriptionMaskDefault = passin.GroupByRowDescriptionMaskDefault;
			if (this.HasGroupByRowStyleDefault) this.GroupByRowStyleDefault.Reset();
			if (passin.HasGroupByRowStyleDefault) this.GroupByRowStyleDefault.CopyFrom(passin.GroupByRowStyleDefault);
			this.HeaderClickActionDefault = passin.HeaderClickActionDefault;
			if (this.HasHeaderStyleDefault) this.HeaderStyleDefault.Reset();
			if (passin.HasHeaderStyleDefault) this.HeaderStyleDefault.CopyFrom(passin.HeaderStyleDefault);
			this.ImageUrls.CopyFrom(passin.ImageUrls);
			this.IndentationDefault = passin.IndentationDefault;
			this.JavaScriptFileName = passin.JavaScriptFileName;
			this.JavaScriptFileNameCommon = passin.JavaScriptFileNameCommon;
			this.MergeStyles = passin.MergeStyles;
			this.NullTextDefault = passin.NullTextDefault;
			this.Pager.CopyFrom(passin.Pager);
			if (this.HasRowAlternateStyleDefault) this.RowAlternateStyleDefault.Reset();
			if (passin.HasRowAlternateStyleDefault) this.RowAlternateStyleDefault.CopyFrom(passin.RowAlternateStyleDefault);
			this.RowHeightDefault = passin.RowHeightDefault;
			this.RowSelectorsDefault = passin.RowSelectorsDefault;
			if (this.HasRowSelectorStyleDefault) this.RowSelectorStyleDefault.Reset();
			if (passin.HasRowSelectorStyleDefault) this.RowSelectorStyleDefault.CopyFrom(passin.RowSelectorStyleDefault);
			this.RowSizingDefault = passin.RowSizingDefault;
			if (this.HasRowStyleDefault) this.RowStyleDefault.Reset();
			if (this.HasRowExpAreaStyleDefault) this.RowExpAreaStyleDefault.Reset();
			if (passin.HasRowExpAreaStyleDefault) this.RowExpAreaStyleDefault.CopyFrom(passin.RowExpAreaStyleDefault);
			if (passin.HasRowStyleDefault) this.RowStyleDefault.CopyFrom(passin.RowStyleDefault);
			if (this.HasSelectedGroupByRowStyleDefault) this.SelectedGroupByRowStyleDefault.Reset();
			if (passin.HasSelectedGroupByRowStyleDefault) this.SelectedGroupByRowStyleDefault.CopyFrom(passin.SelectedGroupByRowStyleDefault);
			if (this.HasSelectedHeaderStyleDefault) this.SelectedHeaderStyleDefault.Reset();
			if (passin.HasSelectedHeaderStyleDefault) this.SelectedHeaderStyleDefault.CopyFrom(passin.SelectedHeaderStyleDefault);
			if (this.HasSelectedRowStyleDefault) this.SelectedRowStyleDefault.Reset();
			if (passin.HasSelectedRowStyleDefault) this.SelectedRowStyleDefault.CopyFrom(passin.SelectedRowStyleDefault);
			this.SelectTypeCellDefault = passin.SelectTypeCellDefault;
			this.SelectTypeColDefault = passin.SelectTypeColDefault;
			this.SelectTypeRowDefault = passin.SelectTypeRowDefault;
			// TableLayout is set while this layout's StationaryMargins and UseFixedHeaders still
			// hold their previous values. The setter refuses Auto if either one is on.
			this.TableLayout = passin.TableLayout;
			// ViewType is copied before ReadOnly. A read-only source never holds OutlookGroupBy,
			// because its own ReadOnly setter switched that to Hierarchical.
			this.ViewType = passin.ViewType;
			this.StationaryMargins = passin.StationaryMargins;
			this.CompactRendering = passin.CompactRendering;
			// Copying ReadOnly runs its whole cascade on this layout, including hiding the add-new
			// box copied above.
			this.ReadOnly = passin.ReadOnly;
			this.BorderCollapseDefault = passin.BorderCollapseDefault;
			this.AutoGenerateColumns = passin.AutoGenerateColumns;
			// LoadOnDemand comes after ReadOnly, so while read-only only NotSet is accepted.
			this.LoadOnDemand = passin.LoadOnDemand;
			this.ScrollBar = passin.ScrollBar;
			this.ScrollBarView = passin.ScrollBarView;
			this.NoDataMessage = passin.NoDataMessage;
			this.Strings.CopyFrom(passin.Strings);
			if (this.HasFixedCellStyleDefault) this.FixedCellStyleDefault.Reset();
			if (passin.HasFixedCellStyleDefault) this.FixedCellStyleDefault.CopyFrom(passin.FixedCellStyleDefault);
			if (this.HasFixedHeaderStyleDefault) this.FixedHeaderStyleDefault.Reset();
			if (passin.HasFixedHeaderStyleDefault) this.FixedHeaderStyleDefault.CopyFrom(passin.FixedHeaderStyleDefault);
			if (this.HasFixedFooterStyleDefault) this.FixedFooterStyleDefault.Reset();
			if (passin.HasFixedFooterStyleDefault) this.FixedFooterStyleDefault.CopyFrom(passin.FixedFooterStyleDefault);
			this.FixedHeaderIndicatorDefault = passin.FixedHeaderIndicatorDefault;
			this.FixedColumnScrollType = passin.FixedColumnScrollType;
			// UseFixedHeaders is copied last among the properties. Turning it on forces a fixed
			// table layout and separate borders, overriding the values copied above.
			this.UseFixedHeaders = passin.UseFixedHeaders;

			// clone the bands...
			//
			this.bands									= new BandsCollection();
			// The new band collection gets its back-reference before any band is added.
			this.bands.lo								= this;
			for (int i = 0, len = passin.Bands.Count; i < len; i++)
			{
				// New bands follow this layout's tracking before the source values are copied in.
				this.Bands.Add(new UltraGridBand(this.IsTrackingViewState));
				this.Bands[i].CopyFrom( passin.Bands[i] );
			}

			// clone the rows...
			//
			this.rows									= new RowsCollection(this.IsTrackingViewState);
			// Band 0 is attached before rows are added, so each added row already resolves its
			// band and layout.
			if (Bands.Count > 0)
				rows.Band								= Bands[0];
			for (int i = 0, len = passin.Rows.Count; i < len; i++ )
			{
				// Each row is tracked but not recorded as a client change.
				this.Rows.Add(new UltraGridRow(this.IsTrackingViewState), true, false);
				// Only top-level rows are copied, and UltraGridRow.CopyFrom does not copy child
				// rows.
				this.Rows[i].CopyFrom( passin.Rows[i] );
			}

			// clone the selected cells
			//
			this.selectedCells							= new SelectedCellsCollection();
			for (int i = 0, len = passin.SelectedCells.Count; i < len; i++)
			{
				// The depth is counted first so the index path can be filled from the deepest row
				// back to the top.
				int rowGenealogyLen						= 1;
				UltraGridCell currCell					= passin.SelectedCells[i];
				UltraGridRow currRow					= currCell.Row;
				while (currRow.ParentRow != null) 
				{
					currRow								= currRow.ParentRow;
					rowGenealogyLen++;
				}

				int[] rowGenealogy						= new int[rowGenealogyLen];
				currRow									= currCell.Row;
				// The path is filled backwards. For a cell in row 1 under top-level row 2, the
				// path becomes [2, 1].
				rowGenealogy[--rowGenealogyLen]			= currRow.Index;
				while (currRow.ParentRow != null) 
				{
					currRow								= currRow.ParentRow;
					rowGenealogy[--rowGenealogyLen]		= currRow.Index;
				}
				RowsCollection currRows					= this.Rows;
				// The path is followed down this layout's rows by position. At every step it needs
				// the same row shape as the source.
				for (int j = 0; j < rowGenealogy.Length; j++)
				{
					currRow								= currRows[rowGenealogy[j]];
					currRows							= currRow.Rows;
				}
				// The cell is matched by column index in the new row.
				this.SelectedCells.Add(currRow.Cells[currCell.Column.Index]);
			}

			// clone the selected cols
			//
			this.selectedColumns						= new SelectedColsCollection();
			// Columns are matched by band index and column index, so the bands must be cloned
			// first, as they are above.
			for (int i = 0, len = passin.SelectedColumns.Count; i < len; i++)
				this.SelectedColumns.Add( this.Bands[passin.SelectedColumns[i].Band.Index].Columns[passin.SelectedColumns[i].Index] );

			// clone the selected rows
			//
			this.selectedRows							= new SelectedRowsCollection();
			for (int i = 0, len = passin.SelectedRows.Count; i < len; i++)
			{
				int rowGenealogyLen						= 1;
				UltraGridRow currRow					= passin.SelectedRows[i];
				while (currRow.ParentRow != null) 
				{
					currRow								= currRow.ParentRow;
					rowGenealogyLen++;
				}

				int[] rowGenealogy						= new int[rowGenealogyLen];
				currRow									= passin.SelectedRows[i];
				rowGenealogy[--rowGenealogyLen]			= currRow.Index;
				while (currRow.ParentRow != null) 
				{
					currRow								= currRow.ParentRow;
					rowGenealogy[--rowGenealogyLen]		= currRow.Index;
				}
				RowsCollection currRows					= this.Rows;
				for (int j = 0; j < rowGenealogy.Length; j++)
				{
					currRow								= currRows[rowGenealogy[j]];
					currRows							= currRow.Rows;
				}
				this.SelectedRows.Add(currRow);
			}
			
			// An active cell takes precedence. Its row becomes active through ActiveRow in any
			// case, so the row branch runs only when no cell is active.
			if (passin.ActiveCell != null)
			{
				int rowGenealogyLen						= 1;
				UltraGridRow currRow					= passin.ActiveCell.Row;
				while (currRow.ParentRow != null) 
				{
					currRow								= currRow.ParentRow;
					rowGenealogyLen++;
				}

				int[] rowGenealogy						= new int[rowGenealogyLen];
				currRow									= passin.ActiveCell.Row;
				rowGenealogy[--rowGenealogyLen]			= currRow.Index;
				while (currRow.ParentRow != null) 
				{
					currRow								= currRow.ParentRow;
					rowGenealogy[--rowGenealogyLen]		= currRow.Index;
				}
				RowsCollection currRows					= this.Rows;
				for (int i = 0; i < rowGenealogy.Length; i++)
				{
					currRow								= currRows[rowGenealogy[i]];
					currRows							= currRow.Rows;
				}
				this.ActiveCell = currRow.Cells[passin.ActiveCell.Column.Index];
			}
			else if (passin.ActiveRow != null)
			{
				int rowGenealogyLen						= 1;
				UltraGridRow currRow					= passin.ActiveRow;
				while (currRow.ParentRow != null) 
				{
					currRow								= currRow.ParentRow;
					rowGenealogyLen++;
				}

				int[] rowGenealogy						= new int[rowGenealogyLen];
				currRow									= passin.ActiveRow;
				rowGenealogy[--rowGenealogyLen]			= currRow.Index;
				while (currRow.ParentRow != null) 
				{
					currRow								= currRow.ParentRow;
					rowGenealogy[--rowGenealogyLen]		= currRow.Index;
				}
				RowsCollection currRows					= this.Rows;
				for (int i = 0; i < rowGenealogy.Length; i++)
				{
					currRow								= currRows[rowGenealogy[i]];
					currRows							= currRow.Rows;
				}
				this.ActiveRow = currRow;
			}

			return this;
		}

		internal void RestoreActiveRow()
		{
			// The string looks like "_2_0". The leading separator is dropped and the parts are
			// parsed as indexes from the top-level rows down.
			if (this.serActiveRowString.Length>0)
			{
				// Int32.Parse throws on a non-numeric part. The rows indexer returns null for an
				// index out of range.
				string[] activeRowGenealogy = this.serActiveRowString.Substring(1).Split(new char[]{'_'});
				UltraGridRow activeRow = this.Rows[Int32.Parse(activeRowGenealogy[0])];
				for (int i = 1; i < activeRowGenealogy.Length && activeRow != null; i++)
				{
					// When a row on the path has no child rows, the walk stops and that row
					// becomes active instead of the deeper one.
					if (!activeRow.HasChildRows)
						break;
					activeRow = activeRow.Rows[Int32.Parse(activeRowGenealogy[i])];
				}
				// MAKE SURE we have an activeRow, otherwise we get a Null Reference Exception
				//
				if (activeRow != null)
					this.ActiveRow = activeRow;
			}
		}

		internal void RestoreActiveCell()
		{
			if (this.serActiveCellString.Length>0)
			{
				string[] activeCellGenealogy = this.serActiveCellString.Substring(1).Split(new char[]{'_'});
				UltraGridRow activeRow = this.Rows[Int32.Parse(activeCellGenealogy[0])];
				// The last part is the column index, so the walk over rows stops one part early.
				// "_2_0_5" selects row 2, then child row 0, then cell 5.
				for (int i = 1; i < activeCellGenealogy.Length-1 && activeRow != null; i++)
				{
					if (!activeRow.HasChildRows)
						break;
					activeRow = activeRow.Rows[Int32.Parse(activeCellGenealogy[i])];
				}
				// MAKE SURE we have an activeRow, otherwise we get a Null Reference Exception
				//
				if (activeRow != null)
					this.ActiveCell = activeRow.Cells[Int32.Parse(activeCellGenealogy[activeCellGenealogy.Length-1])];
			}
		}

		internal bool IsMiddleLevelBrowser()
		{
			if (this.Browser == BrowserTarget.IE5 || this.Browser == BrowserTarget.Net6) 
				return true;
			return false;
		}

		internal bool IsNetscapeUpLevelBrowser()
		{
			if (this.Browser == BrowserTarget.FireFox || this.Browser == BrowserTarget.Net7) 
				return true;
			return false;
		}

		internal bool IsNetscape()
		{
			if (this.Browser == BrowserTarget.Net6 || this.Browser == BrowserTarget.Net4 || this.Browser == BrowserTarget.Net7 || this.Browser == BrowserTarget.FireFox) 
				return true;
			return false;
		}


		/// <summary>
		/// Gets or sets if the <see cref="UltraGridLayout"/> object should track changes to its viewstate.
		/// </summary>
		/// <exclude/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool IsTrackingViewState 
		{
			get { return isTrackingViewState; }
			set { isTrackingViewState = value; }
		}
		/// <summary>
		/// Gets the save state of the <see cref="UltraGridLayout"/> object.
		/// </summary>
		/// <exclude/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual System.Web.UI.StateBag ViewState 
		{
			get 
			{
				if (_viewState == null) 
				{
					// StateBag(false) makes keys case-sensitive, so every property must use
					// exactly the key its getter reads.
					_viewState = new System.Web.UI.StateBag(false);
					if (IsTrackingViewState) 
					{
						((IStateManager) _viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		#region IStateManager interface implementation
		System.Boolean IStateManager.IsTrackingViewState 
		{
			get { return IsTrackingViewState; }
		}

		void IStateManager.LoadViewState(System.Object savedState) 
		{
			if (savedState == null) 
			{
				return;
			}else 
			{
				Object[] viewState = (Object[]) savedState;
				// The saved array has exactly 26 positions, one per sub-object. Any other length
				// is rejected. SaveViewState must fill the same positions in the same order.
				if (viewState.Length != 26) 
				{
					throw new ArgumentException("Invalid ViewState");
				}else 
				{
					// Position 0 is the property state bag. It holds every ViewState-backed
					// property and the serialized active cell and row strings read below.
					if (viewState[0] != null)
						((IStateManager) ViewState).LoadViewState(viewState[0]);
					if (viewState[1] != null)
						((IStateManager) FrameStyle).LoadViewState(viewState[1]);
					if (viewState[2] != null)
						((IStateManager) RowAlternateStyleDefault).LoadViewState(viewState[2]);
					if (viewState[3] != null)
						((IStateManager) EditCellStyleDefault).LoadViewState(viewState[3]);
					if (viewState[4] != null)
						((IStateManager) FooterStyleDefault).LoadViewState(viewState[4]);
					if (viewState[5] != null)
						((IStateManager) HeaderStyleDefault).LoadViewState(viewState[5]);
					if (viewState[6] != null)
						((IStateManager) RowSelectorStyleDefault).LoadViewState(viewState[6]);
					if (viewState[7] != null)
						((IStateManager) SelectedHeaderStyleDefault).LoadViewState(viewState[7]);
					if (viewState[8] != null)
						((IStateManager) RowStyleDefault).LoadViewState(viewState[8]);
					if (viewState[9] != null)
						((IStateManager) GroupByRowStyleDefault).LoadViewState(viewState[9]);
					if (viewState[10] != null)
						((IStateManager) SelectedGroupByRowStyleDefault).LoadViewState(viewState[10]);
					if (viewState[11] != null)
						((IStateManager) SelectedRowStyleDefault).LoadViewState(viewState[11]);
					if (viewState[12] != null)
						((IStateManager) RowExpAreaStyleDefault).LoadViewState(viewState[12]);
					if (viewState[13] != null)
						((IStateManager) SelectedRows).LoadViewState(viewState[13]);
					if (viewState[14] != null) 
						((IStateManager) SelectedCells).LoadViewState(viewState[14]);
					if (viewState[15] != null)
						((IStateManager) SelectedColumns).LoadViewState(viewState[15]);
					if (viewState[16] != null)
						((IStateManager) this.GroupByBox).LoadViewState(viewState[16]);
					if (viewState[17] != null)
						((IStateManager) this.AddNewBox).LoadViewState(viewState[17]);
					if (viewState[18] != null)
						((IStateManager) this.ActivationObject).LoadViewState(viewState[18]);
					if (viewState[19] != null)
						((IStateManager) this.Pager).LoadViewState(viewState[19]);
					// Bands are restored before rows. The Rows getter attaches Bands[0] to the
					// top-level rows, and each child collection picks its band by index + 1, which
					// needs the bands to exist first.
					if (viewState[20] != null)
						((IStateManager) Bands).LoadViewState(viewState[20]);
					if (viewState[21] != null)
						((IStateManager) Rows).LoadViewState(viewState[21]);
					if (viewState[22] != null)
						((IStateManager) this.ImageUrls).LoadViewState(viewState[22]);
					if (viewState[23] != null)
						((IStateManager) this.ClientSideEvents).LoadViewState(viewState[23]);
					if (viewState[24] != null)
						((IStateManager) this.Strings).LoadViewState(viewState[24]);
					// The formula error style takes the last position, 25.
					if (viewState[25] != null)
						((IStateManager) this.FormulaErrorStyleDefault).LoadViewState(viewState[25]);

					// restore the ActiveCell after post-back
					if (this.ViewState["serActiveCellString"] != null)
						this.serActiveCellString = (string)this.ViewState["serActiveCellString"];
					// restore the ActiveRow after post-back
					if (this.ViewState["serActiveRowString"] != null)
						this.serActiveRowString = (string)this.ViewState["serActiveRowString"];
				}
			}
		}

		System.Object IStateManager.SaveViewState() 
		{
			Object[] viewState = new Object[26];
			int i;


			// The active cell and row are written into the state bag before it is saved at
			// position 0, so they travel with it.
			if (this.ActiveCell != null && this.ActiveCell.Row != null && this.ActiveCell.Column != null)
				this.ViewState["serActiveCellString"] = GridRendererBase.concat(new StringBuilder(),this.ActiveCell.Row.GetRowLevel(true),"_",this.ActiveCell.Column.Index.ToString());
			else
				this.ViewState["serActiveCellString"] = null;

			if (this.ActiveRow != null)
				this.ViewState["serActiveRowString"] = this.ActiveRow.GetRowLevel(true);
			else
				this.ViewState["serActiveRowString"] = null;

			
			// The ViewState getter above has already created the bag, so position 0 is always
			// saved from here on.
			if (this._viewState != null) 
				viewState[0] =((IStateManager) this._viewState).SaveViewState();
			if (this.HasFrameStyle)
				viewState[1] = ((IStateManager) this.FrameStyle).SaveViewState();
			if (this.HasRowAlternateStyleDefault)
				viewState[2] = ((IStateManager) this.RowAlternateStyleDefault).SaveViewState();
			if (this.HasEditCellStyleDefault)
				viewState[3] = ((IStateManager) this.EditCellStyleDefault).SaveViewState();
			if (this.HasFooterStyleDefault)
				viewState[4] = ((IStateManager) this.FooterStyleDefault).SaveViewState();
			if (this.HasHeaderStyleDefault)
				viewState[5] = ((IStateManager) this.HeaderStyleDefault).SaveViewState();
			if (this.HasRowSelectorStyleDefault)
				viewState[6] = ((IStateManager) this.RowSelectorStyleDefault).SaveViewState();
			if (this.HasSelectedHeaderStyleDefault)
				viewState[7] = ((IStateManager) this.SelectedHeaderStyleDefault).SaveViewState();
			if (this.HasRowStyleDefault)
				viewState[8] = ((IStateManager) this.RowStyleDefault).SaveViewState();
			if (this.HasGroupByRowStyleDefault)
				viewState[9] = ((IStateManager) this.GroupByRowStyleDefault).SaveViewState();
			if (this.HasSelectedGroupByRowStyleDefault)
				viewState[10] = ((IStateManager) this.SelectedGroupByRowStyleDefault).SaveViewState();
			if (this.HasSelectedRowStyleDefault)
				viewState[11] = ((IStateManager) this.SelectedRowStyleDefault).SaveViewState();
			if (this.HasRowExpAreaStyleDefault)
				viewState[12] = ((IStateManager) this.RowExpAreaStyleDefault).SaveViewState();
			if (this.selectedRows.Count > 0)
				viewState[13] = ((IStateManager) this.SelectedRows).SaveViewState();
			if (this.selectedCells.Count > 0)
				viewState[14] = ((IStateManager) this.SelectedCells).SaveViewState();
			if (this.selectedColumns.Count > 0)
				viewState[15] = ((IStateManager) this.SelectedColumns).SaveViewState();
			if (this.groupByBox != null)
				viewState[16] = ((IStateManager) this.groupByBox).SaveViewState();
			if (this.HasAddNewBox)
				viewState[17] = ((IStateManager) this.AddNewBox).SaveViewState();
			if (this.HasActivationObject)
				viewState[18] = ((IStateManager) this.ActivationObject).SaveViewState();
			if (this.pager != null)
				viewState[19] = ((IStateManager) this.pager).SaveViewState();
			if (this.Bands.Count > 0)
                viewState[20] = ((IStateManager)this.Bands).SaveViewState();
			// With XML load-on-demand the rows are not kept in view state at all, only the bands.
			if (this.LoadOnDemand != LoadOnDemand.Xml && this.Rows.Count > 0)
                viewState[21] = ((IStateManager)this.Rows).SaveViewState();
			if (this.HasImageUrls)
				viewState[22] = ((IStateManager) this.ImageUrls).SaveViewState();
			if (this.HasClientSideEvents)
				viewState[23] = ((IStateManager) this.ClientSideEvents).SaveViewState();
			if (this.HasStrings)
				viewState[24] = ((IStateManager) this.Strings).SaveViewState();
			// Only a style that already exists is saved, so saving never creates it.
			if (this.HasFormulaErrorStyleDefault)
				viewState[25] = ((IStateManager) this.FormulaErrorStyleDefault).SaveViewState();
			// Default
			for (i = 0; i < viewState.Length; i++) 
			{
				// When every position is empty, null is returned instead of an array of nulls, and
				// LoadViewState then does nothing.
				if (viewState[i] != null) 
				{
					return viewState;
				}
			}
			return null;
		}

		void IStateManager.TrackViewState() 
		{
			// Sub-objects that already exist start tracking now. Ones created later check
			// IsTrackingViewState in their own getters.
			this.IsTrackingViewState = true;
			if (this._viewState != null) 
				((IStateManager) this._viewState).TrackViewState();
			if (this.HasFrameStyle)
				((IStateManager) this.FrameStyle).TrackViewState();
			if (this.HasRowAlternateStyleDefault)
				((IStateManager) this.RowAlternateStyleDefault).TrackViewState();
			if (this.HasEditCellStyleDefault)
				((IStateManager) this.EditCellStyleDefault).TrackViewState();
			if (this.HasFooterStyleDefault)
				((IStateManager) this.FooterStyleDefault).TrackViewState();
			if (this.HasHeaderStyleDefault)
				((IStateManager) this.HeaderStyleDefault).TrackViewState();
			if (this.HasRowSelectorStyleDefault)
				((IStateManager) this.RowSelectorStyleDefault).TrackViewState();
			if (this.HasSelectedHeaderStyleDefault)
				((IStateManager) this.SelectedHeaderStyleDefault).TrackViewState();
			if (this.HasRowStyleDefault)
				((IStateManager) this.RowStyleDefault).TrackViewState();
			if (this.HasGroupByRowStyleDefault)
				((IStateManager) this.GroupByRowStyleDefault).TrackViewState();
			if (this.HasSelectedGroupByRowStyleDefault)
				((IStateManager) this.SelectedGroupByRowStyleDefault).TrackViewState();
			if (this.HasSelectedRowStyleDefault)
				((IStateManager) this.SelectedRowStyleDefault).TrackViewState();
			if (this.HasRowExpAreaStyleDefault)
				((IStateManager) this.RowExpAreaStyleDefault).TrackViewState();
			if (this.SelectedRows != null)
				((IStateManager) this.SelectedRows).TrackViewState();
			if (this.SelectedCells != null)
				((IStateManager) this.SelectedCells).TrackViewState();
			if (this.SelectedColumns != null)
				((IStateManager) this.SelectedColumns).TrackViewState();
			if (this.groupByBox != null)
				((IStateManager) this.groupByBox).TrackViewState();
			if (this.HasAddNewBox)
				((IStateManager) this.AddNewBox).TrackViewState();
			if (this.HasActivationObject)
				((IStateManager) this.ActivationObject).TrackViewState();
			if (this.pager != null)
				((IStateManager) this.pager).TrackViewState();
			// Reading Bands and Rows through their getters means both collections are always
			// tracked. The Rows getter may also attach Bands[0] here.
			if (this.Bands != null)
				((IStateManager) this.Bands).TrackViewState();
			if (this.Rows != null)
				((IStateManager) this.Rows).TrackViewState();
			if (this.HasImageUrls)
				((IStateManager) this.ImageUrls).TrackViewState();
			if (this.HasClientSideEvents)
				((IStateManager) this.ClientSideEvents).TrackViewState();
			if (this.HasStrings)
				((IStateManager) this.Strings).TrackViewState();
			if (this.HasFormulaErrorStyleDefault)
				((IStateManager) this.FormulaErrorStyleDefault).TrackViewState();
		}
		#endregion IStateManager interface implementation

		internal bool HasCalcReference
		{
			get { return (null != this.calcReference); }
		}

		internal Infragistics.WebUI.UltraWebGrid.UltraCalc.GridReference CalcReference
		{
			get
			{
				if (null == this.calcReference)
				{
					this.calcReference = new Infragistics.WebUI.UltraWebGrid.UltraCalc.GridReference(this);
				}

				return this.calcReference;
			}
		}

		/// <summary>
		/// Drops the grid's CalcReference and resets the calc references of all bands.
		/// </summary>
		internal void RecreateCalcReference()
		{
            // While notifications are suspended, the grid is neither unregistered nor registered
            // here, so dropping the reference does not touch the calc manager. Otherwise a grid
            // must be attached.
            bool oldSuspended = this.CalcManagerNotificationsSuspended;

            if (false == oldSuspended)
				this.Grid.UnRegisterFromCalcManager();
			
            this.calcReference = null;
			
            foreach (UltraGridBand band in this.Bands)
				band.ResetCalcReference();
			
            if (false == oldSuspended)
				this.Grid.RegisterWithCalcManager();
		}

		internal Infragistics.WebUI.CalcEngine.IUltraCalcManager CalcManager
		{
			get
			{
				if (this.grid == null)
					return null;

				return this.grid.CalcManager;
			}
		}

		private int calcManagerNotificationsSuspended_Counter;
		internal void SuspendCalcManagerNotifications()
		{
			bool oldSuspended = this.CalcManagerNotificationsSuspended;
            // Suspension counts nesting. Only the first suspend, going from 0 to 1, unregisters
            // from the calc manager.
            this.calcManagerNotificationsSuspended_Counter++;
			if (false == oldSuspended && null != this.Grid)
				this.Grid.UnRegisterFromCalcManager();
		}

		internal void ResumeCalcManagerNotifications()
		{
			// A resume without a matching suspend does nothing, so the counter never goes below 0.
			if (this.CalcManagerNotificationsSuspended)
			{
				this.calcManagerNotificationsSuspended_Counter--;
				
                for (int i = 0, count = (null == this.Grid) ? 0 : this.Grid.Bands.Count; i < count; ++i)
				{
					UltraGridBand band = this.grid.Bands[i];
					// A band that had a key before and now has none makes all band references
					// invalid.
					if (null != band.lastKey && 0 < band.lastKey.Length)
					{
						string key = band.Key;
						if ((null == key || 0 == key.Length))
							this.allBandRefsInvalid = true;
					}
				}
				// Registration happens again only when the last suspend is undone, with the
				// counter back at 0.
				if (false == this.CalcManagerNotificationsSuspended && null != this.Grid)
					this.grid.RegisterWithCalcManager();
			}
		}

		internal bool CalcManagerNotificationsSuspended
		{
			get { return this.calcManagerNotificationsSuspended_Counter > 0; }
		}

		/// <summary>
		/// Re-adds the formulas of all columns and column footers to the calc network
		/// when the CalcManager of the grid changes.
		/// </summary>
		internal void RehookWithCalcManager(IUltraCalcManager oldCalcManager)
		{
			// The counter is raised directly instead of calling SuspendCalcManagerNotifications,
			// so the grid stays registered while the formulas are added again.
			this.calcManagerNotificationsSuspended_Counter++;
			try
			{
				Infragistics.WebUI.UltraWebGrid.BandsCollection bc = this.Bands;
				if (null == bc)
					return;

				foreach (UltraGridBand ugb in bc)
				{
					if (null == ugb)
						continue;
					foreach (UltraGridColumn cur in ugb.Columns)
					{
						if (null == cur)
							continue;
						cur.FormulaHolder.ReAddReferenceToCalcNetwork(oldCalcManager);
						if (cur.HasFooter)
						{
							ColumnFooter cf = cur.Footer;
							cf.FormulaHolder.ReAddReferenceToCalcNetwork(oldCalcManager);
						}
					}
				}
			}
			finally
			{
				// The count is restored even when a formula throws or the method returns early.
				this.calcManagerNotificationsSuspended_Counter--;
			}
		}

		#region Temporary Notifications

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal bool allBandRefsInvalid;

		#endregion //Temporary Notifications
		
		#region Error Styles
		/// <summary>
		/// Gets or sets the default style of cells whose formula has an error.
		/// </summary>
		[DefaultValue(null)]
		[Editor(styleEditorType, typeof(UITypeEditor))]
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraWebGrid_P_FormulaErrorStyleDefault")]
		public GridItemStyle FormulaErrorStyleDefault
		{
			// The style is created on first read and tracks view state if the layout already does.
			get { if (null == this.formulaErrorStyle) formulaErrorStyle = new GridItemStyle(this.IsTrackingViewState); return formulaErrorStyle;}
			set	{formulaErrorStyle = value;}
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="FormulaErrorStyleDefault"/> has been initialized.
		/// </summary>
		/// <exclude/>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFormulaErrorStyleDefault
		{
			get { return this.formulaErrorStyle != null; }
		}

		internal GridItemStyle formulaErrorStyle = null;
		private GridItemStyle formulaErrorStyleMerged = null;

		/// <summary>
		/// Gets the Formula Error Style for client side rendering 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public GridItemStyle FormulaErrorStyleDefaultResolved
		{
			// Reading this creates the formula error style when it does not exist yet.
			get { return this.FormulaErrorStyleDefault; }
		}

		#endregion //Error Styles

		#region PreviousResults
		#region PreviousResultsMagic40
		internal System.Collections.IDictionary GroupByColumnRegistry 
		{
			get
			{
				if (null == groupByColumns)
				{
					// The field is assigned before PrePopulateGroupByColumns runs.
					// RegisterGroupByColumn reads this getter and therefore finds the list instead
					// of building it a second time.
					groupByColumns = new SortedList(new GroupByColumnComparer());
					this.PrePopulateGroupByColumns(Rows, 0);
				}
				return groupByColumns;
			}
		}
		private void PrePopulateGroupByColumns(RowsCollection rows, int i)
		{
			// Siblings are visited by recursing with i + 1, so each row in a collection adds one
			// stack frame.
			if (i >= rows.Count) return;
			UltraGridColumn uc;
			if (rows[i] as GroupByRow != null)
			{
				GroupByRow r = rows[i] as GroupByRow;
				uc = r.Column;
				if (uc != null)
				{
					// While pre-populating, each column is registered only once, however many
					// group-by rows show it.
					if (!groupByColumns.Contains(uc))
					{
						this.RegisterGroupByColumn(uc);
					}
				}
			}
			// Child rows are visited before the next sibling.
			if (rows[i].HasChildRows) PrePopulateGroupByColumns(rows[i].Rows, 0);
			this.PrePopulateGroupByColumns(rows, ++i);
		}

		internal UltraGridColumn NextGroupByColumn(UltraGridColumn currentGroupByColumn)
		{
			// This reads the field directly, so GroupByColumnRegistry must have been read before.
			// An unknown column gives -1 + 1 = 0, which fails the >= 1 test and returns null.
			int index = groupByColumns.IndexOfKey(currentGroupByColumn) + 1;
			if (index >= 1 && index < groupByColumns.Count)
				return (UltraGridColumn)groupByColumns.GetKeyList()[index];
			return null;
		}

		internal UltraGridColumn FirstGroupByColumn(UltraGridBand currentBand)
		{
			UltraGridColumn first = null;
			// Among the band's columns, the one with the lowest registry position wins. With no
			// grouped column in the band, null is returned.
			int firstIndex = int.MaxValue;
			SortedList registry = GroupByColumnRegistry as SortedList;
			foreach (UltraGridColumn column in currentBand.Columns)
			{
				int index = registry.IndexOfKey(column);
				if (-1 != index && index < firstIndex)
				{
					firstIndex = index;
					first = column;
				}
			}
			return first;
		}

		internal UltraGridColumn LastGroupByColumn(UltraGridBand currentBand)
		{
			UltraGridColumn last = null;
			int lastIndex = int.MinValue;
			SortedList registry = GroupByColumnRegistry as SortedList;
			foreach (UltraGridColumn column in currentBand.Columns)
			{
				int index = registry.IndexOfKey(column);
				if (-1 != index && index > lastIndex)
				{
					lastIndex = index;
					last = column;
				}
			}
			return last;
		}

		internal UltraGridColumn PrevGroupByColumn(UltraGridColumn currentGroupByColumn)
		{
			// For the first column or an unknown column, the index is below 0 and null is
			// returned.
			int index = groupByColumns.IndexOfKey(currentGroupByColumn) - 1;
			if (index >= 0)
				return (UltraGridColumn)groupByColumns.GetKeyList()[index];
			return null;
		}

		internal bool IsGroupKnown(UltraGridColumn groupedColumn)
		{
			return GroupByColumnRegistry.Contains(groupedColumn);
		}

		internal void RegisterGroupByColumn(UltraGridColumn groupedColumn)
		{
			IDictionary registry = GroupByColumnRegistry;
			object count = registry[groupedColumn];
			// Values are reference counts. Registering a column twice stores 2.
			registry[groupedColumn] = (count == null) ? 1 : 1 + (int)count;
		}

		internal void UnRegisterGroupByColumn(UltraGridColumn ungroupedColumn)
		{
			IDictionary registry = GroupByColumnRegistry;
			object count = registry[ungroupedColumn];
			if (count != null)
			{
				int newCount = (int)count - 1;
				// A count of 2 drops to 1, and a count of 1 removes the column from the registry.
				if (newCount > 0)
				{
					registry[ungroupedColumn] = newCount;
					return;
				}
				registry.Remove(ungroupedColumn);
			}
		}

		internal class GroupByColumnComparer : IComparer 
		{
			public int Compare(object x, object y) 
			{
				UltraGridColumn ugcX = x as UltraGridColumn;
				UltraGridColumn ugcY = y as UltraGridColumn;
				// The same column compares equal.
				if (ugcX == ugcY) return 0;
				UltraGridBand ugbX = ugcX.Band;
				UltraGridBand ugbY = ugcY.Band;
				if (ugbY == ugbX) 
				{
					Infragistics.WebUI.UltraWebGrid.SortedColsCollection scc = ugbY.SortedColumns; 
					// Within one band, columns are ordered by their position among the band's
					// sorted columns.
					return scc.IndexOf(ugcX).CompareTo( scc.IndexOf(ugcY) );
				} 
				else 
				{
					// Across bands, the column of the lower band index sorts first.
					if (ugbY.Index < ugbX.Index) return 1;
					return -1;
				}
			} 
		}
		#endregion //PreviousResultsMagic40
 

		System.Xml.XmlDocument ISupportPresetSerialization.FilterDocument
		{
			// This layout supplies no filter document for preset serialization.
			get { return null; }
		}

		#endregion //PreviousResults
	}
}
