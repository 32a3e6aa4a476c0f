// Stand-in for FreeTextBoxControls.FreeTextBox (rich-text editor web control), served by no registry:
// its Text in an editable textarea, posted back; Language is kept only.
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FreeTextBoxControls
{
	/// <summary>
	/// An editor of the message text: a textarea whose content posts back into Text.
	/// </summary>
	public class FreeTextBox : WebControl, IPostBackDataHandler
	{
		#region Properties
		/// <summary>
		/// The text (HTML) being edited.
		/// </summary>
		public string Text
		{
			get { object o = this.ViewState["Text"]; return o == null ? string.Empty : (string)o; }
			set { this.ViewState["Text"] = value; }
		}

		/// <summary>
		/// The language of the editor's own labels.
		/// </summary>
		public string Language
		{
			get { return (string)this.ViewState["Language"]; }
			set { this.ViewState["Language"] = value; }
		}
		#endregion

		#region Rendering
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Textarea; }
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID);
			base.AddAttributesToRender(writer);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.Write(HttpUtility.HtmlEncode(this.Text));
		}
		#endregion

		#region IPostBackDataHandler
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted != null)
				this.Text = posted;
			return false;
		}

		public void RaisePostDataChangedEvent()
		{
		}
		#endregion
	}
}
