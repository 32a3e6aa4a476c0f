using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using Priveren.Web.Client;

namespace Priveren.Web.Controls
{
	/// <summary>
	/// Delegate that occurs when the page changes on the pager.  Serves as the main event
	/// for consumers of the pager to handle page navigation.  Receives a <see cref="PageChangedEventArgs"/> object.
	/// </summary>
	public delegate void PageDelegate(object sender, PageChangedEventArgs pageargs);
	/// <summary>
	/// The PagerEventArgs class is just a wrapper around the new page that is clicked on.
	/// </summary>
	public class PageChangedEventArgs : System.EventArgs
	{
		private int newpage;
		/// <summary>
		/// This stays null when the one-argument constructor is used; GoToPage always passes
		/// PagedEventInvoker.Pager.
		/// </summary>
		private Enum invoker;
		/// <summary>
		/// Basic, plain constructor that takes the integer value of the new page.  The EventInvoker will be set
		/// to null because only a simple numeric value is being used.
		/// </summary>
		/// <param name="newpage"></param>
		public PageChangedEventArgs(int newpage)
		{
			this.newpage = newpage;
		}
		/// <summary>
		/// Fancy constructor that takes the PagedEventInvoker.  This should ALWAYS be set to PagedEventInvoker.Pager to prevent
		/// an infinite loop.  This constructor only exists to provide an easy to use API to set the newpage value in your
		/// subscribing functions.  It is advised that you use the GotoPage(int newpage) function of the Pager to navigate to a
		/// particular page.
		/// </summary>
		/// <param name="newpage">The new page to set</param>
		/// <param name="invoker">The Enum value that signifies that the Control that invoked the new page value is the Pager itself. Should ONLY ever be PagedEventInvoker.Pager.</param>
		public PageChangedEventArgs(int newpage,PagedEventInvoker invoker)
		{
			this.newpage = newpage;
			this.invoker = invoker;
		}
		/// <summary>
		/// Gets the new page to be returned
		/// </summary>
		public int NewPage
		{ get { return newpage; } }
		/// <summary>
		/// Generally used to check the source of the <see cref="PageChanged"/>.  In most cases, this is NOT
		/// going to be set.  This should ONLY ever be PagedEventInvoker.Pager and is used to prevent a possible user input
		/// that could cause an infinite recursion loop.
		/// </summary>
		public Enum EventInvoker
		{ get { return invoker; } }
	}

	/// <summary>
	/// Pager is a custom Web Control that provides a means for displaying x number of records per page.
	/// This control was designed to work generically with most types of controls in the .Net environment, including
	/// 3rd party ones.
	/// </summary>
	public class Pager : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer
	{		
		protected ImageLinkButton First;
		protected ImageLinkButton Last;
		protected ImageLinkButton Next;
		protected ImageLinkButton Previous;
		protected System.Web.UI.WebControls.Style UnselectedPager;
		protected System.Web.UI.WebControls.Style SelectedPager;
		protected System.Web.UI.WebControls.Label PageNum;
		protected System.Web.UI.WebControls.Panel Holder;
		protected System.Web.UI.WebControls.Label PageCountHolder;
		protected System.Web.UI.WebControls.DropDownList PageSelectorHolder;
		/// <summary>
		/// The control to be bound to the pager, spoken of in the following documentation
		/// as the "BoundControl"
		/// </summary>
		private System.Web.UI.Control _boundcontrol;
		/// <summary>
		/// The name of the control to be used for binding the pager
		/// </summary>
		private string _bindcontrol;
		/// <summary>
		/// A reference to the DataSource property of the "BoundControl" via reflection.
		/// Useful if we want to alter the data that is being provided to the BoundControl
		/// based on the current page.
		/// </summary>
		private PropertyInfo _datasource;
		/// <summary>
		/// The reference to the layout we are to use when displaying the pager
		/// </summary>
		private ITemplate _layout;
		/// <summary>
		/// Reference to the container we are using that contains the layout instantiated
		/// </summary>
		private LayoutContainer _container;
		/// <summary>
		/// A collection of adapters to be used with the pager.  The idea is that 
		/// we can always extend what the pager can handle by creating a new
		/// IDataSourceAdapter to handle a new data source, including abandoning or redesigned
		/// data sources.
		/// </summary>
		private AdapterCollection _adapters;
		/// <summary>
		/// The builder selected for the data source of the bound control
		/// </summary>
		private AdapterBuilder _builder;
		/// <summary>
		/// Internal delegate, used by the external event handler to dispatch the
		/// PageChanged event.
		/// </summary>
		private PageDelegate _pagechanged;

		/// <summary>
		/// This event occurs when the user is navigating through a paged set of data and the
		/// page they are currently on changes.  This is the main event of the control in that
		/// this is how we decide where to get our data from and what page we want to get it from.
		/// </summary>
		public event PageDelegate PageChanged
		{
			add { _pagechanged += value; }
			remove { _pagechanged -= value; }
		}

		private EventHandler _dataUpdate;

		/// <summary>
		/// When the pager's data has been changed or altered in any way due to page navigation, 
		/// this event is triggered.
		/// </summary>
		public event EventHandler DataUpdate
		{
			add { _dataUpdate += value; }
			remove { _dataUpdate -= value; }
		}

		/// <summary>
		/// _results backs PagersToShow and _resultsperpage backs ResultsToShow; both are used as
		/// divisors and must stay above zero. A zero gives infinity or NaN, and Convert.ToInt32
		/// throws OverflowException.
		/// </summary>
		private int _results = 10;
		private int _resultsperpage = 10;
		/// <summary>
		/// Data sensitivity is used to determine whether to turn off all of the controls if the
		/// pager determines that there is nothing left to page through.  The default is true.
		/// </summary>
		private bool _isdatasensitive = true;
		/// <summary>
		/// The pager's constructor, initialize the adapters to be used by the control by default.
		/// If you want to extend the pager's capabilties to handle a new data source, this is 
		/// the place to put those extensions.
		/// </summary>
		public Pager()
		{
			// Both styles exist from construction, so link generation can merge them without a
			// null check.
			SelectedPager = new System.Web.UI.WebControls.Style();
			UnselectedPager = new System.Web.UI.WebControls.Style();
			_adapters = new AdapterCollection();
			// Only DataSet is registered by default; any other DataSource type needs an entry in
			// Adapters before the bound control data-binds.
			_adapters.Add(typeof(DataSet), new DataSetAdapterBuilder());
		}

		/// <summary>
		/// OnInit is inherited from the WebControl class.  This will instantiate the
		/// the layout, set up the events for the various pager controls in the layout,
		/// and also set up the BoundControl's binding events.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// The bound control is found through Parent, so it must be reachable there by OnInit.
			// BindToControl throws if it was never set.
			_boundcontrol = Parent.FindControl(BindToControl);
			// Hooking DataBinding lets the pager slice the data whenever the consumer calls
			// DataBind on the bound control.
			BoundControl.DataBinding += new EventHandler(BoundControl_DataBound);

			InstantiateTemplate();
			
			// The layout joins the control tree in OnInit, so its buttons exist before postback
			// events are processed.
			Controls.Add(_container);

			base.OnInit (e);
		}
		/// <summary>
		/// On a postback the page links are made again from the view state (TotalResults, CurrentPage),
		/// so that the one clicked is there to raise its Click.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			// This uses the same visibility rule as rendering, so links are rebuilt only when they
			// were shown.
			if (Page.IsPostBack && IsPagerVisible)
				GeneratePagers();
			base.OnLoad (e);
		}

		/// <summary>
		/// Get or set the Layout of the current pager.  This is how it contains the layout that we
		/// are going to be building our UI from.  Setting this value to something will detract some
		/// of the steps associated with the instantiation process.
		/// </summary>
		[TemplateContainer (typeof (LayoutContainer))]
		public ITemplate Layout
		{
			// With no Layout set, each read returns a new DefaultPagerLayout; InstantiateTemplate
			// reads it once.
			get { return (_layout != null) ? _layout : new DefaultPagerLayout(); }
			set { _layout = value; }
		}

		/// <summary>
		/// Gets the list of adapters provided to this control.  You can add to
		/// this collection in order to provide additional data source support to the 
		/// pager.  Use the Add method of AdapterCollection to continue enhancing the pager.
		/// </summary>
		public AdapterCollection Adapters { get { return _adapters; } }
		/// <summary>
		/// IsDataSensitive is used to determine whether or not the Pager should
		/// return an empty data set back if there is no data to provide or whether it should just
		/// leave the bound control with the last data that it had provided.
		/// </summary>
		public bool IsDataSensitive
		{
			get { return _isdatasensitive; }
			set { _isdatasensitive = value; }
		}
		/// <summary>
		/// This gets/sets the current page state.  The value retrieved or set is stored within the
		/// pager's ViewState.  The current page should ALWAYS be a number style value (integer), even
		/// if the user has only provided a 1 to 1 mapping of data.
		/// </summary>
		public int CurrentPage
		{
			get
			{
				// A missing or empty ViewState entry means page 1. The entry is kept as a string
				// and must parse as an int.
				string val = (string)ViewState["CurrentPage"];
				return (val != String.Empty && val != null) ? Int32.Parse(val) : 1;
			}
			set { ViewState["CurrentPage"] = value.ToString(); }
		}
		/// <summary>
		/// This property is used to get/set the name of the control that the pager is intended to
		/// maintain the paging sequence for.  This is the workhorse of the pager and must be set.  If
		/// this property is not set, the pager will not work.  This property must be set after the pager is added
		/// to the containing document.
		/// </summary>
		public string BindToControl
		{
			get
			{
				if (_bindcontrol == null)
					throw new NullReferenceException("You must bind to a control through the BindToControl property before you use the pager");
				return _bindcontrol;
			}
			set { _bindcontrol = value; }
		}
		/// <summary>
		/// This property simply provides easier accessor that has already been cast
		/// of the AdapterBuilder being used in the pager.
		/// </summary>
		private AdapterBuilder Builder
		{ get { return _builder; } }
		/// <summary>
		/// Easier accessor, already cast, to the First button provided in the instantiated layout.
		/// </summary>
		private ImageLinkButton FirstButton
		{ get { return First; } }
		/// <summary>
		/// Easier accessor, already cast, to the Last button provided in the instantiated layout.
		/// </summary>
		private ImageLinkButton LastButton
		{ get { return Last; } }
		/// <summary>
		/// Easier accessor, already cast, to the Previous button provided in the instantiated layout.
		/// </summary>
		private ImageLinkButton PreviousButton
		{ get { return Previous; } }
		/// <summary>
		/// Easier accessor, already cast, to the Next button provided in the instantiated layout.
		/// </summary>
		private ImageLinkButton NextButton
		{ get { return Next; } }
		/// <summary>
		/// The style used for pages not currently in view
		/// </summary>
		public System.Web.UI.WebControls.Style UnSelectedPagerStyle
		{ get { return UnselectedPager; } }
		/// <summary>
		/// The style used for the pager for the page currently in view
		/// </summary>
		public System.Web.UI.WebControls.Style SelectedPagerStyle
		{ get { return SelectedPager; } }
		/// <summary>
		/// Easier accessor, already cast, to the PageNumber Label provided in the instantiated layout
		/// </summary>
		public System.Web.UI.WebControls.Label PageNumberLabel
		{ get { return PageNum; } }
		/// <summary>
		/// How many pager links to show on the Page (i.e. 1,2,3,4 is NumResults = 4)
		/// </summary>
		public int PagersToShow
		{
			get { return _results; }
			set { _results = value; }
		}
		/// <summary>
		/// The total number of records the pager is managing.  Useful if the paged data is being fetched on a per
		/// page basis.  Indicates to the pager how many pages to calculate based on this value and the number of
		/// records to show on a page.
		/// </summary>
		public int TotalResults
		{ 
			get 
			{ 
				string val = (string)ViewState["TotalResults"];
				// Before the first bind this reads as 1. For any positive ResultsToShow that gives
				// one page, which hides the pager when data sensitive.
				return (val != String.Empty && val != null) ? Int32.Parse(val) : 1;
			}
			// SetupDataSource fills this from the adapter's count. Because it is in ViewState, it
			// sizes the pages on later postbacks without a rebind.
			set { ViewState["TotalResults"] = value.ToString(); }
		}
		/// <summary>
		/// Get/sets the number of results to show on each page of the pager.  This has no relationship
		/// to how many records the underlying data contains, just the number of rows displayed at a time.
		/// </summary>
		public int ResultsToShow
		{
			get { return _resultsperpage; }
			set { _resultsperpage = value; }
		}
		/// <summary>
		/// Calculates the maximum number of pages the pager can show.  Used to determine whether to
		/// enable/disable certain pager functions.
		/// </summary>
		private int TotalPagesToShow
		{
			// Example: 25 results at 10 per page gives ceiling(2.5) = 3 pages; 0 results gives 0
			// pages.
			get { return Convert.ToInt32(Math.Ceiling((double)TotalResults/(double)_resultsperpage)); }
		}
		/// <summary>
		/// Helper that calculates the first row of data to show on the current page.  This is a one based
		/// index, not a zero-based index per common database restraints.
		/// </summary>
		private int StartRow
		{
			// Example: page 3 at 10 per page starts at row 21, and BindParent pairs it with end
			// row 30.
			get { return (ResultsToShow * (CurrentPage - 1))+1; }
		}
		/// <summary>
		/// The control being managed by the pager.  It is not passed to any of the event handlers
		/// but is a property provided by the pager control so that consumers of the pager do not need
		/// to run FindControl to find their associated pair with the pager.
		/// </summary>
		private System.Web.UI.Control BoundControl
		{ get { return _boundcontrol; } }
		/// <summary>
		/// Build up the page selector list based off of the total number of pages calculate.  At the moment, sets
		/// the selected page based off of the current page
		/// </summary>
		private void GeneratePageSelector()
		{
			if (PageSelectorHolder != null)
			{
				PageSelectorHolder.Items.Clear();
				// Items are numbered 1 to TotalPagesToShow, so index i holds page i + 1.
				for(int i = 0; i < TotalPagesToShow; i ++)
					PageSelectorHolder.Items.Add(String.Format("{0}",i+1));
				// Pulling CurrentPage back to the last page writes it to ViewState.
				// ApplyDataSensitivityRules runs before BindParent, so the slice then comes from
				// the clamped page.
				if (TotalPagesToShow < CurrentPage)
					CurrentPage = TotalPagesToShow;
				PageSelectorHolder.SelectedIndex = CurrentPage - 1; // zero based;
			}
		}
		/// <summary>
		/// Method to generate the page count UI element.  Checks to see if the total number of pages
		/// is one.  Arguably, this doesn't really need to be a function at the moment because it merely
		/// sets a single attribute of the control.  However, if the algorithms or pager logic changes,
		/// a function may be necessary to mask certain things.
		/// </summary>
		private void GeneratePageCount()
		{
			if (PageCountHolder != null)
			{
				PageCountHolder.Visible = IsPageCountVisible;
				PageCountHolder.Text = String.Format("{0}",TotalPagesToShow);
			}
		}
		/// <summary>
		/// Calls the dispatcher function to create the pagers/links.
		/// </summary>
		private void GeneratePagers()
		{
			if (Holder != null)
			{
				GeneratePagers(Holder);
			}
		}
		/// <summary>
		/// Determines what pager segment we are currently on
		/// </summary>
		private int PagerSequence
		{
			// This is the block of PagersToShow links that holds the current page: page 13 with 10
			// links per block is block 2.
			get { return Convert.ToInt32(Math.Ceiling((double)CurrentPage/(double)PagersToShow)); }
		}
		/// <summary>
		/// Determines how many pagers, or links markers on the pager, need to be generated based off
		/// of the number of pages we are dealing with.
		/// </summary>
		private int NumberOfPagersToGenerate
		{
			// This is the last link number of the current block, before capping at
			// TotalPagesToShow.
			get { return PagerSequence * PagersToShow; }
		}
		/// <summary>
		/// Checks to see if the page selector is visible.  This is highly dependent on whether or not
		/// the pager is data sensitive.
		/// </summary>
		private bool IsPageSelectorVisible
		{ get { return (!IsDataSensitive) ? true : TotalPagesToShow > 1; } }
		/// <summary>
		/// Checks to see if the page count is visible.  This is highly dependent on whether or not the
		/// pager is data sensitive.
		/// </summary>
		private bool IsPageCountVisible
		{ get { return (!IsDataSensitive) ? true : TotalPagesToShow > 1; } }
		/// <summary>
		/// Checks to see if the pager is visible.  This is highly dependent on whether or not the pager
		/// is data sensitive.
		/// </summary>
		private bool IsPagerVisible
		{ get { return (!IsDataSensitive) ? true : TotalPagesToShow > 1; } }
		/// <summary>
		/// Checks to see if the previous button is visible.  This is highly dependent on whether or not
		/// the pager is data sensitive.
		/// </summary>
		private bool IsPreviousVisible
		{ get { return (!IsDataSensitive) ? true : CurrentPage != 1; } }
		/// <summary>
		/// Checks to see if the next button is visible.  This is highly dependent on whether or not
		/// the pager is data sensitive.
		/// </summary>
		private bool IsNextVisible
		{ get { return (!IsDataSensitive)	? true : CurrentPage != TotalPagesToShow; } }
		/// <summary>
		/// The heart of the data sensitivity setting.  This is where certain elements are turned on and off based
		/// on the internal state of the pager so that the consumer of the pager doesn't have to know or 
		/// worry about those rules.  If the data sensitive property is turned off, the pager will always
		/// display all the control regardless of the number of pages it is managing.
		/// </summary>
		private void ApplyDataSensitivityRules()
		{
			if (FirstButton != null)
			{
				// Enabled follows the page position even when not data sensitive; only Visible
				// depends on IsDataSensitive.
				FirstButton.Enabled = CurrentPage != 1; 
				// The onclick return false stops the browser from posting back for a button that
				// would lead nowhere.
				if (CurrentPage == 1 || TotalPagesToShow < 1)
					FirstButton.Attributes.Add("onclick","return false;");
				else
					FirstButton.Attributes.Add("onclick","return true;");
				FirstButton.Visible = IsPreviousVisible;
			}
			if (PreviousButton != null)
			{
				PreviousButton.Enabled = CurrentPage != 1; 
				if (CurrentPage == 1 || TotalPagesToShow < 1)
					PreviousButton.Attributes.Add("onclick","return false;");
				else
					PreviousButton.Attributes.Add("onclick","return true;");
				PreviousButton.Visible = IsPreviousVisible;
			}
			if (LastButton != null)
			{
				// TotalPagesToShow > 1 keeps Last and Next disabled when everything fits on one
				// page or there is no data.
				LastButton.Enabled = CurrentPage != TotalPagesToShow && TotalPagesToShow > 1; 
				if (CurrentPage == TotalPagesToShow || TotalPagesToShow < 1)
					LastButton.Attributes.Add("onclick","return false;");
				else
					LastButton.Attributes.Add("onclick","return true;");
				LastButton.Visible = IsNextVisible;
			}
			if (NextButton != null)
			{
				NextButton.Enabled = CurrentPage != TotalPagesToShow && TotalPagesToShow > 1; 
				if (CurrentPage == TotalPagesToShow || TotalPagesToShow < 1)
					NextButton.Attributes.Add("onclick","return false;");
				else
					NextButton.Attributes.Add("onclick","return true;");
				NextButton.Visible = IsNextVisible;
			}
			// The selector and the links are rebuilt only when shown, so hidden parts keep
			// whatever they held before.
			if (PageSelectorHolder != null)
			{
				PageSelectorHolder.Visible = IsPageSelectorVisible;
				if (IsPageSelectorVisible)
					GeneratePageSelector();
			}

			if (PageCountHolder != null)
				PageCountHolder.Visible = IsPageCountVisible;
			if (IsPageCountVisible)
				GeneratePageCount();
			if (Holder != null)
				Holder.Visible = IsPagerVisible;
			if(IsPagerVisible)
				GeneratePagers();
		}
		/// <summary>
		/// Placeholder for page counter logic; currently does nothing.
		/// </summary>
		/// <param name="control"></param>
		private void GeneratePageCount(WebControl control)
		{
		}
		/// <summary>
		/// The meat of the pager controls.  Based off of the total results and the starting page, a certain number
		/// of links are generated.  Each link is given the page number as its text and as its
		/// ID property.   Click event handler is then added, a single ClickEvent handler is used for all generated
		/// links called Pager_Click.  The event occurs <see cref="GoToPage"/>.
		/// </summary>
		/// <param name="control"></param>
		private void GeneratePagers(WebControl control)
		{
			// Clearing first stops the OnLoad rebuild and the rebuild after navigation from
			// leaving two links with the same ID under this pager.
			control.Controls.Clear();
			// Example: page 13, 10 links per block and 15 pages gives links 11 to 15.
			for(int i = ((PagerSequence - 1) * PagersToShow)+1; i <= NumberOfPagersToGenerate && i <= TotalPagesToShow; i ++)
			{
				ImageLinkButton nextLink = new ImageLinkButton();
				nextLink.ImageLinkButtonMode = ImageLinkButtonMode.Text;
				nextLink.Text = i.ToString();
				// The ID is the page number. Pager_Click parses it back, and the OnLoad rebuild
				// must produce the same ID for a click to reach its handler.
				nextLink.ID = i.ToString();
				nextLink.Click += new EventHandler(Pager_Click);
				if (nextLink.ID.Equals(CurrentPage.ToString()))
				{
					nextLink.MergeStyle(SelectedPagerStyle);
				}
				else
				{ 
					nextLink.MergeStyle(UnSelectedPagerStyle);
				}
				control.Controls.Add(nextLink);
				control.Controls.Add(new System.Web.UI.LiteralControl("&nbsp;"));
			}
		}
		/// <summary>
		/// Raise a standard event with an EventArgs clss
		/// </summary>
		/// <param name="e"></param>
		/// <param name="sender"></param>
		private void RaiseEvent(EventHandler e,Object sender)
		{ RaiseEvent(e,this,null); }
		/// <summary>
		/// Raise a standard event with an EventArgs class (if passed as args);
		/// </summary>
		/// <param name="e"></param>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void RaiseEvent(EventHandler e,Object sender,PageChangedEventArgs args)
		{ 
			// Through the two-argument overloads the sender is always this pager and args is null,
			// so DataUpdate and PageChanged handlers must allow a null argument.
			if(e!= null)
				e(sender,args); 
		}
		/// <summary>
		/// Rasise a PageChanged event
		/// </summary>
		/// <param name="e"></param>
		/// <param name="sender"></param>
		private void RaiseEvent(PageDelegate e,Object sender)
		{ RaiseEvent(e,this,null); }
		/// <summary>
		/// Raise a PageChanged event
		/// </summary>
		/// <param name="e"></param>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void RaiseEvent(PageDelegate e, object sender, PageChangedEventArgs args)
		{
			if(e != null)
				e(sender,args);
		}
		/// <summary>
		/// Uses the DataSource reflected property and invokes it on the actual <see cref="BoundControl"/>
		/// to set the data for the bound control to use. 
		/// </summary>
		private void BindParent()
		{
			// The DataSource setter receives only the slice from StartRow to ResultsToShow *
			// CurrentPage. From here on the bound control no longer holds the full source.
			_datasource.GetSetMethod().Invoke(BoundControl,new object[] { Builder.Adapter.GetPagedData(StartRow,ResultsToShow * CurrentPage) });
		}
		/// <summary>
		/// Used to sort the data based on the built adapter.
		/// </summary>
		/// <param name="col">The index column</param>
		/// <param name="dir">What direction to sort by: "Ascending" or "Descending"</param>
		public void SortData(int col, string dir)
		{
			// With no bind yet in this request there is no adapter and the sort is ignored. The
			// new order shows once the data is sliced again.
			if (Builder != null)
				Builder.Adapter.SortView(col,dir);
		}
		/// <summary>
		/// Has the parent (the Pager) control had its data bound already?
		/// </summary>
		private bool HasParentControlCalledDataBinding
		{
			// Builder is a plain field set only by SetupDataSource, so this is true only after the
			// bound control has data-bound in the current request.
			get { return Builder != null; }
		}
		/// <summary>
		/// When the pager is being databound, it will use this call.  This call will reflectively
		/// get the property of DataSource and pass or intialize the AdapterBuilder that was requested 
		/// as indicated by the Type passed into the <see cref="Adapters"/> Hashtable.
		/// </summary>
		/// <param name="sender">The parent control that is being bound to the pager</param>
		private void SetupDataSource(Object sender)
		{
			Type t = sender.GetType();
			// DataSource is found by name through reflection, so any control with a public
			// DataSource property can be paged.
			_datasource = t.GetProperty("DataSource");
			if (_datasource == null)
				throw new NotSupportedException("The Pager control doesn't support controls that don't contain a datasource");
			
			// The source must be set and non-null before DataBind; the adapter is chosen by the
			// value's runtime type.
			object data = _datasource.GetGetMethod().Invoke(sender,null);
			_builder = Adapters[data.GetType()];
			if (_builder == null)
				throw new NullReferenceException("There is no adapter installed to handle a datasource of type " + data.GetType());
			_builder.Source = data;
			TotalResults = _builder.Adapter.TotalCount;
		}
		/// <summary>
		/// The pager's DataBinding event handler.  This event happens whenever the parent (the pager itself)
		/// is told to DataBind.  This will call the following routines:
		///		// Check to see if the pager has already called DataBind
		///		// Setup the <see cref="DataSource" /> for the pager
		///		// Check to see if the <see cref="IsDataSensitive"/> has been set
		///		// Bind the parent control with sliced data
		///	Finally, fires off a <see cref="DataUpdate"/> event for the consumers of the pager to use.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BoundControl_DataBound(Object sender, EventArgs e)
		{
			// Update calls DataBind on the bound control, which raises this handler again.
			// Returning here keeps the already-sliced DataSource from being read as a new full
			// source.
			if (HasParentControlCalledDataBinding) return;  // was already called
			SetupDataSource(sender);
			// The rules run before BindParent because the page selector may clamp CurrentPage to
			// the last page.
			ApplyDataSensitivityRules();
			BindParent();
			RaiseEvent(_dataUpdate,this);
		}
		/// <summary>
		/// Instantiate the currently selected <see cref="Layout"/> and initialize the container that the
		/// UI is going to be instantiated into.  Additionally, if one chooses a different base layout (besides
		/// the <see cref="DefaultPagerLayout"/> then the following elements are necessary to maintain the handling of
		/// pagers and other UI elements provided by the Pager.
		/// ImageLinkButton First, ImageLinkButton Previous, ImageLinkButton Next, ImageLinkButton Last, Panel Pager, Label PageCount,
		/// DropDownList PageSelector
		/// </summary>
		private void InstantiateTemplate()
		{
			_container = new LayoutContainer();
			Layout.InstantiateIn(_container);

			// Each ID must hold the type it is cast to. A missing ID gives null and that part is
			// skipped, but a control of another type throws InvalidCastException.
			First	= (ImageLinkButton)_container.FindControl("First");
			Previous = (ImageLinkButton)_container.FindControl("Previous");
			Next = (ImageLinkButton)_container.FindControl("Next");
			Last = (ImageLinkButton)_container.FindControl("Last");
			Holder = (Panel)_container.FindControl("Pager");
			PageCountHolder = (Label)_container.FindControl("PageCount");
			PageSelectorHolder = (DropDownList)_container.FindControl("PageSelector");
			
			if (First != null)
				First.Click += new EventHandler(First_Click);
			if (Last != null)
				Last.Click += new EventHandler(Last_Click);
			if (Next != null)
				Next.Click += new EventHandler(Next_Click);
			if (Previous != null)
				Previous.Click += new EventHandler(Previous_Click);
			if (PageSelectorHolder != null)
				PageSelectorHolder.SelectedIndexChanged += new EventHandler(PageSelectorHolder_SelectedIndexChanged);
		}
		/// <summary>
		/// Update (repaints) all the elements contained in the pager to their new state based upon
		/// the new page.
		/// </summary>
		private void Update()
		{
			// If nothing has bound yet in this request after a postback, only PageChanged is
			// raised. A handler that binds fresh data goes through BoundControl_DataBound, which
			// already reads the new CurrentPage.
			if (!HasParentControlCalledDataBinding) return;

			ApplyDataSensitivityRules();
			BindParent();
			// This raises DataBinding again, and BoundControl_DataBound returns at once because
			// Builder is set.
			_boundcontrol.DataBind();

			RaiseEvent(_dataUpdate,this);
		}
		/// <summary>
		/// The preferred method to go to a particular page.  This will also raise the event
		/// for the <see cref="PageChanged"/>, but with the EventIssuer set to PagedEvent.Invoker to ensure 
		/// that an infinite loop is not possible.  In other words, always call GoToPage to request a new page
		/// instead of manipulating the CurrentPage value directly (although setting CurrentPage and following
		/// it up with a call to GoToPage will work).
		/// This will:
		///		1) Set the new page to pageNumber
		///		2) Raise a <see cref="PageChanged"/> event
		///		3) <see cref="Update"/> the UI
		/// </summary>
		/// <param name="pageNumber">The 1-based index of the page you want to display</param>
		public void GoToPage(int pageNumber)
		{
			// CurrentPage is stored before PageChanged is raised, so handlers that rebind see the
			// new page.
			CurrentPage = pageNumber;
			RaiseEvent(_pagechanged,this,new PageChangedEventArgs(CurrentPage,PagedEventInvoker.Pager));
			Update();
		}
		/// <summary>
		/// Pager Navigation Handler - One of the pagers was clicked on
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Pager_Click(Object sender, EventArgs e)
		{
			ImageLinkButton lb = (ImageLinkButton)sender;
			GoToPage(Int32.Parse(lb.ID));
		}
		/// <summary>
		/// Pager Navigation Handler - Next was clicked on
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Next_Click(Object sender, EventArgs e)
		{
			// On the last page Next stays put, but it still raises PageChanged and rebinds.
			if (CurrentPage < TotalPagesToShow)
				CurrentPage += 1;
			GoToPage(CurrentPage);
		}
		/// <summary>
		/// Pager Navigation Handler - Previous was clicked on
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Previous_Click(Object sender, EventArgs e)
		{
			// On page 1 Previous stays put, but it still raises PageChanged and rebinds.
			if (CurrentPage > 1)
				CurrentPage -= 1;
			GoToPage(CurrentPage);
		}
		/// <summary>
		/// Pager Navigation Handler - First was clicked on
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void First_Click(Object sender, EventArgs e)
		{
			GoToPage(1);
		}
		/// <summary>
		/// Pager Navigation Handler - Last was clicked on
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Last_Click(Object sender, EventArgs e)
		{
			GoToPage(TotalPagesToShow);
		}
		/// <summary>
		/// Pager Navigation Handler - The Page Selector was changed
		/// </summary>
		/// <param name="sender">The DropDownList that fired this event</param>
		/// <param name="e"></param>
		private void PageSelectorHolder_SelectedIndexChanged(Object sender, EventArgs e)
		{
			DropDownList list = (DropDownList)sender;
			if (list != null)
				GoToPage(Int32.Parse(list.SelectedValue));
		}
	}
}
