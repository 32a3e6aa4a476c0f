using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Shared.Util;
using Infragistics.WebUI.Util;
using Infragistics.WebUI.Util.Serialization;
using Infragistics.WebUI.Design;
using Style = Infragistics.WebUI.Shared.Style;
using System.Web.UI.Design;
using System.Runtime.CompilerServices;

namespace Infragistics.WebUI.UltraWebToolbar
{
	#region UltraWebToolbar
	/// <summary>
	/// Represents a System.Web.UI.WebControls.WebControl that encapsulates the full 
	/// featured Toolbar.
	/// </summary>
	[UltraLicense("UltraWebToolbar")]
	[LicenseProvider(typeof(Infragistics.WebUI.Shared.UltraLicenseProvider))]
	[DefaultProperty("Items"), DefaultEvent("ButtonClicked"),ToolboxData("<{0}:UltraWebToolbar runat='server'></{0}:UltraWebToolbar>"), Designer("Infragistics.WebUI.UltraWebToolbar.Design.UltraToolbarDesigner, Infragistics.WebUI.UltraWebToolbar.v5.2.Design, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[IntellisenseTargetNamespace("http://schemas.infragistics.com/ASPNET/WebControls/UltraWebToolbar")]
	public partial class UltraWebToolbar : WebControl, IPostBackEventHandler, IPostBackDataHandler, IUltraLicensedComponent,
		IProvideDesignTimeHtml, ISupportPresetSerialization, IGetClientSideEvents, IButtonFactory
	{
		/// <summary>
		/// ButtonClickedEventHandler is a delegate that defines the event method.
		/// </summary>
		public delegate void ButtonClickedEventHandler(object sender, ButtonEvent be);
		/// <summary>
		/// A String that is used to specify the client side Javascript Framework value.
		/// </summary>
		internal const string JavaScriptFileNameDefault = "/ig_common/20052/scripts/ig_webtoolbar2_2.js";
		/// <summary>
		/// A String that is used to specify the client side Javascript 'common' file value.
		/// </summary>
		internal const string JavaScriptFileNameCommonDef = "/ig_common/20052/scripts/ig_shared.js";
		internal const string JS_FileNameDef = @"ig_webtoolbar2_2.js";
	
		internal const string ImageDirectoryDef = "/ig_common/images/";

		private const string TabIndexID = "T_I";

		#region member variables

		private System.Xml.XmlDocument filterDoc;
		Infragistics.WebUI.Shared.UltraLicense license;
		IButtonFactoryPlugIn buttonFactory;
		

		internal RenderProps rp;
		internal string _value;
		ToolBarRendererBase renderer;
		IToolbarContainer loadViewStateListener;
		internal bool TrialShown;
		
		internal bool HasNotInitialized = false;

		internal PostChange postChangeValidate;//used when validating xml during LoadPostBackData
		internal PostChange postChangeState;//used when validating xml during LoadPostBackData
		System.Drawing.Point postChangePosition = new Point(-11111, -11111);//used when validating xml during LoadPostBackData

		// Reference to the designer. It is also used to decide whether
		// list items have been overriden.
		public object toolbarDesigner = null;
		#endregion //member variables

		#region ISupportPresetSerialization Members


		/// <summary>
		/// Cached after the first successful load. If the resource is missing this returns null. If
		/// reading or parsing fails, the exception is dropped, filterDoc stays null, and the next
		/// call tries again.
		/// </summary>
		System.Xml.XmlDocument ISupportPresetSerialization.FilterDocument
		{
			get
			{
				if (null != filterDoc)
					return filterDoc;

				//get the resource from this assembly to use as the filter doc...
				System.Type fromType = typeof(UltraWebToolbar);

				System.IO.Stream s = null;
				System.Xml.XmlTextReader xtr = null;

				try
				{
					s = fromType.Assembly.GetManifestResourceStream(
						fromType,
						"UltraWebToolbarPresetMask.xml");

					if (null == s)
						return null;

					xtr = new System.Xml.XmlTextReader(s);

					System.Xml.XmlDocument xtd = null;
					if (null != xtr)
					{
						xtd = new System.Xml.XmlDocument();
						xtd.Load(xtr);
					}

					filterDoc = xtd;
				}
				catch(Exception)
				{
				}
				finally
				{
					if (null != xtr)
						xtr.Close();
					xtr = null;

					if (null != s)
						s.Close();
					s = null;
				}

				return filterDoc;
			}
		}

		/// <summary>
		/// Saves the control's preset information to an XML file.
		/// </summary>
		/// <param name="filePath">The full path to the file where the preset should be saved.</param>
		/// <param name="name">The name of the preset. Used for Recall.</param>
		/// <param name="desc">The description of the preset. Shown when previewing.</param>
		/// <param name="presetType">The type of preset to save.</param>
		public void SavePreset(string filePath, string name, string desc, PresetType presetType )
		{
			Serializer.SavePreset(this, filePath, name, desc, presetType );
		}

		/// <summary>
		/// Saves the control's preset information to a TextWriter. You can use this method to save
		/// preset information to a TextWriter, which in turn can save the preset to any number of 
		/// output streams such as a StreamWriter or StringWriter.
		/// </summary>
		/// <param name="xtw">The TextWriter where the xml will be written.</param>
		/// <param name="name">The name of the preset. Used for Recall.</param>
		/// <param name="desc">The description of the preset. Shown when previewing.</param>
		/// <param name="presetType">The type of preset to save.</param>
		public void SavePreset(System.IO.TextWriter xtw, string name, string desc, PresetType presetType )
		{
			Serializer.SavePreset(this, xtw, name, desc, presetType);
		}

		/// <summary>
		/// Saves the control's preset information to a stream. You can use this method to save
		/// preset information to a stream, which in turn can save the preset to any number of 
		/// output streams such as a FileStream, Isolated Storage or MemoryStream.
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="name">The name of the preset. Used for Recall.</param>
		/// <param name="desc">The description of the preset. Shown when previewing.</param>
		/// <param name="presetType">The type of preset to save.</param>
		public void SavePreset(System.IO.Stream stream, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset(this, stream, name, desc, presetType);
		}


		/// <summary>
		/// Loads a control's preset from a file.
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="reset">If true, resets all options not contained 
		/// within the preset file to the control's default state.</param>
		public void LoadPreset(string filePath, bool reset )
		{
			Serializer.LoadPreset(this, filePath, reset);
		}

		/// <summary>
		/// Loads a control's preset from a stream.
		/// </summary>
		/// <param name="xtw"></param>
		/// <param name="reset">If true, resets all options not contained 
		/// within the preset file to the control's default state.</param>
		public void LoadPreset(System.IO.Stream xtw, bool reset)
		{
			Serializer.LoadPreset(this, xtw, reset);
		}

		/// <summary>
		/// Loads a control's preset from a TextReader.
		/// </summary>
		/// <param name="xtw"></param>
		/// <param name="reset">If true, resets all options not contained 
		/// within the preset file to the control's default state.</param>
		public void LoadPreset(System.IO.TextReader xtw, bool reset)
		{
			Serializer.LoadPreset(this, xtw, reset);
		}

		#endregion ISupportPresetSerialization	Members

		#region Event Handling

		//button clicked
		/// <summary>
		/// Event is raised when a button is clicked.
		/// </summary>
		public event ButtonClickedEventHandler ButtonClicked;

		/// <summary>
		/// LocationChangedEventHandler is a delegate that defines the event method.
		/// </summary>
		public delegate void LocationChangedEventHandler(object sender, LocationChangedEvent lce);
		/// <summary>
		/// Event raised when the location of the Toolbar on the page changed.
		/// </summary>
		public event LocationChangedEventHandler LocationChanged;

		/// <summary>
		/// GroupButtonClickedEventHandler is a delegate that defines the event method.
		/// </summary>
		public delegate void GroupButtonClickedEventHandler(object sender, GroupButtonEvent e);

		/// <summary>
		/// Event raised when a button in a group button is clicked.
		/// </summary>
		public event GroupButtonClickedEventHandler GroupButtonClicked;

		/// <summary>
		/// VisibleChangingEventHandler is a delegate that defines the event method.
		/// </summary>
		public delegate void VisibleChangingEventHandler(object sender, VisibleChangingEvent vce);

		//visible changing
		/// <summary>
		/// Event is raised when a button is visibility is changing.
		/// </summary>
		public event VisibleChangingEventHandler VisibleChanging;

		#endregion // Event Handling

		/// <summary>
		/// Returns the name of the client side control.
		/// </summary>
		/// <returns></returns>
		string IGetClientSideEvents.GetClientSideControlName()
		{
			return ID;
		}

		/// <summary>
		/// Returns an object representing a ClientSideEvents.
		/// </summary>
		/// <returns></returns>
		object IGetClientSideEvents.GetClientSideEvents()
		{
			return ClientSideEvents;
		}

		#region wrapped Style Properties

		// OVERRIDE - CreateControlStyle - return our Style class.
		//Method called when the base class is initialized, we want ours instead so that we can call the Height/Width properties from a table cell
		protected override System.Web.UI.WebControls.Style CreateControlStyle()
		{
			// Returns the shared Style type so the cast in ControlStyle holds. Left alignment
			// matches the TextAlign DefaultValue.
			Style style = new Style();
			style.TextAlign = TextAlign.Left;

			return style;} //CreateControlStyle

		// OVERRIDE - ControlStyle - expose the derived Style type.
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Style ControlStyle
		{
			get { return (Style)base.ControlStyle; } 
		}//		ControlStyle

		#endregion //	wrapped Style Properties

		public override void Dispose()
		{
			if ( null != license )
			{
				license.Dispose();
				license = null;
			}

			base.Dispose();
		}

		#region IUltraLicensedComponent Members

		// Returns the UltraLicense object associated with this control instance.
		Infragistics.WebUI.Shared.UltraLicense Infragistics.WebUI.Shared.IUltraLicensedComponent.License
		{
			get
			{
				
				return license;
			
			} //get
		}//		IUltraLicensedComponent.License
		#endregion //IUltraLicensedComponent Members


		#region Properties 

		///<summary>AuthorNotesMethod goes here!</summary>	
		[LocalizedCategory ( "LC_Design" )]
		[Editor("Infragistics.WebUI.Shared.AboutDialogEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[LocalizedDescription("LD_UltraWebToolbar_P_Aboutgetreturn")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ParenthesizePropertyName( true )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignOnly( true )]
		public object About
		{
			get
			{
				return null;
			}
		} //About

		/// <summary>
		/// Gets/Sets whether a user can move the toolbar around on the page.
		/// </summary>
		[LocalizedCategory ( "LC_Behavior" )]
		[LocalizedDescription("LD_UltraWebToolbar_P_Movable")]
		[DefaultValue(false)]
		public bool Movable
		{
			get{
				return  rp.Movable;
			}

			set{								
			    rp.Movable = value;
			}//set

		}

		/// <summary>
		/// Gets or sets a value indicating whether to merge styles
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraWebToolbar_P_MergeStyles")]
		[DefaultValue(true)]
		public bool MergeStyles
		{
			get{ return rp.MergeStyles;}
			set{ rp.MergeStyles = value;}

		}


		[LocalizedCategory ( "LC_Behavior" )]
		[DefaultValue(false)]
		[LocalizedDescription("LD_UltraWebToolbar_P_RenderAnchors")]
		public bool RenderAnchors
		{
			get
			{ 
				return  rp.RenderAnchors;
			}
			set
			{
				rp.RenderAnchors = value;
			}
		}


		/// <summary>
		/// Gets or sets the default width of button in the Toolbar.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue("")]
		[LocalizedDescription("LD_UltraWebToolbar_P_ItemWidthDefault")]
		public Unit ItemWidthDefault
		{
			get{
				return rp.ItemWidthDefault;
			}//get

			set{
				rp.ItemWidthDefault = value;
			}//set

		}
		/// <summary>
		/// Gets or sets the default padding around buttons in the Toolbar.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(0)]
		[LocalizedDescription("LD_UltraWebToolbar_P_ItemPadding")]
		public int ItemPadding
		{
			get{
				return rp.ItemPadding;
			}//get

			set{
				rp.ItemPadding = value;
			}//set

		}

		/// <summary>
		/// Gets or sets the spacing between items in the Toolbar.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(1)]
		[LocalizedDescription("LD_UltraWebToolbar_P_ItemSpacing")]
		public int ItemSpacing
		{
			get{
				return rp.ItemSpacing;
			}//get

			set{
				rp.ItemSpacing = value;
			}//set

		}

		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_UltraWebToolbar_P_TextAlign")]
		[DefaultValue(TextAlign.Left)]
		public TextAlign TextAlign 
		{
			get 
			{
				Style style = ControlStyle;
				return style.TextAlign;
			}
			set 
			{
				Style style = ControlStyle;
				style.TextAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets the image displayed in the Toolbar Background. 
		/// </summary>
		/// <value>A valid path to the image.</value>
		[LocalizedCategory("LC_Appearance")]
		[Editor(typeof(FilePathUIEditor), typeof(UITypeEditor))]
		[LocalizedDescription("LD_UltraWebToolbar_P_BackgroundImage")]
		public string BackgroundImage
		{
			get{
				Style style = ControlStyle;
				return style.BackgroundImage;
			}//get

			set{
				Style style = ControlStyle;
				style.BackgroundImage = value;
			}//set

		}//BackgroundImage

		internal bool PostBackButton
		{
			get
			{
				// True only when a ButtonClicked handler is attached.
				return ButtonClicked != null;
			}
		}


		internal bool PostBackGroupButton
		{
			get
			{
				return GroupButtonClicked != null;
			}
		}


		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		[LocalizedDescription("LD_UltraWebToolbar_P_Enabled")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.Attribute)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;

				// Disabling the toolbar saves every button's Enabled state, including buttons
				// inside groups. Enabling it loads the saved states back.
				this.SetItemsEnabled(!value);
			}
		}

		private void SaveButtonEnabled(TBarButton btn)
		{
			btn.SaveEnabled();
		}

		private void LoadButtonEnabled(TBarButton btn)
		{
			btn.LoadEnabled();
		}

		private delegate void SnapshotPropertyDelegate(TBarButton btn);

		private void SetItemsEnabled(bool shouldSave)
		{
			SnapshotPropertyDelegate snapSave;
			Items items = this.Items;
			if (items == null)
				return;

			snapSave = shouldSave ? new SnapshotPropertyDelegate(SaveButtonEnabled)
					: new SnapshotPropertyDelegate(LoadButtonEnabled);
			for (int i = 0, count = items.Count; i < count; ++i)
			{
				Object obj = items[i];
				TBarButton btn = null;
				TBButtonGroup grp = null;

				if (obj is TBarButton)
				{
					btn = obj as TBarButton;
					snapSave(btn);
				}
				else if (obj is TBButtonGroup)
				{
					grp = obj as TBButtonGroup;
					CheckItems items2 = grp.Buttons;
					if (items2 != null)
					{
						for (int j = 0, count2 = items2.Count; j < count2; ++j)
						{
							snapSave(items2[j]);
						}
					}
				}
			} //for(i)
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Toolbar always floats on top of other controls.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		[LocalizedDescription("LD_UltraWebToolbar_P_OnTop")]
		public bool OnTop
		{
			get
			{
				return rp.ontop;
			}//get

			set{
				rp.ontop = value;
			}//set

		}//OnTop

		/// <summary>
		/// Gets or sets the Browser display mode
		/// </summary>
		[LocalizedCategory ( "LC_Behavior" )]
		[LocalizedDescription("LD_UltraWebToolbar_P_BrowserTarget")]
		[ DefaultValue(BrowserTarget.Auto)]
		public BrowserTarget BrowserTarget
		{
			get
			{
				return rp.browserTarget;
			}
			set
			{
				rp.browserTarget = value;
			}
		}

		/// <summary>
		/// Gets or sets the image to be displayed when moving the Toolbar.
		/// </summary>
		[LocalizedDescription("LD_UltraWebToolbar_P_MovableImage")]
		[LocalizedCategory("LC_Appearance")]
		[Editor(typeof(FilePathUIEditor), typeof(UITypeEditor))]
		public string MovableImage
		{
			get
			{
				return rp.MovableImageUrl;
			}
			set
			{
				rp.MovableImageUrl = value;
			}
		}

				
		/// <summary>
		/// Returns the selectedStyle after it has been merged with the default style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal Style SelectedStyleMerged
		{
			get
			{
				if (rp.MergeStyles == true)
				{
					// The merge is applied to a new Style, never to rp.SelectedStyle itself.
					Style mergedStyle = new Style();
					mergedStyle.CopyFrom(rp.SelectedStyle);
					if (HasSelectedStyle == true)
					{
						mergedStyle.MergeWith(rp.DefaultStyle , true);
					}
				
					return mergedStyle;
				
				}//if
				else
				{
					return rp.SelectedStyle;
				}
			}
		}

		/// <summary>
		/// Returns the HoverStyle after it has been merged with the default style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal Style HoverStyleMerged
		{
			get
			{
				if (rp.MergeStyles == true)
				{
					// The merge is applied to a new Style, never to rp.HoverStyle itself.
					Style mergedStyle = new Style();
					mergedStyle.CopyFrom(rp.HoverStyle);
					if (HasHoverStyle == true)
					{
						mergedStyle.MergeWith(rp.DefaultStyle , true);
					}
				
					return mergedStyle;

				}//if
				else
				{
					return rp.HoverStyle;
				}
			}
		}

		/// <summary>
		/// Accesses the Default Property's Style Properties.
		/// </summary>
		[NotifyParentProperty(true)]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[LocalizedCategory("LC_Styles")]	
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_UltraWebToolbar_P_DefaultStyle")]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public Style DefaultStyle
		{
			get
			{
				return rp.defaultStyle;
			}
			set 
			{
				rp.defaultStyle = value;
			}
		}

		private bool HasDefaultStyle
		{
			get
			{
				return (this.rp.DefaultStyle != null);
			}
		}

		/// <summary>
		/// Accesses the Hover Property's Style Properties.
		/// </summary>
		[LocalizedCategory("LC_Styles")]
		[NotifyParentProperty(true)]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]		
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_UltraWebToolbar_P_HoverStyle")]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public Style HoverStyle
		{
			get
			{
				return rp.hoverStyle;
			}
			set 
			{
				rp.hoverStyle = value;
			}
		}

		private bool HasHoverStyle
		{
			get
			{
				return (this.rp.HoverStyle != null);
			}
		}

		/// <summary>
		/// Accesses the Selected Property's Style Properties.
		/// </summary>
		[LocalizedCategory("LC_Styles")]	
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_UltraWebToolbar_P_SelectedStyle")]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public Style SelectedStyle
		{
			get
			{
				return rp.selectedStyle;
			}
			set 
			{
				rp.selectedStyle = value;
			}
		}

		private bool HasSelectedStyle
		{
			get
			{
				return (this.rp.SelectedStyle != null);
			}
		}

		private string getClsName(string cssClass, string suffix)
		{
			// A non-empty CssClass is used as the class name as is. Otherwise the name is the
			// ClientID plus the suffix, for example "UltraWebToolbar1def".
			if (cssClass != null 
				&& cssClass.Length > 0)
			{
				return cssClass;
			}
			return ClientID + suffix;
		}

		internal string GetDefStyleClsName()
		{
			return this.getClsName(this.DefaultStyle.CssClass, "def");
		}

		internal string GetHovStyleClsName()
		{
			return this.getClsName(this.HoverStyle.CssClass, "hov");
		}

		internal string GetSelStyleClsName()
		{
			return this.getClsName(this.SelectedStyle.CssClass, "sel");
		}
        
		/// <summary>
		/// Gets or sets  the JavaScript file to use for Client Side Scripting.
		/// </summary>
		/// <value>A valid path to the JavaScript file.</value>
		[LocalizedDescription("LD_UltraWebToolbar_P_JavaScriptFN")]
		[Editor(typeof(FilePathUIEditor), typeof(UITypeEditor))]
		[DefaultValue(JavaScriptFileNameDefault)]
		[LocalizedCategory("LC_JavaScript")]
		public string JavaScriptFileName
		{
			get
			{
				return rp.JavaScriptFileName;
			}
			set
			{
				// This one older script path is mapped to JavaScriptFileNameDefault. Every other
				// value is stored unchanged.
				if (value == "/ig_webbars2_scripts/ig_webtoolbar.js")
				{
					rp.JavaScriptFileName = JavaScriptFileNameDefault;
				}
				else
				{
					rp.JavaScriptFileName = value;
				}
			}
		}


		/// <summary>
		/// Gets/sets the location of the common JavaScript file.
		/// </summary>
		/// <value>
		/// A valid path to the JavaScript file.
		/// </value>
		[DefaultValue(JavaScriptFileNameCommonDef)]
		[LocalizedCategory("LC_JavaScript")]
		[Editor(typeof(FilePathUIEditor), typeof(UITypeEditor))]
		[LocalizedDescription("LD_UltraWebToolbar_P_JavaScriptFNCommon")]
		public string JavaScriptFileNameCommon
		{
			get {return rp.JavaScriptFileNameCommon;}
			set {rp.JavaScriptFileNameCommon = value;}
		}


		/// <summary>
		/// Gets or sets the directory from which to load images.
		/// </summary>
		/// <value>A valid directory path.</value>
		[DefaultValue("./")]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_UltraWebToolbar_P_ImageDirectory")]
		public string ImageDirectory
		{
			get{
				return rp.ImageDirectory;
			}//get

			set{
				rp.ImageDirectory = value;
			}//set

		}//ImageDirectory

		/// <summary>
		/// Gets/Sets the collection of Items that are rendered for the Toolbar.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_UltraWebToolbar_P_Items")]
		[Editor(typeof(ToolbarEditor), typeof(UITypeEditor))]
		public Items Items
		{
			get {return rp.items;}
		}

		/// <summary>
		/// Gets/Sets the property that represents if the list of items was modified.
		/// </summary>
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DefaultValue(false)]
		public bool IsOverriden
		{
			get 
			{
				// The designer's namespace is checked at most once. A designer outside a namespace
				// ending in "UltraWebToolbar" marks the items as overridden.
				if (toolbarDesigner != null && isOverriden == false && designTimeOverrideCheck == false)
				{
					System.Type t = this.toolbarDesigner.GetType();
					string designerNamespace = t.Namespace;
					if (!designerNamespace.EndsWith("UltraWebToolbar"))
					{						
					    isOverriden = true;
					}

					// Sets this flag once.
					designTimeOverrideCheck = true;
				}

				return isOverriden;
			}
			set 
			{
				isOverriden = value;
			}//IsOverriden

		}

		private bool isOverriden = false;
		private bool designTimeOverrideCheck = false;

		/// <summary>
		/// Returns a refference to the client side events.
		/// </summary>
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]		
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_UltraWebToolbar_P_ClientSideEvents")]
		[LocalizedCategory("LC_Behavior")]	
		[NotifyParentProperty(true)]

		public ClientSideEvents ClientSideEvents
		{
			get {return rp.clientSideEvents;}
			set {rp.clientSideEvents = value;}
		}

		/// <summary>
		/// Gets/Sets a boolean indicating whether the control checks if the browser
		/// it is rendering to is 508 Compliant.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]	
		[DefaultValue(false)]
		[LocalizedDescription("LD_UltraWebToolbar_P_Section508Compliant")]
		public bool Section508Compliant
		{
			get { return rp.Section508Compliant; }
			set { rp.Section508Compliant = value; }
		}


        /// <summary>
		/// Gets or sets the tab index position of the toolbar.
		/// </summary>
		[DefaultValue((short)(-1))]
		public override short TabIndex
		{
			get
			{
				// If the value was not set it is not in the viewstate
				// and the default is returned.
                object o = this.ViewState[TabIndexID];

                // Stored as a short under "T_I". Anything else, including no entry, reads as -1.
                return  o is short ? (short)o : (short)(-1);
			}
			set
			{
				// The value is stored boxed as a short, which is the only form the getter accepts.
				this.ViewState[ TabIndexID ] = value;
			}
		}

        /// <summary>
        /// Gets or sets the key that is used to quickly navigate to the toolbar.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string AccessKey
        {
            get
            {
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }

		#endregion


		#region Methods

		private ToolBarRendererBase getRenderer()
		{
			// Check for a null Page first before accessing the Site member.
			if (this.Page == null || this.Page.Site != null && this.Page.Site.DesignMode == true)
			{
				if (this.BrowserTarget == BrowserTarget.DownLevel)
				{
					this.rp.Browser = "Nav4";
					return new RenderDownLevelToolbar(rp);
				}
				else
				{
                    return new RenderUpLevelToolBar(rp);
				}
			}

			string userAgent = null;
			string browserName = this.Page.Request.Browser.Browser;
			string browserVer = this.Page.Request.Browser.Version;
			string browserPlatform = this.Page.Request.Browser.Platform;
			int browserVerMajor = this.Page.Request.Browser.MajorVersion;
			// MinorVersion is fractional. For example, version 1.5 gives major 1 and minor 5, so a
			// non-IE browser named "Firefox" is recorded as "Firefox15".
			int browserVerMinor = (int)(this.Page.Request.Browser.MinorVersion * 10);

			// Matches any browser name containing "IE". rp.Browser is set for IE only on a Mac
			// platform.
			rp.IsIE = (browserName.IndexOf("IE") >= 0);
			if ("IE" == browserName)
			{
				// Mac/IE browser detection
				if (browserPlatform.StartsWith("Mac"))
				{
					rp.Browser = "Mac/IE";
				}
			}
			else
			{
				rp.Browser = browserName + browserVerMajor.ToString() + browserVerMinor.ToString();
			}
			
			if (this.BrowserTarget==BrowserTarget.DownLevel)
			{
				this.rp.Browser = "Nav4";
				this.renderer = new RenderDownLevelToolbar(this.rp);
			}
			else if (this.BrowserTarget==BrowserTarget.UpLevel)
			{
				this.renderer = new RenderUpLevelToolBar(this.rp); 
			}
			else
			{
				if (this.Page == null || this.Page != null && this.Page.Site != null && this.Page.Site.DesignMode == true)
				{
					return this.renderer = new RenderUpLevelToolBar(rp);
				}

				userAgent = this.Page.Request.UserAgent;
				// In Auto mode, only IE or Netscape at major version 5 or above get the up-level
				// renderer. Every other browser gets down-level.
				if (browserName == "IE" || browserName == "Netscape")
				{
					if (browserVerMajor >= 5)
					{
						this.renderer = new RenderUpLevelToolBar(this.rp);
					}
					else
					{
						this.renderer = new RenderDownLevelToolbar(this.rp);
					}
				}
				else
				{
					this.renderer = new RenderDownLevelToolbar(this.rp);
				}
			}
			// Stays null unless the target is Auto on a live request.
			this.renderer.UserAgent = userAgent;
			return this.renderer;

		}//end getRenderer

        /// <summary>
        /// This method should not be used from applications.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [Browsable(false)]
        [Obsolete("This method should not be used from applications.")]
		public void PreRenderToolbar(object sender, EventArgs e)
        {
            PreRenderToolbar2(sender, e);
        }
		private void PreRenderToolbar2(object sender, EventArgs e)
		{
            if ( this.Page == null )
                return;

			if (this.renderer == null) 
				this.renderer = getRenderer();

			// Custom items with no children are collected first and removed after the loop, so
			// Items is not changed while it is being enumerated.
			ArrayList deadCells = new ArrayList();
			foreach(Object o in this.Items)
			{
				if (o is TBCustom)
				{
					TBCustom custom = (TBCustom)o;
					if (custom.Children.Count == 0)
					{
						deadCells.Add(custom);
					}
				}
			}
			if (deadCells != null)
			{
				foreach(TBCustom custom in deadCells)
				{
					this.Items.Remove(custom);
				}
			}

			// register for postback events and data
			this.Page.RegisterRequiresRaiseEvent(this);
			// Makes the page call LoadPostData on postback, which reads the hidden field, and
			// route raised events to RaisePostBackEvent.
			this.Page.RegisterRequiresPostBack(this);


			// register the postback
			string postBackEventReference = this.Page.GetPostBackEventReference( this );


			//the common javascript file
			ClientScript.RegisterCommonScriptResource(Page, rp.JavaScriptFileNameCommon);

			ClientScript.ResolveAndRegisterClientScriptInclude( JavaScriptFileNameDefault,
				string.Empty, rp.JavaScriptFileName, JS_FileNameDef, this, "IGToolbar" );

			//the uwt specific javascript code
			{
				// The renderer's specific script is registered under the ClientID as key.
				string jscode = renderer.RenderSpecificJavaScript();
				this.Page.RegisterClientScriptBlock(this.ClientID, jscode);
			}
		}

		/// <summary>
		/// Displays the Toolbar control.
		/// </summary>
		/// <param name="output"></param>
		// OVERRIDE - Control.Render - when the control is rendered, make sure that we do a full render (render the styles)
		protected override void Render(HtmlTextWriter output)
		{
			if (renderer == null) 
				renderer = getRenderer();

			// The toolbar style is copied from ControlStyle on every render, so changes made after
			// PreRender still reach the table.
			rp.toolbarStyle.CopyFrom(this.ControlStyle);

			renderer.Render(output);
		}



		/// <summary>
		/// Raises the GroupButtonClicked event.
		/// </summary>
		protected virtual void OnGroupButtonClicked(TBButtonGroup group, TBarButton button)
		{
			if (GroupButtonClicked != null)
				GroupButtonClicked(this, new GroupButtonEvent(group, button));
		}//end OnGroupButtonClicked

		/// <summary>
		/// Raises the ButtonClicked event.
		/// </summary>
		protected virtual void OnButtonClicked (TBarButton button, bool bDepressed)
		{
			if (ButtonClicked != null)
				ButtonClicked (this, new ButtonEvent (button, bDepressed));
		}//end OnButtonClicked

		/// <summary>
		/// Raises the LocationChanged event.
		/// </summary>
		protected virtual void OnLocationChanged(System.Drawing.Point newLocation)
		{
			if (LocationChanged != null)
				LocationChanged(this, new LocationChangedEvent(newLocation));
		}//end OnLocationChanged

		/// <summary>
		/// Raises the VisibleChanging event.
		/// </summary>
		internal bool OnVisibleChanging(TBarButton source, bool proposedVisibility)
		{
			// With no handler, the change is always allowed. With a handler, it is allowed unless
			// the handler sets Cancel.
			bool visible = true;
			if (VisibleChanging != null)
			{
				VisibleChangingEvent evt = new VisibleChangingEvent(source, proposedVisibility);
				VisibleChanging(this, evt);
				visible = !evt.Cancel;
			}
			return visible;
		}//OnVisibleChanging



		private TBarButton getButtonFromID(string id)
		{
			string[] idParts;
			// Ids have the form "{ClientID}_Item_{index}". GetClientID removes underscores from
			// the ClientID, so part 2 is always the index. For example, "UltraWebToolbar1_Item_3"
			// gives Items[3].
			idParts = id.Split('_');

			return (TBarButton)Items[Int16.Parse(idParts[2])];
		}//end getButtonFromID


		private TBarButton getGroupButtonFromID(string id)
		{
			string[] idParts;
			TBButtonGroup btnGroup;
			// Ids have the form "{ClientID}_Group_{item}_{button}". For example,
			// "UltraWebToolbar1_Group_2_1" gives button 1 of the group at Items[2].
			idParts = id.Split('_');
			btnGroup = (TBButtonGroup) Items[Int16.Parse(idParts[2])];
			return btnGroup.Buttons[Int16.Parse(idParts[3])];
		}//end getButtonFromID


		/// <summary>
		/// Calls event handlers based on the event that caused the postback
		/// </summary>
		/// <param name="eventArgument"> The key of the item that was clicked, and the status of the Group toggle/state. 
		/// </param>
		public void RaisePostBackEvent(string eventArgument)
		{
			string[] controlParts;

			// The argument is "{id}:UP", "{id}:DOWN" or "{id}:GROUP:UP|DOWN". GetClientID removes
			// colons from the ClientID, so the id is always part 0.
			controlParts = eventArgument.Split(':');

			if (controlParts[0] == null || controlParts[1] == null)
				return;

			// Item that was clicked
			switch(controlParts[1])
			{
				case "GROUP":
				{
					TBarButton src = getGroupButtonFromID(controlParts[0]);
					if (src == null) 
						return;
					TBButtonGroup grp = (TBButtonGroup)src.Parent;

					// The click is applied only while the group's postChangeState is Off.
					if (grp == null || grp.postChangeState != PostChange.Off) 
						return;

					//second switch to deal with the Toggle/State status
					switch(controlParts[2])
					{
						case "UP":
						{
							//special case for ToggleButtons.  They can always toggle
							// up unless they are the only down button in
							// a group.
							if (src.ToggleButton)
							{
								// A toggle button posting UP leaves the group with no selected
								// button. A non-toggle button posting UP becomes the selected one.
								grp.SelectedButton = null; //will set to default state
							}
							else
							{
								grp.SelectedButton = src; 
							}
							break;
						}
						case "DOWN":
						{
							grp.SelectedButton = src;
							break;
						}
					}//end switch for UP/DOWN

					if (GroupButtonClicked != null)
						OnGroupButtonClicked(grp, src);

					break;
				}//end case GROUP
				case "UP":
				{
					//Toggle Buttons all ways come up, can not be depressed.
					TBarButton btn = getButtonFromID(controlParts[0]);


					if (btn == null || btn.Parent is TBButtonGroup)
						return;

					if (btn.ToggleButton && btn.postChangeState != PostChange.Off) 
						return;

					// UP always leaves a stand-alone button unselected.
					btn.Selected = false;

					if (ButtonClicked != null)
					{
						OnButtonClicked(btn, false);
					}
					break;
				}//end case UP
				case "DOWN":
				{
					TBarButton btn = getButtonFromID(controlParts[0]);


					if (btn == null || btn.Parent is TBButtonGroup)
						return;

					if (btn.ToggleButton && btn.postChangeState != PostChange.Off) 
						return;

					// Only toggle buttons stay down. A plain button still raises ButtonClicked
					// with true but is not marked selected.
					if (btn.ToggleButton)
					{
						btn.Selected = true;
					}

					if (ButtonClicked != null)
					{
						OnButtonClicked(btn, true);
					}
					break;
				}//end case DOWN
			}
		}//end RaisePostBackEvent


		/// <summary>
		/// Raises the events for the changes that were posted back.
		/// </summary>
		public virtual void RaisePostDataChangedEvent()
		{
			// -11111 means no position was posted. The Position setter replaces it with real
			// coordinates.
			if (postChangePosition.X != -11111 && postChangePosition.Y != -11111)
			{
				OnLocationChanged(postChangePosition);
			}

			//apply all of the effects that have a postback change to their state

			if (postChangeState == PostChange.On) 
			{
				// Events are raised only when the toolbar's own postChangeState is On. For each
				// changed group, only its first changed button raises GroupButtonClicked.
				foreach(Object item in Items)
				{
					if (item is TBObject)
					{
						TBObject tbobj = (TBObject)item;
						if (tbobj.postChangeState != PostChange.Off)
						{
							if (tbobj is TBButtonGroup)
							{	
								TBButtonGroup grp = (TBButtonGroup)tbobj;
								if (grp.postChangeState == PostChange.On)
								{
									
									foreach(TBarButton btn in grp.Buttons)
									{
										if (btn.postChangeState != PostChange.Off)
										{
											OnGroupButtonClicked(grp, btn);
											break;
										}
									}
								}
							}
							else if (tbobj is TBarButton)
							{
								OnButtonClicked((TBarButton)tbobj, ((TBarButton)tbobj).Selected);
								
							}
						}//
						
					}
				}
			}//
		}//end RaisePostDataChangedEvent

		/// <summary>
		/// Loads the data posted back in the control's hidden field.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection values)
		{
			// All data is posted back in a single hidden field that has an html id
			// of "{clientid}_hidden", so that field is always used.
			string hiddenValues = values[this.ClientID + "_hidden"];
			// Values of length 0 or 1 are treated as no data.
			if (hiddenValues != null && hiddenValues.Length > 1)
			{
				System.Xml.XmlDocument hv = new System.Xml.XmlDocument();
				// No external resources are resolved while the posted XML is loaded.
				hv.XmlResolver = null;
	
				try
				{
					// The data is a url encoded xml blob so it needs
					// to be decoded before loading it into the xmldoc.
					string xml = System.Text.RegularExpressions.Regex.Replace(
						hiddenValues, "%25([0-9A-Fa-f]{2})", "&#x$1;");

					xml = HttpUtility.UrlDecode(xml).Trim();

					hv.LoadXml(xml);
				}
					
				catch(System.Xml.XmlException)
				{
					// Malformed XML is ignored and reported as not handled.
					return false;
				}

				if (hv.HasChildNodes)
				{
					// postChangeValidate is On only while the posted XML is applied.
					postChangeValidate = PostChange.On;
					ProcessXmlData(hv.FirstChild, this);		
					postChangeValidate = PostChange.Off;
					// the post data was handled
					return true;
				}
			}
			// false indicates that the data was not handled
			// since it wasn't there
			return false;
		}//LoadPostData

		/// <summary>
		/// Processes Xml data resulting from a Postback.
		/// </summary>
		private static void ProcessXmlData( System.Xml.XmlNode node, object obj )
		{
			if (node == null || obj == null)
				return;

			// In a list, each child node's trailing number is the index. For example, "Item3" maps
			// to element 3. Names without a digit, with non-numeric text after the first digit, or
			// with an index out of range are skipped.
			if (obj is System.Collections.IList)
			{
				foreach(System.Xml.XmlNode n in node.ChildNodes)
				{
					string name = n.Name;
					int pos = -1;
					// find the first digit
					for (int max = name == null ? 0 : name.Length;
						++pos < max;)
						if (Char.IsDigit(name, pos))
							break;

					// if there was a digit found, get the numeric part
					// and use it as an index into the collection
					if (pos < name.Length)
					{
						try{
							pos = System.Convert.ToInt32(name.Substring(pos));
						} catch(ArgumentException){
							pos = -1;
						} catch(FormatException){
							pos = -1;
						}

						if (pos >= 0 && pos < ((System.Collections.IList)obj).Count)
						{
							ProcessXmlData(n, ((System.Collections.IList)obj)[pos]);
						}
					}
				}
			}
			else
			{
				if (node.Attributes != null)
				{
					// A fresh GUID stands in for '+' during decoding, so '+' survives instead of
					// turning into a space. For example, "a+b%20c" decodes to "a+b c".
					string plus = System.Guid.NewGuid().ToString("N");

					foreach(System.Xml.XmlAttribute a in node.Attributes)
					{
						//get property descriptor using name
						System.ComponentModel.PropertyDescriptor p = TypeDescriptor.GetProperties(obj).Find(a.Name, false);

						if (p != null)
						{
							// The value is url encoded; '+' must not be
							// converted to a space during decoding.
							string decoded = a.Value;
							decoded = decoded.Replace("+", plus);
							object value = System.Web.HttpUtility.UrlDecode(decoded).Replace(plus, "+");

							// Properties whose type cannot be converted from a string are skipped,
							// unless the property type is object. An object property receives the
							// decoded string.
							if (p.Converter.CanConvertFrom(typeof(string)))
								value = (object)p.Converter.ConvertFromString((string)value);
							else if (p.PropertyType != typeof(object))
								continue;

							p.SetValue(obj, value);
						}
					}
				}
				if (node.ChildNodes != null)
				{
					foreach(System.Xml.XmlNode n in node.ChildNodes)
					{
						// Child elements name properties. The property's current value is updated
						// in place by recursion, not replaced.
						System.ComponentModel.PropertyDescriptor p = TypeDescriptor.GetProperties(obj).Find(n.Name, false);

						if (p != null)
						{
							ProcessXmlData(n, p.GetValue(obj));
						}
					}
				}
			}
		}//end ProcessXmlData

		/// <summary>
		/// Gets/Sets the toolbar's initial position at design time.
		/// </summary>
		/// <value>A String representing a numerical XY coordinate location.</value>
		/// <remarks>The format of the String is: xiy, example 100i100.</remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]//this will cause the design time, "click-on" position to always have the highest priority
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		public string Position
		{
			// Always empty, so a position is never written back out. Only the setter has an
			// effect.
			get {return string.Empty;}
			set
			{
				// The format is "xiy". For example, "100i250" places the toolbar absolutely at
				// left 100px, top 250px and records the point for LocationChanged. Values shorter
				// than 3 characters, or with a part that is not a number, are ignored.
				if(value == null || value.Length < 3)
				{return;}

				string[] values = value.Split('i');
                // the value may not contain both coordinates
                if (values.Length < 2)
                    return;


				int x = 0,y = 0;
				
				try{x = Convert.ToInt32(values[0]);}
				catch(System.ArgumentException){return;}
				catch(System.FormatException){return;}
				try{y = Convert.ToInt32(values[1]);}
				catch(System.ArgumentException){return;}
				catch(System.FormatException){return;}

				postChangePosition.X = x;
				postChangePosition.Y = y;

				// add the left,top and position properties as a css style attribute
				// so they are applied when this control renders
				Attributes.CssStyle["LEFT"] = x.ToString() + "px";
				Attributes.CssStyle["TOP"] = y.ToString() + "px";

				Attributes.CssStyle["POSITION"] = "absolute";


			}//set
		}//Postition

		// Replaces underscores and colons in the candidate id.
		public static string GetClientID(string candidateID)
		{
			// Ids are later split on '_' and postback arguments on ':', so neither character may
			// appear in the ClientID. For example, "ctl00_Toolbar1" becomes "ctl00xToolbar1".
			return candidateID.Replace('_', 'x').Replace(':', 'x');
		}

		private string clientID;

		// The client id is calculated once from the UniqueID so it stays the same for all postbacks.
		public override string ClientID
		{
			get
			{
				// Computed once from the UniqueID, then cached.
				if (clientID == null)
				{
					clientID = GetClientID(UniqueID);
				}
				return clientID;
			}
		}//ClientID

		[EditorBrowsable( EditorBrowsableState.Advanced )]
		protected override void TrackViewState()
		{	
			base.TrackViewState();
			((IStateManager)rp).TrackViewState();
		}

		[EditorBrowsable( EditorBrowsableState.Advanced )]
		protected override object SaveViewState()
		{
			object baseState = base.SaveViewState();

			// On the initial request we need to ensure that all children of the group
			// which are selected are pushed into the selectedbutton of the group
			// so we don't get incorrect server state
			//
			if (null != Page &&
				false == Page.IsPostBack)
			{
				// Runs only on the first request, not on postbacks. Each selected stand-alone
				// button, or the selected button of each group, has Selected set again.
				foreach(object item in this.Items)
				{
					TBarButton button = item as TBarButton;

					// If we didn't find a button for a standlone button
					// then we need to try a button group.
					if (null == button && item is TBButtonGroup)
						button = ((TBButtonGroup)item).SelectedButton;

					if (null != button && button.Selected)
						button.Selected = true;
				}
			}

			object renderPropsState = ((IStateManager)rp).SaveViewState();
			object controlStyleState = ((IStateManager)this.ControlStyle).SaveViewState();

			// Returns null only when all three parts are empty. Otherwise it returns an array of
			// exactly three parts, which LoadViewState requires.
			if (baseState == null && renderPropsState == null && controlStyleState == null)
				return null;

			return new object[] {baseState, renderPropsState, controlStyleState};
				
		}//SaveViewState

		[EditorBrowsable( EditorBrowsableState.Advanced )]
		protected override void LoadViewState(object savedState)
		{
			Items myitems=this.Items;

			object baseState = null;

			if (savedState != null)
			{
				
				//load the base
				object[] myState = (object[]) savedState;
				// Any saved state that is not the three-part array from SaveViewState is rejected.
				if (myState.Length != 3)
					throw new ArgumentException(SR.GetString("LE_V2_Exception_3"));

				baseState = myState[0];
				
			}

			base.LoadViewState(baseState);


			object[] args = savedState as object[];
			if (args != null)
			{
				if (args[1] != null)
					((IStateManager)rp).LoadViewState(args[1]);

				if (args[2] != null)
					((IStateManager)this.ControlStyle).LoadViewState(args[2]);
			}

			for(int i = 0, cnt = myitems.Count;i<cnt;++i)
			{
				if(myitems[i]  is TBCustom && Items[i]  is TBCustom)
				{

					TBCustom c = myitems[i] as TBCustom;
						c.Tag = (Items[i] as TBCustom).Tag;

				}
			}

			//make sure the obect knows it's parent so we can access styles, etc.
			rp.setReferences(this);

			if (null != loadViewStateListener)
				loadViewStateListener.ViewStateLoaded();
		}

		/// <summary>
		/// This method should not be used from applications.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IToolbarContainer LoadViewStateListener
		{
			set
			{
				// A listener that does not implement IUltraLicensedComponent is silently ignored.
				if (value is IUltraLicensedComponent)
					loadViewStateListener = value;
			}
		}

		#endregion Methods

		#region IButtonFactory Members

		bool IButtonFactory.HasCache 
		{
			get
			{
				if (buttonFactory == null)
					return false;

				return buttonFactory.HasCache;
			}
		}

		ITBarButton IButtonFactory.Create()
		{
			if (buttonFactory == null)
				return new TBarButton();

			return buttonFactory.Create();
		}

		ITBarButton IButtonFactory.Create(string text)
		{

			if (buttonFactory == null)
				return new TBarButton(text);

			return buttonFactory.Create(text);
		}
		

		ITBarButton IButtonFactory.Create(string key, bool useCache)
		{
			ITBarButton tobr = null;
			if (buttonFactory != null)
				tobr = buttonFactory.Create(key, useCache);
			else
			{
				TBarButton tb = new TBarButton();

				// support for '#cache:' override
				if (!key.StartsWith("#cache:"))
					tb.Key = key;

				tobr = tb;
			}
			return tobr;
		}

		IButtonFactoryPlugIn IButtonFactory.FactoryMethod
		{
			set
			{
				buttonFactory = value;
			}
		}

		#endregion //IButtonFactory Members

		/// <summary>
		/// Overridden. Raises the Init event of the Toolbar webserver control.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit (e);

			// set owner ref's on all items
			this.ValidateOwners();

			// reset the flag
			this.HasNotInitialized = false;

			// initialize the items for the Init stage.
			this.Items.InitializeLifetime(LifetimeStage.Init);
		}

		/// <summary>
		/// Overridden. Raises the Load event of the Toolbar webserver control.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnLoad(System.EventArgs e)
		{
			// set nonloaded owner ref's
			this.ValidateOwners();

			base.OnLoad (e);
		}

		void ValidateOwners()
		{
			for(int i=0; i < this.Items.Count; i++)
			{
				object o = this.Items[i];

				if ( o is TBCustom )
				{
					TBCustom tc = (TBCustom)o;
					// Custom items, and each of their children, get the page reference before
					// base.OnLoad raises Load.
					tc.Page = this.Page;

					// add the custom item to our control collection
					// so that it also gets the events routed to it
					if ( !this.Controls.Contains( tc ))
						this.Controls.Add( tc );

					if ( !tc.HasControls() )
						continue;


					for(int y=0; y < tc.Children.Count; y++)
						tc.Children[y].Page = this.Page;
				}
			}
		}


		#region IProvideDesignTimeHtml Members
		private DesignTimeHtmlProvider dthp = null;
		string IProvideDesignTimeHtml.GetDesignTimeHtml()
		{
			// Created on first use and reused afterwards.
			if (dthp == null) dthp = new DesignTimeHtmlProvider(this);
			return ((IProvideDesignTimeHtml)dthp).GetDesignTimeHtml();
		}
		#endregion
	}//end UltraWebToolbar
	#endregion
}//end namespace
