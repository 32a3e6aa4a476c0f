/*
 * Edits one delivery rule of the signed-in user: its name, action, destination and its ordered
 * list of conditions. Page_Load looks the rule up once by the query-string id in the user's
 * DeliveryRules and keeps the collection and the rule in session under "RuleCollection" and
 * "CurrentRule". Every handler here then works on those same session objects. PopulateGrid redraws
 * the form and grid from the session rule, so handlers that change conditions call it afterwards,
 * and handlers that redraw or leave the page call PersistValues first. Conditions alternate
 * between search terms and AND/OR entries, and the parity of their count decides which actions are
 * allowed. Save validates the rule and commits it with Update, while Cancel drops both session
 * keys.
 */
namespace Priveren.Web.Client
{
	using IMAILAPILib;
	using Priveren.Web.Common;
	using System;
	using System.Data;
	using System.Text.RegularExpressions;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Resources;
	using Infragistics.WebUI.UltraWebGrid;

	/// <summary>
	///		Page for editing a delivery rule and its conditions.
	/// </summary>
	public class RulesEdit : System.Web.UI.Page
	{
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnDelete;
        protected System.Web.UI.WebControls.Label lblHeader;
        protected ImageLinkButton lnkSave;
        protected ImageLinkButton lnkCancel;
		
		protected System.Web.UI.WebControls.TextBox txtRuleName;
        protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Button btnDelete;
        protected System.Web.UI.WebControls.Button btnMoveUp;
        protected System.Web.UI.WebControls.Button btnMoveDown;
        protected System.Web.UI.WebControls.Button btnInsertAnd;
		
        protected System.Web.UI.HtmlControls.HtmlSelect ddlAction;

        protected System.Web.UI.HtmlControls.HtmlInputText txtTarget;
        protected System.Web.UI.WebControls.Button btnInsertOr;
        /// <summary>
        /// lblError holds destination errors, lblError2 condition-layout errors and lblError3 the
        /// rule-name error. Page_Load clears all three, and Load runs before postback click
        /// handlers, so a message set in a handler still shows in that response.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblError;
        protected System.Web.UI.WebControls.Label lblError2;
		
		protected System.Web.UI.WebControls.Label lblTarget;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Button btnEdit;
		protected System.Web.UI.WebControls.Label lblError3;
		protected System.Web.UI.WebControls.Label lblRuleName;
		/// <summary>
		/// Rows mirror the rule's conditions in order: grid row i (0-based) is condition i+1 in the
		/// 1-based condition collection, and every selection handler relies on that mapping.
		/// </summary>
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid uwgRulesEdit;

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A rule already in session, for example after btnAdd or btnEdit redirected away with
			// the session kept, is reused as is, including unsaved edits, instead of being looked
			// up again.
			IMAILAPILib.IIMailDeliveryRule ruleCurrent = (IMAILAPILib.IIMailDeliveryRule)(Session["CurrentRule"]);

			if (ruleCurrent == null)
			{
				// Store the id of the Rule we need
				string id = Request.QueryString["id"];
				// get user object which contains a list of Rules
				IUser userCurrent = (IUser)(Session["User"]);
				IIMailDeliveryRuleCollection rules = (IMAILAPILib.IIMailDeliveryRuleCollection)(userCurrent.User.DeliveryRules);
				// store ruleCollection variable in session for later use
				Session["RuleCollection"] = rules;
				// get the current rule from its collection
				IIMailDeliveryRuleCollection ruleCollection = (IIMailDeliveryRuleCollection)Session["RuleCollection"];
				// The id string is passed to the collection indexer as an object key.
				IIMailDeliveryRule rule = (IIMailDeliveryRule) ruleCollection[ (object) id];
				Session["CurrentRule"] = rule;
				IIMailDeliveryRuleConditionCollection conditions = (IIMailDeliveryRuleConditionCollection) rule.Conditions;

			}

			// Only the first request fills the grid here. On postbacks, handlers read the grid
			// rows left from the previous response and refill the grid themselves after changing
			// conditions.
			if (!(this.Page.IsPostBack))
			{
				this.PopulateGrid();
			}
			// Clear error display area.
			lblError.Text ="";
			lblError2.Text ="";
			lblError3.Text ="";
		}
		private void PopulateGrid()
		{
			
			string browser = Request.Browser.Browser;
			IIMailDeliveryRuleCollection ruleCollection = (IIMailDeliveryRuleCollection)Session["RuleCollection"];
			IIMailDeliveryRule rule = (IIMailDeliveryRule)Session["CurrentRule"];
			Session["CurrentRule"] = rule;
			IIMailDeliveryRuleConditionCollection conditions = (IIMailDeliveryRuleConditionCollection) rule.Conditions;

			// Enable and Disable btnInsertAnd and btnInsertOr.
			if(conditions.Count%2==0)
			{
				// An even count (zero included) means the list is empty or ends with an AND/OR, so
				// only a new term may follow. An odd count ends with a term, so only an operator
				// may follow. Example: 3 entries (term, AND, term) enable AND/OR and disable Add.
				btnInsertAnd.Enabled=false;
				btnInsertOr.Enabled=false;
				btnAdd.Enabled=true;
			}
			else
			{
				btnInsertAnd.Enabled=true;
				btnInsertOr.Enabled=true;
				btnAdd.Enabled=false;
			}
		
			//fill in the rule name
			lblRuleName.Text = rule.Name;
			// The text boxes are overwritten from the rule on every call, which is why handlers
			// call PersistValues before anything that redraws or leaves the page.
			txtRuleName.Text = rule.Name;
			// fill in the destination
			txtTarget.Value = rule.Destination;
		
			// fill in the action
			ddlAction.Value = Convert.ToString(rule.Action);
			
			DataSet conditionsDataSet = new DataSet();
			DataTable conditionsDataTable =  CreateConditionsDataTable();

			// For every check over these conditions, filling our
			// dataset for the datagrid to draw.
			if (conditions != null)
			{
				// The condition collection is indexed 1..Count, not from zero.
				for (int i = 1; i <= conditions.Count; i++)
				{
 					IIMailDeliveryRuleCondition condition = (IIMailDeliveryRuleCondition) conditions[ i ];
					// AND/OR entries are stored as conditions whose SearchString is the keyword,
					// so their rows fill only Index and SearchString and leave the other columns
					// empty.
					if(condition.SearchString == "OR" || condition.SearchString =="AND")
					{					
						DataRow newConditionRow = conditionsDataTable.NewRow();
						newConditionRow["Index"] =condition.Index;
						newConditionRow["SearchString"] =condition.SearchString;
						conditionsDataTable.Rows.Add(newConditionRow);
					}
					else
					{
						DataRow newConditionRow = conditionsDataTable.NewRow();
						// Display values of term rows get two leading spaces, unlike the operator
						// rows.
						newConditionRow["Index"] ="  "+ condition.Index;
						newConditionRow["SearchLocation"] ="  "+ GetFieldString(condition.SearchLocation);
						newConditionRow["Contains"] ="  "+ GetConditionString(condition.Contains);
						newConditionRow["SearchString"] ="  "+ condition.SearchString;
						newConditionRow["MatchCase"] ="  "+ GetMatchCaseString(condition.MatchCase);
						conditionsDataTable.Rows.Add(newConditionRow);
					}
				}
				// The DataView below finds this table by the name "ConditionList" given in
				// CreateConditionsDataTable. Sorting by Index keeps grid order equal to condition
				// order.
				conditionsDataSet.Tables.Add(conditionsDataTable);

				// Bind dataview to the conditionsDataTable.
				DataView viewConditions = new DataView(conditionsDataSet.Tables["ConditionList"]);
			
				// Sort by Index
				viewConditions.Sort = "Index ASC";
			
				// Populate UltraWebGrid
				uwgRulesEdit.DataSource = viewConditions;
				uwgRulesEdit.DataBind();
			
				// Set the Column Widths
				if (browser == "IE")
				{
					// Column 0 is the hidden Index; columns 1 to 4 follow the column order of
					// CreateConditionsDataTable. IE gets percentage widths, other browsers a fixed
					// 175 pixels each.
					uwgRulesEdit.Columns[0].Hidden = true;
					uwgRulesEdit.Columns[1].Width = Unit.Percentage(15);	
					uwgRulesEdit.Columns[2].Width = Unit.Percentage(20);
					uwgRulesEdit.Columns[3].Width = Unit.Percentage(45);
					uwgRulesEdit.Columns[4].Width = Unit.Percentage(40);
				}
				
				else //all other browsers than IE
				{
					uwgRulesEdit.Columns[0].Hidden = true;
					uwgRulesEdit.Columns[1].Width = Unit.Pixel(175);	
					uwgRulesEdit.Columns[2].Width = Unit.Pixel(175);
					uwgRulesEdit.Columns[3].Width = Unit.Pixel(175);
					uwgRulesEdit.Columns[4].Width = Unit.Pixel(175);
				}

				// Rows are clicked over; they highlite. Rows are selectable; they select when clicked.
				uwgRulesEdit.DisplayLayout.AllowSortingDefault = AllowSorting.No;
				// Single-row selection matches the handlers, which each look for one selected row.
				uwgRulesEdit.DisplayLayout.CellClickActionDefault = CellClickAction.RowSelect;
				uwgRulesEdit.DisplayLayout.SelectTypeRowDefault = SelectType.Single;
				uwgRulesEdit.DisplayLayout.StationaryMargins =StationaryMargins.Header;
				
				
				// The first row is preselected only on the first request; after a move or delete
				// the handler selects the affected row itself.
				if (!(this.Page.IsPostBack) && uwgRulesEdit.DisplayLayout.Rows.Count > 0)
				{
					uwgRulesEdit.DisplayLayout.Rows[0].Selected = true;
					uwgRulesEdit.DisplayLayout.Rows[0].Activated = true;
				}
			}
		}

		/// <summary>
		/// Copies the form fields into the session rule without validation and without Update, so
		/// the values stay in session until Save. Int32.Parse throws if the action select posts a
		/// non-numeric value.
		/// </summary>
		private void PersistValues()
		{
			IIMailDeliveryRule ruleCurrent = (IIMailDeliveryRule)(Session["CurrentRule"]);

			// Set rule properties for this condition.
			ruleCurrent.Name = txtRuleName.Text;
			ruleCurrent.Action = Int32.Parse(ddlAction.Value);
			ruleCurrent.Destination = txtTarget.Value;
		}

		/// <summary>
		/// Grid text for the match-case flag: true gives "Yes", false gives "No".
		/// </summary>
		private string GetMatchCaseString(bool match)
		{
			if(match)
				return "Yes";
			else if(!match)
				return "No";
			else 
				return match.ToString();
		}
		/// <summary>
		/// Grid text for the comparison flag: true gives "Contains", false gives "Does NOT
		/// Contain".
		/// </summary>
		private string GetConditionString(bool condition)
		{
			if(condition)
				return "Contains";
			else if(!condition)
				return "Does NOT Contain";
			else
				return condition.ToString();
		}
		/// <summary>
		/// Maps the numeric search location to a label, 0 "From Address" through 5 "Header Text".
		/// Any other value shows as its digits, e.g. 7 gives "7".
		/// </summary>
		private string GetFieldString(int field)
		{
			if(field.ToString()=="0")
				return "From Address";
			else if(field.ToString()=="1")
				return "Subject Text";
			else if(field.ToString()=="2")
				return "Sender";
			else if(field.ToString()=="3")
				return "To Address";
			else if(field.ToString()=="4")
				return "Body";
			else if(field.ToString()=="5")
				return "Header Text";
			else 
				return field.ToString();
		}

		/// <summary>
		/// Builds the empty "ConditionList" table. Its five read-only columns, in order Index,
		/// SearchLocation, Contains, SearchString, MatchCase, become grid columns 0 to 4, and the
		/// captions carry their display names.
		/// </summary>
		private static DataTable CreateConditionsDataTable()
		{
			// Create a new DataTable.
			DataTable tableConditions = new DataTable("ConditionList");

			// Declare DataColumn and DataRow variables.
			DataColumn column;

			// Create new Index column
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Int32");
			column.ColumnName = "Index";
			column.ReadOnly = true;
			tableConditions.Columns.Add(column);

			// Create new SearchLocation column.
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "SearchLocation";
			column.Caption = "Field";
			column.ReadOnly = true;
			tableConditions.Columns.Add(column);

			// Create new Contains column
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "Contains";
			column.Caption = "Comparison";
			column.ReadOnly = true;
			tableConditions.Columns.Add(column);

			// Create new SearchString column
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "SearchString";
			column.Caption = "Search Text";
			column.ReadOnly = true;
			tableConditions.Columns.Add(column);

			// Create new MatchCase column
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "MatchCase";
			column.Caption = "Match Case";
			column.ReadOnly = true;
			tableConditions.Columns.Add(column);

			return tableConditions;
				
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
			this.lnkSave.Click += new System.EventHandler(this.lnkSave_Click);
			this.lnkCancel.Click += new System.EventHandler(this.lnkCancel_Click);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnInsertAnd.Click += new System.EventHandler(this.btnInsertAnd_Click);
			this.btnInsertOr.Click += new System.EventHandler(this.btnInsertOr_Click);
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Discards the session rule and collection without calling Update, so the next visit looks
		/// the rule up again from the user's collection.
		/// </summary>
		private void lnkCancel_Click(object sender, System.EventArgs e)
		{
			Session.Remove("CurrentRule");
			Session.Remove("RuleCollection");
			Response.Redirect("Rules.aspx");
		}

		private void lnkSave_Click(object sender, System.EventArgs e)
		{
			// Grid rows equal the conditions, so an even total (zero included) means a dangling
			// AND/OR or no conditions at all, and the save is refused.
			int totalConditions = uwgRulesEdit.DisplayLayout.Rows.Count;
			int oddOrEven = totalConditions%2;
			if(oddOrEven == 0)
			{
				lblError2.Text = "You must add another condition,  or delete the extra AND or OR condition.";	
			}
			else
			{
				try
				{
					IIMailDeliveryRuleCollection ruleCollection = (IIMailDeliveryRuleCollection)Session["RuleCollection"];
					IIMailDeliveryRule rule = (IIMailDeliveryRule)Session["CurrentRule"];
					Session["CurrentRule"] = rule;
			
					IIMailDeliveryRuleConditionCollection conditions = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
					int index = conditions.Count;

					// Action and Destination are written to the session rule before validation, so
					// they stay there even when a check below fails.
					rule.Action = Int32.Parse(ddlAction.Value);
					rule.Destination = txtTarget.Value;

					string destination = rule.Destination;
					// The '@' position is shared by the mailbox and address checks below; it is -1
					// when there is none.
					int indexOfAtSymbol = destination.IndexOf("@");

					// validate addresses
					try
					{	
						bool error = false;
						
						// A mailbox name should never have an `@' in it;
						// action 0 is Mailbox.

						int actionTypeIndex = rule.Action;
						string textboxValue = txtTarget.Value;

						// Checks by action code: 0 needs a non-empty name with no '@'; 1 and 3
						// need a non-empty value containing '@'; other codes are not checked. Only
						// the first failing branch sets lblError. Example: action 1 with "abc"
						// fails the '@' test.
						if(indexOfAtSymbol >= 0 && actionTypeIndex == 0) {
							lblError.Text = "Mailbox name is invaild.";
							error = true;
						}
						else if(actionTypeIndex == 0 && textboxValue=="")
						{
							lblError.Text = "Mailbox name is invaild.";
							error = true;
						}
						else if(actionTypeIndex == 1 && textboxValue=="")
						{
							lblError.Text = "Email address cannot be left blank.";
							error = true;
						}
						else if(actionTypeIndex == 1 && indexOfAtSymbol <0)
						{
							lblError.Text = "Email address is invalid.";
							error = true;
						}
						else if(actionTypeIndex == 3 && textboxValue=="")
						{
							lblError.Text = "Email address cannot be left blank.";
							error = true;
						}
						else if(actionTypeIndex == 3 && indexOfAtSymbol <0)
						{
							lblError.Text = "Email address is invalid.";
							error = true;
						}

						// validate rule name text box
						if (txtRuleName.Text == "")
						{
							lblError3.Text = "You must enter a name for the Rule";
							error = true;
						}
						else {
							rule.Name = txtRuleName.Text;
						}

						// switch to set off error text at top of page.
					
						if (!(error))
						{
							// The rule is updated first, then the collection. The session keys are
							// removed only after both calls return, so an exception leaves the
							// edit in session.
							rule.Update();
							ruleCollection.Update();
							Session.Remove("CurrentRule");
							Session.Remove("RuleCollection");
							Response.Redirect("Rules.aspx");
						}
					}
					catch(Exception ex)
					{
						Response.Write(ex);
					}
				}
				catch(Exception ex)
				{
					Response.Write(ex);
				}
			}
		}

		/// <summary>
		/// Only the last condition may be removed, which keeps the alternating term/operator layout
		/// intact. The handler finds selected row i, takes condition i+1 and compares its Index
		/// with the row count.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				IMailDeliveryRuleCollection ruleCollection = (IMAILAPILib.IMailDeliveryRuleCollection)Session["RuleCollection"];
				IIMailDeliveryRule rule = (IIMailDeliveryRule)Session["CurrentRule"];
				IIMailDeliveryRuleConditionCollection conditions = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
				
				int totalRows = uwgRulesEdit.DisplayLayout.Rows.Count;

				for(int i = 0; i < conditions.Count; i++)
				{
					if(uwgRulesEdit.DisplayLayout.Rows[i].Selected == true)
					{
					
						int index = (i+1);
						string indexString = index.ToString();
						IIMailDeliveryRuleCondition condition = (IIMailDeliveryRuleCondition) conditions[ index ];

						if(condition.Index != totalRows)
						{
							lblError2.Text = "Conditions in the middle of the set can only be Edited. To Delete them, start from the bottom of the set.";
							break;
						}
						
						// Removal is keyed by the index in string form.
						conditions.Remove( indexString );						
						PopulateGrid();
						
						// Selects the row just above the removed one: deleting condition 5 (grid
						// row 4) selects grid row 3, now the last. Deleting condition 1 would give
						// -1 and is clamped to row 0.
						int newSelectedPos = index - 2;
						if(newSelectedPos < 0)
						{
							newSelectedPos = 0;
						}
						try
						{
							if(uwgRulesEdit.Rows.Count > 0)
							{
								uwgRulesEdit.DisplayLayout.Rows[newSelectedPos].Selected =true;
								uwgRulesEdit.DisplayLayout.Rows[newSelectedPos].Activated=true;
							}
						}
						catch(Exception ex)
						{
							Response.Write(ex);
						}
					}
				}
			}	
			catch (Exception ex)
			{
				Response.Write(ex);
			}
		}
	
		/// <summary>
		/// Swaps the selected entry with the one two places up, so terms trade places with terms
		/// and operators with operators. Indexes 1 and 2 give previousIndex -1 and 0 and are
		/// refused. Example: the third row (index 3) swaps with index 1, and grid row 0 is then
		/// selected.
		/// </summary>
		private void btnMoveUp_Click(object sender, System.EventArgs e)
		{
			IMailDeliveryRuleCollection ruleCollection = (IMAILAPILib.IMailDeliveryRuleCollection)Session["RuleCollection"];
			IIMailDeliveryRule rule = (IIMailDeliveryRule)Session["CurrentRule"];
			IIMailDeliveryRuleConditionCollection conditions = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
			
			int conditionsMax = conditions.Count;
			for(int i = 0; i < conditionsMax; i++)
			{
				if(uwgRulesEdit.DisplayLayout.Rows[i].Selected == true)
				{

					try
					{
						int index = (i+1);
						int previousIndex = index - 2;
						if (previousIndex <= 0)
						{
							lblError2.Text = "The item cannot be moved up.";
						}
						else
						{
							conditions.Swap( index, previousIndex );						
							int movedRowIndex = previousIndex - 1;
							
							PopulateGrid();						
							uwgRulesEdit.DisplayLayout.Rows[movedRowIndex].Selected =true;
							uwgRulesEdit.DisplayLayout.Rows[movedRowIndex].Activated=true;
							break;
						}
					}
					catch (Exception ex)
					{
						Response.Write(ex);
					}
				}
			}
		}

		/// <summary>
		/// Swaps the selected entry with the one two places down. It is refused for the last entry
		/// or when index+2 passes the row count. Example: with 5 rows, index 3 swaps with 5 and
		/// grid row 4 is selected. The collection is updated right after the swap.
		/// </summary>
		private void btnMoveDown_Click(object sender, System.EventArgs e)
		{
			IMailDeliveryRuleCollection ruleCollection = (IMAILAPILib.IMailDeliveryRuleCollection)Session["RuleCollection"];
			IIMailDeliveryRule rule = (IIMailDeliveryRule)Session["CurrentRule"];
			IIMailDeliveryRuleConditionCollection conditions = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
			int conditionsMax = conditions.Count;
			
			for(int i = 0; i < conditionsMax; i++)
			{
				if(uwgRulesEdit.DisplayLayout.Rows[i].Selected == true)
				{
					try
					{
						int index = (i+1);
						int switchWithThisIndex = index + 2;
						int maxRowsInUwg = uwgRulesEdit.Rows.Count;

						if( (index == conditionsMax) || (switchWithThisIndex > maxRowsInUwg))
						{
							lblError2.Text = "The item cannot be moved down.";
						}
						else
						{
							conditions.Swap( index, switchWithThisIndex );						
							ruleCollection.Update();
							
							int movedRowIndex = switchWithThisIndex - 1;
							
							PopulateGrid();						
							uwgRulesEdit.DisplayLayout.Rows[movedRowIndex].Selected =true;
							uwgRulesEdit.DisplayLayout.Rows[movedRowIndex].Activated=true;
							break;
						}
					}
					catch (Exception ex)
					{
						Response.Write(ex);
					}
				}
			}
		}

		/// <summary>
		/// Appends an AND entry, stored as a condition whose SearchString is "AND". PersistValues
		/// runs first because PopulateGrid reloads the text boxes from the rule. This is allowed
		/// only on an odd row count, i.e. right after a term, the same rule PopulateGrid uses to
		/// enable the button.
		/// </summary>
		private void btnInsertAnd_Click(object sender, System.EventArgs e)
		{
			PersistValues();
			int totalConditions = uwgRulesEdit.DisplayLayout.Rows.Count;
			int oddOrEven = totalConditions%2;
			if (oddOrEven != 0)
			{
				IIMailDeliveryRule rule = (IIMailDeliveryRule)Session["CurrentRule"];
				IIMailDeliveryRuleConditionCollection conditions = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
				IIMailDeliveryRuleCondition conditionAND = (IIMailDeliveryRuleCondition)conditions.CreateDeliveryRuleCondition();
				conditionAND.SearchString = "AND" ;
				conditions.Add(conditionAND);
				PopulateGrid();
				conditionAND = null;
			}
			else
			{
				lblError2.Text = "You cannot stack AND-OR conditions.";
			}
		}
		

		/// <summary>
		/// Same as btnInsertAnd_Click, but the appended entry's SearchString is "OR".
		/// </summary>
		private void btnInsertOr_Click(object sender, System.EventArgs e)
		{
			PersistValues();
			int totalConditions = uwgRulesEdit.DisplayLayout.Rows.Count;
			int oddOrEven = totalConditions%2;
			if (oddOrEven != 0)
			{
				IIMailDeliveryRule rule = (IIMailDeliveryRule)Session["CurrentRule"];
				IIMailDeliveryRuleConditionCollection conditions = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
				IIMailDeliveryRuleCondition conditionOR = (IIMailDeliveryRuleCondition)conditions.CreateDeliveryRuleCondition();
				conditionOR.SearchString = "OR" ;
				conditions.Add(conditionOR);
				PopulateGrid();
				conditionOR = null;
			}
			else
			{
				lblError2.Text = "You cannot stack AND-OR conditions.";
			}
		}

		
		/// <summary>
		/// Saves the typed values into the session rule and passes the same rule id on to the
		/// condition page. The session rule is kept, so Page_Load reuses it if this page is
		/// requested again.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			PersistValues();
			Response.Redirect("RuleCondition.aspx?id="+ Request.QueryString["id"]);
		}

		
		/// <summary>
		/// Sends the selected entry to the AND/OR editor or the term editor, chosen by its
		/// SearchString, with conditionId set to the condition's own Index.
		/// </summary>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			string id = Request.QueryString["id"];
			IIMailDeliveryRule rule = (IIMailDeliveryRule)Session["CurrentRule"];
			IIMailDeliveryRuleConditionCollection conditions = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
			for( int i = 0; i < conditions.Count; i++)
			{
				if(uwgRulesEdit.DisplayLayout.Rows[i].Selected == true)
				{

					IIMailDeliveryRuleCondition condition = (IIMailDeliveryRuleCondition) conditions[ (i+1) ];
					int indexString = condition.Index;
					if(condition.SearchString == "AND" || condition.SearchString =="OR")
					{	
						int index = i+1;
						
						index.ToString();
						PersistValues();
						Response.Redirect("RuleConditionAndOrEdit.aspx?id="+ id + "&conditionId=" + indexString);
					}
					else
					{
						int index = i+1;
					 
						
						index.ToString();
						PersistValues();
						Response.Redirect("RuleConditionEdit.aspx?id="+ id + "&conditionId=" + indexString);
					}
				}
			}
		}
	}
}
