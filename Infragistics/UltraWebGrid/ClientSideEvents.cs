/*
 * Keeps one string per client-side grid event in the inherited ViewState bag, each under a key
 * made from the property name without its Handler suffix, with one exception at
 * BeforeSortColumnHandler. Every getter returns null when its key has no entry and otherwise casts
 * the stored object to string; every setter writes the value as given. Design-time attributes tie
 * each property to an editor named by a string constant and list the arguments declared for that
 * event. CopyFrom moves all fifty-five values from another instance through these same accessors,
 * and ToString yields an empty string.
 */
using System;
using System.ComponentModel;
using Infragistics.WebUI.Shared;


namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Class that exposes all of the client-side events that you can callback to for Infragistics UltraWebGrid.
	/// Handle events in JavaScript.
	/// </summary>
    public class ClientSideEvents : WebComponentBase
	{
		/// <summary>
		/// Assembly-qualified type name passed as a string to every Editor attribute below, so the
		/// designer resolves the editor type by name only when a property is edited. Every part of
		/// the name must match the deployed design assembly or the editor type cannot be loaded.
		/// Changing it here changes it for all handler properties at once.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v5.2, Version=5.2.20052.1028, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// Constructor
		/// </summary>
		public ClientSideEvents() : base() {}

		#region PUBLIC PROPERTIES

		#region AfterCellUpdateHandler
		/// <summary>
		/// (Property): AfterCellUpdateHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterCellUpdateHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterCellUpdateHandler
		{
			// An absent "AfterCellUpdate" entry yields null, not the "" named by DefaultValue, so
			// an unset handler and one set to the empty string read differently. Example: a new
			// instance returns null; after AfterCellUpdateHandler = "" it returns "".
			get
			{
				// The null test covers only the missing-entry case. The cast still throws
				// InvalidCastException if anything has stored a non-string object under
				// "AfterCellUpdate".
				if ( null != ViewState["AfterCellUpdate"] )
					return (string)ViewState["AfterCellUpdate"];
				else
					return null;
			}

			set
			{
				// Stores the value with no trimming or checking, null included. The getter reads
				// back the same literal key, so both accessors must keep identical key strings for
				// a value to round-trip.
				ViewState["AfterCellUpdate"] = value;
			}
		}
		#endregion //AfterCellUpdateHandler

		#region AfterColumnMove
		/// <summary>
		/// (Property): AfterColumnMoveHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterColumnMove") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, columnId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterColumnMoveHandler
		{
			// The key is "AfterColumnMove" even though the region label drops the Handler suffix.
			// The key, not the region name, is what ties this getter to its setter.
			get
			{
				if ( null != ViewState["AfterColumnMove"] )
					return (string)ViewState["AfterColumnMove"];
				else
					return null;
			}

			// Declared arguments are gridName and columnId, the same pair as
			// BeforeColumnMoveHandler. The stored string is never checked against them.
			set
			{
				ViewState["AfterColumnMove"] = value;
			}
		}
		#endregion //AfterColumnMove
		
		#region AfterColumnSizeChangeHandler
		/// <summary>
		/// (Property): AfterColumnSizeChangeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterColumnSizeChangeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, columnId, width" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterColumnSizeChangeHandler
		{
			// The declared argument list adds width after gridName and columnId, three arguments
			// in all, matching BeforeColumnSizeChangeHandler.
			get
			{
				if ( null != ViewState["AfterColumnSizeChange"] )
					return (string)ViewState["AfterColumnSizeChange"];
				else
					return null;
			}

			set
			{
				// Writes to "AfterColumnSizeChange", a key distinct from "BeforeColumnSizeChange",
				// so setting either size-change handler leaves the other unchanged.
				ViewState["AfterColumnSizeChange"] = value;
			}
		}
		#endregion //AfterColumnSizeChangeHandler

		#region AfterEnterEditModeHandler
		/// <summary>
		/// (Property): AfterEnterEditModeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterEnterEditModeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterEnterEditModeHandler
		{
			// Declared with gridName and cellId, like the other edit-mode handlers. A null result
			// means nothing was assigned to this instance and nothing was copied into it by
			// CopyFrom.
			get
			{
				if ( null != ViewState["AfterEnterEditMode"] )
					return (string)ViewState["AfterEnterEditMode"];
				else
					return null;
			}

			set
			{
				// Assigning null writes null under "AfterEnterEditMode". The getter then returns
				// null again, the same result as never setting the property.
				ViewState["AfterEnterEditMode"] = value;
			}
		}
		#endregion //AfterEnterEditModeHandler

		#region AfterExitEditModeHandler
		/// <summary>
		/// (Property): AfterExitEditModeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterExitEditModeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterExitEditModeHandler
		{
			// Pairs with BeforeExitEditModeHandler, but the two use separate keys,
			// "AfterExitEditMode" and "BeforeExitEditMode", so each must be assigned on its own.
			get
			{
				if ( null != ViewState["AfterExitEditMode"] )
					return (string)ViewState["AfterExitEditMode"];
				else
					return null;
			}

			set
			{
				ViewState["AfterExitEditMode"] = value;
			}
		}
		#endregion //AfterExitEditModeHandler

		#region AfterRowActivateHandler
		/// <summary>
		/// (Property): AfterRowActivateHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowActivateHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterRowActivateHandler
		{
			// A row-level event whose declared arguments are gridName and rowId rather than a cell
			// id. The getter returns the stored string unchanged.
			get
			{
				if ( null != ViewState["AfterRowActivate"] )
					return (string)ViewState["AfterRowActivate"];
				else
					return null;
			}

			set
			{
				ViewState["AfterRowActivate"] = value;
			}
		}
		#endregion //AfterRowActivateHandler

		#region AfterRowCollapsedHandler
		/// <summary>
		/// (Property): AfterRowCollapsedHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowCollapsedHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterRowCollapsedHandler
		{
			// The key keeps the past-tense form "AfterRowCollapsed" from the property name, as the
			// Before variant does. Any other code that reads this entry by key must use that exact
			// spelling.
			get
			{
				if ( null != ViewState["AfterRowCollapsed"] )
					return (string)ViewState["AfterRowCollapsed"];
				else
					return null;
			}

			set
			{
				ViewState["AfterRowCollapsed"] = value;
			}
		}
		#endregion //AfterRowCollapsedHandler

		#region AfterRowDeletedHandler
		/// <summary>
		/// (Property): AfterRowDeletedHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowDeletedHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterRowDeletedHandler
		{
			// Declared with gridName and rowId. The getter yields null until a value is assigned
			// or copied in.
			get
			{
				if ( null != ViewState["AfterRowDeleted"] )
					return (string)ViewState["AfterRowDeleted"];
				else
					return null;
			}

			set
			{
				ViewState["AfterRowDeleted"] = value;
			}
		}
		#endregion //AfterRowDeletedHandler

		#region AfterRowTemplateCloseHandler
		/// <summary>
		/// (Property): AfterRowTemplateCloseHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateClose") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId, bSaveChanges" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterRowTemplateCloseHandler
		{
			// Declared with a third argument, bSaveChanges, after gridName and rowId. These are
			// the same three arguments as BeforeRowTemplateCloseHandler.
			get
			{
				if ( null != ViewState["AfterRowTemplateClose"] )
					return (string)ViewState["AfterRowTemplateClose"];
				else
					return null;
			}

			set
			{
				ViewState["AfterRowTemplateClose"] = value;
			}
		}
		#endregion //AfterRowTemplateCloseHandler

		#region AfterRowTemplateOpenHandler
		/// <summary>
		/// (Property): AfterRowTemplateOpenHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateOpen") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterRowTemplateOpenHandler
		{
			// Declared with only gridName and rowId, while BeforeRowTemplateOpenHandler also lists
			// templateId. The two handlers keep independent keys.
			get
			{
				if ( null != ViewState["AfterRowTemplateOpen"] )
					return (string)ViewState["AfterRowTemplateOpen"];
				else
					return null;
			}

			set
			{
				ViewState["AfterRowTemplateOpen"] = value;
			}
		}
		#endregion //AfterRowTemplateOpenHandler

		#region AfterRowExpandedHandler
		/// <summary>
		/// (Property): AfterRowExpandedHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowExpandedHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterRowExpandedHandler
		{
			// Reads "AfterRowExpanded". The matching BeforeRowExpandedHandler uses its own key, so
			// neither value stands in for the other when one is unset.
			get
			{
				if ( null != ViewState["AfterRowExpanded"] )
					return (string)ViewState["AfterRowExpanded"];
				else
					return null;
			}

			set
			{
				ViewState["AfterRowExpanded"] = value;
			}
		}
		#endregion //AfterRowExpandedHandler

		#region AfterRowInsertHandler
		/// <summary>
		/// (Property): AfterRowInsertHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowInsertHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId, index" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterRowInsertHandler
		{
			// Declared with gridName, rowId and index. BeforeRowInsertHandler lists those same
			// three plus parentRowId.
			get
			{
				if ( null != ViewState["AfterRowInsert"] )
					return (string)ViewState["AfterRowInsert"];
				else
					return null;
			}

			set
			{
				ViewState["AfterRowInsert"] = value;
			}
		}
		#endregion //AfterRowInsertHandler

		#region AfterRowSizeChangeHandler
		/// <summary>
		/// (Property): AfterRowSizeChangeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowSizeChangeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId, height" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterRowSizeChangeHandler
		{
			// Declared with a height argument after gridName and rowId, while
			// BeforeRowSizeChangeHandler lists only the first two.
			get
			{
				if ( null != ViewState["AfterRowSizeChange"] )
					return (string)ViewState["AfterRowSizeChange"];
				else
					return null;
			}

			set
			{
				ViewState["AfterRowSizeChange"] = value;
			}
		}
		#endregion //AfterRowSizeChangeHandler

		#region AfterRowUpdateHandler
		/// <summary>
		/// (Property): AfterRowUpdateHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowUpdateHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterRowUpdateHandler
		{
			// CopyFrom assigns this property in its trailing group rather than with the other
			// After handlers. That position has no effect, because no setter reads any other
			// property.
			get
			{
				if ( null != ViewState["AfterRowUpdate"] )
					return (string)ViewState["AfterRowUpdate"];
				else
					return null;
			}

			set
			{
				ViewState["AfterRowUpdate"] = value;
			}
		}
		#endregion //AfterRowUpdateHandler

		#region AfterSelectChangeHandler
		/// <summary>
		/// (Property): AfterSelectChangeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterSelectChangeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, id" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterSelectChangeHandler
		{
			// Declared with a general id rather than a row or cell id, as
			// BeforeSelectChangeHandler is.
			get
			{
				if ( null != ViewState["AfterSelectChange"] )
					return (string)ViewState["AfterSelectChange"];
				else
					return null;
			}

			set
			{
				ViewState["AfterSelectChange"] = value;
			}
		}
		#endregion //AfterSelectChangeHandler

		#region AfterSortColumnHandler
		/// <summary>
		/// (Property): AfterSortColumnHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterSortColumnHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, columnId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string AfterSortColumnHandler
		{
			// Reads "AfterSortColumn". Unlike its Before counterpart, this key matches the
			// property name minus the Handler suffix.
			get
			{
				if ( null != ViewState["AfterSortColumn"] )
					return (string)ViewState["AfterSortColumn"];
				else
					return null;
			}

			set
			{
				ViewState["AfterSortColumn"] = value;
			}
		}
		#endregion //AfterSortColumnHandler

		#region BeforeCellChangeHandler
		/// <summary>
		/// (Property): BeforeCellChangeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeCellChangeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeCellChangeHandler
		{
			// Uses "BeforeCellChange", which is separate from the "CellChange" key of
			// CellChangeHandler, so the two cell-change handlers are stored and read
			// independently.
			get
			{
				if ( null != ViewState["BeforeCellChange"] )
					return (string)ViewState["BeforeCellChange"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeCellChange"] = value;
			}
		}
		#endregion //BeforeCellChangeHandler

		#region BeforeCellUpdateHandler
		/// <summary>
		/// (Property): BeforeCellUpdateHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeCellUpdateHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId, value" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeCellUpdateHandler
		{
			// Declared with a third argument, value, after gridName and cellId.
			// AfterCellUpdateHandler lists only the first two.
			get
			{
				if ( null != ViewState["BeforeCellUpdate"] )
					return (string)ViewState["BeforeCellUpdate"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeCellUpdate"] = value;
			}
		}
		#endregion //BeforeCellUpdateHandler

		#region BeforeColumnMove
		/// <summary>
		/// (Property): BeforeColumnMoveHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnMove") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, columnId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeColumnMoveHandler
		{
			// Reads "BeforeColumnMove". Its declared arguments match AfterColumnMoveHandler
			// exactly, so the same handler string could be assigned to both.
			get
			{
				if ( null != ViewState["BeforeColumnMove"] )
					return (string)ViewState["BeforeColumnMove"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeColumnMove"] = value;
			}
		}
		#endregion //BeforeColumnMove
		
		#region BeforeColumnSizeChangeHandler
		/// <summary>
		/// (Property): BeforeColumnSizeChangeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnSizeChangeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, columnId, width" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeColumnSizeChangeHandler
		{
			// Declared with gridName, columnId and width, the same as
			// AfterColumnSizeChangeHandler. The getter returns null when no entry exists.
			get
			{
				if ( null != ViewState["BeforeColumnSizeChange"] )
					return (string)ViewState["BeforeColumnSizeChange"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeColumnSizeChange"] = value;
			}
		}
		#endregion //BeforeColumnSizeChangeHandler

		#region BeforeEnterEditModeHandler
		/// <summary>
		/// (Property): BeforeEnterEditModeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeEnterEditModeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeEnterEditModeHandler
		{
			// Reads "BeforeEnterEditMode". A missing entry and an entry explicitly set to null
			// both return null here.
			get
			{
				if ( null != ViewState["BeforeEnterEditMode"] )
					return (string)ViewState["BeforeEnterEditMode"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeEnterEditMode"] = value;
			}
		}
		#endregion //BeforeEnterEditModeHandler

		#region BeforeExitEditModeHandler
		/// <summary>
		/// (Property): BeforeExitEditModeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeExitEditModeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeExitEditModeHandler
		{
			// Declared with gridName and cellId. The setter writes "BeforeExitEditMode" without
			// touching the After variant's key.
			get
			{
				if ( null != ViewState["BeforeExitEditMode"] )
					return (string)ViewState["BeforeExitEditMode"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeExitEditMode"] = value;
			}
		}
		#endregion //BeforeExitEditModeHandler

		#region BeforeRowActivateHandler
		/// <summary>
		/// (Property): BeforeRowActivateHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowActivateHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeRowActivateHandler
		{
			// Reads "BeforeRowActivate", with declared arguments gridName and rowId, the same as
			// its After counterpart.
			get
			{
				if ( null != ViewState["BeforeRowActivate"] )
					return (string)ViewState["BeforeRowActivate"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeRowActivate"] = value;
			}
		}
		#endregion //BeforeRowActivateHandler

		#region BeforeRowCollapsedHandler
		/// <summary>
		/// (Property): BeforeRowCollapsedHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowCollapsedHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeRowCollapsedHandler
		{
			// The key "BeforeRowCollapsed" keeps the past tense used by the property name.
			get
			{
				if ( null != ViewState["BeforeRowCollapsed"] )
					return (string)ViewState["BeforeRowCollapsed"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeRowCollapsed"] = value;
			}
		}
		#endregion //BeforeRowCollapsedHandler
		
		#region BeforeRowDeletedHandler
		/// <summary>
		/// (Property): BeforeRowDeletedHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowDeletedHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeRowDeletedHandler
		{
			// Reads "BeforeRowDeleted". Assigning "" stores the empty string, which the getter
			// returns as "" rather than null.
			get
			{
				if ( null != ViewState["BeforeRowDeleted"] )
					return (string)ViewState["BeforeRowDeleted"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeRowDeleted"] = value;
			}
		}
		#endregion //BeforeRowDeletedHandler

		#region BeforeRowTemplateCloseHandler
		/// <summary>
		/// (Property): BeforeRowTemplateCloseHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateClose") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId, bSaveChanges" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeRowTemplateCloseHandler
		{
			// Declared with gridName, rowId and bSaveChanges, the same three as
			// AfterRowTemplateCloseHandler.
			get
			{
				if ( null != ViewState["BeforeRowTemplateClose"] )
					return (string)ViewState["BeforeRowTemplateClose"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeRowTemplateClose"] = value;
			}
		}
		#endregion //BeforeRowTemplateCloseHandler

		#region BeforeRowTemplateOpenHandler
		/// <summary>
		/// (Property): BeforeRowTemplateOpenHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateOpen") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId, templateId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeRowTemplateOpenHandler
		{
			// Declared with templateId as a third argument, which AfterRowTemplateOpenHandler does
			// not list.
			get
			{
				if ( null != ViewState["BeforeRowTemplateOpen"] )
					return (string)ViewState["BeforeRowTemplateOpen"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeRowTemplateOpen"] = value;
			}
		}
		#endregion //BeforeRowTemplateOpenHandler

		#region BeforeRowExpandedHandler
		/// <summary>
		/// (Property): BeforeRowExpandedHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowExpandedHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeRowExpandedHandler
		{
			// Reads "BeforeRowExpanded". It returns null until a value is set or copied in.
			get
			{
				if ( null != ViewState["BeforeRowExpanded"] )
					return (string)ViewState["BeforeRowExpanded"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeRowExpanded"] = value;
			}
		}
		#endregion //BeforeRowExpandedHandler

		#region BeforeRowInsertHandler
		/// <summary>
		/// (Property): BeforeRowInsertHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowInsertHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, parentRowId, rowId, index" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeRowInsertHandler
		{
			// Declared with four arguments, gridName, parentRowId, rowId and index, the longest
			// list in this class. parentRowId comes before rowId.
			get
			{
				if ( null != ViewState["BeforeRowInsert"] )
					return (string)ViewState["BeforeRowInsert"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeRowInsert"] = value;
			}
		}
		#endregion //BeforeRowInsertHandler

		#region BeforeRowSizeChangeHandler
		/// <summary>
		/// (Property): BeforeRowSizeChangeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowSizeChangeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeRowSizeChangeHandler
		{
			// Declared with gridName and rowId only, without the height argument that
			// AfterRowSizeChangeHandler lists.
			get
			{
				if ( null != ViewState["BeforeRowSizeChange"] )
					return (string)ViewState["BeforeRowSizeChange"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeRowSizeChange"] = value;
			}
		}
		#endregion //BeforeRowSizeChangeHandler

		#region BeforeRowUpdateHandler
		/// <summary>
		/// (Property): BeforeRowUpdateHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowUpdateHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeRowUpdateHandler
		{
			// Reads "BeforeRowUpdate". Like AfterRowUpdateHandler, CopyFrom copies it in the
			// trailing group.
			get
			{
				if ( null != ViewState["BeforeRowUpdate"] )
					return (string)ViewState["BeforeRowUpdate"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeRowUpdate"] = value;
			}
		}
		#endregion //BeforeRowUpdateHandler

		#region BeforeSelectChangeHandler
		/// <summary>
		/// (Property): BeforeSelectChangeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeSelectChangeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, id" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeSelectChangeHandler
		{
			// Declared with gridName and a general id, matching AfterSelectChangeHandler.
			get
			{
				if ( null != ViewState["BeforeSelectChange"] )
					return (string)ViewState["BeforeSelectChange"];
				else
					return null;
			}

			set
			{
				ViewState["BeforeSelectChange"] = value;
			}
		}
		#endregion //BeforeSelectChangeHandler

		#region BeforeSortColumnHandler
		/// <summary>
		/// (Property): BeforeSortColumnHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeSortColumnHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, columnId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string BeforeSortColumnHandler
		{
			get
			{
				// Reads and writes the key "eforeSortColumn", not "BeforeSortColumn". Any code
				// that reads this bag by key must use that exact string, and a different key here
				// would leave values already stored under this one unread.
				if ( null != ViewState["eforeSortColumn"] )
					return (string)ViewState["eforeSortColumn"];
				else
					return null;
			}

			set
			{
				// The setter uses the same "eforeSortColumn" literal as the getter, so the
				// property round-trips. CopyFrom goes through both accessors and carries this
				// value across unchanged.
				ViewState["eforeSortColumn"] = value;
			}
		}
		#endregion //BeforeSortColumnHandler

		#region ClickCellButtonHandler
		/// <summary>
		/// (Property): ClickCellButtonHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_ClickCellButtonHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string ClickCellButtonHandler
		{
			// Reads "ClickCellButton", a key whose word order differs from the CellClick and
			// CellChange keys, declared with gridName and cellId.
			get
			{
				if ( null != ViewState["ClickCellButton"] )
					return (string)ViewState["ClickCellButton"];
				else
					return null;
			}

			set
			{
				ViewState["ClickCellButton"] = value;
			}
		}
		#endregion //ClickCellButtonHandler

		#region CellChangeHandler
		/// <summary>
		/// (Property): CellChangeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_CellChangeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string CellChangeHandler
		{
			// Uses "CellChange", distinct from "BeforeCellChange", so assigning one cell-change
			// handler never affects the other.
			get
			{
				if ( null != ViewState["CellChange"] )
					return (string)ViewState["CellChange"];
				else
					return null;
			}

			set
			{
				ViewState["CellChange"] = value;
			}
		}
		#endregion //CellChangeHandler

		#region CellClickHandler
		/// <summary>
		/// (Property): CellClickHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_CellClickHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId, button" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string CellClickHandler
		{
			// Declared with a button argument after gridName and cellId, as are
			// ColumnHeaderClickHandler and RowSelectorClickHandler for their own ids.
			get
			{
				if ( null != ViewState["CellClick"] )
					return (string)ViewState["CellClick"];
				else
					return null;
			}

			set
			{
				ViewState["CellClick"] = value;
			}
		}
		#endregion //CellClickHandler

		#region ColumnDragHandler
		/// <summary>
		/// (Property): ColumnDragHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_ColumnDragHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, columnId, insertBeforeColumnId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string ColumnDragHandler
		{
			// Declared with insertBeforeColumnId after gridName and columnId, the only handler
			// here that lists a second column id.
			get
			{
				if ( null != ViewState["ColumnDrag"] )
					return (string)ViewState["ColumnDrag"];
				else
					return null;
			}

			set
			{
				ViewState["ColumnDrag"] = value;
			}
		}
		#endregion //ColumnDragHandler

		#region ColumnHeaderClickHandler
		/// <summary>
		/// (Property): ColumnHeaderClickHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_ColumnHeaderClickHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, columnId, button" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string ColumnHeaderClickHandler
		{
			// Declared with gridName, columnId and button. The getter returns null when no handler
			// has been set.
			get
			{
				if ( null != ViewState["ColumnHeaderClick"] )
					return (string)ViewState["ColumnHeaderClick"];
				else
					return null;
			}

			set
			{
				ViewState["ColumnHeaderClick"] = value;
			}
		}
		#endregion //ColumnHeaderClickHandler

		#region DblClickHandler
		/// <summary>
		/// (Property): DblClickHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_DblClickHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string DblClickHandler
		{
			// Declared with gridName and cellId only, with no button argument, unlike
			// CellClickHandler.
			get
			{
				if ( null != ViewState["DblClick"] )
					return (string)ViewState["DblClick"];
				else
					return null;
			}

			set
			{
				ViewState["DblClick"] = value;
			}
		}
		#endregion //DblClickHandler

		#region EditKeyDownHandler
		/// <summary>
		/// (Property): EditKeyDownHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_EditKeyDownHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId, key" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string EditKeyDownHandler
		{
			// Declared with a key argument after gridName and cellId, the same list as
			// EditKeyUpHandler, KeyDownHandler and KeyUpHandler.
			get
			{
				if ( null != ViewState["EditKeyDown"] )
					return (string)ViewState["EditKeyDown"];
				else
					return null;
			}

			set
			{
				ViewState["EditKeyDown"] = value;
			}
		}
		#endregion //EditKeyDownHandler

		#region EditKeyUpHandler
		/// <summary>
		/// (Property): EditKeyUpHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_EditKeyUpHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId, key" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string EditKeyUpHandler
		{
			// Reads "EditKeyUp", which is separate from the "KeyUp" key, so edit-mode and normal
			// key handlers are stored independently.
			get
			{
				if ( null != ViewState["EditKeyUp"] )
					return (string)ViewState["EditKeyUp"];
				else
					return null;
			}

			set
			{
				ViewState["EditKeyUp"] = value;
			}
		}
		#endregion //EditKeyUpHandler

		#region GridCornerImageClickHandler
		/// <summary>
		/// (Property): GridCornerImageClickHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_GridCornerImageClickHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string GridCornerImageClickHandler
		{	
			// Declared with gridName alone, as InitializeLayoutHandler is, since no row, column or
			// cell id is listed.
			get
			{
				if ( null != ViewState["GridCornerImageClick"] )
					return (string)ViewState["GridCornerImageClick"];
				else
					return null;
			}

			set
			{
				ViewState["GridCornerImageClick"] = value;
			}
		}
		#endregion //GridCornerImageClickHandler

		#region InitializeLayoutHandler
		/// <summary>
		/// (Property): InitializeLayoutHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_InitializeLayoutHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string InitializeLayoutHandler
		{
			// Reads "InitializeLayout". The only declared argument is gridName.
			get
			{
				if ( null != ViewState["InitializeLayout"] )
					return (string)ViewState["InitializeLayout"];
				else
					return null;
			}

			set
			{
				ViewState["InitializeLayout"] = value;
			}
		}
		#endregion //InitializeLayoutHandler

		#region InitializeRowHandler
		/// <summary>
		/// (Property): InitializeRowHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_InitializeRowHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string InitializeRowHandler
		{
			// Declared with gridName and rowId. The stored string is returned exactly as it was
			// assigned.
			get
			{
				if ( null != ViewState["InitializeRow"] )
					return (string)ViewState["InitializeRow"];
				else
					return null;
			}

			set
			{
				ViewState["InitializeRow"] = value;
			}
		}
		#endregion //InitializeRowHandler

		#region KeyDownHandler
		/// <summary>
		/// (Property): KeyDownHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_KeyDownHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId, key" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string KeyDownHandler
		{
			// Reads "KeyDown", distinct from "EditKeyDown". The declared arguments are gridName,
			// cellId and key.
			get
			{
				if ( null != ViewState["KeyDown"] )
					return (string)ViewState["KeyDown"];
				else
					return null;
			}

			set
			{
				ViewState["KeyDown"] = value;
			}
		}
		#endregion //KeyDownHandler

		#region KeyUpHandler
		/// <summary>
		/// (Property): KeyUpHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_KeyUpHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, cellId, key" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string KeyUpHandler
		{
			// Reads "KeyUp". A null result means no value is stored under that key.
			get
			{
				if ( null != ViewState["KeyUp"] )
					return (string)ViewState["KeyUp"];
				else
					return null;
			}

			set
			{
				ViewState["KeyUp"] = value;
			}
		}
		#endregion //KeyUpHandler

		#region MouseDownHandler
		/// <summary>
		/// (Property): MouseDownHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_MouseDownHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, id, button" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string MouseDownHandler
		{
			// Declared with gridName, a general id and button, matching MouseUpHandler.
			get
			{
				if ( null != ViewState["MouseDown"] )
					return (string)ViewState["MouseDown"];
				else
					return null;
			}

			set
			{
				ViewState["MouseDown"] = value;
			}
		}
		#endregion //MouseDownHandler

		#region MouseOverHandler
		/// <summary>
		/// (Property): MouseOverHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_MouseOverHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, id, objectType" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string MouseOverHandler
		{
			// Declared with objectType in place of a button, the same list as MouseOutHandler.
			get
			{
				if ( null != ViewState["MouseOver"] )
					return (string)ViewState["MouseOver"];
				else
					return null;
			}

			set
			{
				ViewState["MouseOver"] = value;
			}
		}
		#endregion //MouseOverHandler

		#region MouseOutHandler
		/// <summary>
		/// (Property): MouseOutHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_MouseOutHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, id, objectType" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string MouseOutHandler
		{
			// Reads "MouseOut", separate from "MouseOver", so the two hover handlers can be set
			// independently.
			get
			{
				if ( null != ViewState["MouseOut"] )
					return (string)ViewState["MouseOut"];
				else
					return null;
			}

			set
			{
				ViewState["MouseOut"] = value;
			}
		}
		#endregion //MouseOutHandler

		#region MouseUpHandler
		/// <summary>
		/// (Property): MouseUpHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_MouseUpHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, id, button" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string MouseUpHandler
		{
			// Reads "MouseUp". Its declared arguments match MouseDownHandler.
			get
			{
				if ( null != ViewState["MouseUp"] )
					return (string)ViewState["MouseUp"];
				else
					return null;
			}

			set
			{
				ViewState["MouseUp"] = value;
			}
		}
		#endregion //MouseUpHandler

		#region RowSelectorClickHandler
		/// <summary>
		/// (Property): RowSelectorClickHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_RowSelectorClickHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId, button" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string RowSelectorClickHandler
		{
			// Declared with gridName, rowId and button, the row counterpart of the cell and column
			// click handlers.
			get
			{
				if ( null != ViewState["RowSelectorClick"] )
					return (string)ViewState["RowSelectorClick"];
				else
					return null;
			}

			set
			{
				ViewState["RowSelectorClick"] = value;
			}
		}
		#endregion //RowSelectorClickHandler

		#region TemplateUpdateCellsHandler
		/// <summary>
		/// (Property): TemplateUpdateCellsHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateCellsHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, controlId, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string TemplateUpdateCellsHandler
		{
			// Declared with gridName, controlId and cellId. The value argument listed by
			// TemplateUpdateControlsHandler is absent here.
			get
			{
				if ( null != ViewState["TemplateUpdateCells"] )
					return (string)ViewState["TemplateUpdateCells"];
				else
					return null;
			}

			set
			{
				ViewState["TemplateUpdateCells"] = value;
			}
		}
		#endregion //TemplateUpdateCellsHandler

		#region TemplateUpdateControlsHandler
		/// <summary>
		/// (Property): TemplateUpdateControlsHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateControlsHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, controlId, cellId, value" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string TemplateUpdateControlsHandler
		{
			// Declared with gridName, controlId, cellId and value, one more argument than
			// TemplateUpdateCellsHandler.
			get
			{
				if ( null != ViewState["TemplateUpdateControls"] )
					return (string)ViewState["TemplateUpdateControls"];
				else
					return null;
			}

			set
			{
				ViewState["TemplateUpdateControls"] = value;
			}
		}
		#endregion //TemplateUpdateControlsHandler
		
		#region ValueListSelChangeHandler
		/// <summary>
		/// (Property): ValueListSelChangeHandler
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_ValueListSelChangeHandler") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, selectId, cellId" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string ValueListSelChangeHandler
		{
			// Declared with selectId before cellId. It reads "ValueListSelChange", keeping the
			// abbreviated form from the property name.
			get
			{
				if ( null != ViewState["ValueListSelChange"] )
					return (string)ViewState["ValueListSelChange"];
				else
					return null;
			}

			set
			{
				ViewState["ValueListSelChange"] = value;
			}
		}
		#endregion //ValueListSelChangeHandler

		#region XmlHTTPResponseHandler
		/// <summary>
		/// This is the only handler property without a summary block, but its accessors follow the
		/// same pattern under the key "XmlHTTPResponse". Its declared arguments end with
		/// gridResponse.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_XmlHTTPResponse") ]
		[ NotifyParentProperty( true )]
		[ DefaultValue( "" ) ]
		[ Editor( ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor) ) ]
		[ Infragistics.WebUI.Design.ClientSideEventArguments     ( "gridName, rowId, gridResponse" ) ]
		[ Infragistics.WebUI.Design.SwitchToDesignView( true ) ]
		public string XmlHTTPResponseHandler
		{
			get
			{
				// Returns null when no entry exists. As with every other handler, the cast throws
				// if a non-string was stored under this key.
				if ( null != ViewState["XmlHTTPResponse"] )
					return (string)ViewState["XmlHTTPResponse"];
				else
					return null;
			}

			set
			{
				ViewState["XmlHTTPResponse"] = value;
			}
		}
		#endregion //XmlHTTPResponseHandler

		#endregion //PUBLIC PROPERTIES
		
		#region METHODS

		#region Overridden Method ToString
		/// <summary>
		/// Method which returns the string.Empty for the UltraWebGrid designer and Component Array property
		/// </summary>
		/// <returns>An empty one to evade duplicate names being put in the Component Array Editor box.</returns>
		public override string ToString()
		{
			// Every instance returns "", so instances cannot be told apart through ToString, and
			// string concatenation or logging shows nothing. Compare the handler properties to
			// distinguish instances.
			return string.Empty;
		}
		#endregion Overridden Method ToString


        #region CopyfROM
        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="passin">ClientSideEvents</param>
        /// <returns>ClientSideEvents</returns>
        public ClientSideEvents CopyFrom( ClientSideEvents passin )
        {
            // Copying from the same instance.
            if (passin == this)
                return this;

            // A null passin throws here on the first read, because the check above only catches
            // copying from the same instance. Each line reads through the source getter and writes
            // through this setter, so the copy replaces values rather than merging them. Example:
            // if this instance holds "a" for AfterCellUpdateHandler and passin has none, the
            // result is null.
            this.AfterCellUpdateHandler 		= passin.AfterCellUpdateHandler;
            this.AfterColumnMoveHandler         = passin.AfterColumnMoveHandler; 
            this.AfterColumnSizeChangeHandler 	= passin.AfterColumnSizeChangeHandler;
            this.AfterEnterEditModeHandler 		= passin.AfterEnterEditModeHandler;
            this.AfterExitEditModeHandler 		= passin.AfterExitEditModeHandler;
            this.AfterRowActivateHandler 		= passin.AfterRowActivateHandler;
            this.AfterRowCollapsedHandler 		= passin.AfterRowCollapsedHandler;
            this.AfterRowDeletedHandler 		= passin.AfterRowDeletedHandler;
            this.AfterRowTemplateCloseHandler 	= passin.AfterRowTemplateCloseHandler;
            this.AfterRowTemplateOpenHandler 	= passin.AfterRowTemplateOpenHandler;
            this.AfterRowExpandedHandler 		= passin.AfterRowExpandedHandler;
            this.AfterRowInsertHandler 			= passin.AfterRowInsertHandler;
            this.AfterRowSizeChangeHandler 		= passin.AfterRowSizeChangeHandler;
            // The assignments do not follow declaration order. Every key is distinct and no setter
            // reads another property, so reordering these lines does not change the result.
            this.AfterSelectChangeHandler 		= passin.AfterSelectChangeHandler;
            this.BeforeCellChangeHandler 		= passin.BeforeCellChangeHandler;
            this.BeforeCellUpdateHandler 		= passin.BeforeCellUpdateHandler;
            this.BeforeColumnMoveHandler        = passin.BeforeColumnMoveHandler; 
            this.BeforeColumnSizeChangeHandler 	= passin.BeforeColumnSizeChangeHandler;
            this.BeforeEnterEditModeHandler 	= passin.BeforeEnterEditModeHandler;
            this.BeforeExitEditModeHandler 		= passin.BeforeExitEditModeHandler;
            this.BeforeRowActivateHandler 		= passin.BeforeRowActivateHandler;
            this.BeforeRowCollapsedHandler 		= passin.BeforeRowCollapsedHandler;
            this.BeforeRowDeletedHandler 		= passin.BeforeRowDeletedHandler;
            this.BeforeRowTemplateCloseHandler 	= passin.BeforeRowTemplateCloseHandler;
            this.BeforeRowTemplateOpenHandler 	= passin.BeforeRowTemplateOpenHandler;
            this.BeforeRowExpandedHandler 		= passin.BeforeRowExpandedHandler;
            this.BeforeRowInsertHandler 		= passin.BeforeRowInsertHandler;
            this.BeforeRowSizeChangeHandler 	= passin.BeforeRowSizeChangeHandler;
            this.BeforeSelectChangeHandler 		= passin.BeforeSelectChangeHandler;
            // Each of the fifty-five handler properties is assigned exactly once in this list. A
            // handler property added to the class needs its own line here, or CopyFrom will leave
            // that property untouched.
            this.DblClickHandler 				= passin.DblClickHandler;
            this.EditKeyDownHandler 			= passin.EditKeyDownHandler;
            this.EditKeyUpHandler 				= passin.EditKeyUpHandler;
            this.GridCornerImageClickHandler 	= passin.GridCornerImageClickHandler;
            this.CellChangeHandler 				= passin.CellChangeHandler;
            this.CellClickHandler 				= passin.CellClickHandler;
            this.ClickCellButtonHandler 		= passin.ClickCellButtonHandler;
            this.ColumnDragHandler 				= passin.ColumnDragHandler;
            this.ColumnHeaderClickHandler 		= passin.ColumnHeaderClickHandler;
            this.InitializeLayoutHandler 		= passin.InitializeLayoutHandler;
            this.InitializeRowHandler 			= passin.InitializeRowHandler;
            this.KeyDownHandler 				= passin.KeyDownHandler;
            this.KeyUpHandler 					= passin.KeyUpHandler;
            this.MouseDownHandler 				= passin.MouseDownHandler;
            this.MouseOverHandler 				= passin.MouseOverHandler;
            this.MouseOutHandler 				= passin.MouseOutHandler;
            this.MouseUpHandler 				= passin.MouseUpHandler;
            this.RowSelectorClickHandler 		= passin.RowSelectorClickHandler;
            this.TemplateUpdateCellsHandler 	= passin.TemplateUpdateCellsHandler;
            this.TemplateUpdateControlsHandler 	= passin.TemplateUpdateControlsHandler;
            this.ValueListSelChangeHandler 		= passin.ValueListSelChangeHandler;
            // AfterRowUpdateHandler, BeforeRowUpdateHandler, the two sort handlers and
            // XmlHTTPResponseHandler are copied in this trailing group rather than beside their
            // alphabetical neighbours.
            this.AfterRowUpdateHandler 			= passin.AfterRowUpdateHandler;
            this.BeforeRowUpdateHandler 		= passin.BeforeRowUpdateHandler;
            this.AfterSortColumnHandler 		= passin.AfterSortColumnHandler;
            // Copied through the accessors, so on both instances the value goes to and from the
            // "eforeSortColumn" key that this property uses.
            this.BeforeSortColumnHandler 		= passin.BeforeSortColumnHandler;
            // This is the last assignment. After it, every handler on this instance equals the
            // corresponding handler on passin, nulls included.
            this.XmlHTTPResponseHandler 		= passin.XmlHTTPResponseHandler;

            // Returns this instance, not a new one, so calls can be chained. Because strings are
            // immutable and each assignment replaces a reference, later changes to either
            // instance's handlers do not show up on the other.
            return this;

        }
        #endregion CopyFrom

		#endregion //METHODS

	}
}
