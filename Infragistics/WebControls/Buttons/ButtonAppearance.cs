#region Using directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Windows.Forms.Design;
using Anthem = Infragistics.WebUI.Shared;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Design;
using Style = Infragistics.WebUI.Shared.Style;
using Image = Infragistics.WebUI.Shared.Image;
#endregion

namespace Infragistics.WebUI.WebControls.Buttons
{
	/// <summary>
	/// The ButtonAppearance class includes the properties that affect the appearance of the WebButton.
	/// </summary>
	public class ButtonAppearance : IStateManager
	{
		#region Member Variables
        
		internal int extraPadding = -1;

		/// <summary>
		/// View state key; renaming it makes ContentShift unreadable from saved state.
		/// </summary>
		private const string ShiftOfContentID = "B";

		private WebButtonBase owner = null;
		private string propName;
		private Style style = null;
		private BorderDetails innerBorder = null;
		private Image image = null;
		private string[] customRules;

		private StateBag viewState = null;
		private bool isTrackingViewState = false;

		#endregion //Member Variables

		#region Constructor

		internal ButtonAppearance(WebButtonBase owner, string propName, bool trackViewState)
		{
			this.owner = owner;

			this.propName = propName;

			if (trackViewState)
				((IStateManager)this).TrackViewState( );
		}

		#endregion //Constructor

		#region Properties

		#region Public

		/// <summary>
		/// Specifies the CSS-2 positioning used to move the content within the WebButton when its state changes.
		/// </summary>
		[LocalizedDescription("LD_ButtonAppearance_ContentShift")]
		[DefaultValue(ButtonContentShiftType.NotSet)]
		public ButtonContentShiftType ContentShift
		{
			get
			{
				object o = this.ViewState[ShiftOfContentID];
				// A missing or foreign value reads as NotSet.
				return o is ButtonContentShiftType ? (ButtonContentShiftType)o : ButtonContentShiftType.NotSet;
			}
			set
			{
				this.ViewState[ShiftOfContentID] = value;
				// Tells the owner's designer that this property changed; nothing happens without
				// an owner.
				Refresh( );
			}
		}

		/// <summary>
		/// Image displayed in the button.
		/// </summary>
		[LocalizedDescription("LD_ButtonAppearance_Image")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public Image Image
		{
			get
			{
				if (this.image == null)
					this.image = new Image(null, this.isTrackingViewState);

				return this.image;
			}
		}

		/// <summary>
		/// Indicates if the Image object needs to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeImage( )
		{
			// An image with no url is not persisted, even if its size or text are set.
			return this.image != null && this.image.Url.Length > 0;
		}

		/// <summary>
		/// Causes the Image object to reset all it's properties to their defaults.
		/// Please note that calling this method will not remove the instance of the 
		/// Image from the ButtonAppearance object the way an actual ResetXXX method
		/// is supposed to function.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetImage( )
		{
			if (this.image != null)
			{
				this.image.Reset( );
				Refresh( );
			}
		}

		/// <summary>
		/// Returns/sets the url of the image displayed in the WebButton.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Url
		{
			get
			{	return this.image != null ? this.image.Url : string.Empty;	}
			set
			{	this.Image.Url = value;	}
		}

		/// <summary>
		/// Property that represents the style for the button in all states.
		/// </summary>
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[LocalizedDescription("LD_ButtonAppearance_Style")]
		public Style Style
		{
			get
			{
				if (this.style == null)
					this.style = new Style(this.isTrackingViewState);

				return this.style;
			}
		}

		/// <summary>
		/// Indicates if the Style object needs to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeStyle( )
		{
			// Writes happen through the property; a null style counts as no data.
			return Style.HasData(this.style);
		}

		/// <summary>
		/// Causes the Style object to reset all it's properties to their defaults.
		/// Please note that calling this method will not remove the instance of the 
		/// Style from the Appearance object the way an actual ResetXXX method
		/// is supposed to function.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetStyle( )
		{
			if (this.style != null)
			{
				this.style.Reset( );
				Refresh( );
			}
		}

		/// <summary>
		/// Property that represents the inner border for the button in all states.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_ButtonAppearance_InnerBorder")]
		public BorderDetails InnerBorder
		{
			get
			{
				if (this.innerBorder == null)
				{
					this.innerBorder = new BorderDetails( );
					if (this.isTrackingViewState)
						((IStateManager)this.innerBorder).TrackViewState( );
				}
				return this.innerBorder;
			}
		}

		/// <summary>
		/// Indicates if the InnerBorder object needs to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeInnerBorder( )
		{
			return this.innerBorder != null && !this.innerBorder.IsEmpty( );
		}

		/// <summary>
		/// Causes the InnerBorder object to reset all it's properties to their defaults.
		/// Please note that calling this method will not remove the instance of the 
		/// InnerBorder from the ButtonAppearance object the way an actual ResetXXX method
		/// is supposed to function.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetInnerBorder( )
		{
			// Nothing is done when the inner border holds no data, which also covers a null
			// border.
			if (BorderDetails.IsDataPossible(this.innerBorder))
			{
				this.innerBorder.Reset( );
				Refresh( );
			}
		}
		#endregion //Public

		#region Private

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private WebButtonBase Owner
		{
			get	{ return this.owner; }
		}
		#endregion //Private

		
		#endregion //Properties

		#region Methods

		#region Public

		/// <summary>
		/// Returns the string representation of this object
		/// </summary>
		public override string ToString( )
		{
			string ret = string.Empty;

			if (HasData( ))
			{
				try
				{
					ret = SR.GetString("Button_ToString_HasData");
				}
				catch (System.Resources.MissingManifestResourceException) { }
			}

			return ret;
		}

		internal bool HasData( )
		{
			// The same parts SaveViewState keeps; any one of them counts.
			return 
				(
						this.ShouldSerializeImage( ) || 
						Style.HasData(this.style, true) || 
						this.ShouldSerializeInnerBorder( ) ||
						this.ContentShift != ButtonContentShiftType.NotSet				
				);
		}

		/// <summary>
		/// Resets style, image, and other properties of the ButtonAppearance object.
		/// </summary>
		public void Reset( )
		{
			Reset(true);
		}

		/// <summary>
		/// Resets the ButtonAppearance object and optionally resets the Image object.
		/// </summary>
		public void Reset(bool image)
		{
			// Clearing the bag puts ContentShift back to NotSet. Objects are reset in place, not
			// dropped, and the designer is not refreshed.
			if (this.viewState != null)
				this.viewState.Clear( );

			if (this.style != null)
				this.style.Reset(true);
			if (this.image != null)
			{
				if (image) 
					this.image.Reset( );
			}

			if (BorderDetails.IsDataPossible(this.innerBorder))
				this.innerBorder.Reset( );
		}

		/// <summary>
		/// Copies all the data from the passed in ButtonAppearance to this instance.
		/// </summary>
		public void CopyFrom(ButtonAppearance appearance)
		{
			// Everything is reset first, so settings absent from the source return to defaults
			// here. Only the url, width, height and alternate text of the image are copied.
			Reset(true);

			if (appearance.ContentShift != ButtonContentShiftType.NotSet)
				this.ContentShift = appearance.ContentShift;

			if (appearance.style != null)
				this.Style.CopyFrom(appearance.style);

			if (appearance.innerBorder != null)
				this.InnerBorder.CopyFrom(appearance.innerBorder);

			if (appearance.image != null)
			{
				this.Image.Url = appearance.image.Url;
				this.Image.Width = appearance.image.Width;
				this.Image.Height = appearance.image.Height;
				this.Image.AlternateText = appearance.image.AlternateText;
			}
		}


		#endregion //Public

		#region Private

		private void Refresh( )
		{
			if (this.owner != null)
				this.owner.UpdateDesigner(this.propName);
		}

		#endregion //Private

		#region Internal

		/// <summary>
		/// Finds each name in the lowercased custom rules and keeps the text up to the next ';' or
		/// the end. Names are matched as lowercase substrings at their first occurrence. " :" is
		/// collapsed first so "Color : red; x:1" with name "color:" yields " red", keeping the
		/// leading space.
		/// </summary>
		internal void FillCustomRules(string[] names)
		{
			this.customRules = null;
			string s = this.style == null ? string.Empty : 
				this.style.CustomRules.ToLower(CultureInfo.InvariantCulture);
			s = s.Replace(" :", ":");
			for (int i = 0; i < names.Length; i++)
			{
				int pos = s.IndexOf(names[i]);
				if (pos >= 0)
				{
					// The array stays null when no name matches; unmatched slots stay null and
					// line up with names.
					if (this.customRules == null)
						this.customRules = new string[names.Length];

					pos += names[i].Length;
					int end = s.IndexOf(';', pos);
					if (end < 0)
						end = s.Length;
					this.customRules[i] = s.Substring(pos, end - pos);
				}
			}
		}

		internal string GetCustomRule(int i)
		{
			// Null when no rule was found; i must be an index into the names last passed in.
			return this.customRules == null ? null : this.customRules[i];
		}

		#endregion //Internal
		#endregion //Methods

		#region IStateManager Members

		#region Internal

		internal StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
					// Created lazily, so SaveViewState returns null for an untouched object.
					this.viewState = new StateBag(false);
					if (this.isTrackingViewState)
						((IStateManager)this.viewState).TrackViewState( );
				}
				return this.viewState;
			}
		}

		#endregion //Internal

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null) return;

			// A value that is not an object[] is the bag's own state, saved alone when the other
			// parts had nothing.
			if (!(savedState is object[]))
			{
				((IStateManager)this.ViewState).LoadViewState(savedState);
				return;
			}

			// Slot order must match SaveViewState: bag, style, inner border, image. Missing
			// trailing slots were trimmed nulls. Loading through the properties creates each part
			// that has state.
			object[] states = (object[])savedState;
			object o;
			int lastIdx = 0;
			if (states.Length > lastIdx && (o = states[lastIdx]) != null)
				((IStateManager)this.ViewState).LoadViewState(o);
			++lastIdx;
			if (states.Length > lastIdx && (o = states[lastIdx]) != null)
				((IStateManager)this.Style).LoadViewState(o);
			++lastIdx;
			if (states.Length > lastIdx && (o = states[lastIdx]) != null)
				((IStateManager)this.InnerBorder).LoadViewState(o);
			++lastIdx;
			if (states.Length > lastIdx && (o = states[lastIdx]) != null)
				((IStateManager)this.Image).LoadViewState(o);
		}

		object IStateManager.SaveViewState()
		{
			object[] states = new object[4];
			int pos = 0;

			states[pos++] = this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState( );
			states[pos++] = this.style == null ? null : ((IStateManager)this.style).SaveViewState( );
			states[pos++] = BorderDetails.IsDataPossible(this.innerBorder) ? ((IStateManager)this.innerBorder).SaveViewState( ) : null;
			states[pos++] = this.image == null ? null : ((IStateManager)this.image).SaveViewState( );

			// Trailing nulls are dropped. When all four are null the result is null. Only the
			// bag's state is returned bare, without an array. For {a, null, c, null} an array of
			// three is returned.
			while (pos-- > 0)
				if (states[pos] != null)
					break;
			if (pos <= 0)
				return states[0];

			object[] savedState = new object[++pos];
			while (pos-- > 0)
				savedState[pos] = states[pos];

			return savedState;
		}

		void IStateManager.TrackViewState()
		{
			// Set first so parts created after this call also track.
			this.isTrackingViewState = true;

			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState( );
			if (this.style != null)
				((IStateManager)this.style).TrackViewState( );
			if (this.innerBorder != null)
				((IStateManager)this.innerBorder).TrackViewState( );
			if (this.image != null)
				((IStateManager)this.image).TrackViewState( );
		}

		#endregion //IStateManager Members

	}
}
