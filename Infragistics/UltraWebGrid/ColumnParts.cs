using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region ColumnPart

	/// <summary>
	/// What the header and the footer of a column share: the column, a caption and a style over
	/// the band's style, kept in view state.
	/// </summary>
	public abstract class ColumnPart : KeyedObjectBase, IStateManager
	{
		/// <summary>
		/// Holds the caption and every other setting of the part; only what is set here, together
		/// with the own style, is saved.
		/// </summary>
		internal StateBag viewState = new StateBag();
		private UltraGridColumn column = null;
		private GridItemStyle style = null;
		private GridItemStyle styleMerged = null;
		internal bool isTrackingViewState = false;

		/// <summary>The column of the header or footer.</summary>
		public UltraGridColumn Column
		{
			get { return this.column; }
		}

		/// <summary>The band of the column.</summary>
		public UltraGridBand Band
		{
			get { return this.column == null ? null : this.column.Band; }
		}

		/// <summary>The caption shown.</summary>
		public string Caption
		{
			get { return (string)this.viewState["Caption"]; }
			set { this.viewState["Caption"] = value; }
		}

		/// <summary>The setting of the key, or the default when it is not set.</summary>
		internal object Get(string key, object defaultValue)
		{
			object o = this.viewState[key];
			return o == null ? defaultValue : o;
		}

		/// <summary>The own style.</summary>
		public GridItemStyle Style
		{
			get
			{
				if (this.style == null)
					this.style = new GridItemStyle(this.isTrackingViewState);
				return this.style;
			}
			set { this.style = value; }
		}

		/// <summary>Whether there is a style of its own.</summary>
		public bool HasStyle
		{
			get { return this.style != null; }
		}

		/// <summary>The own style over the band's style of the kind.</summary>
		public GridItemStyle StyleMerged
		{
			get
			{
				// Worked out once and kept until Reset or the setter. Later changes to Style or to
				// the band's style do not show until then.
				if (this.styleMerged == null)
					this.styleMerged = this.MergeOverBand(this.style, false);
				return this.styleMerged;
			}
			set { this.styleMerged = value; }
		}

		/// <summary>The band's style of the kind (selected or not).</summary>
		internal abstract GridItemStyle BandStyle(UltraGridBand band, bool selected);

		/// <summary>A new style: the own style (if any) over the band's style of the kind.</summary>
		internal GridItemStyle MergeOverBand(GridItemStyle own, bool selected)
		{
			// Always a new object, so changing the result never touches the own style or the
			// band's.
			GridItemStyle merged = new GridItemStyle();
			if (own != null)
				merged.CopyFrom(own);
			UltraGridBand band = this.Band;
			// With no band or no layout the result is a copy of the own style alone, or an empty
			// style when there is none.
			if (band != null && band.Layout != null)
				merged.MergeWith(this.BandStyle(band, selected));
			return merged;
		}

		/// <summary>Sets the column; the part tracks its view state (the caption) with its column's.</summary>
		internal void SetColumn(UltraGridColumn column)
		{
			this.column = column;
			// A null column throws here. A part set on a column that already tracks starts
			// tracking now, so changes made from here on are saved.
			if (((IStateManager)column).IsTrackingViewState)
				((IStateManager)this).TrackViewState();
		}

		/// <summary>Drops every setting.</summary>
		public virtual void Reset()
		{
			this.viewState.Clear();
			this.style = null;
			this.styleMerged = null;
		}

		/// <summary>Copies the caption and the style of the other part.</summary>
		internal void CopyPart(ColumnPart source)
		{
			// The caption is copied even when it is null, so an unset caption clears the target's.
			this.Caption = source.Caption;
			// The style is copied only when the source has one. This way no empty style is
			// created, and the target keeps its own style when the source has none.
			if (source.HasStyle)
				this.Style.CopyFrom(source.Style);
		}

		internal void SetDirty()
		{
			// Marks every entry in the bag as changed, so entries set before tracking began are
			// saved too.
			this.viewState.SetDirty(true);
		}

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			((IStateManager)this.viewState).TrackViewState();
			// A style made before tracking began is told here; one made later tracks through its
			// constructor.
			if (this.style != null)
				((IStateManager)this.style).TrackViewState();
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			// Anything that is not an object[] is ignored, including the null that SaveViewState
			// gives when nothing is set.
			if (state == null)
				return;
			((IStateManager)this.viewState).LoadViewState(state[0]);
			// Style is created only when a style state was saved.
			if (state[1] != null)
				((IStateManager)this.Style).LoadViewState(state[1]);
		}

		object IStateManager.SaveViewState()
		{
			object bag = ((IStateManager)this.viewState).SaveViewState();
			object styleState = this.style == null ? null : ((IStateManager)this.style).SaveViewState();
			// Gives null when neither the bag nor the style has anything to save, so an untouched
			// part adds no state.
			if (bag == null && styleState == null)
				return null;
			// The order is the bag, then the style. LoadViewState reads the two in this order.
			return new object[] { bag, styleState };
		}

		#endregion IStateManager Members
	}

	#endregion ColumnPart

	#region ColumnHeader

	/// <summary>
	/// The header of a column: its caption, styles and what a click on it does.
	/// </summary>
	public class ColumnHeader : ColumnPart
	{
		private GridItemStyle selectedStyle = null;
		private GridItemStyle selectedStyleMerged = null;

		/// <summary>Creates a header.</summary>
		public ColumnHeader()
		{
		}

		/// <summary>What a click on the header does.</summary>
		public HeaderClickAction ClickAction
		{
			get { return (HeaderClickAction)this.Get("ClickAction", HeaderClickAction.NotSet); }
			set { this.viewState["ClickAction"] = value; }
		}

		/// <summary>
		/// What a click does: the header's action, else its band's, else the layout's; a header
		/// whose band allows sorting sorts (one column) unless it sorts several.
		/// </summary>
		public HeaderClickAction ClickActionResolved
		{
			get
			{
				HeaderClickAction action = this.ClickAction;
				UltraGridBand band = this.Band;
				// Without a band or layout the header's own action is returned, even NotSet.
				if (band == null || band.Layout == null)
					return action;
				// NotSet and Default both fall through, first to the band and then to the layout.
				if (action == HeaderClickAction.NotSet || action == HeaderClickAction.Default)
					action = band.HeaderClickAction;
				if (action == HeaderClickAction.NotSet || action == HeaderClickAction.Default)
					action = band.Layout.HeaderClickActionDefault;
				AllowSorting sorting = band.AllowSortingResolved;
				// When the band allows sorting, every action but SortMulti becomes SortSingle. For
				// example, an action of Select set on the header still sorts a single column.
				if ((sorting == AllowSorting.Yes || sorting == AllowSorting.OnClient) && action != HeaderClickAction.SortMulti)
					return HeaderClickAction.SortSingle;
				return action;
			}
		}

		/// <summary>Whether the header stays put when the grid scrolls sideways.</summary>
		public bool Fixed
		{
			get { return (bool)this.Get("Fixed", false); }
			set { this.viewState["Fixed"] = value; }
		}

		/// <summary>Whether the header shows a button to fix it.</summary>
		public FixedHeaderIndicator FixedHeaderIndicator
		{
			get { return (FixedHeaderIndicator)this.Get("FixedHeaderIndicator", FixedHeaderIndicator.NotSet); }
			set { this.viewState["FixedHeaderIndicator"] = value; }
		}

		/// <summary>The style of the header when its column is selected.</summary>
		public GridItemStyle SelectedStyle
		{
			get
			{
				if (this.selectedStyle == null)
					this.selectedStyle = new GridItemStyle(this.isTrackingViewState);
				return this.selectedStyle;
			}
			set { this.selectedStyle = value; }
		}

		/// <summary>Whether the header has a selected style of its own.</summary>
		public bool HasSelectedStyle
		{
			get { return this.selectedStyle != null; }
		}

		/// <summary>The selected style over its band's selected header style.</summary>
		public GridItemStyle SelectedStyleMerged
		{
			get
			{
				if (this.selectedStyleMerged == null)
					this.selectedStyleMerged = this.MergeOverBand(this.selectedStyle, true);
				return this.selectedStyleMerged;
			}
			set { this.selectedStyleMerged = value; }
		}

		internal override GridItemStyle BandStyle(UltraGridBand band, bool selected)
		{
			return selected ? band.SelectedHeaderStyleMerged : band.HeaderStyleMerged;
		}

		/// <summary>Drops every setting.</summary>
		public override void Reset()
		{
			// The base clears the bag, the style and the merged style. This clears the two
			// selected styles the base does not know of.
			base.Reset();
			this.selectedStyle = null;
			this.selectedStyleMerged = null;
		}

		/// <summary>Copies the settings of the header.</summary>
		public void CopyFrom(ColumnHeader source)
		{
			this.CopyPart(source);
			this.ClickAction = source.ClickAction;
			this.Fixed = source.Fixed;
			this.FixedHeaderIndicator = source.FixedHeaderIndicator;
			// Copied only when the source has one, as in CopyPart.
			if (source.HasSelectedStyle)
				this.SelectedStyle.CopyFrom(source.SelectedStyle);
		}
	}

	#endregion ColumnHeader

	#region ColumnFooter

	/// <summary>
	/// The footer of a column: its caption, summary and styles.
	/// </summary>
	public class ColumnFooter : ColumnPart
	{
		private UltraCalc.FormulaHolder formulaHolder = null;
		private UltraCalc.FooterReference calcReference = null;

		/// <summary>Creates a footer.</summary>
		public ColumnFooter()
		{
		}

		/// <summary>The summary the footer shows.</summary>
		public SummaryInfo Total
		{
			// Unset, a footer shows SummaryInfo.Text.
			get { return (SummaryInfo)this.Get("Total", SummaryInfo.Text); }
			set { this.viewState["Total"] = value; }
		}

		internal UltraCalc.FormulaHolder FormulaHolder
		{
			get
			{
				// Created on the first read; the footer is passed in as its owner.
				if (this.formulaHolder == null)
					this.formulaHolder = new UltraCalc.FormulaHolder(this);
				return this.formulaHolder;
			}
		}

		internal UltraCalc.FooterReference CalcReference
		{
			get
			{
				// Created on the first read. HasCalcReference tells whether it exists without
				// creating it.
				if (this.calcReference == null)
					this.calcReference = new UltraCalc.FooterReference(this);
				return this.calcReference;
			}
		}

		internal bool HasCalcReference
		{
			get { return this.calcReference != null; }
		}

		internal void ResetCalcReference()
		{
			// The next read of CalcReference creates a new reference.
			this.calcReference = null;
		}

		internal void OnInit()
		{
		}

		internal override GridItemStyle BandStyle(UltraGridBand band, bool selected)
		{
			// A footer has no selected style, so the flag is ignored.
			return band.FooterStyleMerged;
		}

		/// <summary>Copies the settings of the footer.</summary>
		public void CopyFrom(ColumnFooter source)
		{
			// Caption and style come from CopyPart; Total is the only footer setting of its own.
			this.CopyPart(source);
			this.Total = source.Total;
		}
	}

	#endregion ColumnFooter

	#region TemplatedColumn

	/// <summary>
	/// A column whose header, cells and footer are drawn by templates.
	/// </summary>
	public class TemplatedColumn : UltraGridColumn
	{
		private ITemplate headerTemplate = null;
		private ITemplate cellTemplate = null;
		private ITemplate footerTemplate = null;
		/// <summary>
		/// One entry per cell, read through CellItems.
		/// </summary>
		private ArrayList cellItems = new ArrayList();

		/// <summary>Creates a column.</summary>
		public TemplatedColumn()
		{
		}

		/// <summary>Creates a column that tracks its view state if asked.</summary>
		public TemplatedColumn(bool bTrack) : base(bTrack)
		{
		}

		/// <summary>The template of the header.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		public ITemplate HeaderTemplate
		{
			get { return this.headerTemplate; }
			set { this.headerTemplate = value; }
		}

		/// <summary>The template of each cell.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		public ITemplate CellTemplate
		{
			get { return this.cellTemplate; }
			set { this.cellTemplate = value; }
		}

		/// <summary>The template of the footer.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		public ITemplate FooterTemplate
		{
			get { return this.footerTemplate; }
			set { this.footerTemplate = value; }
		}

		/// <summary>The controls instantiated from the cell template, one per cell.</summary>
		[Browsable(false)]
		public CellItemsCollection CellItems
		{
			// A new wrapper on every call, but each one reads this same list, so its Count follows
			// later changes.
			get { return new CellItemsCollection(this.cellItems); }
		}
	}

	/// <summary>The controls of a templated column's cells.</summary>
	public class CellItemsCollection
	{
		private ArrayList items;

		internal CellItemsCollection(ArrayList items)
		{
			this.items = items;
		}

		/// <summary>The number of items.</summary>
		public int Count
		{
			get { return this.items.Count; }
		}

		/// <summary>The item at the index.</summary>
		public Control this[int index]
		{
			// An index out of range throws, since the list is an ArrayList.
			get { return (Control)this.items[index]; }
		}
	}

	#endregion TemplatedColumn

	#region ValueList

	/// <summary>
	/// The list of values (and the text shown for each) of a drop-down column.
	/// </summary>
	public class ValueList : IStateManager
	{
		private StateBag viewState = new StateBag();
		private ValueListItemsCollection items = new ValueListItemsCollection();
		private GridItemStyle style = null;
		private UltraGridColumn column = null;
		private WebControl webCombo = null;
		private bool isTrackingViewState = false;

		/// <summary>Creates an empty list.</summary>
		public ValueList()
		{
		}

		/// <summary>Creates an empty list that tracks its view state if asked.</summary>
		public ValueList(bool bTrack)
		{
			// Starts tracking before any setting is made, so every setting is saved.
			if (bTrack)
				((IStateManager)this).TrackViewState();
		}

		/// <summary>The column of the list.</summary>
		public UltraGridColumn Column
		{
			get { return this.column; }
			set { this.column = value; }
		}

		/// <summary>The items.</summary>
		public ValueListItemsCollection ValueListItems
		{
			get { return this.items; }
		}

		/// <summary>What a cell shows of its item.</summary>
		public ValueListDisplayStyle DisplayStyle
		{
			get
			{
				object o = this.viewState["DisplayStyle"];
				// Unset reads as NotSet.
				return o == null ? ValueListDisplayStyle.NotSet : (ValueListDisplayStyle)o;
			}
			set { this.viewState["DisplayStyle"] = value; }
		}

		/// <summary>The text shown before a value is picked.</summary>
		public string Prompt
		{
			get
			{
				string s = (string)this.viewState["Prompt"];
				// Unset reads as an empty string, never null.
				return s == null ? string.Empty : s;
			}
			set { this.viewState["Prompt"] = value; }
		}

		/// <summary>The style of the list.</summary>
		public GridItemStyle Style
		{
			get
			{
				if (this.style == null)
					this.style = new GridItemStyle(this.isTrackingViewState);
				return this.style;
			}
		}

		/// <summary>A combo control that edits the column's cells instead of the list.</summary>
		public WebControl WebCombo
		{
			get { return this.webCombo; }
			set { this.webCombo = value; }
		}

		/// <summary>Copies the items and settings of the list.</summary>
		public void CopyFrom(ValueList source)
		{
			// The items are replaced, not appended. Each copied item is a new object that keeps
			// the same value object as the source's item.
			this.items.Clear();
			foreach (ValueListItem item in source.ValueListItems)
				this.items.Add(item.DataValue, item.DisplayText);
			this.DisplayStyle = source.DisplayStyle;
			this.Prompt = source.Prompt;
			// The same combo control is shared with the source. The style and the column are not
			// copied.
			this.webCombo = source.webCombo;
		}

		internal void SetDirty()
		{
			this.viewState.SetDirty(true);
		}

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			((IStateManager)this.viewState).TrackViewState();
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			((IStateManager)this.viewState).LoadViewState(state[0]);
			object[] values = (object[])state[1];
			// Items are replaced, not appended. The items are saved whole, so this rebuilds the
			// full list.
			this.items.Clear();
			// The values come in pairs of value, then text; a lone last element is skipped. For
			// example, { 1, "One", 2, "Two" } gives two items.
			for (int i = 0; i + 1 < values.Length; i += 2)
				this.items.Add(values[i], (string)values[i + 1]);
		}

		object IStateManager.SaveViewState()
		{
			object bag = ((IStateManager)this.viewState).SaveViewState();
			// Gives null only when no setting is set and the list is empty.
			if (bag == null && this.items.Count == 0)
				return null;
			// Two slots per item: 3 items need 6 slots, with the value at 2i and the text at 2i +
			// 1.
			object[] values = new object[this.items.Count * 2];
			for (int i = 0; i < this.items.Count; i++)
			{
				values[2 * i] = this.items[i].DataValue;
				values[2 * i + 1] = this.items[i].DisplayText;
			}
			return new object[] { bag, values };
		}

		#endregion IStateManager Members
	}

	/// <summary>An item of a value list: a value and the text shown for it.</summary>
	public class ValueListItem
	{
		private object dataValue;
		private string displayText;

		/// <summary>Creates an item.</summary>
		public ValueListItem()
		{
		}

		/// <summary>Creates an item of the value and text.</summary>
		public ValueListItem(object dataValue, string displayText)
		{
			this.dataValue = dataValue;
			this.displayText = displayText;
		}

		/// <summary>The value.</summary>
		public object DataValue
		{
			get { return this.dataValue; }
			set { this.dataValue = value; }
		}

		/// <summary>The text shown.</summary>
		public string DisplayText
		{
			get { return this.displayText; }
			set { this.displayText = value; }
		}
	}

	/// <summary>The items of a value list.</summary>
	public class ValueListItemsCollection : CollectionBase
	{
		/// <summary>The item at the index.</summary>
		public ValueListItem this[int index]
		{
			get { return (ValueListItem)this.List[index]; }
		}

		/// <summary>Adds an item of the value and text.</summary>
		public ValueListItem Add(object dataValue, string displayText)
		{
			ValueListItem item = new ValueListItem(dataValue, displayText);
			this.List.Add(item);
			return item;
		}
	}

	#endregion ValueList

	#region Validators

	/// <summary>The id of a validator that checks a column's cells.</summary>
	public class ValidatorItem
	{
		private string value;

		/// <summary>Creates an item.</summary>
		public ValidatorItem()
		{
		}

		/// <summary>Creates the item of the validator id.</summary>
		public ValidatorItem(string value)
		{
			this.value = value;
		}

		/// <summary>The id of the validator.</summary>
		public string Value
		{
			get { return this.value; }
			set { this.value = value; }
		}
	}

	/// <summary>The validators of a column.</summary>
	public class ValidatorItemsCollection : CollectionBase, IStateManager
	{
		internal UltraGridColumn column = null;
		private bool isTrackingViewState = false;
		/// <summary>
		/// Set by SetDirty, so that an empty list is still saved.
		/// </summary>
		private bool dirty = false;

		/// <summary>Creates an empty collection.</summary>
		public ValidatorItemsCollection()
		{
		}

		/// <summary>Creates an empty collection that tracks its view state if asked.</summary>
		public ValidatorItemsCollection(bool bTrack)
		{
			// Only the flag is set; nothing else changes with tracking.
			this.isTrackingViewState = bTrack;
		}

		/// <summary>The item at the index.</summary>
		public ValidatorItem this[int index]
		{
			get { return (ValidatorItem)this.List[index]; }
		}

		/// <summary>Adds the item.</summary>
		public int Add(ValidatorItem item)
		{
			return this.List.Add(item);
		}

		internal void SetDirty()
		{
			this.dirty = true;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			// Only a string[] is read; anything else leaves the items as they are.
			string[] values = savedState as string[];
			if (values == null)
				return;
			// The items are replaced. After a saved empty array, the list comes back empty.
			this.Clear();
			foreach (string value in values)
				this.Add(new ValidatorItem(value));
		}

		object IStateManager.SaveViewState()
		{
			// An empty list is left out of the state unless SetDirty was called. Once dirty, the
			// empty array is saved, which clears the items on load.
			if (this.Count == 0 && !this.dirty)
				return null;
			string[] values = new string[this.Count];
			for (int i = 0; i < this.Count; i++)
				values[i] = this[i].Value;
			return values;
		}
	}

	#endregion Validators

	#region ExpandEffects

	/// <summary>
	/// How child rows appear when a row is expanded (an effect of the client). No effect is
	/// drawn, so there is no setting to keep.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ExpandEffects : ISupportRollback
	{
		/// <summary>Goes back to the defaults.</summary>
		public void Reset()
		{
		}

		/// <summary>Copies the settings.</summary>
		public void CopyFrom(ExpandEffects source)
		{
		}

		#region ISupportRollback Members

		/// <summary>Whether a backup is kept.</summary>
		public bool HasChanges
		{
			// There are no settings, so there is never anything to roll back.
			get { return false; }
		}

		/// <summary>Keeps a copy of the settings.</summary>
		public void CreateBackup()
		{
		}

		/// <summary>Drops the backup.</summary>
		public void Commit()
		{
		}

		/// <summary>Puts back the backup.</summary>
		public void Rollback()
		{
		}

		#endregion ISupportRollback Members
	}

	#endregion ExpandEffects
}
