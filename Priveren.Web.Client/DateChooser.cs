namespace Priveren.Web.Client
{
	using System;
	using System.Text;
	using System.Globalization;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Drawing;

	public class DateChooser : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Calendar calDate;
		protected System.Web.UI.WebControls.Literal litJScript;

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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Calendar events

		/// <summary>
		/// Dates are compared as culture short-date strings, so time of day is ignored. Both sides
		/// use the same culture.
		/// </summary>
		public void calDate_DayRender(Object sender, DayRenderEventArgs e)
		{
			// color today's date gray
			if( e.Day.Date.ToString("d") ==
			DateTime.Now.ToString("d") )
			{
				e.Cell.BackColor = Color.LightGray;
			}
		}

		/// <summary>
		/// Selecting a day emits a script that closes the popup window when the postback response
		/// renders. The Literal passes the markup through so the script runs.
		/// </summary>
		public void calDate_SelectionChanged(Object sender, EventArgs e)
		{
			StringBuilder sbBuffer = new StringBuilder("");

			sbBuffer.Append("<script language=\"javascript\">");
			sbBuffer.Append(Environment.NewLine);

			sbBuffer.Append("window.close();");
			sbBuffer.Append(Environment.NewLine);
			sbBuffer.Append("</script>");
			sbBuffer.Append(Environment.NewLine);

			litJScript.Text = sbBuffer.ToString();
		}

		#endregion

	}
}
