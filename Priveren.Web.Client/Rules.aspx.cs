/*
 * Shows the user's delivery rules in a grid and lets the user add, edit, delete and reorder them.
 * PopulateWebGrid rebuilds a DataTable from user.User.DeliveryRules on the first request and after
 * every change, and each handler then reads which grid row is selected. Each handler treats grid
 * row i as rule key i + 1 when it calls Remove or Swap or builds the RulesEdit.aspx link. After a
 * change, the handler reselects the row where the affected rule now sits. Delete and the two move
 * handlers call rules.Update() straight after each change.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Priveren.Web;
using Priveren.Web.Common;
using Priveren.Web.Resources;
using Infragistics.WebUI.UltraWebGrid;
using IMAILAPILib;


namespace Priveren.Web.Client
{
	/// <summary>
	/// Summary description for Rules.
	/// </summary>
	public class Rules : System.Web.UI.Page
	{
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid uwgRules;
		protected ImageLinkButton lnkNew;
		protected ImageLinkButton lnkDelete;
		protected ImageLinkButton lnkEdit;
		protected ImageLinkButton lnkMoveUp;
		protected System.Web.UI.WebControls.Label lblError;
		protected ImageLinkButton lnkMoveDown;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The error label is cleared on every request so a message from an earlier click does
			// not linger.
			lblError.Text="";

			if (!Page.IsPostBack)
			{
				PopulateWebGrid();
				if (uwgRules.Rows.Count > 0)
				{
					uwgRules.DisplayLayout.Rows[0].Selected = true;
					uwgRules.DisplayLayout.Rows[0].Activated = true;
				}
			}
			// This check runs on every request, not only the first, so an empty grid keeps edit,
			// delete and move disabled after postbacks too.
			if (uwgRules.Rows.Count == 0)
			{
				lnkEdit.Enabled = false;
				lnkDelete.Enabled = false;
				lnkMoveUp.Enabled = false;
				lnkMoveDown.Enabled = false;


			}


		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.lnkNew.Click += new System.EventHandler(this.lnkNew_Click);
			this.lnkEdit.Click += new System.EventHandler(this.lnkEdit_Click);
			this.lnkMoveUp.Click += new System.EventHandler(this.lnkMoveUp_Click);
			this.lnkMoveDown.Click += new System.EventHandler(this.lnkMoveDown_Click);
			this.lnkDelete.Click += new System.EventHandler(this.lnkDelete_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Turns the numeric action code, given as text, into a display label; any code other than
		/// "0" to "4" is shown as it is, so "2" gives "Delete" and "7" gives "7".
		/// </summary>
		private string GetActionString(string action)
		{
			
			if (action == "4")
				return "Bounce";
			if (action == "3")
				return "Copy";
			if (action == "2")
				return "Delete";
			if (action == "1")
				return "Forward";
			if (action == "0")
				return "Move To Mailbox";
			else 
				return action;
		}

		private void PopulateWebGrid()
		{

			IUser user = (IUser) Session["User"];

			IMAILAPILib.IIMailDeliveryRuleCollection rules = (IIMailDeliveryRuleCollection) user.User.DeliveryRules;
			DataSet dsRules = new DataSet();
			DataTable dtRules = CreateRulesDataTable();
			string rAction = string.Empty;

			// The loop runs up to and including rules.Count, and any Item call that returns null
			// is skipped, so only existing rules become rows.
			for (int x = 0; x <= rules.Count; x++)
			{

				IIMailDeliveryRule rule = (IIMailDeliveryRule) rules.Item(x);
				if (rule != null)
				{
  
					DataRow drRule;

					// Create new DataRow object and add to the rules table.
					drRule = dtRules.NewRow();


		
					rAction = rule.Action.ToString();
					drRule["Index"] = "  " + rule.Index;
					drRule["Name"] = "  " + rule.Name;
					drRule["Action"] = "  " + GetActionString(rAction);	
					drRule["Destination"] = "  " + rule.Destination;	
					drRule["ConditionString"] = "  " + rule.ConditionString;	
					dtRules.Rows.Add(drRule);
			
				}
					

			}

			dsRules.Tables.Add(dtRules);
			System.Data.DataView dvRules = new DataView(dsRules.Tables["RulesList"]);
			// Sorting by Index keeps the grid rows in rule order, which the handlers' row-to-key
			// mapping relies on.
			dvRules.Sort = "Index ASC";
			uwgRules.DataSource = dvRules;
			uwgRules.DataBind();

			// Columns follow the DataTable order Index, Name, Action, ConditionString,
			// Destination, so Index is hidden and Conditions gets the widest share, 40 of the 100
			// percent.
			uwgRules.Columns[0].Hidden = true;
			uwgRules.Columns[1].Width= new Unit(20, UnitType.Percentage);
			uwgRules.Columns[2].Width= new Unit(20, UnitType.Percentage);
			uwgRules.Columns[3].Width= new Unit(40, UnitType.Percentage);
			uwgRules.Columns[4].Width= new Unit(20, UnitType.Percentage);
			uwgRules.DisplayLayout.AllowSortingDefault = AllowSorting.No;
			uwgRules.DisplayLayout.CellClickActionDefault = CellClickAction.RowSelect;
			uwgRules.DisplayLayout.SelectTypeRowDefault = SelectType.Single;
			uwgRules.DisplayLayout.StationaryMargins = StationaryMargins.HeaderAndFooter;

		}

		/// <summary>
		/// Builds the empty RulesList table; the column order set here fixes the grid column
		/// positions that PopulateWebGrid hides and sizes by number.
		/// </summary>
		private static DataTable CreateRulesDataTable()
		{

			//  Create new DataTable.
			DataTable dtRules = new DataTable("RulesList");
			// Declare DataColumn variables.
			DataColumn dcName,dcAction, dcDestination;

			// Create new DataColumn, set DataType, 
			// ColumnName and add to DataTable.
			DataColumn dcIndex = new DataColumn();
			dcIndex.DataType = System.Type.GetType("System.Int32");
			dcIndex.ColumnName = "Index";
			dcIndex.ReadOnly = true;
			dtRules.Columns.Add(dcIndex);

			// Create Name column.
			dcName = new DataColumn();
			dcName.DataType = System.Type.GetType("System.String");
			dcName.ColumnName = "Name";
			dcName.Caption = "Name";
			dcName.ReadOnly = true;
			dtRules.Columns.Add(dcName);

			// Create Action column.
			dcAction = new DataColumn();
			dcAction.DataType = System.Type.GetType("System.String");
			dcAction.ColumnName = "Action";
			dcAction.Caption = "Action";
			dcAction.ReadOnly = true;
			dtRules.Columns.Add(dcAction);

			// Create Conditions column.
			DataColumn dcConditionString = new DataColumn();
			dcConditionString.DataType = System.Type.GetType("System.String");
			dcConditionString.ColumnName = "ConditionString";
			dcConditionString.Caption = "Conditions";
			dcConditionString.ReadOnly = true;
			dtRules.Columns.Add(dcConditionString);

			// Create Destination column.
			dcDestination = new DataColumn();
			dcDestination.DataType = System.Type.GetType("System.String");
			dcDestination.ColumnName = "Destination";
			dcDestination.Caption = "Destination";
			dcDestination.ReadOnly = true;
			dtRules.Columns.Add(dcDestination);


			// Return new DataTable.
			return dtRules;
		}

		/// <summary>
		/// Starts a new rule on RulesAdd.aspx, which creates a draft rule when none is in session.
		/// </summary>
		private void lnkNew_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("RulesAdd.aspx");

		}

		/// <summary>
		/// Deletes the first selected row's rule. For example, with row index 2 selected, key "3"
		/// is removed, the grid is rebuilt, and row 1, the one above, is selected; deleting row 0
		/// or 1 selects row 0.
		/// </summary>
		private void lnkDelete_Click(object sender, System.EventArgs e)
		{
			try
			{

				IUser user = (IUser) Session["User"];

				IMAILAPILib.IIMailDeliveryRuleCollection rules = (IIMailDeliveryRuleCollection) user.User.DeliveryRules;

				int count = rules.Count;

				// The loop bound comes from the rule count, so it assumes the grid has one row per
				// rule.
				for (int i = 0; i < count ; i++)
				{
					if (uwgRules.DisplayLayout.Rows[i].Selected)
					{
						int rowNum = i + 1;
						string key = rowNum.ToString();
						rules.Remove(key);
						rules.Update();
						PopulateWebGrid();
						int keyNum = rowNum - 2;
						if (keyNum < 0)
							keyNum = 0;
						
						try
						{
							if (uwgRules.Rows.Count > 0)
							{
								uwgRules.DisplayLayout.Rows[keyNum].Selected = true;
								uwgRules.DisplayLayout.Rows[keyNum].Activated = true;

							}
							// The break stops after the first selected row, since the grid is set
							// to single row selection.
							break;
						} 
						catch (Exception thisError) 
						{
							Response.Write(thisError);
							break;
						}
					}
				}
			}
			catch (Exception thisError) 
			{
				Response.Write(thisError);
			}

		}

		/// <summary>
		/// Swaps the selected rule with the one above it. For example, row index 2 gives Swap(3,
		/// 2), and the moved rule is reselected at row 1; the top row, where keyNum is 0, only
		/// shows an error.
		/// </summary>
		private void lnkMoveUp_Click(object sender, System.EventArgs e)
		{
				IUser user = (IUser) Session["User"];

				IMAILAPILib.IIMailDeliveryRuleCollection rules = (IIMailDeliveryRuleCollection) user.User.DeliveryRules;

				int count = rules.Count;

				for (int i = 0; i < count ; i++)
				{
					if (uwgRules.DisplayLayout.Rows[i].Selected)
					{
						try
						{
							int rowNum = i + 1;
							int keyNum = rowNum -1;
							if (keyNum == 0)
							{
								lblError.Text = "The item cannot be moved up.";
							}
							else 
							{
								rules.Swap(rowNum,keyNum);
								rules.Update();
								PopulateWebGrid();
								int newKeyNum = keyNum - 1;
								uwgRules.DisplayLayout.Rows[newKeyNum].Selected = true;
								uwgRules.DisplayLayout.Rows[newKeyNum].Activated = true;
								break;
							}
						} 
						catch (Exception thisError) 
						{
							Response.Write(thisError);
						}
					}
				}


		}

		/// <summary>
		/// Swaps the selected rule with the one below it. For example, with 4 rules and row index
		/// 1, Swap(2, 3) runs and row 2 is reselected; the last row gives keyNum 5, equal to count
		/// + 1, and only shows an error.
		/// </summary>
		private void lnkMoveDown_Click(object sender, System.EventArgs e)
		{
			IUser user = (IUser) Session["User"];

			IMAILAPILib.IIMailDeliveryRuleCollection rules = (IIMailDeliveryRuleCollection) user.User.DeliveryRules;

			int count = rules.Count;

			for (int i = 0; i < count ; i++)
			{
				if (uwgRules.DisplayLayout.Rows[i].Selected)
				{
					try
					{
						int rowNum = i + 1;
						int keyNum = rowNum + 1;
						if (keyNum == count+1)
						{
							lblError.Text = "The item cannot be moved down.";
						}
						else 
						{
							rules.Swap(rowNum,keyNum);
							rules.Update();
							PopulateWebGrid();
							int newKeyNum = keyNum - 1;
							uwgRules.DisplayLayout.Rows[newKeyNum].Selected = true;
							uwgRules.DisplayLayout.Rows[newKeyNum].Activated = true;
							break;
						}
					} 
					catch (Exception thisError) 
					{
						Response.Write(thisError);
					}
				}
			}


		}

		/// <summary>
		/// Opens RulesEdit.aspx for the first selected row, passing i + 1 as the rule id. The
		/// Enabled check stops the action when Page_Load has disabled the button for an empty grid.
		/// </summary>
		private void lnkEdit_Click(object sender, System.EventArgs e)
		{
			if (!lnkEdit.Enabled)
				return;
			int count = uwgRules.DisplayLayout.Rows.Count;

			for (int i = 0; i < count ; i++)
			{
				if (uwgRules.DisplayLayout.Rows[i].Selected)
				{
					try
					{
						int rowNum = i + 1;
						string key = rowNum.ToString();
						Response.Redirect("RulesEdit.aspx?id=" + rowNum);
					} 
					catch (Exception thisError) 
					{
						Response.Write(thisError);
					}
				}
			}
		}
	}
}
