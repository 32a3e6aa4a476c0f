using System.Web.UI;
using System.Web.UI.WebControls;
using Priveren.Web.Client;

namespace Priveren.Web.Controls
{
	/// <summary>
	/// This class provides the simple table style default layout for the <see cref="Pager"/>
	/// control.  This will instantiate an HTML table layout to the container or control that
	/// is currently selecting for hosting the proper layout.  Any control used should contain 
	/// the following properties:
	/// ImageLinkButton Next, ImageLinkButton First, ImageLinkButton Last, ImageLinkButton Previous,
	/// Panel Pager, Label PageCount, DropDownList PageSelector
	/// </summary>
	public class DefaultPagerLayout : ITemplate
	{
		/// <summary>
		/// These controls are built once per instance, so each call to InstantiateIn places these
		/// same objects in the given container.
		/// </summary>
		private ImageLinkButton Next;
		private ImageLinkButton First;
		private ImageLinkButton Last;
		private ImageLinkButton Previous;
		
		private Panel Pager;
		private Label PageCount;
		private DropDownList PageSelector;
		/// <summary>
		/// Default constructor for the default layout
		/// </summary>
		public DefaultPagerLayout()
		{
			Next = new ImageLinkButton();	First = new ImageLinkButton();
			Last = new ImageLinkButton();	Previous = new ImageLinkButton();
			Pager = new Panel();		PageCount = new Label();
			PageSelector = new DropDownList();

			// These IDs are the names Pager.InstantiateTemplate looks up with FindControl; a
			// renamed ID leaves that part of the pager unwired.
			Next.ID = "Next"; Next.Text = "Next"; Next.ImageLinkButtonMode = ImageLinkButtonMode.Text;
			First.ID = "First"; First.Text = "First"; First.ImageLinkButtonMode = ImageLinkButtonMode.Text;
			Last.ID = "Last"; Last.Text="Last"; Last.ImageLinkButtonMode = ImageLinkButtonMode.Text;
			Previous.ID = "Previous"; Previous.Text="Previous"; Previous.ImageLinkButtonMode = ImageLinkButtonMode.Text;
			Pager.ID = "Pager"; PageCount.ID = "PageCount";
			// AutoPostBack makes a new selection post back at once, so the pager's
			// SelectedIndexChanged handler runs without a separate button.
			PageSelector.ID = "PageSelector"; PageSelector.AutoPostBack = true;
		}
		/// <summary>
		/// Implemented method of ITemplate to instantiate the actual layout.
		/// </summary>
		/// <param name="control">The parent which will be instantiating this instance of DefaultPagerLayout</param>
		public void InstantiateIn(Control control)
		{
			// Clearing first leaves the new table as the container's only child.
			control.Controls.Clear();

			Table pagingTable			= new Table();
			TableRow pagingRow			= new TableRow();
			TableCell leftCell		= new TableCell();
			TableCell centerCell	= new TableCell();
			TableCell rightCell		= new TableCell();

			pagingTable.BorderWidth	= System.Web.UI.WebControls.Unit.Pixel(0);
			pagingTable.CellSpacing	= 1;
			pagingTable.CellPadding	= 1;
			pagingTable.Width				= System.Web.UI.WebControls.Unit.Percentage(100);
	
			pagingTable.Rows.Add(pagingRow);

			leftCell.HorizontalAlign = HorizontalAlign.Left;
			leftCell.Controls.Add(PageCount);
			pagingRow.Cells.Add(leftCell);

			centerCell.HorizontalAlign = HorizontalAlign.Center;
			centerCell.Controls.Add(First);
			centerCell.Controls.Add(Previous);
			centerCell.Controls.Add(Next);
			centerCell.Controls.Add(Last);
			
			pagingRow.Cells.Add(centerCell);

			rightCell.HorizontalAlign = HorizontalAlign.Right;
			rightCell.Controls.Add(PageSelector);
			pagingRow.Cells.Add(rightCell);

			// RightCell is used for the paging controls
			rightCell				= new TableCell();
			// Reassigning the variable creates a fourth cell; the selector cell already added
			// stays in the row.
			rightCell.HorizontalAlign = HorizontalAlign.Right;
			rightCell.Controls.Add(Pager);
			pagingRow.Cells.Add(rightCell);

			control.Controls.Add(pagingTable);
		}
	}
}
