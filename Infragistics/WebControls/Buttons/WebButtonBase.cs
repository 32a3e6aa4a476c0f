#region Using directives
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
#endregion

namespace Infragistics.WebUI.WebControls.Buttons
{
	#region Enums

	/// <summary>How far the content of a pressed button moves.</summary>
	public enum ButtonContentShiftType
	{
		/// <summary>Not set: the default.</summary>
		NotSet,
		/// <summary>The content stays.</summary>
		None,
		/// <summary>The content moves down and to the right.</summary>
		DownRight
	}

	/// <summary>Where the image of a button sits relative to its text.</summary>
	public enum ButtonTextImageAlign
	{
		/// <summary>Image left of the text.</summary>
		ImageLeft,
		/// <summary>Image right of the text.</summary>
		ImageRight,
		/// <summary>Image above the text.</summary>
		ImageTop,
		/// <summary>Image below the text.</summary>
		ImageBottom
	}

	#endregion Enums

	#region WebButtonBase

	/// <summary>
	/// A push button: its text, appearance and alignments, drawn by ButtonRenderDown as an html
	/// input that submits the page (AutoSubmit) or stays a plain button.
	/// </summary>
	[ToolboxData("<{0}:WebButtonBase runat='server'></{0}:WebButtonBase>")]
	public class WebButtonBase : WebControl
	{
		/// <summary>
		/// Both are created lazily by their getters. A null field means the part was never touched,
		/// and TrackViewState and SaveViewState skip it.
		/// </summary>
		private ButtonAppearance appearance = null;
		private ButtonAlignments alignments = null;

		/// <summary>A button rendered as an input element.</summary>
		public WebButtonBase() : base(HtmlTextWriterTag.Input)
		{
		}

		#region Properties

		/// <summary>The text of the button.</summary>
		[LocalizedDescription("LD_Button_Text"), DefaultValue(""), Bindable(true)]
		public string Text
		{
			// An unset key reads as the empty string, which matches DefaultValue("").
			get { object o = this.ViewState["Text"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["Text"] = value; }
		}

		/// <summary>True when a click submits the page.</summary>
		[LocalizedDescription("LD_Button_AutoSubmit"), DefaultValue(true)]
		public bool AutoSubmit
		{
			// An unset key reads as true, which matches DefaultValue(true).
			get { object o = this.ViewState["AutoSubmit"]; return o == null || (bool)o; }
			set { this.ViewState["AutoSubmit"] = value; }
		}

		/// <summary>The appearance of the button: style, image, inner border.</summary>
		[LocalizedDescription("LD_Button_Appearance"), NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonAppearance Appearance
		{
			get
			{
				// The control's current tracking state is passed in. TrackViewState only reaches
				// an appearance that already exists, so one created later still learns whether
				// tracking has begun.
				if (this.appearance == null)
					this.appearance = new ButtonAppearance(this, "Appearance", this.IsTrackingViewState);
				return this.appearance;
			}
		}

		/// <summary>The alignments of the text and image of the button.</summary>
		[LocalizedDescription("LD_Button_Alignments"), NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonAlignments Alignments
		{
			get
			{
				if (this.alignments == null)
					this.alignments = new ButtonAlignments(this);
				return this.alignments;
			}
		}

		internal string htmlID
		{
			get { return this.ClientID; }
		}

		#endregion Properties

		#region Methods

		internal string ToHtmlString(string text)
		{
			return HttpUtility.HtmlAttributeEncode(text);
		}

		internal StateBag GetBag()
		{
			return this.ViewState;
		}

		internal void UpdateDesigner(string propertyName)
		{
			Infragistics.WebUI.Shared.Style.UpdateDesigner(this, propertyName);
		}

		/// <summary>Draws the button down-level; a horizontal alignment other than the centre goes into its css.</summary>
		protected override void Render(HtmlTextWriter output)
		{
			// Centre and NotSet add no css. Any other value is written in lower case, for example
			// Right gives "text-align: right".
			HorizontalAlign align = this.Alignments.HorizontalAll;
			if (align != HorizontalAlign.Center && align != HorizontalAlign.NotSet)
				this.Attributes.CssStyle["text-align"] = align.ToString().ToLower();
			new ButtonRenderDown(this).Render(output);
		}

		/// <summary>Tracks the appearance with the control.</summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (this.appearance != null)
				((IStateManager)this.appearance).TrackViewState();
		}

		/// <summary>Saves the control and its appearance.</summary>
		protected override object SaveViewState()
		{
			object b = base.SaveViewState();
			object a = this.appearance == null ? null : ((IStateManager)this.appearance).SaveViewState();
			// Null when neither part has state, so an untouched button adds nothing to view state.
			// Otherwise it is a Pair of the control state and the appearance state, in that order.
			return b == null && a == null ? null : new Pair(b, a);
		}

		/// <summary>Loads what SaveViewState saved.</summary>
		protected override void LoadViewState(object savedState)
		{
			Pair p = savedState as Pair;
			// Anything that is not a Pair goes wholly to the base.
			if (p == null)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(p.First);
			// This reads the Appearance property rather than the field, so the appearance is
			// created if needed and its saved state is never dropped.
			if (p.Second != null)
				((IStateManager)this.Appearance).LoadViewState(p.Second);
		}

		#endregion Methods
	}

	#endregion WebButtonBase
}
