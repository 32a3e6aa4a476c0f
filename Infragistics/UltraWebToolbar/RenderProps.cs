/*
 * Holds the settings a toolbar's renderers read and saves them with the toolbar's view state.
 * Simple settings live in a private StateBag, and each property returns a fixed default until it
 * is set. The styles, client-side events and the items collection are kept as separate objects.
 * TrackViewState, SaveViewState and LoadViewState handle all these parts together in one fixed
 * order, so the array saved by one is the array read by the other.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Style = Infragistics.WebUI.Shared.Style;

namespace Infragistics.WebUI.UltraWebToolbar
{
	/// <summary>
	/// The settings of an UltraWebToolbar that its renderers read: items, styles, sizes, script
	/// files and the browser found for the request. Kept in view state with the toolbar.
	/// </summary>
	internal class RenderProps : IStateManager
	{
		#region Members

		internal UltraWebToolbar toolbar;
		internal Items items;
		internal Style defaultStyle = new Style();
		internal Style hoverStyle = new Style();
		internal Style selectedStyle = new Style();
		internal Style toolbarStyle = new Style();
		internal ClientSideEvents clientSideEvents = new ClientSideEvents();
		/// <summary>
		/// Created untracked. Until TrackViewState runs, values stored here are not marked dirty
		/// and so are not saved.
		/// </summary>
		private StateBag viewState = new StateBag();
		private bool isTracking = false;

		/// <summary>The browser name the renderer was picked for ("Nav4" for down-level).</summary>
		internal string Browser = string.Empty;
		/// <summary>True when the request comes from Internet Explorer.</summary>
		internal bool IsIE = false;

		#endregion Members

		internal RenderProps(UltraWebToolbar toolbar)
		{
			this.toolbar = toolbar;
			// The toolbar passed in becomes the owner of the items collection, so items added
			// later get the toolbar as their parent.
			this.items = new Items(toolbar);
		}

		/// <summary>Links the toolbar and its items again (after view state was loaded).</summary>
		internal void setReferences(UltraWebToolbar toolbar)
		{
			this.toolbar = toolbar;
			// Sets each item's parent to the collection's owner again and, if the collection is
			// already tracking, starts tracking each item.
			this.items.InitializeLifetime(LifetimeStage.Init);
		}

		#region Settings

		/// <summary>
		/// Properties below cast this result to their own type. For example, ItemSpacing returns 1
		/// while its key is absent from the bag.
		/// </summary>
		private object Get(string key, object def)
		{
			object o = this.viewState[key];
			return o == null ? def : o;
		}

		internal bool Movable { get { return (bool)this.Get("Movable", false); } set { this.viewState["Movable"] = value; } }
		internal bool MergeStyles { get { return (bool)this.Get("MergeStyles", true); } set { this.viewState["MergeStyles"] = value; } }
		internal bool RenderAnchors { get { return (bool)this.Get("RenderAnchors", false); } set { this.viewState["RenderAnchors"] = value; } }
		internal Unit ItemWidthDefault { get { return (Unit)this.Get("ItemWidthDefault", Unit.Empty); } set { this.viewState["ItemWidthDefault"] = value; } }
		internal int ItemPadding { get { return (int)this.Get("ItemPadding", 0); } set { this.viewState["ItemPadding"] = value; } }
		internal int ItemSpacing { get { return (int)this.Get("ItemSpacing", 1); } set { this.viewState["ItemSpacing"] = value; } }
		/// <summary>
		/// Some bag keys differ from their property names: ontop uses "OnTop" and MovableImageUrl
		/// uses "MovableImage". Saved state is keyed by these strings.
		/// </summary>
		internal bool ontop { get { return (bool)this.Get("OnTop", true); } set { this.viewState["OnTop"] = value; } }
		internal BrowserTarget browserTarget { get { return (BrowserTarget)this.Get("BrowserTarget", BrowserTarget.Auto); } set { this.viewState["BrowserTarget"] = value; } }
		internal string MovableImageUrl { get { return (string)this.Get("MovableImage", string.Empty); } set { this.viewState["MovableImage"] = value; } }
		internal string JavaScriptFileName { get { return (string)this.Get("JavaScriptFileName", UltraWebToolbar.JavaScriptFileNameDefault); } set { this.viewState["JavaScriptFileName"] = value; } }
		internal string JavaScriptFileNameCommon { get { return (string)this.Get("JavaScriptFileNameCommon", UltraWebToolbar.JavaScriptFileNameCommonDef); } set { this.viewState["JavaScriptFileNameCommon"] = value; } }
		internal string ImageDirectory { get { return (string)this.Get("ImageDirectory", "./"); } set { this.viewState["ImageDirectory"] = value; } }
		internal bool Section508Compliant { get { return (bool)this.Get("Section508Compliant", false); } set { this.viewState["Section508Compliant"] = value; } }

		internal Style DefaultStyle { get { return this.defaultStyle; } }
		internal Style HoverStyle { get { return this.hoverStyle; } }
		internal Style SelectedStyle { get { return this.selectedStyle; } }

		#endregion Settings

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTracking; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTracking = true;
			((IStateManager)this.viewState).TrackViewState();
			((IStateManager)this.defaultStyle).TrackViewState();
			((IStateManager)this.hoverStyle).TrackViewState();
			((IStateManager)this.selectedStyle).TrackViewState();
			((IStateManager)this.clientSideEvents).TrackViewState();
			// Tracking the collection also sets its flag, so items added to it afterwards start
			// tracking when they are adopted.
			this.items.TrackViewState();
		}

		object IStateManager.SaveViewState()
		{
			// The slot order is the contract with LoadViewState: the settings bag, then the
			// default, hover and selected styles, the client events, and the items.
			object[] state = new object[] {
				((IStateManager)this.viewState).SaveViewState(),
				((IStateManager)this.defaultStyle).SaveViewState(),
				((IStateManager)this.hoverStyle).SaveViewState(),
				((IStateManager)this.selectedStyle).SaveViewState(),
				((IStateManager)this.clientSideEvents).SaveViewState(),
				this.items.SaveViewState() };
			// Returns null when no part has changed, so nothing is added to the page's view state.
			foreach (object o in state)
				if (o != null)
					return state;
			return null;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			// A null or non-array state is ignored and the current settings are kept.
			if (state == null)
				return;
			// Any array length other than six is rejected with the "Invalid view state." message.
			if (state.Length != 6)
				throw new ArgumentException(SR.GetString("LE_V2_Exception_3"));
			if (state[0] != null) ((IStateManager)this.viewState).LoadViewState(state[0]);
			if (state[1] != null) ((IStateManager)this.defaultStyle).LoadViewState(state[1]);
			if (state[2] != null) ((IStateManager)this.hoverStyle).LoadViewState(state[2]);
			if (state[3] != null) ((IStateManager)this.selectedStyle).LoadViewState(state[3]);
			if (state[4] != null) ((IStateManager)this.clientSideEvents).LoadViewState(state[4]);
			// The items slot is passed on even when null, because ItemsBase.LoadViewState returns
			// on null and otherwise rebuilds missing items from their saved types.
			this.items.LoadViewState(state[5]);
		}

		#endregion IStateManager
	}
}
