using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Summary description for GroupByBox.
	/// </summary>
	public class GroupByBox : SpecialBoxBase
	{
		internal const string promptDefault			= "Drag a column header here to group by that column";

		GridItemStyle bandLabelStyle				= null;
		GridItemStyle bandLabelStyleMerged			= null;
		public GroupByBox() : base()
		{
			// 
			// Localization support - this is really for resources dll
			//
			string p = SR.GetString("IV_GroupByBox_P_Prompt");
			if (p != GroupByBox.promptDefault)
				this.Prompt = p;
		}

		/// <summary>
		/// Gets or sets the text that will be displayed at the GroupByBox when there are no columns to be grouped by.
		/// </summary>
		[
		LocalizedDescription("LD_GroupByBox_P_Prompt"),
		NotifyParentPropertyAttribute(true),
		DefaultValue(promptDefault),
		Localizable(true)
		]
		public string Prompt {
			get {
				object objProperty = this.ViewState["Prompt"]; if (objProperty != null) { return (string)objProperty; } else { return GroupByBox.promptDefault; }
			}
			set {
				this.ViewState["Prompt"] = value; 
		
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the GroupByBox relative to the grid.
		/// </summary>
		[
		NotifyParentPropertyAttribute(true),
		DefaultValue(BoxLocation.Top),
		LocalizedDescription("LD_GroupByBox_P_Location")
		]
		public BoxLocation Location {
			get {
				object objLocation = this.ViewState["Location"]; if (objLocation != null) { return (BoxLocation)objLocation; } else { return BoxLocation.Top; }
			}
			set
			{ 
	
				this.ViewState["Location"] = value; 
	
			}
		}

		/// <summary>
		/// Gets the <see cref="GridItemStyle"/> object that holds the formatting information relating to Band Labels in the GroupByBox.
		/// </summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentPropertyAttribute(true),
		LocalizedDescription("LD_GroupByBox_P_BandLabelStyle"),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))

		]
		public GridItemStyle BandLabelStyle {
			get
			{
				if (this.bandLabelStyle == null)
				{
					this.bandLabelStyle = new GridItemStyle(this.IsTrackingViewState);
				}
				return this.bandLabelStyle;
			}
			set
			{
				this.bandLabelStyle = value;
			}
				
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GridItemStyle BandLabelStyleMerged {
			get
			{
				if (this.bandLabelStyleMerged == null)
				{
					this.bandLabelStyleMerged = new GridItemStyle();
					 
					if (this.HasBandLabelStyle)
					{
						this.bandLabelStyleMerged.CopyFrom(this.BandLabelStyle);
					}
						
					if (this.lo.MergeStyles)
					{	
						this.bandLabelStyleMerged.MergeWith(this.lo.HeaderStyleMerged);
					}
				}
				return this.bandLabelStyleMerged;
			}
			set
			{
				this.bandLabelStyleMerged = value;
			}
		}

		/// <summary>
		/// Returns a value that indicates if the BandLabelStyle property has been set
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasBandLabelStyle {
			get
			{
				return this.bandLabelStyle != null;
			}
		}

		/// <summary>
		/// Indicates whether or not to show Band Labels when a column is grouped from a band other than the grid root band.
		/// </summary>
		/// <remarks>
		/// The default value for this property is Default.  Default is the equivalent to ShowBandLabels.Yes.
		///</remarks>
		/// 
		[
		LocalizedDescription("LD_GroupByBox_P_ShowBandLabels"),
		DefaultValue(ShowBandLabels.Default),
		NotifyParentPropertyAttribute(true),
		]
		public ShowBandLabels ShowBandLabels {
			get
			{
				object objProperty = this.ViewState["ShowBandLabels"]; if(objProperty != null) {return (ShowBandLabels)objProperty;} else {return ShowBandLabels.Default;}
			}
			set
			{ 
	
				this.ViewState["ShowBandLabels"] = value; 
	
			}
		}

		/// <summary>
		/// Visibility property for the header.
		/// </summary>
		/// <remarks>
		/// <p class="body">When Hidden is true, the GroupByBox will not be rendered on the client.</p>
		/// </remarks>
		[
		LocalizedDescription("LD_GroupByBox_P_Hidden"),
		DefaultValue(false),
		NotifyParentPropertyAttribute(true),
		]
		public bool Hidden {
			get
			{
				object objProperty = this.ViewState["Hidden"]; if(objProperty != null) { return (bool)objProperty; } else { return false; }
			}
			set
			{ 
	
				this.ViewState["Hidden"] = value; 
	
			}
		}

		/// <summary>
		/// Internal function used by SpecialImageTable controls to clear the properties that contain the "merged" styles.
		/// </summary>
		public override void Reset() {
			base.Reset();
			this.bandLabelStyle= null;
			this.bandLabelStyleMerged= null;
		}

		/// <summary>
		/// Copies the property values of an object of the same type.
		/// </summary>
		/// <remarks>
		/// This method is called when calling the <b>CopyFrom</b> method of the parent object.  The GroupByBox
		/// object will copy all its property values to the intended target.
		/// </remarks>
		/// <returns>The object resulting from the copy</returns>
		public override SpecialBoxBase CopyFrom(SpecialBoxBase source) {

			if(!(source is GroupByBox)) {return null;}

			if (source == this) { return this; }

			GroupByBox groupByBoxSource = (GroupByBox)source;
			
			base.CopyFrom(source);

			if(this.HasBandLabelStyle)
				this.BandLabelStyle.Reset();
				
			if (groupByBoxSource.HasBandLabelStyle) {
				this.BandLabelStyle.CopyFrom(groupByBoxSource.BandLabelStyle);
			}

			this.Prompt = groupByBoxSource.Prompt;
			this.Location = groupByBoxSource.Location;	
			this.ShowBandLabels = groupByBoxSource.ShowBandLabels;

			return this;
		}

		/// <summary>
		/// Operator override to produce a string representation of a <b>GroupByBox</b> object.
		/// </summary>
		/// <value>
		/// <p class="code">public override string ToString();</p>
		/// </value>
		/// <remarks>
		/// <p class="body">This method is an override of the base class <seealso cref="Object.ToString"/>.</p>
		/// <p class="body">This method does not have any parameters.</p>
		/// <p class="body">Returns a <b>string</b>  that represents the current <b>Object</b>.</p>
		/// </remarks>
		public override string ToString() {
			return "";
		}

		
		#region View State implementation methods

		/// <summary>
		/// Tells various internal settings objects to begin the tracking of the View State information
		/// </summary>
		/// <value>
		/// <p class="code">public override void TrackViewState();</p>
		/// <p class="body">This method is an override of the Base Class <seealso cref="System.Web.UI.IStateManager.TrackViewState"/></p>
		/// <p class="body">This method does not have any parameters.</p>
		/// <p class="body">This method does not return any parameters.</p>
		/// </value>
		/// <remarks>
		/// <p class="note"><b>Note:</b> This method should not be called directly from user code.</p>
		/// <p class="body">This method is called by the BaseHierarchicalSettingsObject class to initiate tracking of any changes made to the object.</p>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
		public override void TrackViewState()
		{
			base.TrackViewState();
			
			if (this.HasBandLabelStyle)
				((IStateManager)this.BandLabelStyle).TrackViewState();
		}

		/// <summary>
		/// Loads the member values from a saved ViewState
		/// </summary>
		/// <value>
		/// <p class="body">Usage: <b>public override void LoadViewState(object viewState);</b></p>
		/// <p class="body">This method is an override of the <seealso cref="IStateManager"/> interface</p>
		/// <p class="body">Params:<br><i>viewState</i> &#150; The viewstate data saved previously.</br></p>
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
		public override void LoadViewState(object savedState) {

			object[] state = null;
		
			object baseState = null;

			if(savedState != null) {
				state = (object[])savedState;

				if(state.Length != 2 ) {
					throw new ArgumentException("Invalid ViewState");
				}

				baseState = state[0];
			}

			base.LoadViewState(baseState);

			if(state != null && state[1] != null)
				((IStateManager)this.BandLabelStyle).LoadViewState(state[1]);
		}
		
		/// <summary>
		/// Returns a Binary, Text or primative object that represents the View State.
		/// </summary>
		/// <value>
		/// <p class="body">Usage: <b>public override object SaveViewState();</b></p>
		/// <p class="body">This method is an override of the Base Class <seealso cref="IStateManager"/></p>
		/// <p class="body">This method does not have any parameters.</p>
		/// <p class="body">Returns an object to be saved as the view state.</p>
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
		public override object SaveViewState() {
			object[] state = null;
			
			object baseState = null;
			object bandLabelStyleState = null;
			baseState = base.SaveViewState();
	
			if (this.HasBandLabelStyle)
				bandLabelStyleState = ((IStateManager)this.BandLabelStyle).SaveViewState();
	
	
			if(baseState != null || bandLabelStyleState != null) {
				state = new object[2];
				state[0] = baseState;
				state[1] = bandLabelStyleState;
			}
			
			return state;
		}
		#endregion //View State Implementation Methods

		#region Change Tracking Implementation Methods

		/// <summary>
		/// Use this property to enquire about whether or not there are changes that have been made to properties of the object.
		/// </summary>
		/// <value>
		/// <p class="body">Usage: <b>public bool HasChanges{get;}</b></p>
		/// <p class="body">This property is read only.</p>
		/// <p class="body">Returns a <b>bool</b> value indicating whether there are changes.</p>
		/// </value>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool HasChanges 
		{
			get
			{
				return base.HasChanges || (this.HasBandLabelStyle && this.BandLabelStyle.HasChanges);
			}
		}

		/// <summary>
		/// Tells various internal settings objects to create a backup of the current state of the settings
		/// </summary>
		/// <value>
		/// <p class="body">Usage: <b>public override void CreateBackup();</b></p>
		/// <p class="body">This method is an override of the Base Class <seealso cref="Infragistics.WebUI.UltraWebGrid.ISettingsChangeTracking.CreateBackup"/></p>
		/// <p class="body">This method does not have any parameters.</p>
		/// <p class="body">This method does not return a value.</p>
		/// <p class="note"><b>Note:</b> This method should not be called directly from user code.</p>
		/// <p class="body">This method is called internally by user design control to create a theme</p>
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void CreateBackup()
		{
			base.CreateBackup();
			
			if (this.HasBandLabelStyle)
				this.BandLabelStyle.CreateBackup();
		}

		/// <summary>
		/// Commits all changes made to the object since the last call to <seealso cref="CreateBackup"/> .
		/// </summary>
		/// <value>
		/// <p class="body">Usage: <b>public override void Commit();</b></p>
		/// <p class="body">This method is an override of the Base Class <seealso cref="Infragistics.WebUI.UltraWebGrid.ISettingsChangeTracking.Commit"/></p>	
		/// <p class="body">This method does not have any parameters.</p>
		/// <p class="body">This method does not return a value.</p>
		/// <p class="note"><b>Note:</b> This method should not be called directly from user code.</p>
		/// <p class="body">This method is called internally by user design control to create a theme</p>
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void Commit() {
			base.Commit();
			if (this.HasBandLabelStyle)
				this.BandLabelStyle.Commit();
		}

		/// <summary>
		/// Restores the object to its previous state when <see cref="CreateBackup"/> was last called.
		/// </summary>
		/// <value>
		/// <p class="body">Usage: <b>public override void Rollback();</b></p>
		/// <p class="body">This method is an override of the Base Class <seealso cref="Infragistics.WebUI.UltraWebGrid.ISettingsChangeTracking.Rollback"/></p>
		/// <p class="body">This method does not have any parameters.</p>
		/// <p class="body">This method does not return a value.</p>
		/// <p class="note"><b>Note:</b> This method should not be called directly from user code.</p>
		/// <p class="body">This method is called internally by user design control to create a theme</p>
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void Rollback() 
		{	
			base.Rollback();			
			this.BandLabelStyle.Rollback();
		}

		#endregion // Change Tracking Implementation Methods
	}
}
