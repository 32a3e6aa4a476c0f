using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Indiicates the styling to be used for the AddNewBox UI Element.
	/// </summary>
	public class SpecialBoxBase : WebComponentBase
	{
		private GridItemStyle style = null;
		
		private GridItemStyle styleMerged = null;
		internal UltraGridLayout lo = null;

		

		public SpecialBoxBase() : base()  
		{
		}


		/// <summary>
		/// Returns or sets a ItemStyle object that represents the formatting attributes for AddNewBox UIElement.
		/// </summary>
		[ NotifyParentProperty(true)		]
		[ PersistenceMode(PersistenceMode.InnerProperty) ]
		[ LocalizedDescription("LD_SpecialBoxBase_P_Style") ]		
		[ Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)) ]
		public GridItemStyle Style
		{
			get 
			{
				// Reading Style creates it, which makes HasStyle true from then on.
				if (this.style == null)
					// Pass in the tracking view state to the style constructor.
					// 
					this.style = new GridItemStyle( this.IsTrackingViewState );

				return this.style;
			}
			set 
			{ 
				this.style = value; 
			}
		}

		[Browsable(false)]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		internal GridItemStyle StyleMerged
		{
			get
			{
				// Delay createing to save space
				//
				if (this.styleMerged == null)
				{
					// The merged style is built once and cached. Later changes to Style or
					// FrameStyle show only after styleMerged is cleared by Reset or the setter.
					this.styleMerged= new GridItemStyle();

				
					// first apply styles we have, for which we have preference,
					if ( this.HasStyle ) 
                        this.styleMerged.CopyFrom(Style);
                    
					// then merge in the group styles, unless disabled
					if ( lo.MergeStyles ) 
					{
						// lo must be assigned before StyleMerged is first read. Only the listed
						// property groups come from FrameStyle.
						this.styleMerged.MergeWith( lo.FrameStyle, "background;font;color;cursor;text-align;vertical-align;white-space;text-overflow" );
					}
				}

				return this.styleMerged;
			}
			set
			{
				this.styleMerged = value;
			}
		}

		[ DefaultValue( typeof( System.Drawing.Color ), "" ) ]
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_SpecialBoxBase_P_ButtonConnectorColor") ]
		public System.Drawing.Color ButtonConnectorColor
		{
			get
			{
				object o = ViewState["ButtonConnectorColor"];
				// An unset entry reads as Color.Empty, matching the DefaultValue.
				return (null == o) ? System.Drawing.Color.Empty : (System.Drawing.Color)o;
			}
			set
			{
				ViewState["ButtonConnectorColor"] = value;
			}
		}

		[ DefaultValue(BorderStyle.NotSet) ]
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_SpecialBoxBase_P_ButtonConnectorStyle") ]
		public System.Web.UI.WebControls.BorderStyle ButtonConnectorStyle
		{
			get
			{
				object o = ViewState["ButtonConnectorStyle"];
				// An unset entry reads as NotSet, matching the DefaultValue.
				return (null == o) ? BorderStyle.NotSet : (BorderStyle)o;
			}

			set
			{
				ViewState["ButtonConnectorStyle"] = value;
			}
		}	
		
		[ Browsable(false) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public bool HasStyle 
		{
			get 
			{ 
				// This is true only after Style has been read or assigned.
				return null != this.style; 
			}
		}

		/// <summary>
		/// Resets all the properites to their default values.
		/// </summary>
		public override void Reset()
		{
			// resetting the item style is wrong since we want it to have the defautl font name/size
			//
			this.style = null;
			// Clearing the cache makes StyleMerged rebuild from the current styles.
			this.styleMerged = null;
																	
			// now reset the base
			base.Reset();
		}

		public virtual SpecialBoxBase CopyFrom(SpecialBoxBase passin)
		{
			// Copying onto itself returns early. Otherwise the reset below would wipe the source
			// before it is copied.
			if ( passin == this )
				return this;
			
			// The style is reset first, so values unset in passin do not survive. If passin has no
			// style, this one is left reset.
			if ( this.HasStyle )
				this.Style.Reset();
 
			if ( passin.HasStyle ) 
				this.Style.CopyFrom(passin.Style);

			this.ButtonConnectorColor = passin.ButtonConnectorColor;
			this.ButtonConnectorStyle = passin.ButtonConnectorStyle;
			return this;
		}
		
		#region ViewState members
		
		[EditorBrowsable(EditorBrowsableState.Never), 
			Browsable(false) ]
		public override void LoadViewState(object savedState)
		{
			object[] state = null;
			
			if ( null == savedState )
				return;
			
			state = ((object[])savedState);
			// The layout must match SaveViewState: two slots, base state then style state.
			if ( state.Length != 2 )
				throw new ArgumentException("Invalid ViewState");
			
			if (null != state[0])
				base.LoadViewState(state[0]);

			// Loading style state creates Style, so HasStyle becomes true.
			if (null != state[1])
				((IStateManager)this.Style).LoadViewState(state[1]);
			}
			
		[EditorBrowsable(EditorBrowsableState.Never), 
			Browsable(false) ]
		public override object SaveViewState()
		{
			object[] state = null;
			object styleState = null, baseState = null;
			

			baseState = base.SaveViewState();
			if ( this.HasStyle )
				styleState = ((IStateManager)this.Style).SaveViewState();

			// When neither part has state, null is returned, and LoadViewState treats that as
			// nothing to load.
			if ( null != baseState || null != styleState)
			{
				state = new object[2];
				state[0] = baseState;
				state[1] = styleState;
			}
		
			return state;
		    
        }

		#endregion ViewState members		
	}
}
