/*
 * Lets a user choose whether a condition of the delivery rule held in session joins with AND or
 * OR, storing the choice as the condition's SearchString. Both handlers look up the rule in
 * Session["CurrentRule"] and the condition by the conditionId query value. Page_Load shows the
 * stored value in the dropdown, and lnkSave_Click writes the selection back before returning to
 * RulesEdit.aspx.
 */
using System;
using Priveren.Web;
using Priveren.Web.Common;
using Priveren.Web.Resources;

using IMAILAPILib;

namespace Priveren.Web.Client
{
	/// <summary>
	/// Summary description for RuleConditionAndOrEdit.
	/// </summary>
	public class RuleConditionAndOrEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblHeader;
		protected System.Web.UI.HtmlControls.HtmlSelect nAndOr;
		protected System.Web.UI.WebControls.LinkButton lnkSave;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			string id = Request.QueryString["id"];
			string conditionId = Request.QueryString["conditionId"];

			// The rule must already be stored in session before this page is opened.
			IIMailDeliveryRule rule = (IIMailDeliveryRule)Session["CurrentRule"];
			IIMailDeliveryRuleConditionCollection conds = (IIMailDeliveryRuleConditionCollection)rule.Conditions;
			IIMailDeliveryRuleCondition condition = (IIMailDeliveryRuleCondition)conds.Item(conditionId);
			// Presetting only on the first request keeps a posted-back selection intact for
			// lnkSave_Click. Any SearchString other than "OR" selects index 0.
			if (!Page.IsPostBack)
				if (condition.SearchString == "OR")
				{
					nAndOr.SelectedIndex=1;
				}
				else
				{
					nAndOr.SelectedIndex=0;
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
			this.lnkSave.Click += new System.EventHandler(this.lnkSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void lnkSave_Click(object sender, System.EventArgs e)
		{
			string id = Request.QueryString["id"];
			string conditionId = Request.QueryString["conditionId"];

			IIMailDeliveryRule rule = (IIMailDeliveryRule) Session["CurrentRule"];
			IIMailDeliveryRuleConditionCollection conds = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
			IIMailDeliveryRuleCondition condition = (IIMailDeliveryRuleCondition) conds.Item(conditionId);
			// Index 1 maps to "OR" and index 0 to "AND", mirroring Page_Load. Any other index
			// saves nothing and leaves the user on this page.
			if (nAndOr.SelectedIndex == 1)
			{
				condition.SearchString="OR";
				// Passing id back lets RulesEdit.aspx reopen the same rule.
				Response.Redirect("RulesEdit.aspx?id=" + id);

			}
			else if (nAndOr.SelectedIndex == 0)
			{
				condition.SearchString="AND";
				Response.Redirect("RulesEdit.aspx?id=" + id);

			}

		}


	}
}
