namespace Priveren.Web.Client
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Collections;
	using Infragistics.WebUI.UltraWebNavigator;
	using Priveren.Web.Mail;

	public class ContactTree : System.Web.UI.UserControl
	{
		protected Infragistics.WebUI.UltraWebNavigator.UltraWebTree UltraWebTree1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The tree is filled only on the first request; postbacks do not rebuild it.
			if (!IsPostBack)
			{
				Priveren.Web.Common.IUser user = (Priveren.Web.Common.IUser)Session["User"];
				
				ProcessContactFolders(user);
			}
		}

		// Adding the folders to the tree node.
		private void ProcessContactFolders(Priveren.Web.Common.IUser user)
		{
			// The contact source is cached per session. A failed construction stores null, so the
			// next first-time load tries again.
			IContactSource source = (IContactSource)Session["contactSource"];

			if (source == null)
			{
				try
				{
					source = new Priveren.Web.Mail.WgsContactSource(user);
				}
				catch (Exception)
				{
					// No contact source is available; the tree stays empty.
				}

				Session["contactSource"] = source;
			}
				
			if (source != null)
			{
				ProcessContactFolderList(source.getFolders(), UltraWebTree1.Nodes);
			}
		}

		// Process the list of contact folders
		private void ProcessContactFolderList(ArrayList folders, Nodes level)
		{
			// Maps folder IDs to node objects
			PropertyCollection map = new PropertyCollection();
					
			// Add the nodes to the tree.
			for(int i = 0; i < folders.Count; i++)
			{
				// Folders are placed in list order. A child listed before its parent gets no node,
				// and its own children are dropped as well.
				IContactFolder folder = (IContactFolder)folders[i];

				Infragistics.WebUI.UltraWebNavigator.Node node = null;

				// If there is a parent Folder, add to parent's Nodes, else add to the root's Nodes
				if (folder.Parent > 0)
				{
					Infragistics.WebUI.UltraWebNavigator.Node parentNode = (Infragistics.WebUI.UltraWebNavigator.Node)map[folder.Parent];
					if (parentNode != null)
						node = parentNode.Nodes.Add(folder.Name, folder.Id);
				}
				else
				{
					node = level.Add(folder.Name, folder.Id);
				}

				if (node != null)
				{
					// PropertyCollection is a Hashtable, so a folder Id that appears twice throws
					// here.
					map.Add(folder.Id, node);

					((Infragistics.WebUI.UltraWebNavigator.Leaf)node).ImageUrl = "images/ipswcontacts.gif";
					node.SelectedImageUrl = "images/ipswcontacts.gif";
				}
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
