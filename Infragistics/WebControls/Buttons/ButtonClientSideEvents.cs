#region Using directives
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Anthem = Infragistics.WebUI.Shared;
using Infragistics.WebUI.Shared;
using System.Drawing.Design;
using Infragistics.WebUI.Design;
#endregion

namespace Infragistics.WebUI.WebControls.Buttons
{
	/// <summary>
	/// Specifies the client-side events/handlers associated with this WebButton.
	/// </summary>
	public class ButtonClientSideEvents : IStateManager
	{
		#region Member Variables
		/// <summary>
		/// These letters are the view state keys; they are persisted, so each must stay unique and
		/// unchanged even though they are out of order.
		/// </summary>
		private const string InitializeID = "A";
		private const string ClickID = "B";
		private const string PaintID = "C";
		private const string KeyDownID = "D";
		private const string KeyUpID = "E";
		private const string BlurID = "F";
		private const string FocusID = "H";
		private const string MouseDownID = "G";
		private const string MouseUpID = "K";
		private const string MouseMoveID = "L";
		private const string MouseOutID = "M";
		private const string MouseOverID = "N";
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		private StateBag viewState = null;
		private bool isTrackingViewState = false;
		#endregion //Member Variables

		#region Constructor
		/// <summary>
		/// Creates an instance of the ButtonClientSideEvents
		/// </summary>
		public ButtonClientSideEvents( )
		{
		}

		internal ButtonClientSideEvents(bool isTrack)
		{
			if (isTrack)
				((IStateManager)this).TrackViewState( );
		}
		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Specifies the script initialize the button
		/// </summary>
		/// <example>
		/// <code>oButton.setChecked(true);alert(oButton.getChecked( ));</code>
		/// </example>
		/// <remarks>
		/// <p class="body">This event occurs inline when the button is created.</p>
		/// </remarks>
		[LocalizedDescription("LD_ClientSideEvents_Initialize")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton")]
		public string Initialize
		{
			get
			{
				// Each getter returns string.Empty when the key is missing or holds a non-string.
				object o = this.ViewState[InitializeID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(InitializeID, value); }
		}

		/// <summary>
		/// Specifies the script when clicking the button
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_Click")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string Click
		{
			get
			{
				object o = this.ViewState[ClickID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(ClickID, value); }
		}

		/// <summary>
		/// Specifies the script when painting the button.
		/// </summary>
		/// <remarks>
		/// <p class="body">This event occurs when the button is being painted.</p>
		/// </remarks>
		[LocalizedDescription("LD_ClientSideEvents_Paint")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string Paint
		{
			get
			{
				object o = this.ViewState[PaintID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(PaintID, value); }
		}

		/// <summary>
		/// Specifies the script when key is pressed.
		/// </summary>
		/// <remarks>
		/// <p class="body">This event occurs when the user presses a key while the button has focus.</p>
		/// </remarks>
		[LocalizedDescription("LD_ClientSideEvents_KeyDown")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string KeyDown
		{
			get
			{
				object o = this.ViewState[KeyDownID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(KeyDownID, value); }
		}

		/// <summary>
		/// Specifies the script when key is released.
		/// </summary>
		/// <remarks>
		/// <p class="body">This event occurs when the user releases a key while the button has focus.</p>
		/// </remarks>
		[LocalizedDescription("LD_ClientSideEvents_KeyUp")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string KeyUp
		{
			get
			{
				object o = this.ViewState[KeyUpID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(KeyUpID, value); }
		}

		/// <summary>
		/// Specifies the script when the button receives focus
		/// </summary>
		/// <example>
		/// <code>oButton.setChecked(true);alert(oButton.getChecked( ));</code>
		/// </example>
		[LocalizedDescription("LD_ClientSideEvents_Focus")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string Focus
		{
			get
			{
				object o = this.ViewState[FocusID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(FocusID, value); }
		}

		/// <summary>
		/// Specifies the script when the button loses focus
		/// </summary>
		/// <example>
		/// <code>oButton.setChecked(true);alert(oButton.getChecked( ));</code>
		/// </example>
		[LocalizedDescription("LD_ClientSideEvents_Blur")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string Blur
		{
			get
			{
				object o = this.ViewState[BlurID];
				return o is string ? (string)o : string.Empty;
			}
			set	{	SetVal(BlurID, value);	}
		}

		/// <summary>
		/// Specifies the script handlers associated with the WebButton.
		/// </summary>
		/// <remarks>
		/// <p class="body">This event occurs when the mouse button is pressed.</p>
		/// </remarks>
		[LocalizedDescription("LD_ClientSideEvents_MouseDown")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string MouseDown
		{
			get
			{
				object o = this.ViewState[MouseDownID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(MouseDownID, value); }
		}

		/// <summary>
		/// Specifies the script handlers associated with the WebButton.
		/// </summary>
		/// <remarks>
		/// <p class="body">This event occurs when the mouse button is released.</p>
		/// </remarks>
		[LocalizedDescription("LD_ClientSideEvents_MouseUp")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string MouseUp
		{
			get
			{
				object o = this.ViewState[MouseUpID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(MouseUpID, value); }
		}

		/// <summary>
		/// Specifies the script handlers associated with the WebButton.
		/// </summary>
		/// <remarks>
		/// <p class="body">This event occurs when the mouse is moved.</p>
		/// </remarks>
		[LocalizedDescription("LD_ClientSideEvents_MouseMove")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string MouseMove
		{
			get
			{
				object o = this.ViewState[MouseMoveID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(MouseMoveID, value); }
		}

		/// <summary>
		/// Specifies the script handlers associated with the WebButton.
		/// </summary>
		/// <remarks>
		/// <p class="body">This event occurs when the mouse pointer is moved off the WebButton.</p>
		/// </remarks>
		[LocalizedDescription("LD_ClientSideEvents_MouseOut")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string MouseOut
		{
			get
			{
				object o = this.ViewState[MouseOutID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(MouseOutID, value); }
		}

		/// <summary>
		/// Specifies the script handlers associated with the WebButton.
		/// </summary>
		/// <remarks>
		/// <p class="body">This event occurs when the mouse pointer is moved on to an area covered by the WebButton.</p>
		/// </remarks>
		[LocalizedDescription("LD_ClientSideEvents_MouseOver")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[ClientSideEventArguments("oButton, oEvent")]
		public string MouseOver
		{
			get
			{
				object o = this.ViewState[MouseOverID];
				return o is string ? (string)o : string.Empty;
			}
			set	{ SetVal(MouseOverID, value); }
		}
		#endregion //Properties

		#region Methods
		/// <summary>
		/// Trims whitespace, then strips trailing commas and spaces, so "f(), " becomes "f()". The
		/// first character is never removed, so "," stays as it is. A null is stored unchanged.
		/// </summary>
		private void SetVal(string id, string val)
		{
			if (val != null)
			{
				val = val.Trim( );
				int pos = val.Length;
				while (--pos > 0)
				{
					if (val[pos] == ',' || val[pos] == ' ')
						val = val.Substring(0, pos);
					else
						break;
				}
			}
			this.ViewState[id] = val;
		}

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

		/// <summary>
		/// Resets all the settings to their default values.
		/// </summary>
		public void Reset( )
		{
			// Clears the bag but keeps it, so tracking continues.
			if (this.viewState != null)
				this.viewState.Clear( );
		}

		internal bool HasData( )
		{
			// Copying empty strings still fills the bag, so a non-empty bag does not prove a
			// script is set; the lengths below decide.
			if (!IsDataPossible(this))
				return false;

			return
				this.Initialize.Length > 0 ||
				this.Click.Length > 0 ||
				this.Blur.Length > 0 ||
				this.Focus.Length > 0 ||
				this.KeyDown.Length > 0 ||
				this.KeyUp.Length > 0 ||
				this.MouseDown.Length > 0 ||
				this.MouseMove.Length > 0 ||
				this.MouseOut.Length > 0 ||
				this.MouseUp.Length > 0 ||
				this.MouseOver.Length > 0 ||
				this.Paint.Length > 0;
		}

		/// <summary>
		/// Copies all the settings from the passed in ButtonClientSideEvents to this
		/// ButtonClientSideEvents object.
		/// </summary>
		public void Copy(ButtonClientSideEvents evts)
		{
			// A source with no stored values leaves this object unchanged rather than clearing it.
			// Each value passes through SetVal and is trimmed again.
			if (!IsDataPossible(evts))
				return;

			this.Initialize= evts.Initialize;
			this.Click= evts.Click;
			this.KeyUp= evts.KeyUp;
			this.KeyDown= evts.KeyDown;
			this.Blur= evts.Blur;
			this.Focus= evts.Focus;
			this.MouseDown= evts.MouseDown;
			this.MouseMove= evts.MouseMove;
			this.MouseOut= evts.MouseOut;
			this.MouseUp= evts.MouseUp;
			this.MouseOver= evts.MouseOver;
			this.Paint= evts.Paint;
		}

		/// <summary>
		/// False for null, for a bag never created and for an empty bag.
		/// </summary>
		internal static bool IsDataPossible(ButtonClientSideEvents evts)
		{
			return
				evts != null &&
				evts.viewState != null &&
				evts.viewState.Count > 0;
		}
		#endregion //Methods

		#region IStateManager Members
		#region Internal
		internal StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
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
			((IStateManager)this.ViewState).LoadViewState(savedState);
		}

		object IStateManager.SaveViewState()
		{
			return this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState( );
		}

		void IStateManager.TrackViewState()
		{
			// Repeat calls are ignored.
			if (this.isTrackingViewState)
				return;

			this.isTrackingViewState = true;

			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState( );
		}

		#endregion //IStateManager Members
	}
}
