/*
 * Holds the activation (highlight) settings. These are whether activation is allowed and the
 * border style, color and width, each kept in view state, with a default returned when no value is
 * stored. It also holds a BorderDetails object that is created on first use. SaveViewState packs
 * the base state and the BorderDetails state into a two-element array, or returns null when both
 * are empty, and LoadViewState unpacks the same layout. CopyFrom and Clone transfer the four
 * view-state settings to another instance.
 */
using System;
using System.Web;
using System.ComponentModel;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// 	Defines rules for activation (highlight)
	/// </summary>
	public class ActivationObject : WebComponentBase
	{
		private Color borderColor;

		[ LocalizedDescription("LD_ActivationObject_P_AllowActivation") ]
		[ NotifyParentProperty(true),
			DefaultValue(true)
		]
		public bool AllowActivation
		{
			// A missing key reads as null and falls back to true; assigning any value stores it,
			// so it is saved with view state.
			get { object o = ViewState["AllowActivation"]; return ( null == o ) ? true : (bool) o; }
			set { ViewState["AllowActivation"] = value; }
		}

		[ DefaultValue(BorderStyle.Solid) ]
		[ NotifyParentProperty(true) ]
		[ LocalizedDescription("LD_ActivationObject_P_BorderStyle") ]
		public BorderStyle BorderStyle
		{
			get
			{
				object o = ViewState["BorderStyle"];
				return( null == o ) ? BorderStyle.Solid : (BorderStyle)o;
			}
			set
			{
				ViewState["BorderStyle"] = value;
			}
		}

		[ NotifyParentProperty(true) ]
		[ LocalizedDescription("LD_ActivationObject_P_BorderColor") ]
		[ DefaultValue(typeof(Color), "Black") ]
		public Color BorderColor
		{
			get 
			{
				object o = ViewState["BorderColor"]; 
				return  ( null == o ) ? Color.Black : (Color)o; 
			}
			set
			{
				ViewState["BorderColor"] = value ;
			}
		}

		private Unit borderWidth;

		[ DefaultValue(typeof(Unit), "1px") ]
		[ NotifyParentProperty(true) ]
		[ LocalizedDescription("LD_ActivationObject_P_BorderWidth") ]
		public Unit BorderWidth
		{
			get 
            { 
                object o = this.ViewState["BorderWidth"];
				// When nothing is stored, each read returns a new 1px Unit.
				return ( null != o )
                    ? (Unit)o
                    : new Unit("1px");
			}
            set { this.ViewState["BorderWidth"] = value; }
		}

		private BorderDetails borderDetails = null;

		[ NotifyParentProperty(true) ]
		[ LocalizedDescription("LD_ActivationObject_P_BorderDetails") ]
		[ PersistenceMode(PersistenceMode.InnerProperty) ]
		public BorderDetails BorderDetails
		{
			get
			{
				// Created only on first access; if tracking has already begun, the new object
				// starts tracking at once so its later changes are saved.
				if (null == this.borderDetails)
				{
                    this.borderDetails = new BorderDetails();
					
						if ( IsTrackingViewState )
							((IStateManager)this.borderDetails).TrackViewState();
					
				}
				return this.borderDetails;
			}
			set
			{
				this.borderDetails = value;
			}
		}

		[ Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public bool HasBorderDetails
		{
			// Tests the field directly, so callers can check for details without creating them.
			get { return null != this.borderDetails; }
		}

		/// <summary>
		/// Returns the settings in a printable format.
		/// </summary>
        /// <returns>Returns the settings in a printable format</returns>
		public override string ToString()
		{
			string s = "";
			
			return s;
		}

		/// <summary>
		/// Resets all the properites to their default values.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			AllowActivation = true;
			BorderStyle = BorderStyle.Dotted;

			this.BorderColor = Color.Black;
            this.BorderWidth = new Unit("1px");
		}
	
		/// <summary>
		/// Copies properties from another ActivationObject object onto this one
		/// </summary>
		public ActivationObject CopyFrom(ActivationObject passin)
		{
			// Copying onto itself returns at once, with nothing changed.
			if ( passin == this )
				return this;

			AllowActivation = passin.AllowActivation;
			BorderStyle = passin.BorderStyle;
			BorderColor = passin.BorderColor;
			BorderWidth = passin.BorderWidth;

			return this;
		}

		/// <summary>
		/// Returns a copy of this object
		/// </summary>
		public ActivationObject Clone()
		{
			// The copy gets its values through CopyFrom, so it carries the same four view-state
			// settings.
			ActivationObject clone = new ActivationObject();
			clone.CopyFrom(this);
			return clone;
		}

		#region ViewState members

		[ EditorBrowsable(EditorBrowsableState.Never), Browsable(false) ]
		public override void TrackViewState()
		{
			base.TrackViewState();
			
            // Only details that already exist are tracked here; details created later start
            // tracking in the BorderDetails getter.
            if (this.HasBorderDetails)
				((IStateManager)this.borderDetails).TrackViewState();
		}

		[ EditorBrowsable(EditorBrowsableState.Never), Browsable(false) ]
		public override void LoadViewState(object savedState)
		{
			object[] state = null;
			object baseState = null;

			if ( null != savedState )
			{
				state = ((object[])savedState);
				// The layout must match SaveViewState: index 0 holds the base state and index 1
				// the border-details state.
				if ( state.Length != 2 )
					throw new ArgumentException("Invalid ViewState");
				baseState = state[0];
			}

			// The base is still called when savedState is null, with a null base state.
			base.LoadViewState(baseState);

			// Going through the property rather than the field creates BorderDetails when saved
			// state exists for it.
			if ( (null != state) && ( null != state[1] ) )
				((IStateManager)this.BorderDetails).LoadViewState(state[1]);
		}

		[ EditorBrowsable(EditorBrowsableState.Never), Browsable(false) ]
		public override object SaveViewState()
		{
			object[] state = null;
			object baseState = null, borderDetailsState = null;

			baseState = base.SaveViewState();
			
			if(this.HasBorderDetails)
				borderDetailsState = ((IStateManager)this.BorderDetails).SaveViewState();

			// When neither part has state, null is returned so nothing is persisted; for example,
			// an untouched object with no details saves null.
			if ( ( null != baseState ) || ( null != borderDetailsState ) )
			{
				state = new object[2];
				state[0] = baseState;
				state[1] = borderDetailsState;
			}			
			return state;
		}
		#endregion ViewState members
	}
}
