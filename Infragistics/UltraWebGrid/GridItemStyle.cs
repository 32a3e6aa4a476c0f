using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region GridItemStyle

	/// <summary>
	/// The style of a grid item (row, cell, header, footer ...): the shared style plus the
	/// alignment and wrapping of the item's text.
	/// </summary>
	public class GridItemStyle : Infragistics.WebUI.Shared.Style
	{
		/// <summary>Creates a style.</summary>
		public GridItemStyle()
		{
		}

		/// <summary>Creates a style that tracks its view state if asked.</summary>
		public GridItemStyle(bool trackViewState) : base(trackViewState)
		{
		}

		#region Properties

		/// <summary>The horizontal alignment of the text.</summary>
		public HorizontalAlign HorizontalAlign
		{
			get
			{
				object o = this.ViewState["HorizontalAlign"];
				return o == null ? HorizontalAlign.NotSet : (HorizontalAlign)o;
			}
			set { this.ViewState["HorizontalAlign"] = value; }
		}

		/// <summary>The vertical alignment of the text.</summary>
		public VerticalAlign VerticalAlign
		{
			get
			{
				object o = this.ViewState["VerticalAlign"];
				return o == null ? VerticalAlign.NotSet : (VerticalAlign)o;
			}
			set { this.ViewState["VerticalAlign"] = value; }
		}

		/// <summary>Whether the text wraps (true unless set).</summary>
		public bool Wrap
		{
			get
			{
				object o = this.ViewState["Wrap"];
				return o == null || (bool)o;
			}
			set { this.ViewState["Wrap"] = value; }
		}

		#endregion Properties

		#region Methods

		/// <summary>Clears every setting.</summary>
		public override void Reset()
		{
			base.Reset();
			this.ViewState.Remove("HorizontalAlign");
			this.ViewState.Remove("VerticalAlign");
			this.ViewState.Remove("Wrap");
		}

		/// <summary>Copies the settings made in the other style over this one.</summary>
		public override void CopyFrom(System.Web.UI.WebControls.Style s)
		{
			base.CopyFrom(s);
			this.MergeText(s as GridItemStyle, true, true, true);
		}

		/// <summary>Takes the settings of the other style that this one does not make.</summary>
		public override void MergeWith(System.Web.UI.WebControls.Style s)
		{
			base.MergeWith(s);
			GridItemStyle g = s as GridItemStyle;
			if (g != null)
				this.MergeText(g, this.ViewState["HorizontalAlign"] == null, this.ViewState["VerticalAlign"] == null, this.ViewState["Wrap"] == null);
		}

		/// <summary>
		/// Takes the css groups named in the list where this style does not set them; besides the
		/// shared groups, text-align, vertical-align and white-space.
		/// </summary>
		public override void MergeWith(Infragistics.WebUI.Shared.Style s, string attributes)
		{
			base.MergeWith(s, attributes);
			GridItemStyle g = s as GridItemStyle;
			if (g == null || attributes == null)
				return;
			string list = ";" + attributes.ToLower() + ";";
			this.MergeText(g,
				list.IndexOf(";text-align;") >= 0 && this.ViewState["HorizontalAlign"] == null,
				list.IndexOf(";vertical-align;") >= 0 && this.ViewState["VerticalAlign"] == null,
				list.IndexOf(";white-space;") >= 0 && this.ViewState["Wrap"] == null);
		}

		private void MergeText(GridItemStyle g, bool align, bool valign, bool wrap)
		{
			if (g == null || g == this)
				return;
			if (align && g.ViewState["HorizontalAlign"] != null)
				this.HorizontalAlign = g.HorizontalAlign;
			if (valign && g.ViewState["VerticalAlign"] != null)
				this.VerticalAlign = g.VerticalAlign;
			if (wrap && g.ViewState["Wrap"] != null)
				this.Wrap = g.Wrap;
		}

		#endregion Methods
	}

	#endregion GridItemStyle
}
