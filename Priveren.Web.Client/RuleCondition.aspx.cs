#region Using directives

using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using IMAILAPILib;			// Interop assembly sits in the BIN, needs local copy for easy referencing

#endregion

namespace Priveren.Web.Client
{
	/// <summary>
	/// Adds a condition to the current delivery rule
	/// </summary>
	public class RuleCondition : System.Web.UI.Page
	{
		/// <summary>
		/// Label that represents rule condition header
		/// </summary>
		protected System.Web.UI.WebControls.Label lblHeader;
		/// <summary>
		/// Link button to save the rule
		/// </summary>
		protected System.Web.UI.WebControls.LinkButton lnkSave;
		/// <summary>
		/// Link button to cancel the rule
		/// </summary>
		protected System.Web.UI.WebControls.LinkButton lnkCancel;
		/// <summary>
		/// Radio button to select whether to 'contain' or 'not contain'
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList bContains;
		/// <summary>
		/// HTML list to select the search location
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlSelect nSearchLocation;
		/// <summary>
		/// Html input text to specify the search string
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputText sSearchString;
		/// <summary>
		/// Label to display any error message
		/// </summary>
		protected System.Web.UI.WebControls.Label lblError;
		/// <summary>
		/// Check box to enable match case option
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox bMatchCase;
		/// <summary>
		/// RadioButton List to select comparison method
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList radComparison;
	
	
		/// <summary>
		/// Nothing is pre-filled; the form starts from its markup defaults on every request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.lnkSave.Click += new System.EventHandler(this.lnkSave_Click);
			this.lnkCancel.Click += new System.EventHandler(this.lnkCancel_Click);

		    this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// This method handles cancel button click event
		/// </summary>
		/// <param name="sender">Link button for cancel a rule condition</param>
		/// <param name="e">It has no meaning</param>
		private void lnkCancel_Click(object sender, System.EventArgs e)
		{
			// Returns to the rule editor for the same id without touching the session rule.
			Response.Redirect("RulesEdit.aspx?id=" + Request.QueryString["id"]);			
		}

		/// <summary>
		/// This method handles save button click event
		/// </summary>
		/// <param name="sender">link button object for saving rule condition</param>
		/// <param name="e">it has no meaning</param>
		private void lnkSave_Click(object sender, System.EventArgs e)
		{
			// Stays true while the condition could not be saved
			bool bContinue = true;
			try{
			
				// get rule id & rule object
				string id = Request.QueryString["id"];
				// Set by RulesEdit or RulesAdd. If it is absent, the calls below throw and the
				// exception text is written out instead of redirecting.
				IIMailDeliveryRule rule = (IIMailDeliveryRule) Session["CurrentRule"];

				// get collection & new condition
				IIMailDeliveryRuleConditionCollection collection = (IIMailDeliveryRuleConditionCollection) rule.Conditions;
				// The new condition joins the rule only through collection.Add below, so a
				// rejected search string leaves the rule unchanged.
				IIMailDeliveryRuleCondition newCondition = (IIMailDeliveryRuleCondition) collection.CreateDeliveryRuleCondition();
				
				// figure out which radio button is selected
				if(bContains.SelectedIndex == 1)
					newCondition.Contains = false;
				else
					newCondition.Contains = true;

				// add in rest of condition data
				newCondition.MatchCase = bMatchCase.Checked;
				// This stores the list position, so the option order in nSearchLocation must match
				// the codes RulesEdit.GetFieldString maps (0 From Address through 5 Header Text).
				newCondition.SearchLocation = nSearchLocation.SelectedIndex;
				// Whitespace-only input counts as blank, and the trimmed text is what gets stored.
				if(sSearchString.Value.Trim() == "")
					lblError.Text = "Search string cannot be left blank.";
				else
				{
					newCondition.SearchString = sSearchString.Value.Trim();
					collection.Add(newCondition);
					bContinue = false;
				}

				// Return the user to rule list page
				if(!bContinue)
					Response.Redirect("RulesEdit.aspx?id=" + id);
			}
			catch(Exception ex)
			{
				Response.Write(ex);	
			}
		}
	}
}
