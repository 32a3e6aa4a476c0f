using System;
using System.ComponentModel;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebToolbar
{
	#region Event arguments

	/// <summary>A button of the toolbar was clicked.</summary>
	public class ButtonEvent : EventArgs
	{
		private TBarButton button;
		private bool depressed;

		/// <summary>The button, and whether it is now pressed down.</summary>
		public ButtonEvent(TBarButton button, bool depressed)
		{
			this.button = button;
			this.depressed = depressed;
		}

		/// <summary>The clicked button.</summary>
		public TBarButton Button { get { return this.button; } }

		/// <summary>True when the button is now pressed down.</summary>
		public bool Depressed { get { return this.depressed; } }
	}

	/// <summary>A button of a button group was clicked.</summary>
	public class GroupButtonEvent : EventArgs
	{
		private TBButtonGroup group;
		private TBarButton button;

		/// <summary>The group and its clicked button.</summary>
		public GroupButtonEvent(TBButtonGroup group, TBarButton button)
		{
			this.group = group;
			this.button = button;
		}

		/// <summary>The group.</summary>
		public TBButtonGroup Group { get { return this.group; } }

		/// <summary>The clicked button.</summary>
		public TBarButton Button { get { return this.button; } }
	}

	/// <summary>The user moved the toolbar on the page.</summary>
	public class LocationChangedEvent : EventArgs
	{
		private System.Drawing.Point location;

		/// <summary>The new location.</summary>
		public LocationChangedEvent(System.Drawing.Point location)
		{
			this.location = location;
		}

		/// <summary>The new location, in pixels.</summary>
		public System.Drawing.Point Location { get { return this.location; } }
	}

	/// <summary>A button's visibility is about to change; set Cancel to keep it.</summary>
	public class VisibleChangingEvent : CancelEventArgs
	{
		private TBarButton button;
		private bool visible;

		/// <summary>The button and its proposed visibility.</summary>
		public VisibleChangingEvent(TBarButton button, bool visible)
		{
			this.button = button;
			this.visible = visible;
		}

		/// <summary>The button.</summary>
		public TBarButton Button { get { return this.button; } }

		/// <summary>The proposed visibility.</summary>
		public bool Visible { get { return this.visible; } }
	}

	/// <summary>Makes the event arguments of one type for a toolbar item.</summary>
	public class EventFactory
	{
		private Type eventType;

		private EventFactory(Type eventType)
		{
			this.eventType = eventType;
		}

		/// <summary>A factory of events of the type.</summary>
		public static EventFactory CreateFactory(Type eventType)
		{
			return new EventFactory(eventType);
		}

		/// <summary>The type of event made.</summary>
		public Type EventType { get { return this.eventType; } }
	}

	#endregion Event arguments

	#region ClientSideEvents

	/// <summary>The names of the page's script functions the toolbar calls on the client.</summary>
	public class ClientSideEvents : WebComponentBase
	{
		/// <summary>
		/// Called with the toolbar id and the clicked item's id before a click posts back;
		/// returning false stops the postback.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue("")]
		[Infragistics.WebUI.Design.ClientSideEventArguments("toolbarId, itemId")]
		public string Click
		{
			get { object o = this.ViewState["Click"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["Click"] = value; }
		}

		/// <summary>An empty string, so the property grid shows no text.</summary>
		public override string ToString()
		{
			return string.Empty;
		}
	}

	#endregion ClientSideEvents
}
