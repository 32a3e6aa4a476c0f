#region Using directives
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Anthem = Infragistics.WebUI.Shared;
using Infragistics.WebUI.Shared;
using System.Drawing.Design;
#endregion

namespace Infragistics.WebUI.WebControls.Buttons
{
	/// <summary>
	/// Specifies the alignments contained within the WebButton.  Changing the values of this property 
	/// will cause the WebButton to render itself using an HTML table or DIV tag.  By default, the 
	/// WebButton will not render the text and image within a table or div, which provides the smallest
	/// amount of markup needed to render the control as this control is based off an anchor tag.
	/// </summary>
	public class ButtonAlignments
	{
		#region Member Variables

		/// <summary>
		/// Each ID keys one value in the owner's StateBag. A new property needs the next ID, such
		/// as "A4", and an increase of NumOfProps, or Reset will not clear it.
		/// </summary>
		private const string HorizontalAlignID = "A0";
		private const string TextImageAlignID = "A1";
		private const string VerticalAlignID = "A2";
		private const string VerticalAlignOfImageID = "A3";
		private const int NumOfProps = 4;
		private WebButtonBase owner = null;

		#endregion //Member Variables

		#region Constructor

		internal ButtonAlignments(WebButtonBase owner)
		{
			this.owner = owner;
		}

		#endregion //Constructor

		#region Private Properties

		private StateBag ViewState
		{
			get
			{
				// Without an owner a new empty bag is returned on every access, so values that are
				// set are discarded and the getters always return their defaults.
				if (this.owner != null)
					return this.owner.GetBag( );
				else
					return new StateBag( );
			}
		}
		#endregion //Private Properties

		#region Properties

		#region Public
		/// <summary>
		/// Specifies the horizontal alignment of the WebButton. 
		/// </summary>
		/// <remarks>
		/// <p class="body">Setting this property will cause the WebButton to render itself using an HTML table or div tag.  By default, the 
		/// WebButton will not render the text and image within a table or div, which provides the smallest
		/// amount of markup needed to render the control as this control is based off an anchor tag.</p>
		/// </remarks>
		[LocalizedDescription("LD_Button_HorizontalAlign")]
		[DefaultValue(HorizontalAlign.Center)]
		public HorizontalAlign HorizontalAll
		{
			get
			{
				object o = ViewState[HorizontalAlignID];
				// The fallback must match the DefaultValue attribute and the comparison in
				// HasData. A missing or wrong-typed entry reads as Center.
				return o is HorizontalAlign ? (HorizontalAlign)o : HorizontalAlign.Center;
			}
			set
			{
				ViewState[HorizontalAlignID] = value;
				Refresh( );
			}
		}

		/// <summary>
		/// Specifies the vertical alignment of the WebButton. Its value should be taken from its <see cref="System.Web.UI.WebControls.VerticalAlign"/>
		/// enumeration.
		/// </summary>
		/// <remarks>
		/// <p class="body">Setting this property will cause the WebButton to render itself using an HTML table or div tag, this property will
		/// force a <see cref="VerticalAlign"/> setting of <b>Middle</b> if the <see cref="VerticalAlign"/> property was set to <b>NotSet</b>.  By default, the 
		/// WebButton will not render the text and image within a table or div, which provides the smallest
		/// amount of markup needed to render the control as this control is based off an anchor tag.</p>
		/// </remarks>
		[LocalizedDescription("LD_Button_VerticalAlign")]
		[DefaultValue(VerticalAlign.Middle)]
		public VerticalAlign VerticalAll
		{
			get
			{
				object o = ViewState[VerticalAlignID];
				return o is VerticalAlign ? (VerticalAlign)o : VerticalAlign.Middle;
			}
			set
			{
				ViewState[VerticalAlignID] = value;
				Refresh( );
			}
		}

		/// <summary>
		/// Specifies the vertical alignment of the image associated with the WebButton. Its value should be taken from its <see cref="System.Web.UI.WebControls.VerticalAlign"/>
		/// enumeration.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property is separate from the <see cref="VerticalAlign"/> property as an image contained within a table cell
		/// on the HTML output, will mostly always try to stretch itself to the height of the table or div cell.  This property
		/// allows you quick access to change the alignment of the image if the height/width of the image is smaller than the height/width
		/// of the table cell.  Please note that this property will inherit the alignment from <see cref="VerticalAlign"/> if
		/// it has been set to anything other than <b>NotSet</b>.</p>
		/// </remarks>
		[LocalizedDescription("LD_Button_VerticalAlignOfImage")]
		[DefaultValue(VerticalAlign.NotSet)]
		public VerticalAlign VerticalImage
		{
			get
			{
				object o = ViewState[VerticalAlignOfImageID];
				return o is VerticalAlign ? (VerticalAlign)o : VerticalAlign.NotSet;
			}
			set
			{
				ViewState[VerticalAlignOfImageID] = value;
				Refresh( );
			}
		}

		/// <summary>
		/// Specifies the position of the image associated with the WebButton.
		/// </summary>
		[LocalizedDescription("LD_Button_TextImageAlign")]
		[DefaultValue(ButtonTextImageAlign.ImageLeft)]
		public ButtonTextImageAlign TextImage
		{
			get
			{
				object o = ViewState[TextImageAlignID];
				return o is ButtonTextImageAlign ? (ButtonTextImageAlign)o : ButtonTextImageAlign.ImageLeft;
			}
			set
			{
				ViewState[TextImageAlignID] = value;
				Refresh( );
			}
		}
		#endregion //Public
		#endregion //Properties

		#region Methods

		/// <summary>
		/// Each setter calls this so the owner's designer redraws. With no owner it does nothing.
		/// </summary>
		private void Refresh( )
		{
			if (this.owner != null)
				this.owner.UpdateDesigner("Alignments");
		}

		/// <summary>
		/// Returns the string representation of this object
		/// </summary>
		public override string ToString( )
		{
			// This stays empty when every value is at its default, or when the resource string
			// cannot be found.
			string ret = string.Empty;

			if (HasData( ))
			{
				try
				{
					ret = SR.GetString("Button_ToString_HasData");
				}
				catch (System.Resources.MissingManifestResourceException) { }
			}

			return ret;
		}

		/// <summary>
		/// This is true only when some property differs from its default. A stored value that
		/// equals its default counts as no data.
		/// </summary>
		internal bool HasData( )
		{
			return this.HorizontalAll != HorizontalAlign.Center ||
				this.VerticalAll != VerticalAlign.Middle ||
				this.VerticalImage != VerticalAlign.NotSet ||
				this.TextImage != ButtonTextImageAlign.ImageLeft;
		}

		/// <summary>
		/// Resets all values to their defaults.
		/// </summary>
		public void Reset( )
		{
			// Keys are rebuilt as "A" + index, so this clears A0 through A3 only while the ID
			// constants stay contiguous from A0 and NumOfProps matches their count.
			for (int i = 0; i < NumOfProps; i++)
				this.ViewState.Remove("A" + i);
		}
		#endregion //Methods
	}
}
