namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Drawing.Design;
	using System.Drawing;
	using System.Web.UI;
	using System.ComponentModel;

	/// <summary>
	/// The instance of this object contains attributes specific to the images used on a UltraWebGrid.
	/// </summary>
	public class ImageUrls : System.Web.UI.IStateManager
	{
		/// <summary>
		/// Default value for the Collapse Image of the UltraWebGrid component
		/// </summary>
		internal const string collapseImageDefault = "ig_tblMinus.gif";

		/// <summary>
		/// Default value for the Expand Image of the UltraWebGrid component
		/// </summary>
		internal const string expandImageDefault = "ig_tblPlus.gif";

		/// <summary>
		/// Default value for the newRowImage of the UltraWebGrid component
		/// </summary>
		internal const string newRowImageDefault = "ig_tblNewrow.gif";

		/// <summary>
		/// Default value for the currentRowImage of the UltraWebGrid component
		/// </summary>
		internal const string currentRowImageDefault = "ig_tblTri.gif";

		/// <summary>
		/// Default value for the currentEditRowImage of the UltraWebGrid component
		/// </summary>
		internal const string currentEditRowImageDefault = "ig_tblTriEdit.gif";

		/// <summary>
		/// Default value for the GroupByImage of the UltraWebGrid component
		/// </summary>
		internal const string groupByImageDefault = "ig_tblGroupBy.gif";

		/// <summary>
		/// Default value for the UnGroupByImage of the UltraWebGrid component
		/// </summary>
		internal const string unGroupByImageDefault = "ig_tblUnGroupBy.gif";

		/// <summary>
		/// Default value for the ArrowDown image 
		/// </summary>
		internal const string groupDownArrowDefault = "ig_tblPimgDn.gif";

		/// <summary>
		/// Default value for the ArrowUp image 
		/// </summary>
		internal const string groupUpArrowDefault = "ig_tblPimgUp.gif";
		
		/// <summary>
		/// Default value for the sortAscending image
		/// </summary>
		internal const string sortAscendingDefault = "ig_tblSortAsc.gif";

		/// <summary>
		/// Default value for the sortDescending image
		/// </summary>
		internal const string sortDescendingDefault = "ig_tblSortDesc.gif";

		/// <summary>
		/// Default value for the blankImage image
		/// </summary>
		internal const string blankImageDefault = "ig_tblBlank.gif";

		/// <summary>
		/// Default value for the fixedHeaderOffImage image
		/// </summary>
		internal const string fixedHeaderOffImageDefault = "ig_tblFixedOff.gif";

		/// <summary>
		/// Default value for the fixedHeaderOnImage image
		/// </summary>
		internal const string fixedHeaderOnImageDefault = "ig_tblFixedOn.gif";

		/// <summary>
		/// Const Value for a blank image to use in multiple positions on the UltraWebGrid
		/// </summary>
		internal const string IMG_blankImage = "ig_tblBlank.gif";

		/// <summary>
		/// Const Value for the fixed Header off image
		/// </summary>
		internal const string IMG_fixedHeaderOffImage = "ig_tblFixedOff.gif";

		/// <summary>
		/// Const Value for the fixed Header on image
		/// </summary>
		internal const string IMG_fixedHeaderOnImage = "ig_tblFixedOn.gif";

		/// <summary>
		/// Const Value for the group by image
		/// </summary>
		internal const string IMG_groupByImage = "ig_tblGroupBy.gif";

		/// <summary>
		/// Const Value for the collapse image
		/// </summary>
		internal const string IMG_collapseImage = "ig_tblMinus.gif";

		/// <summary>
		/// Const Value for the new row image
		/// </summary>
		internal const string IMG_newRowImage = "ig_tblNewrow.gif";

		/// <summary>
		/// Const Value for the down arrow image
		/// </summary>
		internal const string IMG_groupDownArrow = "ig_tblPimgDn.gif";

		/// <summary>
		/// Const Value for the up arrow image
		/// </summary>
		internal const string IMG_groupUpArrow = "ig_tblPimgUp.gif";

		/// <summary>
		/// Const Value for the plus image
		/// </summary>
		internal const string IMG_expandImage = "ig_tblPlus.gif";

		/// <summary>
		/// Const Value for the sortAscending image
		/// </summary>
		internal const string IMG_sortAscending = "ig_tblSortAsc.gif";

		/// <summary>
		/// Const Value for the sortDescending image
		/// </summary>
		internal const string IMG_sortDescending = "ig_tblSortDesc.gif";

		/// <summary>
		/// Const Value for the current row image
		/// </summary>
		internal const string IMG_currentRowImage = "ig_tblTri.gif";

		/// <summary>
		/// Const Value for the current edit row image
		/// </summary>
		internal const string IMG_currentEditRowImage = "ig_tblTriEdit.gif";

		/// <summary>
		/// Const Value for the ungroup by image
		/// </summary>
		internal const string IMG_unGroupByImage = "ig_tblUnGroupBy.gif";

		/// <summary>
		/// Default value for the ImageDirectory Property
		/// </summary>
		internal const string imageDirectoryDefault = "/ig_common/Images/";

		/// <summary>
		/// Represents the virtual container of this object
		/// </summary>
		internal UltraWebGrid grid = null;

		/// <summary>
		/// Represents the ViewState container of this object
		/// </summary>
		private StateBag _viewState;

		/// <summary>
		/// Represents if this object is tracking it's state information default false
		/// </summary>
		private bool _isTrackingViewState = false;


		/// <summary>
		/// Constructor for this object
		/// </summary>
		public ImageUrls() : base()
		{
		}

		/// <summary>
		/// Overridden so that for aggregate properties the Property Browser
		/// displays an empty string instead of the type name.
		/// </summary>
		/// <returns>empty string</returns>
		public override string ToString( )
		{
			return "";
		}

		/// <summary>
		/// Returns or sets the directory of migs used on an UltraWebGrid
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(imageDirectoryDefault),
		LocalizedDescription("LD_ImageUrls_P_ImageDirectory"),
		NotifyParentProperty( true )
		]
		public string ImageDirectory
		{
			get
			{
				// A key missing from the bag means the property was never set since construction
				// or Reset, so the constant default is returned.
				object o = this.ViewState["ImageDirectory"];
				if ( o != null )
				{
					return (string)o;
				}
				return imageDirectoryDefault;

			}
			set
			{
				// A null directory is ignored and the previous value is kept. Backslashes become
				// forward slashes, and a non-empty value always gets a trailing slash so
				// LocalImgPath can append a file name directly. For example, "images\grid" is
				// stored as "images/grid/".
				string temp = value;
				if(temp == null) return;
				temp = temp.Replace('\\', '/');
				if(temp != null && temp.Length > 0)
				{
					if(!temp.EndsWith("/")) temp = GridRendererBase.concat(new System.Text.StringBuilder(), temp,"/");
				}
				// An empty string is stored as is, so the getter then returns "" rather than the
				// default directory, and image names are appended to the resolved empty directory.
				this.ViewState["ImageDirectory"] = temp;
				// The designer is told of the change only when the owning grid is sited in design
				// mode. At run time the value is only stored.
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}

			}
		}


		/// <summary>
		/// Returns or sets the image displayed when a row is in a collapsed state.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(collapseImageDefault),
		LocalizedDescription("LD_ImageUrls_P_CollapseImage"),
		NotifyParentProperty( true )
		]
		public string CollapseImage
		{
			get
			{
				object o = this.ViewState["CollapseImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return collapseImageDefault;

			}
			set
			{
				// Backslashes are turned into forward slashes so paths typed as Windows file paths
				// work as URLs. Unlike ImageDirectory, no trailing slash is added and an empty
				// value is stored as given.
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["CollapseImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}

			}
		}

		/// <summary>
		/// Builds the URL a rendered image points at. Values starting with "/", "./", "../" or "~"
		/// are resolved against the grid by ResolveUrl and ignore ImageDirectory. Anything else is
		/// a file name placed after the resolved directory. For example, CollapseImage "" with the
		/// default directory becomes ResolveImageDirectory("/ig_common/Images/") +
		/// "ig_tblMinus.gif".
		/// </summary>
		private string LocalImgPath(string img, string defImg) 
		{
			if (img != null && ( img.StartsWith("/") || 
				img.StartsWith("./") || 
				img.StartsWith("../") ||
				img.StartsWith("~")))
			{
				return Infragistics.WebUI.Shared.Util.ClientScript.ResolveUrl(img, this.grid);
			}
		
			// An empty or null value falls back to the caller's default file name, so clearing a
			// property in markup still renders an image rather than a bare directory.
			if (null == img || "" == img)
				img = defImg;
			if ( null == this.ImageDirectory )
				this.ImageDirectory = "";
			return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory( this.ImageDirectory, this.grid ) + img;
		}

		internal string CollapseImageResolved 
		{ 
			get 
			{
				// Each Resolved getter passes the same default its property getter uses, so an
				// empty stored value and an unset value render the same file.
				return LocalImgPath(this.CollapseImage,collapseImageDefault);
			}
		}

		/// <summary>
		/// Returns or sets the image displayed when a row is in an expanded state.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(expandImageDefault),
		LocalizedDescription("LD_ImageUrls_P_ExpandImage"),
		NotifyParentProperty( true )
		]
		public string ExpandImage
		{
			get
			{
				object o = this.ViewState["ExpandImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return expandImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["ExpandImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}
		}

		internal string ExpandImageResolved 
		{ 
			get 
			{
				return LocalImgPath(this.ExpandImage,expandImageDefault);
			}
		}

		/// <summary>
		/// Returns or sets the current row image used to represent the current row.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(currentRowImageDefault),
		LocalizedDescription("LD_ImageUrls_P_CurrentRowImage"),
		NotifyParentProperty( true )
		]
		public string CurrentRowImage
		{
			get
			{
				object o = this.ViewState["CurrentRowImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return currentRowImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["CurrentRowImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}
		}

		internal string CurrentRowImageResolved 
		{ 
			get 
			{
				return LocalImgPath(this.CurrentRowImage,currentRowImageDefault);
			}
		}

		/// <summary>
		/// Returns or sets the current edit row image used to represent the current edit row.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(currentEditRowImageDefault),
		LocalizedDescription("LD_ImageUrls_P_CurrentEditRowImage"),
		NotifyParentProperty( true )
		]
		public string CurrentEditRowImage
		{
			get
			{
				object o = this.ViewState["CurrentEditRowImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return currentEditRowImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["CurrentEditRowImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}
		}

		internal string CurrentEditRowImageResolved 
		{ 
			get 
			{
				return LocalImgPath(this.CurrentEditRowImage,currentEditRowImageDefault);
			}
		}

		/// <summary>
		/// Returns or sets the new row image used in the display of the UltraWebGrid.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(newRowImageDefault),
		LocalizedDescription("LD_ImageUrls_P_NewRowImage"),
		NotifyParentProperty( true )
		]
		public string NewRowImage
		{
			get
			{
				object o = this.ViewState["NewRowImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return newRowImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["NewRowImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}

			}
		}

		internal string NewRowImageResolved 
		{ 
			get 
			{
				return LocalImgPath(this.NewRowImage,newRowImageDefault);
			}
		}		

		/// <summary>
		/// Returns or sets the group by image displayed in the GroupByButton of the GroupByArea of the UltraWebGrid.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(groupByImageDefault),
		LocalizedDescription("LD_ImageUrls_P_GroupByImage"),
		NotifyParentProperty( true )
		]
		public string GroupByImage
		{
			get
			{
				object o = this.ViewState["GroupByImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return groupByImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["GroupByImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}

			}

		}

		internal string GroupByImageResolved 
		{ 
			get 
			{
				return LocalImgPath(this.GroupByImage,groupByImageDefault);
			}
		}
		
		/// <summary>
		/// Returns or sets the ungroup by image displayed in the GroupByButton of the GroupByArea of the UltraWebGrid.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(unGroupByImageDefault),
		LocalizedDescription("LD_ImageUrls_P_UnGroupByImage"),
		NotifyParentProperty( true )
		]
		public string UnGroupByImage
		{
			get
			{
				object o = this.ViewState["UnGroupByImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return unGroupByImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["UnGroupByImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}

			}

		}

		internal string UnGroupByImageResolved 
		{ 
			get 
			{
				return LocalImgPath(this.UnGroupByImage,unGroupByImageDefault);
			}
		}

		/// <summary>
		/// Returns or sets the image used to designate a group sorted by ascending order
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(groupDownArrowDefault),
		LocalizedDescription("LD_ImageUrls_P_GroupDownArrow"),
		NotifyParentProperty( true )
		]
		public string GroupDownArrow
		{
			get
			{
				object o = this.ViewState["GroupDownArrow"];
				if ( o != null )
				{
					return (string)o;
				}
				return groupDownArrowDefault;
			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["GroupDownArrow"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}

			}

		}

		internal string GroupDownArrowResolved 
		{ 
			get 
			{
				return LocalImgPath(this.GroupDownArrow,groupDownArrowDefault);
			}
		}
		
		/// <summary>
		/// Returns or sets the image used to designate a group sorted by descending order
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(groupUpArrowDefault),
		LocalizedDescription("LD_ImageUrls_P_GroupUpArrow"),
		NotifyParentProperty( true )
		]
		public string GroupUpArrow
		{
			get
			{
				object o = this.ViewState["GroupUpArrow"];
				if ( o != null )
				{
					return (string)o;
				}
				return groupUpArrowDefault;
			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["GroupUpArrow"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}

			}

		}

		internal string GroupUpArrowResolved 
		{ 
			get 
			{
				return LocalImgPath(this.GroupUpArrow,groupUpArrowDefault);
			}
		}
		
		/// <summary>
		/// Returns or sets the image used to designate a column sorted by ascending order.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(sortAscendingDefault),
		LocalizedDescription("LD_ImageUrls_P_SortAscending"),
		NotifyParentProperty( true )
		]
		public string SortAscending
		{
			get
			{
				object o = this.ViewState["SortAscending"];
				if ( o != null )
				{
					return (string)o;
				}
				return sortAscendingDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["SortAscending"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}
		}

		internal string SortAscendingResolved 
		{ 
			get 
			{
				return LocalImgPath(this.SortAscending,sortAscendingDefault);
			}
		}		
	
		/// <summary>
		/// Returns or sets the image used to designate a column sorted by descending order.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(sortDescendingDefault),
		LocalizedDescription("LD_ImageUrls_P_SortDescending"),
		NotifyParentProperty( true )
		]
		public string SortDescending
		{
			get
			{
				object o = this.ViewState["SortDescending"];
				if ( o != null )
				{
					return (string)o;
				}
				return sortDescendingDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["SortDescending"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}
		}

		internal string SortDescendingResolved 
		{ 
			get 
			{
				return LocalImgPath(this.SortDescending,sortDescendingDefault);
			}
		}	

		/// <summary>
		/// Returns or sets the image used in the Header, area of the UltraWebGrid. Used primarily in UltraWebGrids with Bands without columns.  
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(blankImageDefault),
		LocalizedDescription("LD_ImageUrls_P_BlankImage"),
		NotifyParentProperty( true )
		]
		public string BlankImage
		{
			get
			{
				object o = this.ViewState["BlankImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return blankImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["BlankImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}
		}

		internal string BlankImageResolved 
		{ 
			get 
			{
				return LocalImgPath(this.BlankImage,blankImageDefault);
			}
		}	

		/// <summary>
		/// Returns or sets the image used in the RowLabel.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(blankImageDefault),
		LocalizedDescription("LD_ImageUrls_P_RowLabelBlankImage"),
		NotifyParentProperty( true )
		]
		public string RowLabelBlankImage
		{
			get
			{
				object o = this.ViewState["RowLabelBlankImage"];
				if ( o != null )
				{
					return (string)o;
				}
				// This property shares the blank image default with BlankImage and GridCornerImage
				// but is stored under its own key, so each can be changed separately.
				return blankImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["RowLabelBlankImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}
		}

		internal string RowLabelBlankImageResolved 
		{ 
			get 
			{
				// The fallback must match the getter's default, blankImageDefault, so an empty
				// value renders the same image the getter reports by default.
				return LocalImgPath(this.RowLabelBlankImage,blankImageDefault);
			}
		}

		/// <summary>
		/// Returns or sets the image used in the CornerSeparator.
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(blankImageDefault),
		LocalizedDescription("LD_ImageUrls_P_GridCornerImage"),
		NotifyParentProperty( true )
		]
		public string GridCornerImage
		{
			get
			{
				object o = this.ViewState["GridCornerImage"];
				if ( o != null )
				{
					return (string)o;
				}
				// This property defaults to the blank image, the same as BlankImage, but is stored
				// under its own key.
				return blankImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["GridCornerImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}

		}

		internal string GridCornerImageResolved 
		{ 
			get 
			{
				// The fallback is blankImageDefault, which matches this getter's default.
				return LocalImgPath(this.GridCornerImage,blankImageDefault);
			}
		}

		/// <summary>
		/// Returns or sets the off setting of the Fixed Column Header image
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(fixedHeaderOffImageDefault),
		LocalizedDescription("LD_ImageUrls_P_FixedHeaderOffImage"),
		NotifyParentProperty( true )
		]
		public string FixedHeaderOffImage
		{
			get
			{
				object o = this.ViewState["FixedHeaderOffImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return fixedHeaderOffImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["FixedHeaderOffImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}

		}

		internal string FixedHeaderOffImageResolved 
		{ 
			get 
			{
				return LocalImgPath(this.FixedHeaderOffImage,fixedHeaderOffImageDefault);
			}
		}

		/// <summary>
		/// Returns or sets the on setting of the Fixed Column Header image
		/// </summary>
		[
		Editor( typeof ( Infragistics.WebUI.Design.FilePathUIEditor ), typeof ( UITypeEditor ) ),
		DefaultValue(fixedHeaderOnImageDefault),
		LocalizedDescription("LD_ImageUrls_P_FixedHeaderOnImage"),
		NotifyParentProperty( true )
		]
		public string FixedHeaderOnImage
		{
			get
			{
				object o = this.ViewState["FixedHeaderOnImage"];
				if ( o != null )
				{
					return (string)o;
				}
				return fixedHeaderOnImageDefault;

			}
			set
			{
				string temp = value;
				temp = temp.Replace('\\', '/');
				this.ViewState["FixedHeaderOnImage"] = temp;
				if ( this.grid != null && 
						this.grid.Site != null && 
						this.grid.Site.DesignMode )
				{
					this.RaiseComponentChanged();
				}
			}
		}

		internal string FixedHeaderOnImageResolved 
		{ 
			get 
			{
				return LocalImgPath(this.FixedHeaderOnImage,fixedHeaderOnImageDefault);
			}
		}



		/// <summary>
		/// Callers check grid and Site before calling, because grid is used here without a null
		/// check.
		/// </summary>
		private void RaiseComponentChanged()
		{
			this.grid.RaiseComponentChanged();
		
		}
		

		/// <summary>
		/// Resets the default image locations for this instance.
		/// </summary>
		public void Reset()
		{
			// Dropping the bag makes every getter return its default again. The tracking flag is
			// kept, so the recreated bag tracks if this object was already tracking.
			this._viewState = null;

		}
		
		/// <summary>
		/// Returns a cloned instance of this object.
		/// </summary>
		/// <returns>a new ImageUrls object with the same settings</returns>
		public ImageUrls Clone()
		{
			// The new instance has no grid, so the setters run by CopyFrom raise no component
			// change, and the clone is not attached to any grid until its grid field is set.
			ImageUrls clone = new ImageUrls();
			clone.CopyFrom(this);
			return clone;
		}
		
		/// <summary>
		/// Copies the attributes of the ImageUrls object passed in to this object and returns a handle to this object.
		/// </summary>
		/// <param name="passin">the ImageUrls object to copy from</param>
		public ImageUrls CopyFrom(ImageUrls passin)
		{

			// Copying onto itself would rewrite every value and, in design mode, raise change
			// notifications with nothing changed.
			if ( passin == this )
			{
				return this;
			}

			// Every property is written, including ones still at their default, so afterwards each
			// key is stored explicitly in this bag. If this object is tracking, all of them are
			// saved to view state. Order does not matter here, because the setters only store
			// values and resolution happens in the Resolved getters.
			this.CollapseImage			= passin.CollapseImage;
			this.ExpandImage			= passin.ExpandImage;
			this.ImageDirectory			= passin.ImageDirectory;
			this.NewRowImage			= passin.NewRowImage;
			this.CurrentRowImage		= passin.CurrentRowImage;
			this.CurrentEditRowImage	= passin.CurrentEditRowImage;
			this.GroupByImage			= passin.GroupByImage;
			this.UnGroupByImage			= passin.UnGroupByImage;
			this.GroupDownArrow			= passin.GroupDownArrow;
			this.GroupUpArrow			= passin.GroupUpArrow;
			this.SortAscending			= passin.SortAscending;
			this.SortDescending			= passin.SortDescending;
			this.BlankImage				= passin.BlankImage;
			this.RowLabelBlankImage		= passin.RowLabelBlankImage;
			this.GridCornerImage		= passin.GridCornerImage;
			this.FixedHeaderOffImage	= passin.FixedHeaderOffImage;
			this.FixedHeaderOnImage		= passin.FixedHeaderOnImage;
			return this;
				
		}
		#region IStateManager Members
		/// <summary>
		/// Returns the ViewState container of this object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				// The bag is created on first access, so reading any property creates it. Keys are
				// compared case-sensitively because ignoreCase is false, so every getter and
				// setter must use the same spelling for a key.
				if ( this._viewState == null )
				{
					// create with case sensitivity disabled
					this._viewState = new StateBag( false );

					// track the viewstate if requested
					if ( true == this._isTrackingViewState )
						((IStateManager)this._viewState).TrackViewState();
				}

				return this._viewState;
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this._isTrackingViewState;
			}
		}

		/// <summary>
		/// Restores the property values for this instance from the ViewState.
		/// </summary>
		/// <param name="savedState">the value of ViewState as of the last request</param>
		void IStateManager.LoadViewState( object savedState )
		{
			// if no viewstate information is provided, there is no need to continue
			if ( savedState != null )
				((IStateManager)this.ViewState).LoadViewState( savedState );
		}

		/// <summary>
		/// Returns the state of the information for this object that needs to be persisted.
		/// </summary>
		/// <returns>the save object state</returns>
		object IStateManager.SaveViewState( )
		{
			// if the viewstate was never created, there is no need to save anything
			if ( null != this._viewState )
				return ((IStateManager)this._viewState).SaveViewState();
			else
				return null;
		}

		/// <summary>
		/// Called to enable viewstate tracking for the object.
		/// </summary>
		void IStateManager.TrackViewState( )
		{
			// The flag is set before the existing-bag check so that a bag created later also
			// starts tracking.
			this._isTrackingViewState = true;

			// if the viewstate has already been created, also call its TrackViewState
			if ( null != this._viewState )
				((IStateManager)this._viewState).TrackViewState();
		}
		#endregion //IStateManager Members	
	
	}
}
