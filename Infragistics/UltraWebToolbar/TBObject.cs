using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebToolbar
{
	#region Enums

	/// <summary>Whether an item's state was changed by the posted client data.</summary>
	public enum PostChange
	{
		/// <summary>No change.</summary>
		Off,
		/// <summary>Changes are checked (toolbar, group) or happened.</summary>
		On,
		/// <summary>The item was selected.</summary>
		Added,
		/// <summary>The item was unselected.</summary>
		Removed
	}

	/// <summary>The stage of the page life the toolbar's items are prepared for.</summary>
	public enum LifetimeStage
	{
		/// <summary>The Init stage.</summary>
		Init
	}

	/// <summary>The kind of browser the toolbar renders for.</summary>
	public enum BrowserTarget
	{
		/// <summary>Chosen from the request's browser.</summary>
		Auto,
		/// <summary>Style classes and script hover effects.</summary>
		UpLevel,
		/// <summary>Plain html with inline styles.</summary>
		DownLevel
	}

	#endregion Enums

	#region Interfaces

	/// <summary>An item that is, or stands for, a toolbar button.</summary>
	public interface ITBarButton
	{
		/// <summary>The button.</summary>
		TBarButton Button { get; }
	}

	/// <summary>Makes the buttons of a toolbar, possibly through a plug-in.</summary>
	public interface IButtonFactory
	{
		/// <summary>True when the plug-in keeps made buttons.</summary>
		bool HasCache { get; }
		/// <summary>A new button.</summary>
		ITBarButton Create();
		/// <summary>A new button with the text.</summary>
		ITBarButton Create(string text);
		/// <summary>A button for the key, from the cache if asked.</summary>
		ITBarButton Create(string key, bool useCache);
		/// <summary>The plug-in that makes the buttons.</summary>
		IButtonFactoryPlugIn FactoryMethod { set; }
	}

	/// <summary>A plug-in that makes toolbar buttons.</summary>
	public interface IButtonFactoryPlugIn
	{
		/// <summary>True when the plug-in keeps made buttons.</summary>
		bool HasCache { get; }
		/// <summary>A new button.</summary>
		ITBarButton Create();
		/// <summary>A new button with the text.</summary>
		ITBarButton Create(string text);
		/// <summary>A button for the key, from the cache if asked.</summary>
		ITBarButton Create(string key, bool useCache);
	}

	/// <summary>A container told when the toolbar has loaded its view state.</summary>
	public interface IToolbarContainer
	{
		/// <summary>The toolbar has loaded its view state.</summary>
		void ViewStateLoaded();
	}

	#endregion Interfaces

	#region TBObject

	/// <summary>
	/// Base of the toolbar's items: settings kept in a view state bag, the parent (the toolbar
	/// or a button group), a key and a tag.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class TBObject : IStateManager
	{
		/// <summary>
		/// Made on first use by the ViewState property, so an item with no settings saves null.
		/// </summary>
		private StateBag viewState = null;
		private bool isTrackingViewState = false;
		private object parent = null;
		private object tag = null;
		internal PostChange postChangeState = PostChange.Off;

		/// <summary>The bag the settings are kept in.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
					// false makes keys case-sensitive: "Key" and "key" would be separate entries.
					this.viewState = new StateBag(false);
					// A bag made after tracking began must track too. Otherwise settings set from
					// now on would not be saved.
					if (this.isTrackingViewState)
						((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}

		/// <summary>The toolbar or the button group holding the item.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Parent
		{
			get { return this.parent; }
		}

		internal void SetParent(object parent)
		{
			this.parent = parent;
		}

		/// <summary>The toolbar the item is on.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraWebToolbar ToolBar
		{
			// A button in a group reaches the toolbar through the group. The result is null when
			// the item, or its group, is not on a toolbar.
			get
			{
				if (this.parent is TBObject)
					return ((TBObject)this.parent).ToolBar;
				return this.parent as UltraWebToolbar;
			}
		}

		/// <summary>The key of the item.</summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string Key
		{
			get { object o = this.ViewState["Key"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["Key"] = value; }
		}

		/// <summary>Any object the application keeps with the item (not kept across postbacks).</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		/// <summary>A new item of the same type, not yet on a toolbar.</summary>
		public virtual object Clone()
		{
			// Needs a public parameterless constructor. Only the type is carried over, not the
			// settings, parent or tag.
			return Activator.CreateInstance(this.GetType());
		}

		#region View state

		/// <summary>True once tracking has started.</summary>
		protected bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>Starts tracking changes.</summary>
		protected virtual void TrackViewState()
		{
			this.isTrackingViewState = true;
			// Without a bag there is nothing to track yet. The ViewState getter starts tracking
			// when it makes the bag.
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
		}

		/// <summary>Saves the changed settings.</summary>
		protected virtual object SaveViewState()
		{
			return this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState();
		}

		/// <summary>Loads settings saved by SaveViewState.</summary>
		protected virtual void LoadViewState(object savedState)
		{
			// A null state leaves the bag unmade.
			if (savedState != null)
				((IStateManager)this.ViewState).LoadViewState(savedState);
		}

		bool IStateManager.IsTrackingViewState { get { return this.IsTrackingViewState; } }
		void IStateManager.TrackViewState() { this.TrackViewState(); }
		object IStateManager.SaveViewState() { return this.SaveViewState(); }
		void IStateManager.LoadViewState(object state) { this.LoadViewState(state); }

		#endregion View state
	}

	#endregion TBObject

	#region TBFocusable

	/// <summary>
	/// An item the user can tab to and press: it has images and styles for its default, hover and
	/// selected looks, and writes those styles for the renderer.
	/// </summary>
	public abstract class TBFocusable : TBObject
	{
		/// <summary>The tab index of the item; -1 when not set.</summary>
		[DefaultValue((short)-1), NotifyParentProperty(true)]
		public short TabIndex
		{
			get { object o = this.ViewState["TabIndex"]; return o == null ? (short)-1 : (short)o; }
			set { this.ViewState["TabIndex"] = value; }
		}

		/// <summary>The access key of the item.</summary>
		[DefaultValue(""), NotifyParentProperty(true)]
		public string AccessKey
		{
			get { object o = this.ViewState["AccessKey"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["AccessKey"] = value; }
		}

		/// <summary>True when a default image is set.</summary>
		protected internal abstract bool HasDefaultImage { get; }
		/// <summary>True when a hover image is set.</summary>
		protected internal abstract bool HasHoverImage { get; }
		/// <summary>True when a selected image is set.</summary>
		protected internal abstract bool HasSelectedImage { get; }
		/// <summary>The default image.</summary>
		protected internal abstract string GetDefaultImage();
		/// <summary>The selected image.</summary>
		protected internal abstract string GetSelectedImage();
		/// <summary>The hover image.</summary>
		protected internal abstract string GetHoverImage();
		/// <summary>True when the item has a selected style of its own.</summary>
		protected internal abstract bool HasSelectedStyle { get; }
		/// <summary>True when the item has a default style of its own.</summary>
		protected internal abstract bool HasDefaultStyle { get; }
		/// <summary>True when the item has a hover style of its own.</summary>
		protected internal abstract bool HasHoverStyle { get; }
		/// <summary>The css class of the default look.</summary>
		protected internal abstract string GetDefStyleClsName();
		/// <summary>The css class of the hover look.</summary>
		protected internal abstract string GetHovStyleClsName();
		/// <summary>The css class of the selected look.</summary>
		protected internal abstract string GetSelStyleClsName();
		/// <summary>The css rules of the item's own default style, or "".</summary>
		protected internal abstract string WriteDefaultStyle(ToolBarRendererBase renderer, string newline);
		/// <summary>The css rules of the item's own selected style, or "".</summary>
		protected internal abstract string WriteSelectedStyle(ToolBarRendererBase renderer, string newline);
		/// <summary>The css rules of the item's own hover style, or "".</summary>
		protected internal abstract string WriteHoverStyle(ToolBarRendererBase renderer, string newline);
	}

	#endregion TBFocusable

	#region TBButtonGroup

	/// <summary>Buttons of which at most one is selected at a time.</summary>
	public class TBButtonGroup : TBObject
	{
		private CheckItems buttons;

		/// <summary>An empty group.</summary>
		public TBButtonGroup()
		{
			this.buttons = new CheckItems(this);
		}

		/// <summary>The buttons of the group.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CheckItems Buttons
		{
			get { return this.buttons; }
		}

		/// <summary>The selected button of the group, or null; setting null unselects all.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TBarButton SelectedButton
		{
			get
			{
				// The first selected button in collection order is returned.
				foreach (TBarButton btn in this.buttons)
					if (btn.Selected)
						return btn;
				return null;
			}
			set
			{
				// The other buttons are cleared by the Selected setter of value, within value's
				// own parent group.
				if (value != null)
					value.Selected = true;
				else
					foreach (TBarButton btn in this.buttons)
						btn.Selected = false;
			}
		}

		/// <summary>
		/// The group has no styles of its own, so buttons without styles get the toolbar's classes.
		/// The group must be on a toolbar, as ToolBar is null otherwise.
		/// </summary>
		internal string GetDefStyleClsName() { return this.ToolBar.GetDefStyleClsName(); }
		internal string GetHovStyleClsName() { return this.ToolBar.GetHovStyleClsName(); }
		internal string GetSelStyleClsName() { return this.ToolBar.GetSelStyleClsName(); }

		/// <summary>Tracks the group and its buttons.</summary>
		protected override void TrackViewState()
		{
			// The group's bag goes first, then the buttons, matching the Pair order of
			// SaveViewState.
			base.TrackViewState();
			this.buttons.TrackViewState();
		}

		/// <summary>Saves the group and its buttons.</summary>
		protected override object SaveViewState()
		{
			object b = base.SaveViewState();
			object items = this.buttons.SaveViewState();
			// Null when neither the group nor its buttons changed.
			return b == null && items == null ? null : new Pair(b, items);
		}

		/// <summary>Loads what SaveViewState saved.</summary>
		protected override void LoadViewState(object savedState)
		{
			Pair p = savedState as Pair;
			// Anything but a Pair is taken as no saved state.
			if (p == null)
				return;
			base.LoadViewState(p.First);
			this.buttons.LoadViewState(p.Second);
		}

		/// <summary>The group as text.</summary>
		public override string ToString()
		{
			return "Group (" + this.buttons.Count + ")";
		}
	}

	#endregion TBButtonGroup

	#region TBCustom

	/// <summary>A toolbar item holding any controls.</summary>
	[ParseChildren(false), PersistChildren(true)]
	public class TBCustom : WebControl
	{
		private object tag = null;

		/// <summary>A custom item rendered as a span.</summary>
		public TBCustom() : base(HtmlTextWriterTag.Span)
		{
		}

		/// <summary>The controls of the item.</summary>
		[Browsable(false)]
		public ControlCollection Children
		{
			get { return this.Controls; }
		}

		/// <summary>Any object the application keeps with the item.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}
	}

	#endregion TBCustom

	#region Items, CheckItems

	/// <summary>
	/// Base of the item collections. Their view state is kept by position; items that a postback
	/// lacks are made again from the saved type.
	/// </summary>
	public abstract class ItemsBase : CollectionBase
	{
		private object owner;
		private bool isTracking = false;

		/// <summary>The items of the owner.</summary>
		protected ItemsBase(object owner)
		{
			this.owner = owner;
		}

		/// <summary>Adds the item; returns its index.</summary>
		public int Add(object item)
		{
			return this.List.Add(item);
		}

		/// <summary>Removes the item.</summary>
		public void Remove(object item)
		{
			this.List.Remove(item);
		}

		/// <summary>The index of the item, or -1.</summary>
		public int Index(object item)
		{
			return this.List.IndexOf(item);
		}

		/// <summary>Links each item to the owner again for the stage.</summary>
		public void InitializeLifetime(LifetimeStage stage)
		{
			// Sets the parent again for every item, for example after items were loaded from view
			// state.
			foreach (object item in this.List)
				this.Adopt(item);
		}

		private void Adopt(object item)
		{
			// Only TBObject items get a parent and tracking. A TBCustom is a control and is left
			// alone.
			TBObject tbo = item as TBObject;
			if (tbo != null)
			{
				tbo.SetParent(this.owner);
				// An item added after tracking began tracks at once, so its later settings are
				// saved on the next postback.
				if (this.isTracking)
					((IStateManager)tbo).TrackViewState();
			}
		}

		/// <summary>Links the new item to the owner.</summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// CollectionBase runs this for Add and Insert, not for replacing an item by index.
			this.Adopt(value);
		}

		internal void TrackViewState()
		{
			this.isTracking = true;
			foreach (object item in this.List)
				if (item is IStateManager)
					((IStateManager)item).TrackViewState();
		}

		internal object SaveViewState()
		{
			object[] states = new object[this.Count];
			string[] types = new string[this.Count];
			bool any = false;
			for (int i = 0; i < this.Count; i++)
			{
				object item = this.List[i];
				// The assembly-qualified name lets Type.GetType find the type in another assembly
				// when the item is rebuilt.
				types[i] = item.GetType().AssemblyQualifiedName;
				// Items that are not TBObjects keep a null state but still record their type, so
				// positions stay aligned.
				if (item is TBObject)
					states[i] = ((IStateManager)item).SaveViewState();
				any = any || states[i] != null;
			}
			// Null when no item saved anything. On that postback, items missing from the
			// collection are not rebuilt.
			return any ? new Pair(types, states) : null;
		}

		internal void LoadViewState(object savedState)
		{
			Pair p = savedState as Pair;
			if (p == null)
				return;
			string[] types = (string[])p.First;
			object[] states = (object[])p.Second;
			// State is matched by position: saved state i goes to item i, whatever that item's
			// type is now.
			for (int i = 0; i < states.Length; i++)
			{
				if (i >= this.Count)
				{
					Type t = Type.GetType(types[i]);
					// An unknown type, or a TBCustom, stops the rebuilding. Later saved items are
					// then neither added nor loaded.
					if (t == null || !typeof(TBObject).IsAssignableFrom(t))
						break;
					// Add adopts the new item and, if tracking, starts its tracking before it
					// loads its state.
					this.Add(Activator.CreateInstance(t));
				}
				if (states[i] != null && this.List[i] is TBObject)
					((IStateManager)this.List[i]).LoadViewState(states[i]);
			}
		}
	}

	/// <summary>The items of the toolbar: TBarButton, TBButtonGroup and TBCustom objects.</summary>
	public class Items : ItemsBase
	{
		/// <summary>The items of the toolbar.</summary>
		public Items(object owner) : base(owner)
		{
		}

		/// <summary>The item at the index.</summary>
		public object this[int index]
		{
			get { return this.List[index]; }
		}
	}

	/// <summary>The buttons of a button group.</summary>
	public class CheckItems : ItemsBase
	{
		/// <summary>The buttons of the group.</summary>
		public CheckItems(TBButtonGroup owner) : base(owner)
		{
		}

		/// <summary>The button at the index.</summary>
		public TBarButton this[int index]
		{
			get { return (TBarButton)this.List[index]; }
		}

		/// <summary>Only buttons go into a group.</summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// CollectionBase calls OnValidate before inserting or setting. The base rejects null,
			// and this rejects any type but TBarButton.
			if (!(value is TBarButton))
				throw new ArgumentException(SR.GetString("LE_V2_OnlyButtonsInGroup"));
		}
	}

	#endregion Items, CheckItems
}
