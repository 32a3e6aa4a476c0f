/*
 * Tests of the rules pages that log in, post form fields and read cells of the rendered rules
 * grid. AddRule builds a rule with one condition through several submissions, and Row finds that
 * rule's grid row from the page HTML. Rule names get a tick-count suffix so that rules stored for
 * the same account in earlier runs do not match. The tests read cells by their "rc_<row>_<column>"
 * ids.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>Delivery rules through the IMail API stand-in, over HTTP as a browser does.</summary>
	public class RulesTests
	{
		/// <summary>Adds the rule "subject contains text: move to folder" through RulesAdd, RuleCondition and RulesEdit.</summary>
		private static Browser AddRule(Browser b, string name, string text)
		{
			b.Get("Rules.aspx");
			Forms.Submit(b, "__EVENTTARGET", "lnkNew");
			Forms.Submit(b, "txtRuleName", name, "ddlAction", "0", "txtTarget", "Junk", "btnAdd", "Add Condition");
			// Search location "1" is the condition the first test expects to be listed as Subject
			// contains.
			Forms.Submit(b, "nSearchLocation", "1", "sSearchString", text, "__EVENTTARGET", "lnkSave");
			Forms.Submit(b, "__EVENTTARGET", "lnkSave");
			// After the final save the browser is expected back on Rules.aspx.
			Assert.EndsWith("/Rules.aspx", b.Url.AbsolutePath);
			return b;
		}

		/// <summary>The grid row of the rule called name on Rules.aspx, -1 if none.</summary>
		private static int Row(Browser b, string name)
		{
			// The cell id's row number is captured from a match like uwgRulesrc_4_1 with iv set to
			// two spaces and the name, giving 4; the name goes into the pattern unescaped, and the
			// names used here are letters and digits.
			Match m = Regex.Match(b.Html, "uwgRulesrc_(\\d+)_1\"[^>]* iv=\"  " + name + "\"");
			return m.Success ? int.Parse(m.Groups[1].Value) : -1;
		}

		/// <summary>The conditions shown for the rule in row n.</summary>
		private static string Conditions(Browser b, int n)
		{
			return b.Text("uwgRulesrc_" + n + "_3").Trim();
		}

		[Fact]
		public void AddedRuleIsListedAndKeptAfterANewLogin()
		{
			string name = "Add" + DateTime.Now.Ticks;
			AddRule(Forms.LogIn("alice", "alice-pw"), name, "X");
			// A second login checks that the rule is still listed in a new session.
			Browser b = Forms.LogIn("alice", "alice-pw");
			b.Get("Rules.aspx");
			int row = Row(b, name);
			Assert.Equal("Move To Mailbox", b.Text("uwgRulesrc_" + row + "_2").Trim());
			Assert.Equal("Subject contains \"X\"", Conditions(b, row));
			Assert.Equal("Junk", b.Text("uwgRulesrc_" + row + "_4").Trim());
		}

		[Fact]
		public void CancelledNewRuleLeavesEditToTheChosenRule()
		{
			string name = "Cancel" + DateTime.Now.Ticks;
			Browser b = AddRule(Forms.LogIn("alice", "alice-pw"), name, "Y");
			Forms.Submit(b, "__EVENTTARGET", "lnkNew");
			Forms.Submit(b, "__EVENTTARGET", "lnkCancel");
			// The grid's posted value selects the rule's row before the edit link is submitted.
			Forms.Submit(b, "__EVENTTARGET", "lnkEdit", "uwgRules", Forms.SelectRow(Row(b, name)));
			Assert.Equal(name, Forms.Value(b, "txtRuleName"));
			// The edit grid shows the condition text in row 0, column 3, with two leading spaces.
			Assert.Equal("  Y", b.Text("uwgRulesEditrc_0_3"));
		}

		[Fact]
		public void RuleWithoutAConditionIsNotSaved()
		{
			Browser b = Forms.LogIn("alice", "alice-pw");
			b.Get("RulesAdd.aspx");
			Forms.Submit(b, "txtRuleName", "None", "__EVENTTARGET", "lnkSave");
			Assert.Equal("Rule cannot be saved until at least one condition exists.", b.Text("lblError2"));
		}

		[Fact]
		public void EditedConditionsAndOrAreSaved()
		{
			string name = "Edit" + DateTime.Now.Ticks;
			Browser b = AddRule(Forms.LogIn("alice", "alice-pw"), name, "X");
			Forms.Submit(b, "__EVENTTARGET", "lnkEdit", "uwgRules", Forms.SelectRow(Row(b, name)));
			Forms.Submit(b, "btnInsertAnd", "Insert AND");
			Forms.Submit(b, "btnAdd", "Add");
			Forms.Submit(b, "nSearchLocation", "0", "sSearchString", "boss@example.test", "bContains", "1", "__EVENTTARGET", "lnkSave");
			// Row 1 of the edit grid is the inserted AND, which the next save changes to OR; row 2
			// is the added condition.
			Forms.Submit(b, "btnEdit", "Edit", "uwgRulesEdit", Forms.SelectRow(1));
			Forms.Submit(b, "__EVENTTARGET", "lnkSave");
			Assert.Equal("AND", b.Text("uwgRulesEditrc_1_3"));
			Forms.Submit(b, "btnEdit", "Edit", "uwgRulesEdit", Forms.SelectRow(1));
			Forms.Submit(b, "nAndOr", "OR", "__EVENTTARGET", "lnkSave");
			Forms.Submit(b, "btnEdit", "Edit", "uwgRulesEdit", Forms.SelectRow(2));
			Forms.Submit(b, "sSearchString", "chief@example.test", "__EVENTTARGET", "lnkSave");
			Forms.Submit(b, "__EVENTTARGET", "lnkSave");
			Assert.Equal("Subject contains \"X\" OR From does not contain \"chief@example.test\"", Conditions(b, Row(b, name)));
		}

		[Fact]
		public void RulesMoveUpAndDownAndDelete()
		{
			string first = "First" + DateTime.Now.Ticks, second = "Second" + DateTime.Now.Ticks;
			Browser b = AddRule(AddRule(Forms.LogIn("alice", "alice-pw"), first, "A"), second, "B");
			int row = Row(b, first);
			// The second rule starts at row + 1, and moving it up should put it at row.
			Forms.Submit(b, "__EVENTTARGET", "lnkMoveUp", "uwgRules", Forms.SelectRow(row + 1));
			Assert.Equal(row, Row(b, second));
			// Move down is posted without a row value, and the test expects the second rule back
			// at row + 1.
			Forms.Submit(b, "__EVENTTARGET", "lnkMoveDown");
			Assert.Equal(row + 1, Row(b, second));
			// After the first rule is deleted, the second rule should move up into its row.
			Forms.Submit(b, "__EVENTTARGET", "lnkDelete", "uwgRules", Forms.SelectRow(row));
			Assert.Equal(-1, Row(b, first));
			Assert.Equal(row, Row(b, second));
		}
	}
}
