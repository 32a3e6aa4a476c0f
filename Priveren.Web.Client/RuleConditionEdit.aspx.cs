/*
 * Edits one condition of the rule held in Session["CurrentRule"], picked by the conditionId query
 * value. PopulateFields copies the condition's MatchCase, SearchLocation, SearchString and
 * Contains into the form only on the first request, so postbacks keep what the user typed.
 * lnkSave_Click writes the form back onto the same session object and returns to RulesEdit.aspx
 * with the id query value. lnkCancel_Click returns without writing anything.
 */
using System;
using Priveren.Web;
using Priveren.Web.Common;
using Priveren.Web.Resources;

using IMAILAPILib;

namespace Priveren.Web.Client
{
	/// <summary>
	/// Summary description for RuleConditionEdit.
	/// </summary>
	public class RuleConditionEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblHeader;
		protected System.Web.UI.WebControls.LinkButton lnkSave;
		protected System.Web.UI.WebControls.LinkButton lnkCancel;
		protected System.Web.UI.WebControls.RadioButtonList bContains;
		protected System.Web.UI.HtmlControls.HtmlSelect nSearchLocation;
		protected System.Web.UI.HtmlControls.HtmlInputText sSearchString;
		protected System.Web.UI.WebControls.Label lblError;
		protected System.Web.UI.WebControls.CheckBox bMatchCase;
		protected System.Web.UI.WebControls.RadioButtonList radComparison;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
				PopulateFields();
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void PopulateFields()
		{
			string conditionId = Request.QueryString["conditionId"];
			string id = Request.QueryString["id"];

			IUser user = (IUser) Session["User"];

			IMAILAPILib.IIMailDeliveryRuleCollection rules = (IIMailDeliveryRuleCollection) user.User.DeliveryRules;
			IIMailDeliveryRule rule = (IIMailDeliveryRule) Session["CurrentRule"];
			IIMailDeliveryRuleConditionCollection conds = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
			IIMailDeliveryRuleCondition condition = (IIMailDeliveryRuleCondition) conds.Item(conditionId);
			bMatchCase.Checked = condition.MatchCase;
			// SearchLocation is used directly as the dropdown index, so the option order must
			// match its numeric values: a stored 2 selects the third option.
			nSearchLocation.SelectedIndex = condition.SearchLocation;
			sSearchString.Value = condition.SearchString;
			if (condition.Contains)
				bContains.SelectedValue="0";
			else
				bContains.SelectedValue="1";

		}


		/// <summary>
		/// Returns to RulesEdit.aspx with the same id and leaves the session condition as it was.
		/// </summary>
		private void lnkCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("RulesEdit.aspx?id=" + Request.QueryString["id"]);
		}

		private void lnkSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				string id = Request.QueryString["id"];
				string conditionId = Request.QueryString["conditionId"];

				IUser user = (IUser) Session["User"];

				IMAILAPILib.IIMailDeliveryRuleCollection rules = (IIMailDeliveryRuleCollection) user.User.DeliveryRules;
				IIMailDeliveryRule rule = (IIMailDeliveryRule) Session["CurrentRule"];
				IIMailDeliveryRuleConditionCollection conds = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
				IIMailDeliveryRuleCondition condition = (IIMailDeliveryRuleCondition) conds.Item(conditionId);
				int i = condition.Index; 
				

				// Only index 1 clears Contains; index 0, and -1 when nothing is selected, set it
				// to true.
				if (bContains.SelectedIndex == 1)
					condition.Contains=false;
				else
					condition.Contains=true;
				condition.MatchCase = bMatchCase.Checked;
				condition.SearchLocation = nSearchLocation.SelectedIndex;

				// A blank or whitespace-only search string shows the error and stays on the page,
				// but Contains, MatchCase and SearchLocation have already been written to the
				// session's condition above. A valid value is stored trimmed, so "  spam " becomes
				// "spam".
				if (sSearchString.Value.Trim() == "")
				{
					lblError.Text=  "Search string can not be left blank.";
				}
				else
				{
					condition.SearchString = sSearchString.Value.Trim();
					Response.Redirect("RulesEdit.aspx?id=" + id);

				}



			} 
			catch (Exception thisError) 
			{
				Response.Write(thisError);
			}	

	
		}


	}
}
