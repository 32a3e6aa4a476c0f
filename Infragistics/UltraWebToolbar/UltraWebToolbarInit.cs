using System;
using System.Web.UI;

namespace Infragistics.WebUI.UltraWebToolbar
{
	/// <summary>The toolbar's constructor: its settings and its pre-render step.</summary>
	public partial class UltraWebToolbar
	{
		/// <summary>
		/// A toolbar rendered as a table: makes its render settings and hooks the pre-render
		/// step that picks the renderer and registers the postback and scripts.
		/// </summary>
		public UltraWebToolbar() : base(HtmlTextWriterTag.Table)
		{
			// The base call makes the outer tag a table element. The handler below is added once
			// per instance, so it runs on every PreRender of this toolbar.
			this.rp = new RenderProps(this);
			this.HasNotInitialized = true;
			this.PreRender += new EventHandler(this.PreRenderToolbar2);
		}
	}
}
