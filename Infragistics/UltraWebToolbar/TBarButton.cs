using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;

using Infragistics.WebUI.Design;
using Infragistics.WebUI.Shared.Util;
using Style = Infragistics.WebUI.Shared.Style;

namespace Infragistics.WebUI.UltraWebToolbar

{
	/// <summary>
	/// Button object for UltraWebToolbar.
	/// </summary>
	public class TBarButton : 
		Infragistics.WebUI.UltraWebToolbar.TBFocusable,
		IStateManager, ITBarButton

	{
		internal Style style = null;
		internal Style hoverStyle = null;
		internal Style selectedStyle = null;
		
		// event factories
		protected EventFactory eventFactory = null;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TBarButton() {
			Initialize();
		}
		
		/// <summary>
		/// Constructor that sets the text that is displayed on the button.
		/// </summary>
		/// <param name="text">The text to be displayed on the button.</param>
		public TBarButton(string text) {
			// Tracking first marks Text as changed, so Text is saved in view state. The default
			// constructor sets nothing and tracks nothing.
			this.TrackViewState(); 
			this.Text = text;
			Initialize();
		}

		private void Initialize() {
			eventFactory = EventFactory.CreateFactory(typeof(ButtonEvent));
		}
		
		/// <summary>
		/// Pressed indicates whether the button has been activated by the user.
		/// Pressed is used in conjunction with <b><see cref="TBarButton.ToggleButton"/></b>. 
		/// </summary>
		/// <param name="state">Indicates the button been activated.</param>
		public void Pressed(bool state) {
			// Same as setting Selected, so in a group it clears the other buttons.
			this.Selected = state;
		}

		/// <summary>
		/// Indicates whether the button should automatically post the page.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_Button_AutoPostback"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue(true),
		NotifyParentProperty(true)
		]
		public bool AutoPostBack {
			get {
				// Stored as "AutoPost". A missing entry means true.
				Object o = ViewState["AutoPost"];
				return (o == null || (bool)o);
			}
			set { ViewState["AutoPost"] = value; }
		}

		/// <summary>
		/// A value indicating whether the button will post to the server when clicked.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_Enabled"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue(true),
		NotifyParentProperty(true)
		]
		public bool Enabled {
			get { 
				Object o = ViewState["Enabled"];
				return (o == null || (bool)o);
			}
			set { 
				// Throw an exception when trying to enable an item on a disabled toolbar.
				//
				UltraWebToolbar tb = this.ToolBar;
				// The check is skipped until the toolbar has initialized, and in design mode.
				// Disabling never throws.
				if ( null != tb && !tb.HasNotInitialized )
				{
					if ( null == tb.Site || !tb.Site.DesignMode )
					{
						if ( value && ! tb.Enabled )
							throw new InvalidOperationException( SR.GetString( "LE_V2_EnableItemOnDisabledToolBar" ) );
					}
				}

				ViewState["Enabled"] = value; 
			}
		}

		internal void SaveEnabled( )
		{
			// Save off the old value of Enabled in the view state so it can be put back
			// in load view state, then disable the item temporarily.
			// 
			ViewState["oldEnabled"] = this.Enabled;
			// Setting false never throws, so this works on a disabled toolbar.
			this.Enabled = false;
		}

		internal void LoadEnabled( )
		{
			// Restore the old enabled value here in load view state.
			//
			Object o = ViewState["oldEnabled"];
			if ( null != o )
			{
				// Written to the bag directly, not through Enabled, so restoring true does not
				// throw while the toolbar is still disabled.
				ViewState["Enabled"] = (bool)o;
				// Cleared so that a second call restores nothing.
				ViewState["oldEnabled"] = null;
			}
		}

		/// <summary>
		/// A value indicating whether the button is selected or not.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_Selected"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue(false),
		NotifyParentProperty(true)
		]
		public bool Selected {
			get {
				// Kept under "C". Any entry that is not a bool reads as false.
				Object o = ViewState["C"]; 
				return (o is bool) ? (bool)o : false; }
			set { 
				// True when the value does not change. Then no other button is cleared and no
				// change is recorded.
				bool builtIn = value == this.Selected;
				
				ViewState["C"] = value;
				UltraWebToolbar tb = null;
				if (this.Parent is TBButtonGroup)
				{
					TBButtonGroup btnGroup = (TBButtonGroup)this.Parent;
					tb = this.ToolBar;
					if (!builtIn && btnGroup != null && tb != null)
					{
						if (value)
						{
							// Removing the entry makes the other buttons read false without going
							// through their setters, so no change is recorded for them. At most
							// one button of the group stays selected.
							foreach (TBarButton btn in btnGroup.Buttons)
								if (btn != this)
									btn.ViewState.Remove("C");
						}
						// Changes are recorded only while the toolbar's postChangeValidate is On.
						// The toolbar and group are marked On, and the button Added or Removed.
						if (tb.postChangeValidate == PostChange.On)
						{
							tb.postChangeState = btnGroup.postChangeState = PostChange.On;
							this.postChangeState = value ? PostChange.Added : PostChange.Removed;
						}
					}
				}
				else if (!builtIn)
				{
					// A button directly on the toolbar records its change the same way, with no
					// group to mark.
					tb = this.ToolBar;
					if (tb != null && tb.postChangeValidate == PostChange.On)
					{
						tb.postChangeState = PostChange.On;
						this.postChangeState = value ? PostChange.Added : PostChange.Removed;
					}
				}
			}
		}

		/// <summary>
		/// Determines the text displayed within the button.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_Text"),
		LocalizedCategory("LC_Appearance"),
		DefaultValue(""),
		NotifyParentProperty(true)
		]
		public string Text {
			get {
				Object o = ViewState["Text"];
				if (o != null)
					return (string)o;
				return String.Empty;
			}
			set { ViewState["Text"] = value; }
		}

		/// <summary>
		/// Determines the image displayed within the button.
		/// </summary>
		[
        LocalizedDescription("LD_UltraWebToolbar_P_Image"),
		LocalizedCategory("LC_Images"),
		Editor(typeof(FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)),
		FileEditorType(FileTypes.Image),
		NotifyParentProperty(true)
		]
		public string Image {
			get {
				// Unset reads as null, unlike Text, which reads as "". The Has*Image checks treat
				// null and "" alike.
				Object o = ViewState["Image"];
				if (o != null)
					return (string)o;
				return null; }
			set { ViewState["Image"] = value; }
		}

		/// <summary>
		/// Determines the target window or frame into which the page specified by <b><see cref="TBarButton.TargetURL"/></b> is loaded.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_TargetFrame"),
		LocalizedCategory("LC_Behavior")
		]
		public string TargetFrame {
			get {
				Object o = ViewState["TargetFrame"];
				if (o != null)
					return (string)o;
				return null; }
			set { ViewState["TargetFrame"] = value;}
		}

		/// <summary>
		/// Determines the URL of the page jumped to when the user activates the button.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_TargetURL"),
		LocalizedCategory("LC_Behavior")
		]
		public string TargetURL {
			get {
				Object o = ViewState["TargetURL"];
				if (o != null)
					return (string)o;
				return null; }
			set { ViewState["TargetURL"] = value; }
		}

		/// <summary>
		/// Determines the image displayed within the button when the button is disabled.
		/// </summary>
		[
        LocalizedDescription("LD_UltraWebToolbar_P_DisabledImage"),
        LocalizedCategory("LC_Images"),
		Editor(typeof(FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)),
		FileEditorType(FileTypes.Image),
		NotifyParentProperty(true)
		]
		public string DisabledImage {
			get {
				Object o = ViewState["DisabledImage"];
				if (o != null)
					return (string)o;
				return null; }
			set { ViewState["DisabledImage"] = value; }
		}

		/// <summary>
		/// Determines the image displayed when the mouse is placed over the button.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_HoverImage"),
		LocalizedCategory("LC_Images"),
		Editor(typeof(FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)),
		FileEditorType(FileTypes.Image),
		NotifyParentProperty(true)
		]
		public string HoverImage {
			get {
				Object o = ViewState["HoverImage"];
				if (o != null)
					return (string)o;
				return null; }
			set { ViewState["HoverImage"] = value;}
		}

		/// <summary>
		/// Determines the image displayed when the button is selected.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_SelectedImage"),
		LocalizedCategory("LC_Images"),
		Editor(typeof(FilePathUIEditor), typeof(System.Drawing.Design.UITypeEditor)),
		FileEditorType(FileTypes.Image),
		NotifyParentProperty(true)
		]
		public string SelectedImage {
			get {
				Object o = ViewState["SelectedImage"];
				if (o != null)
					return (string)o;
				return null; }
			set { ViewState["SelectedImage"] = value; }
		}

		/// <summary>
		/// The tooltip that will appear when the mouse rolls over the button.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_ToolTip"),
		LocalizedCategory("LC_Behavior")
		]
		public string ToolTip {
			get {
				Object o = ViewState["ToolTip"];
				if (o != null)
					return (string)o;
				return null;}
			set { ViewState["ToolTip"] = value; }
		}
 
		/// <summary>
		/// Determines the position of the image relative to the text.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_ImageAlign"),
		LocalizedCategory("LC_Appearance"),
		DefaultValue(ImageAlign.AbsMiddle),
		NotifyParentProperty(true)
		]
		public ImageAlign ImageAlign {
			get {
				Object o = ViewState["ImageAlign"];
				if (o != null)
					return (ImageAlign)o;
				return ImageAlign.AbsMiddle;
			}
			set { ViewState["ImageAlign"] = value; }
		}

		/// <summary>
		/// Determines whether the button acts as a toggle button.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_ToggleButton"),
		LocalizedCategory("LC_Behavior"),
		DefaultValue(false)
		]
		public bool ToggleButton {
			get {
				Object o = ViewState["ToggleButton"];
				// A missing entry means false.
				return (o != null && (bool)o);
			}
			set { ViewState["ToggleButton"] = value; }
		}
 
		/// <summary>
		/// A button stands for itself.
		/// </summary>
		TBarButton ITBarButton.Button { get { return this; } }

		internal protected override bool HasDefaultImage{
			get { return (this.Image != null && this.Image.Length > 0); }
		}
		
		internal protected override bool HasHoverImage{
			get { return (this.HoverImage != null && this.HoverImage.Length > 0); }
		}
		
		internal protected override bool HasSelectedImage{
			get { return (this.SelectedImage != null && this.SelectedImage.Length > 0); }
		}
		
		internal protected bool HasDisabledImage{
			get { return (this.DisabledImage != null && this.DisabledImage.Length > 0); }
		}

		internal protected override string GetDefaultImage() {
			return Image;
		}
		
		internal protected override string GetSelectedImage() {
			return SelectedImage;
		}
		
		internal protected override string GetHoverImage() {
			return HoverImage;
		}
		
		internal protected string GetDisabledImage() {
			return DisabledImage;
		}

		/// <summary>
		/// Default style of the button.
		/// This is equal to the "Header" style element of the <see cref="TBarButton">Button</see>.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_DefaultStyle"),
		LocalizedCategory("LC_Appearance"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public Style DefaultStyle {
			get {
				// Made on first read, so DefaultStyle never returns null. A new style tracks if
				// the button already does.
				if ( style == null ) {
					style = new Style();
					if (((IStateManager)this).IsTrackingViewState) {
						((IStateManager)style).TrackViewState();
					}
				}
				return style; }
			set { style = value; }
		}
		
		/// <summary>
		/// The appearance that the button assumes when the client pointer passes over it 
		/// while it is unselected.
		/// This is equal to the "Highlight" style element of the <see cref="TBarButton">Button</see>.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_HoverStyle"),
		LocalizedCategory("LC_Appearance"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public Style HoverStyle {
			get {
				if ( hoverStyle == null ) {
					hoverStyle = new Style();
					if (((IStateManager)this).IsTrackingViewState) {
						((IStateManager)hoverStyle).TrackViewState();
					}
				}
				return hoverStyle; }
			set {  hoverStyle = value; }
		}
		
		/// <summary>
		/// The appearance that the button assumes when it is selected.
		/// This is equal to the "Selected" style element of the <see cref="TBarButton">Button</see>.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_P_SelectedStyle"),
		LocalizedCategory("LC_Appearance"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public Style SelectedStyle {
			get {
				if ( selectedStyle == null ) {
					selectedStyle = new Style();
					if (((IStateManager)this).IsTrackingViewState) {
						((IStateManager)selectedStyle).TrackViewState();
					}
				}
				return selectedStyle; }
			set { selectedStyle = value; }
		}
		
		internal protected override bool HasSelectedStyle{
			// An empty style without a css class does not count. A style made only by reading the
			// property is therefore neither rendered nor saved.
			get { return ( selectedStyle != null &&
				( !selectedStyle.IsEmpty() || ( selectedStyle.CssClass != null && 
				selectedStyle.CssClass.Length > 0) ) ); }
		}
		
		internal protected override bool HasDefaultStyle{
			get { return ( style != null && 
				( !style.IsEmpty() || ( style.CssClass != null && 
				style.CssClass.Length > 0) ) ); }
		}
		
		internal protected override bool HasHoverStyle{
			get { return ( hoverStyle != null && 
				( !hoverStyle.IsEmpty() || ( hoverStyle.CssClass != null && 
				hoverStyle.CssClass.Length > 0) ) ); }
		}

		internal protected override string GetDefStyleClsName() {
			if (this.HasDefaultStyle){
				// A css class set by the page is used as is. Otherwise a class name is built from
				// the toolbar's client id and the item positions.
				if (this.DefaultStyle.CssClass != null && this.DefaultStyle.CssClass.Length > 0) {
					return this.DefaultStyle.CssClass;
				}
				else{ // auto-generated
					if (this.Parent is TBButtonGroup) {
						TBButtonGroup group = (TBButtonGroup)this.Parent;
						// Needs the group directly on the toolbar, or the cast fails.
						UltraWebToolbar tool = (UltraWebToolbar) group.Parent;
						// Example: ClientID "TB1", group at item 1 and button 0 of that group give
						// "TB110def". A button at item 2 gives "TB12def".
						return tool.ClientID + tool.Items.Index(group) + 
							group.Buttons.Index(this) + "def";
					}
					else { // TBButton
						UltraWebToolbar tool = (UltraWebToolbar) this.Parent;
						return tool.ClientID + tool.Items.Index(this) + "def";
					}
				}
			} 
			else {
				// Without a style of its own, the class comes from the group (which takes the
				// toolbar's) or directly from the toolbar.
				return ((Parent is TBButtonGroup) ? ((TBButtonGroup)Parent).GetDefStyleClsName() : ((UltraWebToolbar)Parent).GetDefStyleClsName());
			}
		}
		
		internal protected override string GetHovStyleClsName() {
			if (this.HasHoverStyle){
				if (this.HoverStyle.CssClass != null && this.HoverStyle.CssClass.Length > 0) {
					return this.HoverStyle.CssClass;
				}
				else{ // auto-generated
					if (this.Parent is TBButtonGroup) {
						TBButtonGroup group = (TBButtonGroup)this.Parent;
						UltraWebToolbar tool = (UltraWebToolbar) group.Parent;
						return tool.ClientID + tool.Items.Index(group) + 
							group.Buttons.Index(this) + "hov";
					}
					else { // TBButton
						UltraWebToolbar tool = (UltraWebToolbar) this.Parent;
						return tool.ClientID + tool.Items.Index(this) + "hov";
					}
				}
			} 
			else {
				return ((Parent is TBButtonGroup) ? ((TBButtonGroup)Parent).GetHovStyleClsName() : ((UltraWebToolbar)Parent).GetHovStyleClsName());
			}
		}

		internal protected override string GetSelStyleClsName() {
			if (this.HasSelectedStyle){
				if (this.SelectedStyle.CssClass != null && this.SelectedStyle.CssClass.Length > 0) {
					return this.SelectedStyle.CssClass;
				}
				else{ // auto-generated
					if (this.Parent is TBButtonGroup) {
						TBButtonGroup group = (TBButtonGroup)this.Parent;
						UltraWebToolbar tool = (UltraWebToolbar) group.Parent;
						return tool.ClientID + tool.Items.Index(group) + 
							group.Buttons.Index(this) + "sel";
					}
					else { // TBButton
						UltraWebToolbar tool = (UltraWebToolbar) this.Parent;
						return tool.ClientID + tool.Items.Index(this) + "sel";
					}
				}
			} 
			else {
				return ((Parent is TBButtonGroup) ? ((TBButtonGroup)Parent).GetSelStyleClsName() : ((UltraWebToolbar)Parent).GetSelStyleClsName());
			}
		}
		
		internal protected override string WriteDefaultStyle(ToolBarRendererBase renderer, string newline) {
			// Reads ToolBar first, so the button must be on a toolbar even when no style is
			// written.
			string siteImageDir = ClientScript.ResolveImageDirectory(ToolBar.rp.ImageDirectory, ToolBar);

			if(this.HasDefaultStyle)
			{
				// Rules are written only for a style without a css class. A given class is left to
				// the page.
				if (this.DefaultStyle.CssClass == null || this.DefaultStyle.CssClass.Length <= 0)
				{
					// IsRenderingButton is true only while the default style is written. Selected
					// and hover styles are written without it.
					renderer.IsRenderingButton = true;
					
					string styles = renderer.writeStyles(this.DefaultStyleMerged, newline, siteImageDir);

					renderer.IsRenderingButton = false;

					return styles;
				}
			}

			return "";
		}
		
		internal protected override string WriteSelectedStyle(ToolBarRendererBase renderer, string newline) {
			string siteImageDir = ClientScript.ResolveImageDirectory(ToolBar.rp.ImageDirectory, ToolBar);

			if(this.HasSelectedStyle)
			{
				if (this.SelectedStyle.CssClass == null || this.SelectedStyle.CssClass.Length <= 0)
				{
					return renderer.writeStyles(this.SelectedStyleMerged, newline, siteImageDir);
				}
			}
			return "";
		}
		
		internal protected override string WriteHoverStyle(ToolBarRendererBase renderer, string newline) {
			string siteImageDir = ClientScript.ResolveImageDirectory(ToolBar.rp.ImageDirectory, ToolBar);

			if(this.HasHoverStyle)
			{
				if (this.HoverStyle.CssClass == null || this.HoverStyle.CssClass.Length <= 0)
				{
					return renderer.writeStyles(this.HoverStyleMerged, newline, siteImageDir);
				}
			}
			
			return "";
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal Style DefaultStyleMerged { 
			get { 
				// A new Style on each read, so changes to the result are not kept.
				Style s = new Style();
				if(this.HasDefaultStyle){
					s.CopyFrom(DefaultStyle);
				}
				// The button's own settings go in first, then the toolbar's default style.
				s.MergeWith(ToolBar.DefaultStyle);
				return s;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal Style HoverStyleMerged { 
			get { 
				Style s = new Style();
				if(this.HasHoverStyle){
					// Order: own hover style, then own default style, then the toolbar's merged
					// hover style. When the button has no hover style, its default style is not
					// used here.
					s.CopyFrom(HoverStyle);
					if(this.HasDefaultStyle){
						s.MergeWith(DefaultStyle, true);
					}
				}
				s.MergeWith(ToolBar.HoverStyleMerged);
				return s;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal Style SelectedStyleMerged { 
			get { 
				Style s = new Style();
				if(this.HasSelectedStyle){
					// Same order as for hover, ending with the toolbar's merged selected style.
					s.CopyFrom(SelectedStyle);
					if(this.HasDefaultStyle){
						s.MergeWith(DefaultStyle, true);
					}
				}
				s.MergeWith(ToolBar.SelectedStyleMerged, true);
				return s;
			}
		}
		
		/// <summary>
		/// Determines whether this button will be visible or not upon page load.
		/// Developers may use this property to hide a button until a certain condition arises and 
		/// then make the button visible by setting the property to true.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_Button_P_Visible"),
		LocalizedCategory("LC_Appearance"),
		DefaultValue(true),
		PersistenceMode(PersistenceMode.Attribute),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool Visible {
			get { 
				object o = ViewState["Viz"];
				// Visible is the absence of "Viz". Hiding stores false and showing removes the
				// entry, so visible buttons save nothing for this.
				return o == null;
			}
			set { 
				bool changed = true;
				if ( null != this.ToolBar )
				{
					bool currVal = ViewState["Viz"] == null;
					// The toolbar is asked only for a real change, and a false answer keeps the
					// old value. Without a toolbar the value is always applied.
					if ( currVal != value ) 
						changed = this.ToolBar.OnVisibleChanging( this, value );
				}

				if ( changed )
					ViewState["Viz"] = value ? null : (object)false;
			}
		}
		
		/// <summary>
		/// Creates an identical copy of the button.
		/// </summary>
		/// <returns>returns the cloned object.</returns>
		public object Clone() {
			// base.Clone gives a new empty button of the same type. Every setting below is copied
			// onto it.
			TBarButton clone = (TBarButton)base.Clone();

			//copy styles
			if(this.DefaultStyle != null) {
				clone.DefaultStyle = new Style();
				clone.DefaultStyle.CopyFrom(this.DefaultStyle);
			}
			if(this.SelectedStyle != null) {
				clone.SelectedStyle = new Style();
				clone.SelectedStyle.CopyFrom(this.SelectedStyle);
			}
			if(this.HoverStyle != null) {
				clone.HoverStyle = new Style();
				clone.HoverStyle.CopyFrom(this.HoverStyle);
			}

			clone.DisabledImage = this.DisabledImage != null ? String.Copy(DisabledImage) : null;
			clone.HoverImage = this.HoverImage != null ? String.Copy(HoverImage) : null;
			clone.Image = this.Image != null ? String.Copy(Image) : null;
			clone.SelectedImage = this.SelectedImage != null ? String.Copy(SelectedImage) : null;
			clone.TargetFrame = this.TargetFrame != null ? String.Copy(TargetFrame) : null;
			clone.TargetURL = this.TargetURL != null ? String.Copy(TargetURL) : null;
			clone.Text = this.Text != null ? String.Copy(Text) : null;
			clone.ToolTip = this.ToolTip != null ? String.Copy(ToolTip) : null;
			
			// The tag object is shared, not copied.
			clone.Tag = this.Tag;
			// The clone has no toolbar yet, so setting Enabled cannot throw here.
			clone.Enabled = this.Enabled;
			clone.ImageAlign = this.ImageAlign;
			// The clone has no parent, so no group button is cleared and no change is recorded.
			clone.Selected = this.Selected;
			clone.TabIndex = this.TabIndex;
			clone.AutoPostBack = this.AutoPostBack;
			clone.AccessKey =this.AccessKey;
			return clone;
		}
		
		/// <summary>
		/// Creates a readable string representation of the button.
		/// </summary>
		/// <returns>returns a string representation of the button.</returns>
		public override string ToString() {
			return "Button (\"" + this.Text + "\")";
		}

		bool IStateManager.IsTrackingViewState 
		{
			get{ return this.IsTrackingViewState; }
		}

		/// <summary>
		/// Collections call this interface method. The protected LoadViewState handles only the
		/// bag.
		/// </summary>
		void IStateManager.LoadViewState(object savedState) 
		{
			object[] states = null;
			object buttonState=null;
			if (savedState != null)
			{
				states = (object[])savedState;
				// Slots are: bag, default, selected, hover style, as SaveViewState writes them.
				if (states.Length != 4)
				{
					throw new System.ArgumentException(SR.GetString("LE_V2_Exception_3"));
				}
				buttonState = states[0];
			}
			// Also called with null, which leaves the bag as it is.
			this.LoadViewState(buttonState);
			if (states!=null && states[1] != null) 
				((IStateManager)DefaultStyle).LoadViewState(states[1]);
			if (states!=null && states[2] != null)
				((IStateManager)SelectedStyle).LoadViewState(states[2]);
			if (states!=null && states[3] != null)
				((IStateManager)HoverStyle).LoadViewState(states[3]);			
		}

		object IStateManager.SaveViewState() 
		{
			
			object savedState = null;
			object defaultStyleState=null;
			object selectedStyleState=null;
			object hoverStyleState=null;

			savedState = this.SaveViewState();
			
			// Styles that do not count save nothing, even if they were made by reading the
			// property.
			if (HasDefaultStyle) {
				defaultStyleState = ((IStateManager)DefaultStyle).SaveViewState();
			}
			
			if (HasSelectedStyle) {
				selectedStyleState = ((IStateManager)SelectedStyle).SaveViewState();
			}

			if (HasHoverStyle) {
				hoverStyleState = ((IStateManager)HoverStyle).SaveViewState();
			}
			
			// Null when neither the bag nor any style changed, so an unchanged button adds
			// nothing.
			if (savedState != null || defaultStyleState != null || 
				selectedStyleState != null || hoverStyleState != null
				) {
				
				object[] states = new object[4];
				states[0] = savedState;
				states[1] = defaultStyleState;
				states[2] = selectedStyleState;
				states[3] = hoverStyleState;
				return states;
			}
			return  null;
		}

		void IStateManager.TrackViewState() 
		{			
			this.TrackViewState();
			// Only styles that count start tracking here. Styles made later track through their
			// getters.
			if (HasDefaultStyle) 
				((IStateManager)DefaultStyle).TrackViewState();
			if (HasSelectedStyle) 
				((IStateManager)SelectedStyle).TrackViewState();
			if (HasHoverStyle) 
				((IStateManager)HoverStyle).TrackViewState();		
		}
	}
}
