using System.Web;
using System.Xml.Serialization;
using System.Drawing;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Priveren.Web.Client;

namespace Priveren.Web.Client
{
	public enum ImageLinkButtonMode
	{
		Text  = 0,
		Image = 1,
		Both  = 2
	}

	/// <summary>
	/// A link button showing an image, its text or both (see ImageLinkButtonMode).
	/// </summary>
	public class ImageLinkButton : LinkButton
	{
		#region Properties
		/// <summary>
		/// What the link shows: its text, its image or both.
		/// </summary>
		public ImageLinkButtonMode ImageLinkButtonMode
		{
			// The mode defaults to Both when unset. It is kept in view state, so it survives
			// postbacks.
			get { object o = this.ViewState["ImageLinkButtonMode"]; return o == null ? ImageLinkButtonMode.Both : (ImageLinkButtonMode)o; }
			set { this.ViewState["ImageLinkButtonMode"] = value; }
		}

		/// <summary>
		/// The url of the image shown.
		/// </summary>
		public string ImageUrl
		{
			get { object o = this.ViewState["ImageUrl"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["ImageUrl"] = value; }
		}
		#endregion

		#region Rendering
		protected override void RenderContents(HtmlTextWriter writer)
		{
			// The image renders only when the mode is not Text and a URL is set, so Image mode
			// without a URL renders nothing. The tooltip doubles as alt text.
			if (this.ImageLinkButtonMode != ImageLinkButtonMode.Text && this.ImageUrl.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, this.ResolveClientUrl(this.ImageUrl));
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, this.ToolTip);
				writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				writer.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}
			// Text is written as given, without encoding, so markup in it renders.
			if (this.ImageLinkButtonMode != ImageLinkButtonMode.Image)
				writer.Write(this.Text);
		}
		#endregion
	}
}
