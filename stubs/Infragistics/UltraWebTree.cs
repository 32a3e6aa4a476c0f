// Stand-in for Infragistics' UltraWebNavigator.UltraWebTree (tree view web control), not in the first
// commit and served by no registry: the tree, its Nodes collection, Node and Leaf, with the members
// that ContactTree and RssTree use. It renders its nodes, nested, as links.
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebNavigator
{
	/// <summary>
	/// A tree of nodes, each rendered as a link; TargetUrl ({0} = the node's key) and TargetFrame,
	/// set in the markup, say where a node leads.
	/// </summary>
	public class UltraWebTree : WebControl
	{
		#region Fields
		private Nodes nodes = new Nodes();
		#endregion

		#region Properties
		/// <summary>
		/// The nodes at the root of the tree.
		/// </summary>
		public Nodes Nodes
		{
			get { return this.nodes; }
		}

		/// <summary>
		/// The url a node opens; {0} is replaced by the node's key.
		/// </summary>
		public string TargetUrl
		{
			get { object o = this.ViewState["TargetUrl"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["TargetUrl"] = value; }
		}

		/// <summary>
		/// The frame in which a node's url opens.
		/// </summary>
		public string TargetFrame
		{
			get { object o = this.ViewState["TargetFrame"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["TargetFrame"] = value; }
		}
		#endregion

		#region Rendering
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			this.RenderNodes(writer, this.nodes);
		}

		private void RenderNodes(HtmlTextWriter writer, Nodes level)
		{
			if (level.Count == 0)
				return;

			writer.Write("<ul>");
			foreach (Node node in level)
			{
				writer.Write("<li>");
				if (node.ImageUrl.Length > 0)
					writer.Write("<img src=\"" + HttpUtility.HtmlAttributeEncode(this.ResolveClientUrl(node.ImageUrl)) + "\" border=\"0\" alt=\"\"> ");
				string url = this.TargetUrl.Length > 0 ? string.Format(this.TargetUrl, HttpUtility.UrlEncode(Convert.ToString(node.Key))) : "#";
				writer.Write("<a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\"");
				if (this.TargetFrame.Length > 0)
					writer.Write(" target=\"" + HttpUtility.HtmlAttributeEncode(this.TargetFrame) + "\"");
				writer.Write(">" + HttpUtility.HtmlEncode(node.Text) + "</a>");
				this.RenderNodes(writer, node.Nodes);
				writer.Write("</li>");
			}
			writer.Write("</ul>");
		}
		#endregion
	}

	/// <summary>
	/// A collection of tree nodes.
	/// </summary>
	public class Nodes : CollectionBase
	{
		/// <summary>
		/// Adds a node with the given text and key and returns it.
		/// </summary>
		public Node Add(string text, object key)
		{
			Node node = new Node(text, key);
			this.InnerList.Add(node);
			return node;
		}
	}

	/// <summary>
	/// A tree item with an image.
	/// </summary>
	public class Leaf
	{
		#region Fields
		private string imageUrl = string.Empty;
		#endregion

		/// <summary>
		/// The image shown beside the item.
		/// </summary>
		public string ImageUrl
		{
			get { return this.imageUrl; }
			set { this.imageUrl = value == null ? string.Empty : value; }
		}
	}

	/// <summary>
	/// A tree node: text, key and child nodes.
	/// </summary>
	public class Node : Leaf
	{
		#region Fields
		private string text;
		private object key;
		private string selectedImageUrl = string.Empty;
		private Nodes nodes = new Nodes();
		#endregion

		public Node(string text, object key)
		{
			this.text = text;
			this.key = key;
		}

		#region Properties
		/// <summary>
		/// The text shown.
		/// </summary>
		public string Text
		{
			get { return this.text; }
		}

		/// <summary>
		/// The key given when the node was added.
		/// </summary>
		public object Key
		{
			get { return this.key; }
		}

		/// <summary>
		/// The child nodes.
		/// </summary>
		public Nodes Nodes
		{
			get { return this.nodes; }
		}

		/// <summary>
		/// The image shown when the node is selected.
		/// </summary>
		public string SelectedImageUrl
		{
			get { return this.selectedImageUrl; }
			set { this.selectedImageUrl = value; }
		}
		#endregion
	}
}
