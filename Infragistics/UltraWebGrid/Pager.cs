namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Text;
	using System.Web;
	using System.Drawing;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Data;
	using System.Collections;
	using System.ComponentModel;
	using System.Xml;
	using System.Web.Security;
	using Infragistics.WebUI.Shared;
    using System.Drawing.Design;
 
	/// <summary>
	/// Pager class, used to specify and manage paging in the Grid
	/// </summary>
	public class Pager : Infragistics.WebUI.Shared.WebComponentBase
	{
		/// <summary>
		/// Default pattern. It will be filled in with pager content.
		/// </summary>
		private const string	defaultPattern = "[default]";

		/// <summary>
		/// Write current index.
		/// </summary>
		private const string	currentIndexPattern = "[currentpageindex]";
		
		/// <summary>
		/// Write page count.
		/// </summary>
		private const string	pageCountPattern = "[pagecount]";
		
		/// <summary>
		/// Write page size.
		/// </summary>
		private const string	pageSizePattern = "[pagesize]";
		
		/// <summary>
		/// Write prev link.
		/// </summary>
		private const string	prevPattern = "[prev]";
		
		/// <summary>
		/// Write next link.
		/// </summary>
		private const string	nextPattern = "[next]";

		/// <summary>
		/// Write link. [page:60:myCustomLink]
		/// The first is page index, the second is a free string (text)
		/// There are couple predefined page-numbers: 
		///		[page: prev]
		///		[page: next]
		///		[page: first]
		///		[page: last]
		///		[page: 5]
		/// </summary>
		private const string	pagePattern = "[page:";

		/// <summary>
		/// Local variable holding information provided by PrevTextAttribute
		/// </summary>
		internal	const string	prevText = "Prev";

		/// <summary>
		/// Local variable holding information provided by NextTextAttribute
		/// </summary>
		internal	const string	nextText = "Next";

		/// <summary>
		/// Conctructor, initialize default values.
		/// </summary>
		public Pager() 
		{
			string next = SR.GetString("IV_Pager_P_Next");
			if ( next != Pager.nextText )
				this.NextText = next;

			string prev = SR.GetString("IV_Pager_P_Prev");
			if ( prev != Pager.prevText )
				this.PrevText = prev;
		}

		#region pagerStyle

		private bool	_isTrackingViewState = false;
		private StateBag	_viewState = null;

		/// <summary>
		/// Pager style
		/// </summary>
		internal GridItemStyle	pagerStyle = null;

		/// <summary>
		/// Pager combo box style
		/// </summary>
		internal GridItemStyle pagerComboStyle = null;

		/// <summary>
		/// Pager style merged
		/// </summary>
		private GridItemStyle	pagerStyleMerged = null;

		/// <summary>
		/// Source of the custom labels
		/// </summary>
		private System.Collections.IEnumerable customLabels = null;

		/// <summary>
		/// Layout the pager belongs to
		/// </summary>
		internal UltraGridLayout lo = null;

		/// <summary>
		/// Pager style for the pager.
		/// </summary>
		[NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[LocalizedDescription("LD_Pager_P_Style")]
		public GridItemStyle	Style 
		{
			get
			{
				if ( this.pagerStyle == null )
					this.pagerStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.pagerStyle;
			}
			set
			{
				this.pagerStyle = value;
			}
		}

		/// <summary>
		/// Pager combobox style
		/// </summary>
		[NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[LocalizedDescription("LD_Pager_P_ComboStyle")]
		public GridItemStyle	ComboStyle 
		{
			get
			{
				if ( this.pagerComboStyle == null )
					this.pagerComboStyle = new GridItemStyle( this.IsTrackingViewState );
				return this.pagerComboStyle;
			}
			set
			{
				this.pagerComboStyle = value;
			}
		}

		/// <summary>
		/// Gets merged pager styles
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GridItemStyle	PagerStyleMerged 
		{
			get
			{
				if ( this.pagerStyleMerged == null )
				{
					this.pagerStyleMerged = new GridItemStyle();
					if ( this.HasStyle )
						this.pagerStyleMerged.CopyFrom( this.Style );
					if (this.lo.MergeStyles)
						this.pagerStyleMerged.MergeWith(this.lo.FrameStyle,"background;" +
							"font;color;cursor;text-align;vertical-align;" +
							"white-space;text-overflow");
				}

				return this.pagerStyleMerged;
			}
			set
			{
				this.pagerStyleMerged = value;
			}
		}

		#endregion

		#region ViewState

		/// <summary>
		/// Gets or sets how many items per page will be displayed.
		/// </summary>
		[DefaultValue(8)]
		[LocalizedDescription("LD_Pager_P_PageSize")]
		[NotifyParentProperty(true)]
		public int PageSize
		{
			get
			{
                object savedState = ViewState["PageSize"];
				if ( savedState != null )
				{
					return (Int32)savedState;
				}
                return 8;
			}
			set
			{
				ViewState["PageSize"] = value;
			}
		}

		/// <summary>
		/// Checks whether pager has Style. Handy for designer support.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasStyle
		{
			get
			{
				return ( this.pagerStyle != null && ! this.pagerStyle.IsEmpty() );
			}
		}

		/// <summary>
		/// Gets or sets the zero-based index of the page number that will be displayed in the Grid
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_Pager_P_CurrentPageIndex")]
		[DefaultValue(1)]
		public int CurrentPageIndex
		{
			get
			{
                object savedState = ViewState["CurrentPageIndex"];
				if ( savedState != null )
				{
					return (Int32)savedState;
				}
                return 1;
			}
			set
			{
				ViewState["CurrentPageIndex"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the total number of pages. 
		/// Property is important, especially when CustomPaging is used. When CustomPaging (and PrevNext)
		/// is used, then grid doesn't know total number of pages, so it is responsibility of the calling
		/// template to set it appropriately.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_Pager_P_PageCount")]
		[DefaultValue(1)]
		public int PageCount
		{
			get
			{
                object savedState = ViewState["PageCount"];
				if ( savedState != null )
				{
					return (Int32)savedState;
				}
                return 1;
			}
			set
			{
				ViewState["PageCount"] = value;
			}
		}

		/// <summary>
		/// Let outside templates manage paging
		/// </summary>
		[LocalizedDescription("LD_Pager_P_AllowCustomPaging")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool AllowCustomPaging
		{
			get
			{
				object savedState = ViewState["AllowCustomPaging"];
				return ( savedState != null && (bool) savedState );
			}
			set
			{
				ViewState["AllowCustomPaging"] = value;
			}
		}

		/// <summary>
		/// Enable default (internal) paging algorithm.
		/// </summary>
		[LocalizedDescription("LD_Pager_P_AllowPaging")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool AllowPaging
		{
			get
			{
				object savedState = ViewState["AllowPaging"];
				return ( savedState != null && (bool) savedState );
			}
			set
			{
				if(this.lo != null)
				{
					if (this.lo.LoadOnDemand == LoadOnDemand.Xml)
					{
						if (value)
						{
							this.lo.LoadOnDemand = LoadOnDemand.NotSet;
						}			
					}
				}	
				ViewState["AllowPaging"] = value;
			}
		}

		/// <summary>
		/// Gets or sets style mode for the pager.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_Pager_P_StyleMode")]
		[DefaultValue(typeof(PagerStyleMode), "Numeric")]
		public PagerStyleMode StyleMode
		{
			get
			{
				object savedState = ViewState["StyleMode"];
				if ( savedState != null )
				{
					return (PagerStyleMode)savedState;
				}
                return PagerStyleMode.Numeric;
			}
			set
			{
				ViewState["StyleMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets where should be pager rendered
		/// </summary>
		[DefaultValue(typeof(PagerAppearance), "Bottom")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_Pager_P_PagerAppearance")]
		public PagerAppearance	PagerAppearance
		{
			get
			{
				object savedState = ViewState["PagerAppearance"];
				if ( savedState != null )
				{
					return (PagerAppearance)savedState;
				}
                return PagerAppearance.Bottom;
				
			}
			set
			{
				ViewState["PagerAppearance"] = value;
			}
		}

		[LocalizedDescription("LD_Pager_P_Alignment")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(PagerAlignment), "Right")]
		public PagerAlignment Alignment
		{
			get
			{
				object	savedState = ViewState["Alignment"];
				if ( savedState != null )
					return (PagerAlignment) savedState;

				return PagerAlignment.Right;
			}

			set
			{
				ViewState["Alignment"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the text that is used for the Previous link.
		/// </summary>
		[Localizable(true)]
		[LocalizedDescription("LD_Pager_P_PrevText")]
		[DefaultValue("Prev")]
		[NotifyParentProperty(true)]
		public string	PrevText
		{
			get
			{
				object	savedState = ViewState["PrevText"];
				if ( savedState != null )
					return (String) savedState;

				return Pager.prevText;
			}
			set
			{
				ViewState["PrevText"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the text that is used for the Next link.
		/// </summary>
		[DefaultValue("Next")]
		[LocalizedDescription("LD_Pager_P_NextText")]
		[NotifyParentProperty(true)]
		[Localizable(true)]
		public string	NextText
		{
			get
			{
				object	savedState = ViewState["NextText"];
				if ( savedState != null )
					return (String) savedState;

				return Pager.nextText;
			}
			set
			{
				ViewState["NextText"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a IEnumerable object to be used as source of data for the pager
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		[LocalizedDescription("LD_Pager_P_CustomLabels")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Collections.IEnumerable CustomLabels
		{
			get
			{
                return this.customLabels;
			}
			set
			{
                this.customLabels = value;
			}
		}

		/// <summary>
		/// Hypelrlink's appearance is controled by grid's style. This property enables 
		/// color specified in pager's style to be used when rendering "pages".
		/// </summary>
		[LocalizedDescription("LD_Pager_P_ChangeLinksColor")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool	ChangeLinksColor
		{
			get
			{
                object	savedState = ViewState["ChangeLinksColor"];
                return ( savedState != null && (bool) savedState ) ;
			}
			set
			{
                ViewState["ChangeLinksColor"] = value;
			}
		}

		/// <summary>
		/// Gets or sets how many pages will be quick pages
		/// </summary>
		[LocalizedDescription("LD_Pager_P_QuickPages")]
		[DefaultValue(2)]
		[NotifyParentProperty(true)]
		public int	QuickPages
		{
			get
			{
				object	savedState = ViewState["QuickPages"];
				if ( savedState != null )
					return (Int32) savedState ;
				return 2;
			}
			set
			{
                if(value >0)
				ViewState["QuickPages"] = value;
			}
		}

		/// <summary>
		/// Specify custom pattern for the pager. 
		/// </summary>
		[DefaultValue("[default]")]
		[LocalizedDescription("LD_Pager_P_Pattern1")]
		[NotifyParentProperty(true)]
		public string Pattern
		{
			get
			{
				object	savedState = ViewState["Pattern"];
				if ( savedState != null )
					return (string) savedState;
				return Pager.defaultPattern;
			}
			set
			{
				ViewState["Pattern"] = value;
			}
		}

		#endregion
		
		public override string ToString( )
		{
			return "";
		}

		/// <summary>
		/// Gets page number in which matching row is or will be displayed, it also 
		/// takes into consideration paging mode and is used for internal management
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		internal int PageOfRow( UltraGridRow row, bool internalManagement )
		{
			int	rowPosition = row.Index;
			while ( row.ParentRow != null )
			{
				row = row.ParentRow;
				rowPosition = row.Index;
			}

			if ( internalManagement && ! this.AllowCustomPaging )
				return rowPosition / this.PageSize + 1;
			else
				return this.CurrentPageIndex + rowPosition / this.PageSize;
		}

		/// <summary>
		/// Reset content to default.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this._viewState = null;
			this.pagerStyle = null;
			this.pagerStyleMerged = null;
			this.customLabels = null;
		}

		/// <summary>
		/// Copy Pager content from existing/passed instance.
		/// </summary>
		/// <param name="passin">Instance to copy content from.</param>
		/// <returns>An instance of a pager containing copied values.</returns>
		public Pager	CopyFrom( Pager passin )
		{
			if ( passin == this ) 
				return this;
			
			this.AllowPaging		= passin.AllowPaging;
			this.AllowCustomPaging	= passin.AllowCustomPaging;
			this.CurrentPageIndex	= passin.CurrentPageIndex;
			this.NextText			= passin.NextText;
			this.PageCount			= passin.PageCount;
			this.Alignment			= passin.Alignment;
			this.PagerAppearance	= passin.PagerAppearance;

			if (this.HasStyle)
				this.Style.Reset();
			if (passin.HasStyle)
				this.Style.CopyFrom(passin.Style);

			this.StyleMode			= passin.StyleMode;
			this.PageSize			= passin.PageSize;
			this.PrevText			= passin.PrevText;
			this.CustomLabels		= passin.CustomLabels;
			this.ChangeLinksColor	= passin.ChangeLinksColor;
			this.QuickPages			= passin.QuickPages;
			this.Pattern			= passin.Pattern;

			return this;
		}

		/// <summary>
		/// Create a clone of existing class instance.
		/// </summary>
		/// <returns>A cloned instance of a Pager class.</returns>
		public Pager Clone()
		{
			Pager	newInstance = new Pager();

			newInstance.CopyFrom(this);
			return newInstance;
		}


		/// <summary>
		/// Method is designed for serializing custom properties - completely ignorethe defaults.
		/// </summary>
		/// <param name="passin"></param>
		/// <returns></returns>
		public Pager CopyFromSerializable( Pager passin)
		{
			if (passin == this) 
				return this;
			
			if (passin.AllowPaging)
				this.AllowPaging			= passin.AllowPaging;
			if (passin.AllowCustomPaging)
				this.AllowCustomPaging		= passin.AllowCustomPaging;
			if (passin.CurrentPageIndex != 1)
				this.CurrentPageIndex		= passin.CurrentPageIndex;
			if (passin.NextText != Pager.nextText)
				this.NextText				= passin.NextText;
			if (passin.PageCount != 1)
				this.PageCount				= passin.PageCount;
			if (passin.Alignment != PagerAlignment.Right)
				this.Alignment				= passin.Alignment;
			if (passin.PagerAppearance != PagerAppearance.Bottom)
				this.PagerAppearance		= passin.PagerAppearance;
			if (passin.HasStyle)
				this.Style.CopyFrom(passin.Style);
			if (passin.StyleMode != PagerStyleMode.Numeric)
				this.StyleMode				= passin.StyleMode;
			if (passin.PageSize != 8)
				this.PageSize				= passin.PageSize;
			if (passin.PrevText != Pager.prevText)
				this.PrevText				= passin.PrevText;
			if (passin.ChangeLinksColor)
				this.ChangeLinksColor		= passin.ChangeLinksColor;
			if (passin.QuickPages != 2)
				this.QuickPages				= passin.QuickPages;
			if (passin.Pattern != Pager.defaultPattern)
				this.Pattern				= passin.Pattern;
			
			return this;
		}

		#region applying the Pager Setting
		internal void RenderPager(RenderDHTMLGrid render, UltraGridLayout lo, bool renderTop)
		{

			render.wl("");

			// dynamic html
			// - - - - - - - - - - - - - - 
			
			render.siw("<tr"); 
			if ( lo.FrameStyle.Height == System.Web.UI.WebControls.Unit.Empty )
			{
				if ( lo.Pager.Style.Height != System.Web.UI.WebControls.Unit.Empty )
				{
					render.w(" style='"); 
					render.writeStyle(lo.Pager.PagerStyleMerged, "height"); 
					render.w("'"); 
				}
			}
			else
			{
				render.w(" style='");
				if ( lo.Pager.Style.Height != System.Web.UI.WebControls.Unit.Empty )
				{
					render.writeStyle(lo.Pager.PagerStyleMerged, "height"); 
				}
				else
				{
					render.w("height:1%"); 
				}
				render.w("'"); 
			}
			render.w("><td align=");
			render.w(this.Alignment.ToString());
			if ( this.Style.CssClass.Length > 0 )
				render.w(" class=\"" + this.Style.CssClass + RenderDHTMLGrid.QUOTE);

			string	stringStyle = render.writeStyles(this.Style, "");
			render.w(" style=\"" + stringStyle 
				+ ( stringStyle.ToLower().IndexOf("border-top-width") == -1 ? (renderTop ? "border-bottom-width:0px;": "border-top-width:0px;") : "" ) + 
				"\"");
			render.w(">");
			// if custom pattern is diffrent then EMPTY STRING. Then render pagings.
			if ( this.Pattern != null && this.Pattern.Length > 0 )
			{
				// collect all data in StringBuilder, it can be lengthy operation
				StringBuilder	builder = new StringBuilder();

				// Numeric mode
				if ( this.StyleMode == PagerStyleMode.Numeric )
				{
					for ( int i = 1 ; i <= this.PageCount; i++ )
					{
						if ( this.CurrentPageIndex != i )
						{
							builder.Append("<a href=\"");
							if(lo.ReadOnly == ReadOnly.LevelZero)
							{
								builder.Append("javascript:igtbl_pageGrid('" + lo.Name + "'," + i.ToString() + ")");
							}
							else
							{
								builder.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + i.ToString() ));
							}
							builder.Append("\"");
							if ( this.ChangeLinksColor )
								builder.Append(" style='color:#" + 
									render.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb()) +
									"'");
							builder.Append(">");
							builder.Append(i.ToString());
							builder.Append("</a> ");
						}
						else
						{
							builder.Append(i.ToString());
							builder.Append(" ");
						}
					}
				}

				// CustomLabels mode
				else if ( this.StyleMode == PagerStyleMode.CustomLabels && this.CustomLabels != null ) 
				{
					IEnumerator		labelsEnumerator = this.CustomLabels.GetEnumerator();
					for ( int i = 1; i <= this.PageCount && labelsEnumerator.MoveNext(); i++ )
					{
						if ( this.CurrentPageIndex != i )
						{
							builder.Append("<a href=\"");
							builder.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + i.ToString() ));
							builder.Append("\"");
							if ( this.ChangeLinksColor )
								builder.Append(" style='color:#" + 
									render.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb()) +
									"'");
							builder.Append(">");
							builder.Append(labelsEnumerator.Current.ToString());
							builder.Append("</a> ");
						}
						else
						{
							builder.Append(labelsEnumerator.Current.ToString());
							builder.Append(" ");
						}
					}
				}

				// PrevNext mode
				else if ( this.StyleMode == PagerStyleMode.PrevNext )
				{
					builder.Append( this.CurrentPageIndex.ToString() );
					builder.Append(" " + SR.GetString("PagerOf") + " ");
					builder.Append( this.PageCount.ToString() );
					builder.Append(" &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; ");
					builder.Append(this.RenderPrev());
					builder.Append(" ");
					builder.Append(this.RenderNext());
					builder.Append(" ");
				}

				// Quick pages mode
				else if ( this.StyleMode == PagerStyleMode.QuickPages )
				{
					for ( int i = this.CurrentPageIndex - this.QuickPages; i < this.CurrentPageIndex; i++)
					{
						
						if ( i > 0 ) // not enough page to be displayed.
						{
							builder.Append("<a href=\"");
							builder.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + i.ToString() ));
							builder.Append("\"");
							if ( this.ChangeLinksColor )
								builder.Append(" style='color:#" + 
									render.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb()) +
									"'");
							builder.Append(">");
							builder.Append(i.ToString());
							builder.Append("</a> ");
						}
					}
					builder.Append( this.CurrentPageIndex.ToString() );
					builder.Append(" ");
					for ( int i = this.CurrentPageIndex + 1; i <= this.CurrentPageIndex + this.QuickPages; i++)
					{
						
						if ( i <= this.PageCount ) // not enough page to be displayed.
						{
							builder.Append("<a href=\"");
							builder.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + i.ToString() ));
							builder.Append("\"");
							if ( this.ChangeLinksColor )
								builder.Append(" style='color:#" + 
									render.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb()) +
									"'");
							builder.Append(">");
							builder.Append(i.ToString());
							builder.Append("</a> ");
						}
					}
				}

				// Combo box mode
				else if ( this.StyleMode == PagerStyleMode.ComboBox )
				{
					string	postback = this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "");
					postback = postback.Replace("''", "'Page:'+(this.selectedIndex+1).toString()");

					builder.Append("<select onchange=\"" + postback + "\"");
					if ( this.pagerComboStyle != null )
					{
						builder.Append(" style=\"");
						builder.Append( render.writeStyles(this.pagerComboStyle,"") );
						builder.Append("\"");
					}
					builder.Append(">");
					for ( int i = 0 ; i< this.PageCount ; i++ )
					{
						builder.Append("<option");
						if ( i + 1 == this.CurrentPageIndex )
							builder.Append(" selected");
						builder.Append(">");
						builder.Append((i + 1).ToString());

					}
					builder.Append("</select>");
				}

				/*
					Substitue variables. Parameters that will be substituted:
					[prev]			- link to previous	
					[next]			- link to next
					[pagecount]		- write number of total pages
					[default]		- [prev] 1 2 3 4 5 [next]
					[page:pagenumber:viewable text] - for example [page:5:Text for Page #5]
					[page:prev:Go Backward] - for example
					[currentpageindex] - write current index

				*/	
				StringBuilder			render3 = new StringBuilder(this.Pattern);
				string					pattern = this.Pattern;
				if ( pattern.IndexOf(Pager.defaultPattern) >= 0 ) // Is defaultPattern used 
					render3 = render3.Replace(Pager.defaultPattern, builder.ToString() );
				if ( pattern.IndexOf(Pager.currentIndexPattern) >= 0 ) // Is currentIndexPattern used 
					render3 = render3.Replace(Pager.currentIndexPattern, this.CurrentPageIndex.ToString() );
				if ( pattern.IndexOf(Pager.pageCountPattern) >= 0 ) // Is pageCountPattern used 
					render3 = render3.Replace(Pager.pageCountPattern, this.PageCount.ToString() );
				if ( pattern.IndexOf(Pager.pageSizePattern) >= 0 ) // Is pageSizePattern used 
					render3 = render3.Replace(Pager.pageSizePattern, this.PageSize.ToString() );
				if ( pattern.IndexOf(Pager.prevPattern) >= 0 ) // Is prevPattern used 
					render3 = render3.Replace(Pager.prevPattern, this.RenderPrev());
				if ( pattern.IndexOf(Pager.nextPattern) >= 0 ) // Is nextPattern used 
					render3 = render3.Replace(Pager.nextPattern, this.RenderNext());

				int		linkindex = pattern.IndexOf(Pager.pagePattern);
				while ( linkindex >= 0 )
				{
					string	render3string = render3.ToString();
					int		openindex = render3string.IndexOf(Pager.pagePattern);
					int		closeindex = render3string.IndexOf("]", openindex);
					if ( closeindex > openindex )
					{
						string	[]parts = render3.ToString(openindex + 1, closeindex - openindex - 1).Split(':');
					
						if ( parts.Length > 1) // it should have two parts: pagenumber and name
						{
							render3.Replace(
								render3.ToString(openindex, closeindex - openindex + 1),
								this.RenderLink(parts[1], parts[parts.Length == 2 ? 1 : 2])
								);
						}

					}
					linkindex = pattern.IndexOf(Pager.pagePattern, linkindex + 1 );
				}
				// write to output
				render.w(render3.ToString());
			}
			else
				// if custom pattern is EMPTY STRING. Then prevent from rendering pagings.
				render.w("");
			

			// dynamic html
			// - - - - - - - - - - - - - - 
			render.siw("");
			render.swl("");
		}

		// DNLVL HTML rendering
		internal void RenderPagerDnLvl(RenderDnLvlHTML render, UltraGridLayout lo)
		{
			render.wl("");
			render.iw( "<table width='100%' border='0' cellpadding='0' cellspacing='0'" + 
				(lo.Section508Compliant ? " summary=''" : "") + 
				"><tr><td align=");
			render.w(this.Alignment.ToString());
			render.w(" style=\"" + render.writeStyles(this.Style, "") + "\">");

			if ( !this.Style.IsFontEmpty() || this.Style.ForeColor != Color.Empty && this.Style.ForeColor != Color.Transparent )
			{
				render.w("<font style='");
				if ( !this.Style.IsFontEmpty() )
					render.w(render.WriteFont(Style.Font, ""));

				if ( this.Style.ForeColor != Color.Empty )
					render.w("color:" + render.writeColor(this.Style.ForeColor) + ";");
				render.w("'>");
			}

			// if custom pattern is diffrent then EMPTY STRING. Then render pagings.
			if ( this.Pattern != null && this.Pattern.Length > 0 )
			{
				// collect all data in StringBuilder, it can be lengthy operation
				StringBuilder	builder = new StringBuilder();

				// Numeric mode
				if ( this.StyleMode == PagerStyleMode.Numeric )
				{
					for ( int i = 1 ; i <= this.PageCount; i++ )
					{
						if ( this.CurrentPageIndex != i )
						{
							builder.Append("<a href=\"");
							builder.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + i.ToString() ));
							builder.Append("\"");
							if ( this.ChangeLinksColor )
								builder.Append(" style='color:#" + 
									render.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb()) +
									"'");
							builder.Append(">");
							builder.Append(i.ToString());
							builder.Append("</a> ");
						}
						else
						{
							builder.Append(i.ToString());
							builder.Append(" ");
						}
					}
				}

				// CustomLabels mode
				else if ( this.StyleMode == PagerStyleMode.CustomLabels && this.CustomLabels != null ) 
				{
					IEnumerator		labelsEnumerator = this.CustomLabels.GetEnumerator();
					for ( int i = 1; i <= this.PageCount && labelsEnumerator.MoveNext(); i++ )
					{
						if ( this.CurrentPageIndex != i )
						{
							builder.Append("<a href=\"");
							builder.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + i.ToString() ));
							builder.Append("\"");
							if ( this.ChangeLinksColor )
								builder.Append(" style='color:#" + 
									render.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb()) +
									"'");
							builder.Append(">");
							builder.Append(labelsEnumerator.Current.ToString());
							builder.Append("</a> ");
						}
						else
						{
							builder.Append(labelsEnumerator.Current.ToString());
							builder.Append(" ");
						}
					}
				}

				// PrevNext mode
				else if ( this.StyleMode == PagerStyleMode.PrevNext )
				{
					builder.Append( this.CurrentPageIndex.ToString() );
					builder.Append(" " + SR.GetString("PagerOf") + " ");
					builder.Append( this.PageCount.ToString() );
					builder.Append(" &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; ");
					builder.Append(this.RenderPrev());
					builder.Append(" ");
					builder.Append(this.RenderNext());
					builder.Append(" ");
				}

				// Quick pages mode
				else if ( this.StyleMode == PagerStyleMode.QuickPages )
				{
					for ( int i = this.CurrentPageIndex - this.QuickPages; i < this.CurrentPageIndex; i++)
					{
						
						if ( i > 0 ) // not enough page to be displayed.
						{
							builder.Append("<a href=\"");
							builder.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + i.ToString() ));
							builder.Append("\"");
							if ( this.ChangeLinksColor )
								builder.Append(" style='color:#" + 
									render.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb()) +
									"'");
							builder.Append(">");
							builder.Append(i.ToString());
							builder.Append("</a> ");
						}
					}
					builder.Append( this.CurrentPageIndex.ToString() );
					builder.Append(" ");
					for ( int i = this.CurrentPageIndex + 1; i <= this.CurrentPageIndex + this.QuickPages; i++)
					{
						
						if ( i <= this.PageCount ) // not enough page to be displayed.
						{
							builder.Append("<a href=\"");
							builder.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + i.ToString() ));
							builder.Append("\"");
							if ( this.ChangeLinksColor )
								builder.Append(" style='color:#" + 
									render.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb()) +
									"'");
							builder.Append(">");
							builder.Append(i.ToString());
							builder.Append("</a> ");
						}
					}
				}

				// Combo box mode
				else if ( this.StyleMode == PagerStyleMode.ComboBox )
				{
					string	postback = this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "");
					postback = postback.Replace("''", "'Page:'+(this.selectedIndex+1).toString()");

					builder.Append("<select onchange=\"" + postback + "\"");
					builder.Append(" style=\"");
					builder.Append( render.writeStyles(this.pagerComboStyle,"") );
					builder.Append("\"");
					builder.Append(">");
					for ( int i = 0 ; i< this.PageCount ; i++ )
					{
						builder.Append("<option");
						if ( i + 1 == this.CurrentPageIndex )
							builder.Append(" selected");
						builder.Append(">");
						builder.Append((i + 1).ToString());

					}
					builder.Append("</select>");
				}

				/*
					Substitue variables. Parameters that will be substituted:
					[prev]			- link to previous	
					[next]			- link to next
					[pagecount]		- write number of total pages
					[default]		- [prev] 1 2 3 4 5 [next]
					[page:pagenumber:viewable text] - for example [page:5:Text for Page #5]
					[page:prev:Go Backward] - for example
					[currentpageindex] - write current index

				*/	
				StringBuilder			render3 = new StringBuilder(this.Pattern);
				string					pattern = this.Pattern;
				if ( pattern.IndexOf(Pager.defaultPattern) >= 0 ) // Is defaultPattern used 
					render3 = render3.Replace(Pager.defaultPattern, builder.ToString() );
				if ( pattern.IndexOf(Pager.currentIndexPattern) >= 0 ) // Is currentIndexPattern used 
					render3 = render3.Replace(Pager.currentIndexPattern, this.CurrentPageIndex.ToString() );
				if ( pattern.IndexOf(Pager.pageCountPattern) >= 0 ) // Is pageCountPattern used 
					render3 = render3.Replace(Pager.pageCountPattern, this.PageCount.ToString() );
				if ( pattern.IndexOf(Pager.pageSizePattern) >= 0 ) // Is pageSizePattern used 
					render3 = render3.Replace(Pager.pageSizePattern, this.PageSize.ToString() );
				if ( pattern.IndexOf(Pager.prevPattern) >= 0 ) // Is prevPattern used 
					render3 = render3.Replace(Pager.prevPattern, this.RenderPrev());
				if ( pattern.IndexOf(Pager.nextPattern) >= 0 ) // Is nextPattern used 
					render3 = render3.Replace(Pager.nextPattern, this.RenderNext());

				int		linkindex = pattern.IndexOf(Pager.pagePattern);
				while ( linkindex >= 0 )
				{
					string	render3string = render3.ToString();
					int		openindex = render3string.IndexOf(Pager.pagePattern);
					int		closeindex = render3string.IndexOf("]", openindex);
					if ( closeindex > openindex )
					{
						string	[]parts = render3.ToString(openindex + 1, closeindex - openindex - 1).Split(':');
					
						if ( parts.Length > 1) // it should have two parts: pagenumber and name
						{
							render3.Replace(
								render3.ToString(openindex, closeindex - openindex + 1),
								this.RenderLink(parts[1], parts[parts.Length == 2 ? 1 : 2])
								);
						}

					}
					linkindex = pattern.IndexOf(Pager.pagePattern, linkindex + 1 );
				}
				// write to output
				render.w(render3.ToString());
			}
			else
				// if custom pattern is EMPTY STRING. Then prevent from rendering pagings.
				render.w("");
			
			if ( !this.Style.IsFontEmpty() || this.Style.ForeColor != Color.Empty && this.Style.ForeColor != Color.Transparent )
				render.w("</font>");
			// close table
			render.iw("</td></tr></table>");
			render.wl("");
		}

		/// <summary>
		/// Renders Next link in the Pager
		/// </summary>
		internal string	RenderNext()
		{
			int nextPage;
			StringBuilder result = new StringBuilder();
            if( (CurrentPageIndex == PageCount) || (PageCount == 0) )
            {
                nextPage = CurrentPageIndex;
            }
            else
            {
                 nextPage = CurrentPageIndex + 1;
            }
			if ( this.CurrentPageIndex != nextPage )
			{
				result.Append("<a href=\"");
				result.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + nextPage.ToString() ));
				result.Append("\"");
				if ( this.ChangeLinksColor )
					result.Append(" style='color:#" + 
						GridRendererBase.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb(), null) +
						"'");
				result.Append(">");
				result.Append(this.NextText);
				result.Append("</a>");
			}
			else
				result.Append(this.NextText);
			return result.ToString();
		}

		/// <summary>
		/// Renders Prev link in the Pager
		/// </summary>
		internal string	RenderPrev()
		{
			int prevPage;
			StringBuilder result = new StringBuilder();
			if ( this.CurrentPageIndex == 1 )
				prevPage = this.CurrentPageIndex;
			else
				prevPage = this.CurrentPageIndex -1;
			if ( this.CurrentPageIndex != prevPage )
			{
				result.Append("<a href=\"");
				result.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + prevPage.ToString() ));
				result.Append("\"");
				if ( this.ChangeLinksColor )
					result.Append(" style='color:#" + 
						GridRendererBase.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb(), null) +
						"'");
				result.Append(">");
				result.Append(this.PrevText);
				result.Append("</a>");
			}
			else
				result.Append(this.PrevText);
			return result.ToString();
		}

		internal string RenderLink(string page, string linkName)
		{
			int	linkPage = -1;
			StringBuilder result = new StringBuilder();
			switch ( page )
			{
				case "first" :
					linkPage = 1;
					break;
				case "prev" :
					if ( this.CurrentPageIndex == 1 )
						linkPage = this.CurrentPageIndex;
					else
						linkPage = this.CurrentPageIndex -1;
					break;
				case "next" :
					if( (CurrentPageIndex == PageCount) || (PageCount == 0) )
					{
						linkPage = CurrentPageIndex;
						
					}
					else
					{
						linkPage = CurrentPageIndex + 1;
					}
					break;
				case "last" :
					linkPage = this.PageCount;
					break; 
				default :
					// Try to interpret something, which only isn't parsable digit.
					try
					{
						linkPage = int.Parse(page);
					}
					catch ( ArgumentNullException ) { }
					catch ( FormatException ) { }
					catch ( OverflowException ) { }
					break;
			}
			if ( linkPage > 0 )
			{
				if ( this.CurrentPageIndex != linkPage )
				{
					result.Append("<a href=\"");
					result.Append(this.lo.Grid.Page.GetPostBackClientHyperlink(this.lo.Grid, "Page:" + linkPage.ToString() ));
					result.Append("\"");
					if ( this.ChangeLinksColor )
						result.Append(" style='color:#" + 
							GridRendererBase.tohex(lo.Pager.PagerStyleMerged.ForeColor.ToArgb(), null) +
							"'");
					result.Append(">");
					result.Append(linkName);
					result.Append("</a>");
				}
				else
					result.Append(linkName);
			}
			return result.ToString();
		}
		
		#endregion	

		#region IStateManager
		
		// Optimized loading and saving of ViewState.
		/// <summary>
		/// Method to save view state of the pager
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Object SaveViewState( )
		{
			// First let's get base ViewState
			object		basestate = null;
			object           customViewState = null;
			object		pagerstate = base.SaveViewState();	

			// Let's save pagerStyle.
			if ( this.HasStyle )
				basestate = ((IStateManager) this.Style).SaveViewState();

			// save the custom label if any are defined
			if (this.CustomLabels != null)
			{
				customViewState = new ArrayList();
				IEnumerator enumerator = this.CustomLabels.GetEnumerator();
				enumerator.Reset();
				while(enumerator.MoveNext())
				{
					if (enumerator.Current is String)
						((ArrayList)customViewState).Add(enumerator.Current.ToString());
					else
					{
						((ArrayList)customViewState).Clear();
						break;
					}
				}
				if (customViewState != null && ((ArrayList)customViewState).Count == 0)
					customViewState = null;
			}

			// Okey, let's wrap this.
			if ( pagerstate != null || basestate != null || customViewState != null)
				return new Object[] { pagerstate, basestate, customViewState };

			return null;
		}

		/// <summary>
		/// Method to load the view state of the pager
		/// </summary>
		/// <param name="savedState"></param>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override void LoadViewState(Object savedState)
		{
			object[]	passed = null;

			if ( savedState == null ) return;
			passed = (object[]) savedState;
			if ( passed.Length != 3 ) throw new System.ArgumentException("Invalid ViewState");

			if ( passed[0] != null ) base.LoadViewState(passed[0]);
			if ( passed[1] != null ) ((IStateManager) this.Style).LoadViewState(passed[1]);	
			if (passed[2] != null) this.customLabels = (ArrayList)passed[2];
		}

		/// <summary>
		/// Method to track the view state of the pager
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override void TrackViewState()
		{
			base.TrackViewState();
			if ( HasStyle )
				((IStateManager) this.Style).TrackViewState();

			if (this.CustomLabels != null && this.CustomLabels is IStateManager)
				((IStateManager)this.CustomLabels).TrackViewState();
		}

		/// <summary>
		/// Creats backup of all layout oiv view state details.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override void CreateBackup()
		{
			base.CreateBackup();
			if (this.HasStyle)
				this.Style.CreateBackup();
		}
		/// <summary>
		/// Commits view state base details.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override void Commit()
		{
			base.Commit();
			if (this.HasStyle)
				this.Style.Commit();
		}
		/// <summary>
		/// Method to roll back the view state of the pager
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]	
		public override void Rollback()
		{
			base.Rollback();
			if (this.HasStyle)
				this.Style.Rollback();
		}
		#endregion
	}
}
