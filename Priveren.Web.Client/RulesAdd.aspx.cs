/*
 * Starts a new delivery rule and keeps it in session while its details are entered. Page_Load
 * creates the rule from the user's rule collection only when Session["CurrentRule"] is empty, and
 * stores both the collection and the rule, so the same draft is reused on postbacks and later
 * visits. btnAdd_Click adds the draft to the stored collection, copies the form values onto it,
 * and moves to RuleCondition.aspx with its Index. lnkCancel_Click drops both session entries.
 */
using System;
using System.Data;
using Priveren.Web;
using Priveren.Web.Common;
using Priveren.Web.Resources;
using IMAILAPILib;

namespace Priveren.Web.Client
{
	/// <summary>
	/// Summary description for RulesAdd.
	/// </summary>
	public class RulesAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblHeader;
		protected ImageLinkButton lnkSave;
		protected ImageLinkButton lnkCancel;
		protected System.Web.UI.WebControls.TextBox txtRuleName;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.HtmlControls.HtmlSelect ddlAction;
		protected System.Web.UI.HtmlControls.HtmlInputText txtTarget;
		protected System.Web.UI.WebControls.Label lblError2;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid uwgRulesAdd;


		private void Page_Load(object sender, System.EventArgs e)
		{
			IIMailDeliveryRule currentRuleExists = (IIMailDeliveryRule)Session["CurrentRule"];

			// An existing CurrentRule is left untouched, so form postbacks do not replace the
			// draft with a fresh rule.
			if (currentRuleExists ==  null)
			{
				IUser user = (IUser) Session["User"];

				IMAILAPILib.IIMailDeliveryRuleCollection rules = (IIMailDeliveryRuleCollection) user.User.DeliveryRules;
			
				Session["RuleCollection"] = rules;
				IIMailDeliveryRuleCollection thisRules = (IIMailDeliveryRuleCollection)Session["RuleCollection"];

				IMAILAPILib.IMailDeliveryRule newRule = (IMailDeliveryRule) rules.CreateDeliveryRule();
				IIMailDeliveryRuleConditionCollection conds = (IIMailDeliveryRuleConditionCollection) newRule.Conditions;
				Session["CurrentRule"] = newRule;

				IIMailDeliveryRule thisRule = (IIMailDeliveryRule) Session["CurrentRule"];
			}
		}

		
		/// <summary>
		/// Copies the form into the session rule; int.Parse throws when the action dropdown value
		/// is not an integer. The number is the same action code that Rules.GetActionString turns
		/// into a label.
		/// </summary>
		private void PersistValues()
		{
			IIMailDeliveryRule thisRule = (IIMailDeliveryRule) Session["CurrentRule"];
			thisRule.Name = txtRuleName.Text;
			thisRule.Action = int.Parse(ddlAction.Value);
			thisRule.Destination = txtTarget.Value;
		}

		/// <summary>
		/// Builds an empty ConditionList table with an Int32 Index column and string columns
		/// captioned Field, Comparison, Search Text and Match Case.
		/// </summary>
		private static DataTable CreateConditionsDataTable()
		{

			//  Create new DataTable.
			DataTable dtRuleConditions = new DataTable("ConditionList");

			// Create new DataColumn, set DataType, 
			// ColumnName and add to DataTable.
			DataColumn dcIndex = new DataColumn();
			dcIndex.DataType = System.Type.GetType("System.Int32");
			dcIndex.ColumnName = "Index";
			dcIndex.ReadOnly = true;
			dtRuleConditions.Columns.Add(dcIndex);

			// Create searchLocation column.
			DataColumn dcSearchLocation = new DataColumn();
			dcSearchLocation.DataType = System.Type.GetType("System.String");
			dcSearchLocation.ColumnName = "SearchLocation";
			dcSearchLocation.Caption = "Field";
			dcSearchLocation.ReadOnly = true;
			dtRuleConditions.Columns.Add(dcSearchLocation);

			// Create Contains column.
			DataColumn dcContains = new DataColumn();
			dcContains.DataType = System.Type.GetType("System.String");
			dcContains.ColumnName = "Contains";
			dcContains.Caption = "Comparison";
			dcContains.ReadOnly = true;
			dtRuleConditions.Columns.Add(dcContains);

			// Create searchString column.
			DataColumn dcSearchString = new DataColumn();
			dcSearchString.DataType = System.Type.GetType("System.String");
			dcSearchString.ColumnName = "SearchString";
			dcSearchString.Caption = "Search Text";
			dcSearchString.ReadOnly = true;
			dtRuleConditions.Columns.Add(dcSearchString);

			// Create MatchCase column.
			DataColumn dcMatchCase = new DataColumn();
			dcMatchCase.DataType = System.Type.GetType("System.String");
			dcMatchCase.ColumnName = "MatchCase";
			dcMatchCase.Caption = "Match Case";
			dcMatchCase.ReadOnly = true;
			dtRuleConditions.Columns.Add(dcMatchCase);


			// Return new DataTable.
			return dtRuleConditions;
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void lnkCancel_Click(object sender, System.EventArgs e)
		{
			// Removing both entries makes the next Page_Load build a new rule from the user's
			// current collection.
			Session.Remove("CurrentRule");
			Session.Remove("RuleCollection");
			Response.Redirect("Rules.aspx?id=" + Request.QueryString["id"]);
		}

		private void lnkSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				// With no rows in the conditions grid, the save only shows an error and stays on
				// the page.
				if (uwgRulesAdd.Rows.Count == 0)
				{
					lblError2.Text = "Rule cannot be saved until at least one condition exists.";
				}
			} 
			catch (Exception thisError) 
			{
				Response.Write(thisError);
			}	

	
		}

		/// <summary>
		/// Page_Load sets Session["RuleCollection"] only when it creates the draft. The draft is
		/// added to the collection before PersistValues runs, and rule.Index is read after both
		/// steps.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			IIMailDeliveryRuleCollection rules = (IIMailDeliveryRuleCollection)Session["RuleCollection"];
			IIMailDeliveryRule rule = (IIMailDeliveryRule) Session["CurrentRule"];
			rules.Add(rule);
			PersistValues();
			Response.Redirect("RuleCondition.aspx?id=" + rule.Index);
		}
	}
}
