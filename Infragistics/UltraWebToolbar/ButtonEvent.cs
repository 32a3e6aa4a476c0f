using System;
using System.ComponentModel;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebToolbar
{
	#region Event arguments

	/// <summary>A button of the toolbar was clicked.</summary>
	public class ButtonEvent : EventArgs
	{
		/// <summary>
		/// Set only by the constructor. The arguments do not change after the event is raised.
		/// </summary>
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

		/// <summary>Whether the button is now pressed down.</summary>
		public bool Depressed { get { return this.depressed; } }
	}

	/// <summary>A button of a button group was clicked.</summary>
	public class GroupButtonEvent : EventArgs
	{
		/// <summary>The group and its clicked button.</summary>
		public GroupButtonEvent(TBButtonGroup group, TBarButton button)
		{
		}
	}

	/// <summary>The user moved the toolbar on the page.</summary>
	public class LocationChangedEvent : EventArgs
	{
		/// <summary>The new location.</summary>
		public LocationChangedEvent(System.Drawing.Point location)
		{
		}
	}

	/// <summary>A button's visibility is about to change; set Cancel to keep it.</summary>
	public class VisibleChangingEvent : CancelEventArgs
	{
		/// <summary>The button and its proposed visibility.</summary>
		public VisibleChangingEvent(TBarButton button, bool visible)
		{
		}
	}

	/// <summary>Makes the event arguments of one type for a toolbar item.</summary>
	public class EventFactory
	{
		/// <summary>
		/// Private, so factories come only from CreateFactory.
		/// </summary>
		private EventFactory()
		{
		}

		/// <summary>A factory of events of the type.</summary>
		public static EventFactory CreateFactory(Type eventType)
		{
			return new EventFactory();
		}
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
			// A missing entry reads as an empty string, so a page that never sets Click writes no
			// handler name.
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
