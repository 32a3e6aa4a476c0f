/*
 * Draws the toolbar as a single html table row: VisitObjects walks the render settings' items in
 * order and hands each visible button to WriteButton, which builds the cell's click script, image
 * and text. Derived renderers supply WriteHead (anything before the table) and WriteLook (a cell's
 * class, style and hover attributes), and may turn clicks into anchors through UseAnchors. Markup
 * collects in one StringBuilder and goes to the page in a few writes. IsRenderingButton is shared
 * state: a derived renderer sets it around writeStyles calls so that button styles, and not the
 * toolbar's own, get the default item width.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Shared.Util;
using Style = Infragistics.WebUI.Shared.Style;

namespace Infragistics.WebUI.UltraWebToolbar
{
	#region ToolBarRendererBase

	/// <summary>
	/// Draws an UltraWebToolbar as a one-row table: a cell per visible button (with its image and
	/// text), the buttons of each group, and the custom items. A click on an enabled button goes to
	/// its TargetURL, or posts back "{item id}:UP|DOWN" (":GROUP:" for a group's button) to the
	/// toolbar, which raises ButtonClicked or GroupButtonClicked. The derived renderers give the
	/// buttons their look.
	/// </summary>
	public abstract class ToolBarRendererBase : RendererBase
	{
		/// <summary>
		/// Render settings from the constructor; every method reads the toolbar, its items, styles
		/// and client events from here.
		/// </summary>
		internal RenderProps rp;
		internal string UserAgent;
		/// <summary>
		/// Read by writeStyles; derived renderers set it just before styling a button and clear it
		/// afterwards, so a stale true would widen the toolbar style too.
		/// </summary>
		internal bool IsRenderingButton = false;

		internal ToolBarRendererBase(RenderProps rp)
		{
			this.rp = rp;
		}

		/// <summary>The script the toolbar registers on the page: none, the cells carry their own.</summary>
		internal string RenderSpecificJavaScript()
		{
			return string.Empty;
		}

		/// <summary>Writes the look of a button cell: class, style and hover attributes.</summary>
		internal abstract void WriteLook(StringBuilder s, TBarButton button, bool selected, string imageDirectory);

		/// <summary>True when the click is written as an anchor rather than the cell's onclick.</summary>
		internal virtual bool UseAnchors
		{
			// The down-level renderer overrides this to always use anchors.
			get { return this.rp.RenderAnchors; }
		}

		/// <summary>Writes what comes before the table (nothing here).</summary>
		internal virtual void WriteHead(StringBuilder s, string imageDirectory)
		{
		}

		/// <summary>
		/// The css of the style; relative background images are taken from the image directory,
		/// and a button without a width gets the toolbar's ItemWidthDefault.
		/// </summary>
		internal string writeStyles(Style style, string newline, string imageDirectory)
		{
			Style s = style;
			string img = style.BackgroundImage;
			bool relative = img.Length > 0 && img != "none" && !img.StartsWith("/") && !img.StartsWith("~") && img.IndexOf(':') < 0;
			bool width = this.IsRenderingButton && style.Width.IsEmpty && !this.rp.ItemWidthDefault.IsEmpty;
			if (relative || width)
			{
				// Works on a copy so the control's own style object keeps its value across
				// renders.
				s = new Style();
				s.CopyFrom(style);
				if (relative && imageDirectory != null)
					s.BackgroundImage = imageDirectory + img;
				if (width)
					s.Width = this.rp.ItemWidthDefault;
			}
			return base.writeStyles(s, newline, this.rp.toolbar);
		}

		/// <summary>Draws the toolbar.</summary>
		public override void VisitObjects(HtmlTextWriter output)
		{
			UltraWebToolbar tb = this.rp.toolbar;
			string dir = ClientScript.ResolveImageDirectory(this.rp.ImageDirectory, tb);
			StringBuilder s = new StringBuilder();
			// Called before the table so the up-level renderer's style block comes ahead of the
			// cells that use its classes.
			this.WriteHead(s, dir);
			s.Append("<table id=\"").Append(tb.ClientID).Append("\" cellspacing=\"").Append(this.rp.ItemSpacing);
			s.Append("\" cellpadding=\"").Append(this.rp.ItemPadding).Append('"');
			if (this.rp.toolbarStyle.CssClass.Length > 0)
				s.Append(" class=\"").Append(this.rp.toolbarStyle.CssClass).Append('"');
			StringBuilder css = new StringBuilder(this.writeStyles(this.rp.toolbarStyle, string.Empty, dir));
			// Appends the control's own attributes to the computed css, so both end up in one
			// encoded style attribute.
			this.RenderAttributes(css, tb);
			if (css.Length > 0)
				s.Append(" style=\"").Append(HttpUtility.HtmlAttributeEncode(css.ToString())).Append('"');
			s.Append("><tr>");
			// Cell ids come from the item's position, counting hidden items as well: with ClientID
			// "tb1", the second button of item 2's group is "tb1_Group_2_1". The postback argument
			// carries this id.
			for (int i = 0; i < this.rp.items.Count; i++)
			{
				object item = this.rp.items[i];
				if (item is TBarButton)
					this.WriteButton(s, (TBarButton)item, tb.ClientID + "_Item_" + i, false, dir);
				else if (item is TBButtonGroup)
				{
					CheckItems buttons = ((TBButtonGroup)item).Buttons;
					for (int j = 0; j < buttons.Count; j++)
						this.WriteButton(s, buttons[j], tb.ClientID + "_Group_" + i + "_" + j, true, dir);
				}
				else if (item is Control && ((Control)item).Visible)
				{
					// A custom control writes straight to output, so the buffered markup is
					// flushed and cleared first; otherwise the control would land ahead of earlier
					// cells, or the buffer would be written twice.
					s.Append("<td>");
					this.w(s.ToString());
					s.Length = 0;
					((Control)item).RenderControl(output);
					s.Append("</td>");
				}
			}
			s.Append("</tr></table>");
			// Hidden field named ClientID + "_hidden", written with an empty value.
			s.Append("<input type=\"hidden\" id=\"").Append(tb.ClientID).Append("_hidden\" name=\"").Append(tb.ClientID).Append("_hidden\" value=\"\" />");
			this.w(s.ToString());
		}

		private void WriteButton(StringBuilder s, TBarButton btn, string id, bool inGroup, string dir)
		{
			// Skipping emits no cell, but the caller has already used up the index for this id.
			if (!btn.Visible)
				return;
			UltraWebToolbar tb = this.rp.toolbar;
			bool selected = btn.Selected;
			bool enabled = btn.Enabled && tb.Enabled;
			string click = null;
			if (enabled)
			{
				// A target URL wins over postback; single quotes are escaped because the URL sits
				// inside a quoted script string.
				if (btn.TargetURL != null && btn.TargetURL.Length > 0)
				{
					string url = ClientScript.ResolveUrl(btn.TargetURL, tb).Replace("'", "\\'");
					click = btn.TargetFrame != null && btn.TargetFrame.Length > 0
						? "window.open('" + url + "','" + btn.TargetFrame.Replace("'", "\\'") + "')"
						: "window.location.href='" + url + "'";
				}
				else if (btn.AutoPostBack && tb.Page != null)
				{
					// The suffix gives the state after the click: a loose toggle button that is
					// not selected sends ":DOWN" and every other loose button sends ":UP". A
					// grouped button sends ":GROUP:UP" only when it is a selected toggle. Example:
					// "tb1_Item_0" unselected toggle gives "tb1_Item_0:DOWN".
					string state = inGroup ? (selected && btn.ToggleButton ? ":GROUP:UP" : ":GROUP:DOWN") : (btn.ToggleButton && !selected ? ":DOWN" : ":UP");
					click = tb.Page.ClientScript.GetPostBackEventReference(tb, id + state, true);
				}
				string handler = this.rp.clientSideEvents.Click;
				// The client Click handler gets the toolbar and cell ids; a return of false stops
				// the navigation or postback.
				if (click != null && handler.Length > 0)
					click = "if(" + handler + "('" + tb.ClientID + "','" + id + "')!==false){" + click + "}";
			}
			s.Append("<td id=\"").Append(id).Append('"');
			this.WriteLook(s, btn, selected, dir);
			if (btn.ToolTip != null && btn.ToolTip.Length > 0)
				s.Append(" title=\"").Append(HttpUtility.HtmlAttributeEncode(btn.ToolTip)).Append('"');
			if (btn.TabIndex >= 0)
				s.Append(" tabindex=\"").Append(btn.TabIndex).Append('"');
			if (btn.AccessKey.Length > 0)
				s.Append(" accesskey=\"").Append(HttpUtility.HtmlAttributeEncode(btn.AccessKey)).Append('"');
			// The click goes on the cell or on an inner anchor, never both, as UseAnchors decides.
			if (click != null && !this.UseAnchors)
				s.Append(" onclick=\"").Append(HttpUtility.HtmlAttributeEncode(click)).Append('"');
			s.Append('>');
			if (click != null && this.UseAnchors)
				s.Append("<a href=\"javascript:").Append(HttpUtility.HtmlAttributeEncode(click)).Append("\">");
			// Order of choice: selected image when selected, then disabled image when disabled,
			// then default; a selected button without a selected image falls through to the later
			// ones.
			string img = selected && btn.HasSelectedImage ? btn.GetSelectedImage()
				: !enabled && btn.HasDisabledImage ? btn.GetDisabledImage()
				: btn.HasDefaultImage ? btn.GetDefaultImage() : null;
			if (img != null)
			{
				// Rooted or schemed paths are resolved as URLs; anything else is joined to the
				// image directory.
				string src = img.StartsWith("/") || img.StartsWith("~") || img.IndexOf(':') >= 0 ? ClientScript.ResolveUrl(img, tb) : dir + img;
				s.Append("<img src=\"").Append(HttpUtility.HtmlAttributeEncode(src)).Append("\" alt=\"\" border=\"0\" align=\"").Append(btn.ImageAlign.ToString().ToLower()).Append("\" />");
			}
			s.Append(HttpUtility.HtmlEncode(btn.Text));
			if (click != null && this.UseAnchors)
				s.Append("</a>");
			s.Append("</td>");
		}
	}

	#endregion ToolBarRendererBase

	#region RenderUpLevelToolBar

	/// <summary>
	/// Up-level look: a style sheet of the toolbar's and buttons' classes (default, hover,
	/// selected), and cells that switch to the hover class under the mouse.
	/// </summary>
	internal class RenderUpLevelToolBar : ToolBarRendererBase
	{
		internal RenderUpLevelToolBar(RenderProps rp) : base(rp)
		{
		}

		/// <summary>
		/// Writes a class rule for each toolbar-level style without its own CssClass, then default,
		/// hover and selected rules per button, including group buttons.
		/// </summary>
		internal override void WriteHead(StringBuilder s, string dir)
		{
			UltraWebToolbar tb = this.rp.toolbar;
			s.Append("<style type=\"text/css\">");
			// Set so the toolbar-level button classes get ItemWidthDefault when they have no
			// width; cleared before the per-button rules.
			this.IsRenderingButton = true;
			if (tb.DefaultStyle.CssClass.Length == 0)
				this.WriteRule(s, tb.GetDefStyleClsName(), this.writeStyles(tb.DefaultStyle, " ", dir));
			if (tb.HoverStyle.CssClass.Length == 0)
				this.WriteRule(s, tb.GetHovStyleClsName(), this.writeStyles(tb.HoverStyleMerged, " ", dir));
			if (tb.SelectedStyle.CssClass.Length == 0)
				this.WriteRule(s, tb.GetSelStyleClsName(), this.writeStyles(tb.SelectedStyleMerged, " ", dir));
			this.IsRenderingButton = false;
			foreach (object item in this.rp.items)
			{
				if (item is TBarButton)
					this.WriteButtonRules(s, (TBarButton)item);
				else if (item is TBButtonGroup)
					foreach (TBarButton btn in ((TBButtonGroup)item).Buttons)
						this.WriteButtonRules(s, btn);
			}
			s.Append("</style>");
		}

		private void WriteButtonRules(StringBuilder s, TBarButton btn)
		{
			this.WriteRule(s, btn.GetDefStyleClsName(), btn.WriteDefaultStyle(this, " "));
			this.WriteRule(s, btn.GetHovStyleClsName(), btn.WriteHoverStyle(this, " "));
			this.WriteRule(s, btn.GetSelStyleClsName(), btn.WriteSelectedStyle(this, " "));
		}

		private void WriteRule(StringBuilder s, string cls, string css)
		{
			// An empty css string yields no rule at all.
			if (css.Length > 0)
				s.Append('.').Append(cls).Append(" {").Append(css).Append('}');
		}

		internal override void WriteLook(StringBuilder s, TBarButton btn, bool selected, string dir)
		{
			string cls = selected ? btn.GetSelStyleClsName() : btn.GetDefStyleClsName();
			s.Append(" class=\"").Append(cls).Append('"');
			// Only enabled buttons swap to the hover class; onmouseout restores the class the cell
			// was drawn with, selected or default.
			if (btn.Enabled && this.rp.toolbar.Enabled)
			{
				s.Append(" onmouseover=\"this.className='").Append(btn.GetHovStyleClsName()).Append("'\"");
				s.Append(" onmouseout=\"this.className='").Append(cls).Append("'\"");
			}
		}
	}

	#endregion RenderUpLevelToolBar

	#region RenderDownLevelToolbar

	/// <summary>Down-level look: inline styles, and each click as an anchor.</summary>
	internal class RenderDownLevelToolbar : ToolBarRendererBase
	{
		internal RenderDownLevelToolbar(RenderProps rp) : base(rp)
		{
		}

		/// <summary>
		/// Down-level pages get each click as a javascript: anchor instead of a cell onclick.
		/// </summary>
		internal override bool UseAnchors
		{
			get { return true; }
		}

		internal override void WriteLook(StringBuilder s, TBarButton btn, bool selected, string dir)
		{
			Style style = selected ? btn.SelectedStyleMerged : btn.DefaultStyleMerged;
			if (style.CssClass.Length > 0)
				s.Append(" class=\"").Append(style.CssClass).Append('"');
			// Set only around this call, so the width default reaches the button's inline style
			// but not later toolbar styling.
			this.IsRenderingButton = true;
			string css = this.writeStyles(style, string.Empty, dir);
			this.IsRenderingButton = false;
			if (css.Length > 0)
				s.Append(" style=\"").Append(HttpUtility.HtmlAttributeEncode(css)).Append('"');
		}
	}

	#endregion RenderDownLevelToolbar
}
