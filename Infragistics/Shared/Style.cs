namespace Infragistics.WebUI.Shared
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Text;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	#region Cursors

	/// <summary>
	/// The mouse cursor shown over an element; RendererBase writes its name as the css cursor.
	/// </summary>
	public enum Cursors
	{
		/// <summary>No cursor is written.</summary>
		NotSet,
		/// <summary>auto</summary>
		Auto,
		/// <summary>default</summary>
		Default,
		/// <summary>The hand (pointer) cursor.</summary>
		Hand,
		/// <summary>crosshair</summary>
		Crosshair,
		/// <summary>move</summary>
		Move,
		/// <summary>text</summary>
		Text,
		/// <summary>wait</summary>
		Wait,
		/// <summary>help</summary>
		Help
	}

	#endregion Cursors

	#region Rectangle, Margin, Padding

	/// <summary>
	/// Settings kept in a state bag under a key prefix: a bag of their own, or their owner's.
	/// </summary>
	public abstract class PrefixedStateBase : IStateManager
	{
		/// <summary>
		/// The keys this object owns in the bag; only these are tested, removed and merged, so
		/// other entries in a shared bag are never touched.
		/// </summary>
		private string[] keys;
		private StateBag viewState;
		/// <summary>
		/// Keeps the keys of several objects in one bag apart: with "Margin." the top side is
		/// stored under "Margin.T".
		/// </summary>
		private string prefix;
		private bool isTracking = false;

		internal PrefixedStateBase(string[] keys, StateBag viewState, string prefix)
		{
			this.keys = keys;
			this.viewState = viewState;
			this.prefix = prefix;
		}

		/// <summary>
		/// Every read and write goes through the prefix, so two objects with different prefixes can
		/// share one bag without clashing.
		/// </summary>
		internal object Get(string key) { return this.viewState[this.prefix + key]; }
		internal void Set(string key, object value) { this.viewState[this.prefix + key] = value; }
		/// <summary>
		/// An unset key reads as Unit.Empty. Only Get tells an unset side from one set to
		/// Unit.Empty.
		/// </summary>
		internal Unit GetUnit(string key) { object o = this.Get(key); return o == null ? Unit.Empty : (Unit)o; }

		/// <summary>True when no setting is made.</summary>
		internal bool HasNoSetting()
		{
			// Tests whether a key is stored, not its value. A side set to Unit.Empty or
			// Color.Empty still counts as a setting here.
			foreach (string key in this.keys)
				if (this.Get(key) != null)
					return false;
			return true;
		}

		/// <summary>Clears every setting.</summary>
		public void Reset()
		{
			// Removes only the prefixed keys of this object, so resetting a Margin leaves the rest
			// of the owner's bag alone.
			foreach (string key in this.keys)
				this.viewState.Remove(this.prefix + key);
		}

		/// <summary>Takes the settings made in the other (all, or only those not made here).</summary>
		internal void MergeWith(PrefixedStateBase other, bool overwrite)
		{
			// A null or same object leaves the settings unchanged.
			if (other == null || other == this)
				return;
			// Keys are matched without their prefix. A stand-alone Margin (own bag) therefore
			// merges into a style's Margin (prefix "Margin."). With overwrite, the other's
			// settings replace these; without it, they only fill unset keys. Keys unset in the
			// other never clear a setting here.
			foreach (string key in this.keys)
				if (other.Get(key) != null && (overwrite || this.Get(key) == null))
					this.Set(key, other.Get(key));
		}

		/// <summary>An empty string, so the property grid shows no text.</summary>
		public override string ToString()
		{
			return string.Empty;
		}

		#region IStateManager
		bool IStateManager.IsTrackingViewState { get { return this.isTracking; } }
		/// <summary>
		/// A null state leaves the bag as it is.
		/// </summary>
		void IStateManager.LoadViewState(object state) { if (state != null) ((IStateManager)this.viewState).LoadViewState(state); }
		object IStateManager.SaveViewState() { return ((IStateManager)this.viewState).SaveViewState(); }
		/// <summary>
		/// Tracking the bag as well means changes made from now on are marked and saved by
		/// SaveViewState.
		/// </summary>
		void IStateManager.TrackViewState() { this.isTracking = true; ((IStateManager)this.viewState).TrackViewState(); }
		#endregion IStateManager
	}

	/// <summary>
	/// Four sides of a box (top, right, bottom, left), each an optional Unit.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Rectangle : PrefixedStateBase
	{
		/// <summary>A rectangle keeping its sides in a bag of its own.</summary>
		public Rectangle() : this(new StateBag(), string.Empty)
		{
		}

		/// <summary>A rectangle keeping its sides in the owner's bag, under the key prefix.</summary>
		internal Rectangle(StateBag viewState, string prefix) : base(new string[] { "T", "R", "B", "L" }, viewState, prefix)
		{
		}

		/// <summary>Top side.</summary>
		[NotifyParentProperty(true)]
		public Unit Top { get { return this.GetUnit("T"); } set { this.Set("T", value); } }
		/// <summary>Right side.</summary>
		[NotifyParentProperty(true)]
		public Unit Right { get { return this.GetUnit("R"); } set { this.Set("R", value); } }
		/// <summary>Bottom side.</summary>
		[NotifyParentProperty(true)]
		public Unit Bottom { get { return this.GetUnit("B"); } set { this.Set("B", value); } }
		/// <summary>Left side.</summary>
		[NotifyParentProperty(true)]
		public Unit Left { get { return this.GetUnit("L"); } set { this.Set("L", value); } }

		/// <summary>True when no side is set.</summary>
		public bool IsEmpty()
		{
			// Reads the values, so a side set to Unit.Empty counts as empty here, unlike in
			// HasNoSetting.
			return this.Top.IsEmpty && this.Right.IsEmpty && this.Bottom.IsEmpty && this.Left.IsEmpty;
		}

		/// <summary>Copies the sides set in the other rectangle.</summary>
		public void CopyFrom(Rectangle r)
		{
			// Sides set in r replace these; sides unset in r are kept. A null r changes nothing.
			this.MergeWith(r, true);
		}
	}

	/// <summary>The margin around an element.</summary>
	public class Margin : Rectangle
	{
		/// <summary>A margin of its own.</summary>
		public Margin()
		{
		}

		/// <summary>
		/// The prefix keeps the margin sides apart from the padding sides in the style's bag.
		/// </summary>
		internal Margin(StateBag viewState) : base(viewState, "Margin.")
		{
		}
	}

	/// <summary>The padding inside an element.</summary>
	public class Padding : Rectangle
	{
		/// <summary>A padding of its own.</summary>
		public Padding()
		{
		}

		/// <summary>
		/// The sides are stored as "Padding.T", "Padding.R" and so on in the style's bag.
		/// </summary>
		internal Padding(StateBag viewState) : base(viewState, "Padding.")
		{
		}
	}

	#endregion Rectangle, Margin, Padding

	#region BorderDetails

	/// <summary>
	/// Color, width and style of each side of a border, over the style's whole-border settings.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BorderDetails : PrefixedStateBase
	{
		/// <summary>Border details keeping their settings in a bag of their own.</summary>
		public BorderDetails() : this(new StateBag(), string.Empty)
		{
		}

		/// <summary>Border details keeping their settings in the owner's bag, under the key prefix.</summary>
		internal BorderDetails(StateBag viewState, string prefix)
			: base(new string[] { "CL", "CT", "CR", "CB", "WL", "WT", "WR", "WB", "SL", "ST", "SR", "SB" }, viewState, prefix)
		{
		}

		/// <summary>
		/// An unset key reads as Color.Empty.
		/// </summary>
		private Color GetColor(string key) { object o = this.Get(key); return o == null ? Color.Empty : (Color)o; }
		private BorderStyle GetStyle(string key) { object o = this.Get(key); return o == null ? BorderStyle.NotSet : (BorderStyle)o; }

		/// <summary>Left border color.</summary>
		[NotifyParentProperty(true)]
		public Color ColorLeft { get { return this.GetColor("CL"); } set { this.Set("CL", value); } }
		/// <summary>Top border color.</summary>
		[NotifyParentProperty(true)]
		public Color ColorTop { get { return this.GetColor("CT"); } set { this.Set("CT", value); } }
		/// <summary>Right border color.</summary>
		[NotifyParentProperty(true)]
		public Color ColorRight { get { return this.GetColor("CR"); } set { this.Set("CR", value); } }
		/// <summary>Bottom border color.</summary>
		[NotifyParentProperty(true)]
		public Color ColorBottom { get { return this.GetColor("CB"); } set { this.Set("CB", value); } }
		/// <summary>Left border width.</summary>
		[NotifyParentProperty(true)]
		public Unit WidthLeft { get { return this.GetUnit("WL"); } set { this.Set("WL", value); } }
		/// <summary>Top border width.</summary>
		[NotifyParentProperty(true)]
		public Unit WidthTop { get { return this.GetUnit("WT"); } set { this.Set("WT", value); } }
		/// <summary>Right border width.</summary>
		[NotifyParentProperty(true)]
		public Unit WidthRight { get { return this.GetUnit("WR"); } set { this.Set("WR", value); } }
		/// <summary>Bottom border width.</summary>
		[NotifyParentProperty(true)]
		public Unit WidthBottom { get { return this.GetUnit("WB"); } set { this.Set("WB", value); } }
		/// <summary>Left border style.</summary>
		[NotifyParentProperty(true), DefaultValue(BorderStyle.NotSet)]
		public BorderStyle StyleLeft { get { return this.GetStyle("SL"); } set { this.Set("SL", value); } }
		/// <summary>Top border style.</summary>
		[NotifyParentProperty(true), DefaultValue(BorderStyle.NotSet)]
		public BorderStyle StyleTop { get { return this.GetStyle("ST"); } set { this.Set("ST", value); } }
		/// <summary>Right border style.</summary>
		[NotifyParentProperty(true), DefaultValue(BorderStyle.NotSet)]
		public BorderStyle StyleRight { get { return this.GetStyle("SR"); } set { this.Set("SR", value); } }
		/// <summary>Bottom border style.</summary>
		[NotifyParentProperty(true), DefaultValue(BorderStyle.NotSet)]
		public BorderStyle StyleBottom { get { return this.GetStyle("SB"); } set { this.Set("SB", value); } }

		/// <summary>True when no side setting is made.</summary>
		public bool IsEmpty()
		{
			// Counts stored keys. A side set to Color.Empty or BorderStyle.NotSet still makes this
			// false.
			return this.HasNoSetting();
		}

		/// <summary>Copies the settings made in the other border details.</summary>
		public void CopyFrom(BorderDetails bd)
		{
			this.MergeWith(bd, true);
		}

		/// <summary>True when the border details exist and may hold settings.</summary>
		public static bool IsDataPossible(BorderDetails bd)
		{
			// True only when at least one per-side key is stored.
			return bd != null && !bd.IsEmpty();
		}
	}

	#endregion BorderDetails

	#region Style

	/// <summary>
	/// The Infragistics style: the web control style plus margin, padding, cursor, background image,
	/// custom css rules, text alignment and per-side border details. RendererBase.writeStyles
	/// turns it into css.
	/// </summary>
	public class Style : System.Web.UI.WebControls.Style, ISupportRollback
	{
		/// <summary>
		/// Margin, padding and border details are made on first read. They share this style's
		/// ViewState, so their settings are saved, loaded and cleared with it.
		/// </summary>
		private Margin margin = null;
		private Padding padding = null;
		private BorderDetails borderDetails = null;
		/// <summary>
		/// The copy made by CreateBackup; null when none is kept.
		/// </summary>
		private Style backup = null;

		/// <summary>A style that does not track view state yet.</summary>
		public Style() : this(false)
		{
		}

		/// <summary>A style that tracks view state from the start if asked.</summary>
		public Style(bool trackViewState)
		{
			// Tracking from the start marks every later setting as changed, so it is saved with
			// the view state.
			if (trackViewState)
				this.TrackViewState();
		}

		#region Properties

		/// <summary>The margin around the element.</summary>
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Margin Margin
		{
			get
			{
				if (this.margin == null)
				{
					// Making the margin stores nothing. It only reads and writes "Margin." keys in
					// this style's bag.
					this.margin = new Margin(this.ViewState);
				}
				return this.margin;
			}
		}

		/// <summary>The padding inside the element.</summary>
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Padding Padding
		{
			get
			{
				if (this.padding == null)
				{
					this.padding = new Padding(this.ViewState);
				}
				return this.padding;
			}
		}

		/// <summary>The settings of each side of the border.</summary>
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BorderDetails BorderDetails
		{
			get
			{
				if (this.borderDetails == null)
				{
					// Per-side settings go under "Border." keys, e.g. the left color under
					// "Border.CL".
					this.borderDetails = new BorderDetails(this.ViewState, "Border.");
				}
				return this.borderDetails;
			}
		}

		/// <summary>True once the border details have been made.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasBorderDetails
		{
			// Reading BorderDetails makes the object but stores nothing. This is therefore true
			// only when a per-side key is stored.
			get { return BorderDetails.IsDataPossible(this.BorderDetails); }
		}

		/// <summary>The mouse cursor over the element.</summary>
		[NotifyParentProperty(true), DefaultValue(Cursors.NotSet)]
		public Cursors Cursor
		{
			// The key "Cursor" is also named in IsEmpty, Reset and MergeExtras; a change of key
			// must be made in all of them.
			get { object o = this.ViewState["Cursor"]; return o == null ? Cursors.NotSet : (Cursors)o; }
			set { this.ViewState["Cursor"] = value; }
		}

		/// <summary>The url of the background image; "none" writes no image.</summary>
		[NotifyParentProperty(true), DefaultValue("")]
		public string BackgroundImage
		{
			// IsEmpty and the merges test whether this key is stored, not what it holds.
			get { object o = this.ViewState["BackgroundImage"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["BackgroundImage"] = value; }
		}

		/// <summary>Extra css rules, separated by ';'.</summary>
		[NotifyParentProperty(true), DefaultValue("")]
		public string CustomRules
		{
			get { object o = this.ViewState["CustomRules"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["CustomRules"] = value; }
		}

		/// <summary>The horizontal alignment of the text.</summary>
		[NotifyParentProperty(true), DefaultValue(TextAlign.Left)]
		public TextAlign TextAlign
		{
			// An unset alignment reads as TextAlign.Left, the same as the DefaultValue.
			get { object o = this.ViewState["TextAlign"]; return o == null ? TextAlign.Left : (TextAlign)o; }
			set { this.ViewState["TextAlign"] = value; }
		}

		#endregion Properties

		#region Methods

		/// <summary>True when the font has no setting.</summary>
		public bool IsFontEmpty()
		{
			FontInfo f = this.Font;
			// Only the names, size and five flags are tested. A font whose settings equal their
			// defaults still counts as empty.
			return f.Names.Length == 0 && f.Size.IsEmpty && !f.Bold && !f.Italic && !f.Underline && !f.Overline && !f.Strikeout;
		}

		/// <summary>True when the style has no setting at all.</summary>
		public new bool IsEmpty()
		{
			// The extra keys are tested for being stored. A value equal to its default, e.g.
			// TextAlign.Left set explicitly, still makes the style non-empty.
			return base.IsEmpty && this.ViewState["Cursor"] == null && this.ViewState["BackgroundImage"] == null
				&& this.ViewState["CustomRules"] == null && this.ViewState["TextAlign"] == null
				&& this.Margin.IsEmpty() && this.Padding.IsEmpty() && !this.HasBorderDetails;
		}

		/// <summary>True when the style exists and has a setting.</summary>
		public static bool HasData(Style style)
		{
			return style != null && !style.IsEmpty();
		}

		/// <summary>True when the style has a setting; with cssClass, a css class alone counts too.</summary>
		public static bool HasData(Style style, bool cssClass)
		{
			// && binds tighter than ||. A null style always gives false.
			return HasData(style) || cssClass && style != null && style.CssClass.Length > 0;
		}

		/// <summary>
		/// Tells a designer that a property of the component changed. At run time there is no
		/// designer, so nothing is done.
		/// </summary>
		public static void UpdateDesigner(object component, string propertyName)
		{
			Control c = component as Control;
			// Outside design mode, or for a null or non-Control component, nothing is done.
			if (c == null || c.Site == null || !c.Site.DesignMode)
				return;
			System.ComponentModel.Design.IComponentChangeService s = c.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
			if (s != null)
				s.OnComponentChanged(c, TypeDescriptor.GetProperties(c)[propertyName], null, null);
		}

		/// <summary>Clears every setting.</summary>
		public override void Reset()
		{
			base.Reset();
			this.ViewState.Remove("Cursor");
			this.ViewState.Remove("BackgroundImage");
			this.ViewState.Remove("CustomRules");
			this.ViewState.Remove("TextAlign");
			// Reading these properties makes the objects if needed. Each Reset removes only its
			// own prefixed keys.
			this.Margin.Reset();
			this.Padding.Reset();
			this.BorderDetails.Reset();
		}

		/// <summary>Clears every setting; the flag is kept for the callers that pass it.</summary>
		public void Reset(bool all)
		{
			// The flag has no effect.
			this.Reset();
		}

		/// <summary>Copies the settings made in the other style over this one.</summary>
		public override void CopyFrom(System.Web.UI.WebControls.Style s)
		{
			// A style that is not an Infragistics Style passes only the web control settings.
			base.CopyFrom(s);
			this.MergeExtras(s as Style, true);
		}

		/// <summary>Takes the settings of the other style that this one does not make.</summary>
		public override void MergeWith(System.Web.UI.WebControls.Style s)
		{
			base.MergeWith(s);
			// Without overwrite, the extras only fill settings this style does not make.
			this.MergeExtras(s as Style, false);
		}

		/// <summary>
		/// Takes the settings of the other style that this one does not make; the css class
		/// is taken only when cssClass is true.
		/// </summary>
		public void MergeWith(Style s, bool cssClass)
		{
			// The css class is saved before the merge and put back after it when cssClass is
			// false. Whatever MergeWith did to it is then undone.
			string css = this.CssClass;
			this.MergeWith(s);
			if (!cssClass)
				this.CssClass = css;
		}

		/// <summary>The same as MergeWith(s, cssClass).</summary>
		public void Merge(Style s, bool cssClass)
		{
			this.MergeWith(s, cssClass);
		}

		/// <summary>
		/// Takes from the other style only the css groups named in the ';' separated list
		/// (background, font, color, cursor, width, height, padding, margin, border-color,
		/// border-style, border-width, border-left-color ...), where this style does not set them.
		/// </summary>
		public virtual void MergeWith(Style s, string attributes)
		{
			if (s == null || attributes == null)
				return;
			// Wrapping the list in ';' makes each name match only whole. "Font;Color" becomes
			// ";font;color;", which matches ";color;" but not ";border-color;". Names are lowered,
			// so case does not matter, but spaces are not trimmed: in "font; color" only "font"
			// matches.
			string list = ";" + attributes.ToLower() + ";";
			if (list.IndexOf(";background;") >= 0)
			{
				if (this.BackColor.IsEmpty && !s.BackColor.IsEmpty) this.BackColor = s.BackColor;
				// Tests the stored key, so any image set on s is taken, including "none".
				if (this.ViewState["BackgroundImage"] == null && s.ViewState["BackgroundImage"] != null) this.BackgroundImage = s.BackgroundImage;
			}
			// The font is taken as a whole, and only when this style's font has no setting at all.
			if (list.IndexOf(";font;") >= 0 && this.IsFontEmpty()) this.Font.CopyFrom(s.Font);
			if (list.IndexOf(";color;") >= 0 && this.ForeColor.IsEmpty && !s.ForeColor.IsEmpty) this.ForeColor = s.ForeColor;
			if (list.IndexOf(";cursor;") >= 0 && this.Cursor == Cursors.NotSet && s.Cursor != Cursors.NotSet) this.Cursor = s.Cursor;
			if (list.IndexOf(";width;") >= 0 && this.Width.IsEmpty && !s.Width.IsEmpty) this.Width = s.Width;
			if (list.IndexOf(";height;") >= 0 && this.Height.IsEmpty && !s.Height.IsEmpty) this.Height = s.Height;
			// Without overwrite, only the sides unset here are filled.
			if (list.IndexOf(";padding;") >= 0) this.Padding.MergeWith(s.Padding, false);
			if (list.IndexOf(";margin;") >= 0) this.Margin.MergeWith(s.Margin, false);
			if (list.IndexOf(";border-color;") >= 0 && this.BorderColor.IsEmpty && !s.BorderColor.IsEmpty) this.BorderColor = s.BorderColor;
			if (list.IndexOf(";border-style;") >= 0 && this.BorderStyle == BorderStyle.NotSet && s.BorderStyle != BorderStyle.NotSet) this.BorderStyle = s.BorderStyle;
			if (list.IndexOf(";border-width;") >= 0 && this.BorderWidth.IsEmpty && !s.BorderWidth.IsEmpty) this.BorderWidth = s.BorderWidth;
			// Per-side settings are read only when s stores at least one. Only side colors and
			// side widths are named in this block.
			if (s.HasBorderDetails)
			{
				BorderDetails from = s.BorderDetails, to = this.BorderDetails;
				if (list.IndexOf(";border-left-color;") >= 0 && to.ColorLeft.IsEmpty && !from.ColorLeft.IsEmpty) to.ColorLeft = from.ColorLeft;
				if (list.IndexOf(";border-top-color;") >= 0 && to.ColorTop.IsEmpty && !from.ColorTop.IsEmpty) to.ColorTop = from.ColorTop;
				if (list.IndexOf(";border-right-color;") >= 0 && to.ColorRight.IsEmpty && !from.ColorRight.IsEmpty) to.ColorRight = from.ColorRight;
				if (list.IndexOf(";border-bottom-color;") >= 0 && to.ColorBottom.IsEmpty && !from.ColorBottom.IsEmpty) to.ColorBottom = from.ColorBottom;
				if (list.IndexOf(";border-left-width;") >= 0 && to.WidthLeft.IsEmpty && !from.WidthLeft.IsEmpty) to.WidthLeft = from.WidthLeft;
				if (list.IndexOf(";border-top-width;") >= 0 && to.WidthTop.IsEmpty && !from.WidthTop.IsEmpty) to.WidthTop = from.WidthTop;
				if (list.IndexOf(";border-right-width;") >= 0 && to.WidthRight.IsEmpty && !from.WidthRight.IsEmpty) to.WidthRight = from.WidthRight;
				if (list.IndexOf(";border-bottom-width;") >= 0 && to.WidthBottom.IsEmpty && !from.WidthBottom.IsEmpty) to.WidthBottom = from.WidthBottom;
			}
		}

		/// <summary>
		/// Does nothing for a null style, for this style itself, or for a web control style that is
		/// not an Infragistics Style.
		/// </summary>
		private void MergeExtras(Style s, bool overwrite)
		{
			if (s == null || s == this)
				return;
			// These must be the same keys the properties use, or a setting would not be copied.
			string[] keys = new string[] { "Cursor", "BackgroundImage", "CustomRules", "TextAlign" };
			foreach (string key in keys)
				if (s.ViewState[key] != null && (overwrite || this.ViewState[key] == null))
					this.ViewState[key] = s.ViewState[key];
			// The prefixed objects merge by their own keys, each with the same overwrite rule.
			this.Margin.MergeWith(s.Margin, overwrite);
			this.Padding.MergeWith(s.Padding, overwrite);
			this.BorderDetails.MergeWith(s.BorderDetails, overwrite);
		}

		#endregion Methods

		#region ISupportRollback

		/// <summary>True while a backup made by CreateBackup is kept.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool HasChanges
		{
			// True whenever a backup exists, even when no setting has changed since.
			get { return this.backup != null; }
		}

		/// <summary>Keeps a copy of the present settings.</summary>
		public virtual void CreateBackup()
		{
			// The backup is a plain Style holding what CopyFrom copies. Fields outside the view
			// state, such as StyleEx's Gradient, are not in it.
			this.backup = new Style();
			this.backup.CopyFrom(this);
		}

		/// <summary>Keeps the present settings and drops the backup.</summary>
		public virtual void Commit()
		{
			this.backup = null;
		}

		/// <summary>Puts back the settings of the backup.</summary>
		public virtual void Rollback()
		{
			if (this.backup == null)
				return;
			// Reset comes first so settings made after the backup, and absent from it, are
			// removed. CopyFrom alone would only overwrite the keys the backup holds.
			this.Reset();
			this.CopyFrom(this.backup);
			// With the backup dropped, a second Rollback does nothing.
			this.backup = null;
		}

		#endregion ISupportRollback
	}

	#endregion Style

	#region StyleEx, Gradient

	/// <summary>A style that may also fill its background with a gradient.</summary>
	public class StyleEx : Style
	{
		/// <summary>
		/// Held in a field, not in the view state, so Reset, CopyFrom, the merges and view state
		/// saving leave it alone.
		/// </summary>
		private Gradient gradient = null;

		/// <summary>The background gradient.</summary>
		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public Gradient Gradient
		{
			get
			{
				if (this.gradient == null)
					this.gradient = new Gradient();
				return this.gradient;
			}
		}

		/// <summary>True when a gradient with both colors is set.</summary>
		[Browsable(false)]
		public bool HasGradient
		{
			// A gradient with only one color counts as none.
			get { return this.gradient != null && !this.gradient.StartColor.IsEmpty && !this.gradient.EndColor.IsEmpty; }
		}
	}

	/// <summary>A background gradient from one color to another.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Gradient
	{
		private Color startColor = Color.Empty;
		private Color endColor = Color.Empty;
		private bool horizontal = false;

		/// <summary>The color at the top (or left).</summary>
		public Color StartColor { get { return this.startColor; } set { this.startColor = value; } }
		/// <summary>The color at the bottom (or right).</summary>
		public Color EndColor { get { return this.endColor; } set { this.endColor = value; } }
		/// <summary>True for a left to right gradient.</summary>
		public bool Horizontal { get { return this.horizontal; } set { this.horizontal = value; } }

		/// <summary>The css of the gradient.</summary>
		public string Render()
		{
			// With StartColor FromArgb(255,0,0), EndColor FromArgb(0,0,255) and Horizontal false
			// this gives " background-image:linear-gradient(to bottom,#FF0000,#0000FF);". The
			// leading space lets it be appended to other css.
			string from = ColorTranslator.ToHtml(this.startColor), to = ColorTranslator.ToHtml(this.endColor);
			return " background-image:linear-gradient(" + (this.horizontal ? "to right" : "to bottom") + "," + from + "," + to + ");";
		}
	}

	#endregion StyleEx, Gradient

	#region Image

	/// <summary>An image: its url, size and alternate text, kept in view state.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Image : PrefixedStateBase
	{
		/// <summary>An image with the url, tracking view state if asked.</summary>
		public Image(string url, bool trackViewState) : base(new string[] { "Url", "Width", "Height", "Alt" }, new StateBag(), string.Empty)
		{
			// Tracking starts before the url is set, so with trackViewState the url is a tracked
			// change and is saved.
			if (trackViewState)
				((IStateManager)this).TrackViewState();
			// A null url leaves Url unset; it then reads as an empty string.
			if (url != null)
				this.Url = url;
		}

		/// <summary>The url of the image.</summary>
		[NotifyParentProperty(true), DefaultValue("")]
		public string Url
		{
			get { object o = this.Get("Url"); return o == null ? string.Empty : (string)o; }
			set { this.Set("Url", value); }
		}

		/// <summary>The width of the image.</summary>
		[NotifyParentProperty(true)]
		public Unit Width
		{
			get { return this.GetUnit("Width"); }
			set { this.Set("Width", value); }
		}

		/// <summary>The height of the image.</summary>
		[NotifyParentProperty(true)]
		public Unit Height
		{
			get { return this.GetUnit("Height"); }
			set { this.Set("Height", value); }
		}

		/// <summary>The alternate text of the image.</summary>
		[NotifyParentProperty(true), DefaultValue("")]
		public string AlternateText
		{
			get { object o = this.Get("Alt"); return o == null ? string.Empty : (string)o; }
			set { this.Set("Alt", value); }
		}
	}

	#endregion Image
}
