/*
 * Checks that UltraWebGrid's selection survives a render and post-back round-trip in memory. Over
 * HTTP, it checks that the message list keeps its column captions and clipped cells across
 * repeated sort post-backs.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Infragistics.WebUI.UltraWebGrid;
using Xunit;

namespace Priveren.Tests
{
	/// <summary>UltraWebGrid's selection post-back: what the grid renders in its hidden field, LoadPostData reads.</summary>
	public class GridTests
	{
		[Fact]
		public void RenderedSelectionPostsBackToSelectedRows()
		{
			DataTable table = new DataTable("MsgList");
			table.Columns.Add("SeqNo", typeof(int));
			for (int i = 0; i < 4; i++)
				table.Rows.Add(i + 10);
			UltraWebGrid grid = new UltraWebGrid();
			grid.ID = "uwg";
			grid.DataSource = table;
			grid.DataBind();
			// The rows hold 10 to 13, so selecting indices 1 and 3 should post back the values 11
			// and 13.
			grid.DisplayLayout.Rows[1].Selected = true;
			grid.DisplayLayout.Rows[3].Selected = true;
			StringWriter html = new StringWriter();
			grid.RenderControl(new HtmlTextWriter(html));
			// The hidden input named uwg carries the client-side state; its value is HTML-decoded,
			// as a browser would submit it.
			string posted = HttpUtility.HtmlDecode(Regex.Match(html.ToString(), "name=\"uwg\" id=\"uwg\" value=\"([^\"]*)\"").Groups[1].Value);

			// Clearing the selection before loading the posted value means only the rendered
			// hidden field can restore it.
			grid.DisplayLayout.Rows[1].Selected = false;
			grid.DisplayLayout.Rows[3].Selected = false;
			NameValueCollection form = new NameValueCollection();
			form["uwg"] = posted;
			Assert.True(((IPostBackDataHandler)grid).LoadPostData("uwg", form));
			((IPostBackDataHandler)grid).RaisePostDataChangedEvent();

			Assert.Equal(2, grid.DisplayLayout.SelectedRows.Count);
			Assert.Equal("11", grid.DisplayLayout.SelectedRows[0].Cells[0].Text);
			Assert.Equal("13", grid.DisplayLayout.SelectedRows[1].Cells[0].Text);
		}

		[Fact]
		public void CaptionsStayAndCellsClipAfterPostBacks()
		{
			MessageListTests.Mail(null, null, "grid " + MessageListTests.Tag());
			Browser b = MessageListTests.Open("alice", "INBOX");
			// Two passes check that a second post-back, not only the first, keeps the header
			// captions and the overflow style.
			for (int i = 0; i < 2; i++)
			{
				Forms.Submit(b, "__EVENTTARGET", "uwgMsgList", "__EVENTARGUMENT", "Sort:0_4");
				Assert.Contains("Received", b.Text("uwgMsgListc_0_5"));
				Assert.DoesNotContain("Flags", b.Text("uwgMsgListc_0_1"));
				Assert.Matches("<td id=\"uwgMsgListrc_0_3\" style=\"[^\"]*overflow:hidden;", b.Html);
			}
		}
	}
}
