/*
 * Turns Web control style settings into inline CSS text and writes HTML through an HtmlTextWriter,
 * with a tab-indentation level shared by the write helpers. Render stores the writer in the field
 * o and then calls the abstract VisitObjects, so every helper that writes to o works only after
 * Render has run. writeStyles builds one CSS declaration string by calling WriteFont, WriteBorder,
 * WriteRect and the cursor helpers in a fixed order, then appends image, custom rules and gradient
 * output. ButtonRenderDown, a concrete renderer, emits a single input element whose inline style
 * comes from the owner's merged styles.
 */
namespace Infragistics.WebUI.Shared
{
    using System;
    using System.Web;
    using System.Drawing;
	using System.Globalization;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Text;

    #region RendererBase
    
    
    /// <summary>
    /// @exclude 
    /// @internal
    /// Class defines a base type for creating Renderers. This class has all the
    /// Rendering methods to produce HTML and JScript output from an
    /// Infragistics Web Components hierarchy.
    /// </summary>
    public abstract class RendererBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected RendererBase()
        {
        }

        /*
		 * Abstract methods.
		 */

		/// <summary>
		/// Virtual method to Render. All derived classes must implement this method and
		/// visit the necessary objects in the hierarchy to produce output.
		/// </summary>
		/// <param name="output"></param>
		public abstract void VisitObjects(HtmlTextWriter output);

		/*
		 * Methods to abstract HtmlTextWriter.
		 */
		public HtmlTextWriter o			= null; // o is just a short hand throughout the code

        /// <summary>
        /// Method to initiate output. This method sets the o member to
        /// the passed in writer and then calls VisitObjects with this writer.
        /// Derived classes can override VisitObjects to implement what gets written.
        /// </summary>
        public virtual void	Render(HtmlTextWriter output)
		{
			// The field must be set before VisitObjects runs, because w, wl, iw and wi all write
			// to o and not to the writer passed in.
			o		= output;
			VisitObjects(output);
		}

		/// <summary>
		/// Current indentation depth, raised by indent and lowered by outdent; calls must be paired
		/// or later lines keep the extra or missing tabs.
		/// </summary>
		private int _level	= 0;
		/// <summary>
		/// Writes the inchar (tab) to Level Number of Times.
		/// </summary>
		public string inchar	= "\t";
		
		/// <summary>
		/// Separator used by WriteRect's per-side output and BuildCursorString; writeStyles
		/// overwrites it with its own newLine argument, so later calls reuse the last value passed.
		/// </summary>
		public string newLine	= "\r\n";
		/// <summary>
		/// Writes the indentation for the current level, then the text, with no line ending.
		/// </summary>
		protected internal virtual void iw(string t)
		{
			wi();
			o.Write(t);
		}
		protected internal virtual void w(string t)
		{
			o.Write(t);
		}
		/// <summary>
		/// Ends the line with the writer's NewLine, not the newLine field, so the two separators
		/// can differ.
		/// </summary>
		protected internal virtual void wl(string t)
		{
			o.Write(t);
			o.Write(o.NewLine);
		}
		protected virtual void wl()
		{
			o.Write(o.NewLine);
		}
		/// <summary>
		/// StringBuilder variant that still takes its line ending from o, so o must already be set.
		/// </summary>
		protected virtual void wl(StringBuilder sb, string t)
		{
			sb.Append(t);
			sb.Append(o.NewLine);
		}
		protected virtual void wl(StringBuilder sb)
		{
			sb.Append(o.NewLine);
		}
		protected virtual void iwl(string t)
		{
			wi();
			wl(t);
		}
		/// <summary>
		/// Same as iwl but buffers into sb; indentation follows _level at the time of the call.
		/// </summary>
		protected virtual void iwl(StringBuilder sb, string t)
		{
			wi(sb);
			wl(sb, t);
		}
		protected virtual void indent()
		{
			_level++;
		}
		protected virtual void outdent()
		{
			_level--;
		}
		/// <summary>
		/// Writes inchar once per level, for example two tabs at level 2.
		/// </summary>
		protected virtual void wi()
		{
			for(int i=0;i<_level;i++)
			{
				o.Write(inchar);
			}
		}
		protected virtual void wi(StringBuilder sb)
		{
			for(int i=0;i<_level;i++)
			{
				sb.Append(inchar);
			}
		}
		/// <summary>
		/// Formats with String.Format and writes the result through w, so placeholders follow the
		/// usual {0}, {1} rules.
		/// </summary>
		protected virtual void wf(string t, params object[] p)
		{
			w(String.Format(t, p));
		}
        
		private void WriteCursor( StringBuilder s, Cursors cursor )
		{
			s.Append( BuildCursorString( cursor ) );
		}

		private void WriteCursor( System.IO.TextWriter s, Cursors cursor )
		{
			s.Write( BuildCursorString( cursor ) );
		}

		/// <summary>
		/// Returns an empty string for Cursors.NotSet; otherwise one declaration ending in newLine,
		/// e.g. Cursors.Hand gives " cursor:pointer;" followed by the separator.
		/// </summary>
		private string BuildCursorString( Cursors cursor )
		{
			StringBuilder str = new StringBuilder( 32 );

			if ( Cursors.NotSet != cursor )
			{
				str.Append(" cursor:").Append(RendererBase.GetCrossBrowserCompatibleCursorName(cursor)).Append(';').Append( this.newLine );
			}

			return str.ToString();
		}

		/// <summary>
		/// Only Hand is renamed, to "pointer"; every other value is written as its enum name.
		/// </summary>
		internal static string GetCrossBrowserCompatibleCursorName(Cursors cursor)
		{
            switch (cursor)
            {
                case Cursors.Hand:
                    return "pointer";
                default:
                    return cursor.ToString();
            }
		}


		/// <summary>
		/// Declarations are appended in a fixed order: font, background colour, border, text
		/// colour, width, height, margin, padding, cursor, background image, custom rules,
		/// gradient. Each declaration starts with a space and ends with newLine.
		/// </summary>
		protected virtual string writeStyles(Style style, string newLine, WebControl control)
		{
			// Stored before the null check, so even a null style changes the separator used by
			// later WriteRect and cursor output.
			this.newLine = newLine;

			StringBuilder str = new StringBuilder();
            
			if (style == null)
				return string.Empty;

			if( ! style.IsFontEmpty() )
			{
				WriteFont( str, style.Font );
				str.Append(newLine);
			}

			// Empty and Transparent back colours write nothing, leaving the background to whatever
			// else applies.
			if( (style.BackColor != Color.Empty) && (!(style.BackColor.Equals(Color.Transparent))) )
			{
				string s = writeColor( style.BackColor );
                str.Append(" background-color:").Append(s).Append(';').Append(newLine);
			}
            
			// WriteBorder(3 args) returns true on every path, so an extra newLine always follows
			// the border section.
			if( WriteBorder( str, style, newLine ) )
				str.Append(newLine);
            
			if( (style.ForeColor != Color.Empty) && (!(style.ForeColor.Equals(Color.Transparent))) )
			{
				string s = writeColor( style.ForeColor );
				str.Append(" color:").Append(s).Append(';').Append(newLine);
			}

			if( style.Width != Unit.Empty )
			{
				str.Append(" width:").Append(style.Width.ToString()).Append(';').Append(newLine);
			}
            
			if( style.Height != Unit.Empty )
			{
				str.Append(" height:").Append(style.Height.ToString()).Append(';').Append(newLine);
			}
            

			// WriteRect writes nothing and returns false for a missing or empty rectangle; the
			// shorthand form has no trailing separator, which this appended newLine supplies.
			if( WriteRect( str, style.Margin ) )
				str.Append(newLine);

            
			if( WriteRect( str, style.Padding ) )
				str.Append(newLine);


			if( Cursors.NotSet != style.Cursor )
				WriteCursor( str, style.Cursor );
            
			if (null != style.BackgroundImage && style.BackgroundImage.Length > 0)
			{
				// The literal "none" is passed through unresolved; any other value is turned into
				// a url(...) value.
				if (style.BackgroundImage == "none")
				{
					str.Append(" background-image: none;" + newLine);
				}
                else
                {
                    string imgurl = style.BackgroundImage;

                    // A control that resolves its own image directory takes precedence; otherwise
                    // the URL is resolved against the control, which is null when called through
                    // the two-argument overload.
                    Infragistics.WebUI.WebControls.IProvideImageDirectoryResolution prov = control as Infragistics.WebUI.WebControls.IProvideImageDirectoryResolution;
                    if (null != prov)
                        imgurl = prov.ResolveImageUrl(style.BackgroundImage);
                    else
                        imgurl = Util.ClientScript.ResolveUrl(style.BackgroundImage, control);

                    String imageUrl = "url(" + imgurl + ");";
                    str.Append(" background-image:").Append(imageUrl).Append(newLine);
                }
			}
			
			if (null != style.CustomRules && style.CustomRules.Length > 0)
			{
                const char delimiterChar = ';';
                char[] delimiterArray = new char[] { delimiterChar };
                // Splits on ';' and drops empty pieces, so "a:b;;c:d" becomes " a:b;" and " c:d;",
                // each on its own line.
                foreach (string rule in style.CustomRules.Split(delimiterArray))
                {
                    if (rule.Length > 0)
                    {
                        str.Append(" ").Append(rule).Append(delimiterChar).Append(newLine);
                    }
                }
			}

            // Gradient output is only added for StyleEx instances whose HasGradient is true, and
            // is appended after all other declarations.
            StyleEx extendedStyle = style as StyleEx;
            if (extendedStyle != null && extendedStyle.HasGradient)
            {
                // do gradient stuff
                str.Append(extendedStyle.Gradient.Render());
            }
			
			return str.ToString();
		}	
		/// <summary>
		/// Convenience overload with no control, so background images are resolved without a
		/// control.
		/// </summary>
		protected internal virtual string writeStyles(Style style, string newLine)
		{
			return writeStyles(style, newLine, null);
		}

        #region WriteFont
		/// <summary>
		/// Returns the font declarations followed by newLine; a null font gives just newLine.
		/// </summary>
		protected internal virtual string WriteFont( FontInfo font, string newLine ) 
		{
            StringBuilder str = new StringBuilder();
			WriteFont( str, font );
			str.Append(newLine);
			return str.ToString();
		}

        /// <summary>
        /// Declarations are written without spaces or separators between them, for example
        /// "font-family:Arial;font-size:12px;font-weight:bold;".
        /// </summary>
        protected virtual void WriteFont(StringBuilder str, FontInfo font)
        {
            if (null == font)
                return;
           
            WriteFontName(str, font, "font-family:", ";");
            if (!font.Size.IsEmpty)
            {
                str.Append("font-size:").Append(font.Size.ToString(CultureInfo.InvariantCulture)).Append(';');
            }
            if (font.Bold)
                str.Append("font-weight:bold;");

            if (font.Italic)
                str.Append("font-style:italic;");

            // The decorations share one property; with only Overline and Strikeout set the result
            // is "text-decoration: overline line-through;".
            if (font.Underline || font.Overline || font.Strikeout)
            {
                str.Append("text-decoration:");
                if (font.Underline)
                    str.Append("underline");
                if (font.Overline)
                    str.Append(" overline");
                if (font.Strikeout)
                    str.Append(" line-through");
                str.Append(';');
            }
        }

        /// <summary>
        /// Joins usable names with commas between start and end; names of one character or less are
        /// skipped. Nothing at all is written when no name qualifies.
        /// </summary>
        protected virtual void WriteFontName(StringBuilder str, FontInfo f, string start, string end)
        {
            bool wrote = false;
            for (int ii = 0; ii < f.Names.Length; ii++)
            {
                if (f.Names[ii].Length > 1)
                {
                    if (ii == 0)
                        str.Append(start);
                    if (wrote)
                        str.Append(',');
                    str.Append(f.Names[ii]);
                    wrote = true;
                }
            }
            if (wrote)
                str.Append(end);
        }
        #endregion // WriteFont

        /// <summary>
        /// Writes margin or padding, chosen by whether r is a Padding, and returns whether anything
        /// was written.
        /// </summary>
        protected virtual bool WriteRect(StringBuilder str, Rectangle r)
        {
            if (null == r || r.IsEmpty())
                return false;

            string type = r is Padding ? "padding" : "margin";

            // If all four sides are specified then use the shorthand notation
            if (false == (r.Top.IsEmpty || r.Left.IsEmpty || r.Bottom.IsEmpty || r.Right.IsEmpty))
            {
                str.Append(type).Append(':');
                str.Append(r.Top.ToString(CultureInfo.InvariantCulture)).Append(' ');
                str.Append(r.Right.ToString(CultureInfo.InvariantCulture)).Append(' ');
                str.Append(r.Bottom.ToString(CultureInfo.InvariantCulture)).Append(' ');
                str.Append(r.Left.ToString(CultureInfo.InvariantCulture)).Append(';');
            }
            else // Just write out the specified margins individually
            {
                // Each set side gets its own declaration ended by the newLine field, e.g. only
                // Top=5px gives "margin-top:5px;".
                if (false == r.Top.IsEmpty)
                    str.Append(type + "-top:" + r.Top.ToString(CultureInfo.InvariantCulture)).Append(";").Append(this.newLine);

                if (false == r.Right.IsEmpty)
                    str.Append(type + "-right:" + r.Right.ToString(CultureInfo.InvariantCulture)).Append(";").Append(this.newLine);

                if (false == r.Bottom.IsEmpty)
                    str.Append(type + "-bottom:" + r.Bottom.ToString(CultureInfo.InvariantCulture)).Append(";").Append(this.newLine);

                if (false == r.Left.IsEmpty)
                    str.Append(type + "-left:" + r.Left.ToString(CultureInfo.InvariantCulture)).Append(";").Append(this.newLine);
            }

            return true;
        }

        /// <summary>
        /// Uses the separator last stored in the newLine field.
        /// </summary>
        protected virtual bool WriteBorder(StringBuilder s, System.Web.UI.WebControls.Style basestyle)
        {
            return this.WriteBorder(s, basestyle, this.newLine);
        }
		/// <summary>
		/// Writes the border color, style and width of the style, followed by
		/// the individual side settings of its border details, if any.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="basestyle"></param>
		/// <param name="newLine">Used as a seperator after each border attribute.</param>
		/// <returns></returns>
		protected virtual bool WriteBorder(StringBuilder s, System.Web.UI.WebControls.Style basestyle, string newLine)
		{
			// Overall border colour, style and width are written first, and per-side details after
			// them, so within one CSS block the side values override the shorthand values.
			string a;
			if ( basestyle.BorderColor!=Color.Empty	&& basestyle.BorderColor != Color.Transparent )
			{
				a = this.writeColor( basestyle.BorderColor );
				s.Append(" border-color:").Append(a).Append(';').Append(newLine);
			}
			if( basestyle.BorderStyle != BorderStyle.NotSet )
			{
				string s2 = this.borderStyleToString( basestyle.BorderStyle );
				s.Append(" border-style:").Append(s2).Append(';').Append(newLine);
			}
            if (basestyle.BorderWidth != Unit.Empty)
			{
				s.Append(" border-width:").Append(basestyle.BorderWidth.ToString()).Append(';').Append(newLine);
			}

			// Per-side values only come from BorderDetails when HasBorderDetails is true; empty or
			// Transparent side colours, empty side widths and NotSet side styles are skipped.
			Style bdStyle = basestyle as Style;
			if ( bdStyle != null )
			{
                
                if (bdStyle.HasBorderDetails)
				{
                    if (bdStyle.BorderDetails.ColorLeft.IsEmpty == false)
                    {
                        if (bdStyle.BorderDetails.ColorLeft.Equals(Color.Transparent) == false)
                        {
                            string x = this.writeColor(bdStyle.BorderDetails.ColorLeft);
                            s.Append(" border-left-color:").Append(x).Append(';').Append(newLine);
                        }
                    }

                    if (bdStyle.BorderDetails.ColorTop.IsEmpty == false)
                    {
                        if (bdStyle.BorderDetails.ColorTop.Equals(Color.Transparent) == false)
                        {
                            string x = this.writeColor(bdStyle.BorderDetails.ColorTop);
                            s.Append(" border-top-color:").Append(x).Append(';').Append(newLine);
                        }
                    }

                    if (bdStyle.BorderDetails.ColorRight.IsEmpty == false)
                    {
                        if (bdStyle.BorderDetails.ColorRight.Equals(Color.Transparent) == false)
                        {
                            string x = this.writeColor(bdStyle.BorderDetails.ColorRight);
                            s.Append(" border-right-color:").Append(x).Append(';').Append(newLine);
                        }
                    }

                    if (bdStyle.BorderDetails.ColorBottom.IsEmpty == false)
                    {
                        if (bdStyle.BorderDetails.ColorBottom.Equals(Color.Transparent) == false)
                        {
                            string x = this.writeColor(bdStyle.BorderDetails.ColorBottom);
                            s.Append(" border-bottom-color:").Append(x).Append(';').Append(newLine);
                        }
                    }
                    if (bdStyle.BorderDetails.WidthLeft.IsEmpty == false)
                    {
                            s.Append(" border-left-width:").Append(bdStyle.BorderDetails.WidthLeft.ToString()).Append(';').Append(newLine);
                    }

				    if (bdStyle.BorderDetails.WidthTop.IsEmpty == false)
				    {
					    s.Append(" border-top-width:").Append(bdStyle.BorderDetails.WidthTop.ToString()).Append(';').Append(newLine);
				    }
				    if (bdStyle.BorderDetails.WidthRight.IsEmpty == false)
				    {
					    s.Append(" border-right-width:").Append(bdStyle.BorderDetails.WidthRight.ToString()).Append(';').Append(newLine);
				    }
				    if (bdStyle.BorderDetails.WidthBottom.IsEmpty == false)
				    {
					    s.Append(" border-bottom-width:").Append(bdStyle.BorderDetails.WidthBottom.ToString()).Append(';').Append(newLine);
				    }
				    if ( bdStyle.BorderDetails.StyleLeft != BorderStyle.NotSet )
				    {
					    s.Append(" border-left-style:").Append( borderStyleToString( bdStyle.BorderDetails.StyleLeft ) ).Append(';').Append(newLine);
				    }
				    if ( bdStyle.BorderDetails.StyleTop != BorderStyle.NotSet )
				    {
					    s.Append(" border-top-style:").Append( borderStyleToString( bdStyle.BorderDetails.StyleTop ) ).Append(';').Append(newLine);
				    }
				    if ( bdStyle.BorderDetails.StyleRight != BorderStyle.NotSet )
				    {
					    s.Append(" border-right-style:").Append( borderStyleToString( bdStyle.BorderDetails.StyleRight ) ).Append(';').Append(newLine);
				    }
				    if ( bdStyle.BorderDetails.StyleBottom != BorderStyle.NotSet )
				    {
					    s.Append(" border-bottom-style:").Append( borderStyleToString( bdStyle.BorderDetails.StyleBottom ) ).Append(';').Append(newLine);
				    }
                }
			}
			// Returns true even when nothing was appended, so callers cannot tell whether any
			// border text was written.
			return true;
		
		}
		[Obsolete("Please use WriteBorder(StringBuilder s, System.Web.UI.WebControls.Style style) instead.")]
		protected virtual bool WriteBorder(StringBuilder str, System.Web.UI.WebControls.Style style, BorderDetails bd, bool onePixel) {
			Color borderColor	= style.BorderColor;
			if ( borderColor != null && borderColor.Equals(Color.Transparent) ) borderColor = Color.Empty;
			Unit borderWidth	= style.BorderWidth;
			BorderStyle bStyle	= style.BorderStyle;

			// Fills in a missing width: 0px for style None, 0px when style, colour and onePixel
			// are all unset, 1px otherwise. E.g. no width, NotSet style, no colour, onePixel false
			// gives 0px, so the method later returns false.
			if ( borderWidth.IsEmpty ) {
				if ( bStyle == BorderStyle.None ) borderWidth = pixel0;
				else if ( bStyle == BorderStyle.NotSet && borderColor.IsEmpty && ! onePixel ) borderWidth = pixel0;
				else borderWidth = pixel1;
			}

			// An unset style becomes Solid unless both colour and width are empty; after the width
			// fill above, the width is never empty here.
			if ( bStyle == BorderStyle.NotSet ) bStyle = ( borderColor.IsEmpty && borderWidth.IsEmpty ) ? BorderStyle.None : BorderStyle.Solid;
			// The colours, widths and styles arrays are instance fields reused as scratch space,
			// so each call overwrites what the previous call left there.
			colors[0] = borderColor;
			widths[0] = borderWidth;
			styles[0] = bStyle;
			bool varyColor	= false;
			bool varyWidth	= false;
			bool varyStyle	= false;
			// When no details are passed, a Style argument's own BorderDetails are used instead.
			if ( bd == null && style is Style ) bd = ((Style)style).BorderDetails;
			// If an individual borders are specified for each side, then visit each one
			if ( null != bd ) {
				colors[0]	= bd.ColorTop;
				colors[1]	= bd.ColorRight;
				colors[2]	= bd.ColorBottom;
				colors[3]	= bd.ColorLeft;
				widths[0]	= bd.WidthTop;
				widths[1]	= bd.WidthRight;
				widths[2]	= bd.WidthBottom;
				widths[3]	= bd.WidthLeft;
				styles[0]	= bd.StyleTop;
				styles[1]	= bd.StyleRight;
				styles[2]	= bd.StyleBottom;
				styles[3]	= bd.StyleLeft;
				int i;
				// Unset sides inherit the overall values; each vary flag records whether any side
				// differs from the top.
				for ( i = 0; i < 4; i ++ ) {
					if ( colors[i].IsEmpty || colors[i].Equals(Color.Transparent) ) colors[i] = borderColor;
					if ( ! colors[0].Equals(colors[i]) ) varyColor = true;
					if ( widths[i].IsEmpty ) widths[i] = borderWidth;
					if ( ! widths[0].Equals(widths[i]) ) varyWidth = true;
					if ( styles[i] == BorderStyle.NotSet ) styles[i] = bStyle;
					if ( styles[0] != styles[i] ) varyStyle = true; 
				}
				// simplify the styles
				if ( ! varyColor ) borderColor = colors[0];
				if ( ! varyWidth ) borderWidth = widths[0];
				if ( ! varyStyle ) bStyle = styles[0];

				if ( !varyWidth && ((double)borderWidth.Value == 0.0f) || !varyStyle && bStyle == BorderStyle.None ) return false;
				str.Append("border-width:");
				if ( ! varyWidth ) str.Append(widths[0].ToString(CultureInfo.InvariantCulture));
				else {
					// Varying widths are written in full, e.g. top 1px with the other sides
					// inherited from 2px gives "border-width:1px 2px 2px 2px;".
					for ( i = 0; i < 4; i ++ ) {
						str.Append(widths[i].ToString(CultureInfo.InvariantCulture));
						if ( i < 3 ) str.Append(' ');
					}
				}
				str.Append(';');
				str.Append("border-style:");
				if ( ! varyStyle ) str.Append(bStyle.ToString(CultureInfo.InvariantCulture));
				else {
					for ( i = 0; i < 4; i ++ ) {
						str.Append(styles[i].ToString(CultureInfo.InvariantCulture));
						if ( i < 3 ) str.Append(' ');
					}
				}
				str.Append(';');
				// Colour is written only when it varies, is set, or onePixel is requested; a
				// single empty colour falls back to Gray.
				if ( varyColor || ! borderColor.IsEmpty || onePixel ) {
					str.Append("border-color:");
					if ( ! varyColor ) str.Append(ColorTranslator.ToHtml(borderColor.IsEmpty ? Color.Gray : borderColor));
					else {
						for ( i = 0; i < 4; i ++ ) {
							str.Append(ColorTranslator.ToHtml(colors[i]));
							if ( i < 3 ) str.Append(' ');
						}
					}
					str.Append(';');
				}
				return true;
			}

			// Same zero-width and None check as the details branch, applied to the overall values.
			if (!varyWidth && ((double)borderWidth.Value == 0.0f) ||
			    !varyStyle && bStyle == BorderStyle.None) return false;

			str.Append("border-width:");
			if ( ! varyWidth ) str.Append(borderWidth.ToString(CultureInfo.InvariantCulture));
			else {
				int i;
				for ( i = 0; i < 4; i ++ ) {
					str.Append(widths[i].ToString(CultureInfo.InvariantCulture));
					if ( i < 3 ) str.Append(' ');
				}
			}
			str.Append(';');

			str.Append("border-style:");
			if ( ! varyStyle ) str.Append(bStyle.ToString(CultureInfo.InvariantCulture));
			else {
				int i;
				for ( i = 0; i < 4; i ++ ) {
					str.Append(styles[i].ToString(CultureInfo.InvariantCulture));
					if ( i < 3 ) str.Append(' ');
				}
			}
			str.Append(';');

			if ( varyColor || ! borderColor.IsEmpty || onePixel ) {
				str.Append("border-color:");
				if ( ! varyColor ) str.Append(ColorTranslator.ToHtml(borderColor.IsEmpty ? Color.Gray : borderColor));
				else {
					int i;
					for ( i = 0; i < 4; i ++ ) {
						str.Append(ColorTranslator.ToHtml(colors[i]));
						if ( i < 3 ) str.Append(' ');
					}
				}
				str.Append(';');
			}

			return true;
		}
		/// <summary>
		/// Shared values and scratch arrays for the obsolete WriteBorder overload; each array holds
		/// one entry per side.
		/// </summary>
		Unit pixel0	= Unit.Pixel(0);
		Unit pixel1	= Unit.Pixel(1);
		Color[] colors	= new Color[4];
		Unit[] widths	= new Unit[4];
		BorderStyle[] styles	= new BorderStyle[4];

		/// <summary>
		/// Copies the control's inline CSS entries as "key:value;" pairs with no separators; a null
		/// control, no attributes or an empty collection add nothing.
		/// </summary>
		protected virtual void RenderAttributes(StringBuilder str, WebControl c)
		{
			if (null == c || null == c.Attributes)
				return;

			CssStyleCollection styles = c.Attributes.CssStyle;
			if (null == styles || styles.Count < 1)
				return;

			foreach (string key in styles.Keys)
				str.Append(key).Append(':').Append(styles[key]).Append(';');
		}
		/// <summary>
		/// Uses the enum name, e.g. BorderStyle.Dashed gives "Dashed".
		/// </summary>
		protected string borderStyleToString( BorderStyle bs )
		{
			return bs.ToString( CultureInfo.InvariantCulture );
		}
		/// <summary>
		/// Convert a Color to a Html String.
		/// </summary>
		/// <param name="color"></param>
		/// <returns></returns>
		internal string writeColor( Color color )
		{
			// ColorTranslator.ToHtml gives a known colour name or a #RRGGBB value.
			return ColorTranslator.ToHtml( color );
		}
		

		/// <summary>
		/// Writes text wrapped in a font element through w, so o must already be set. With empty
		/// text only the font size is styled and a non-breaking space is written instead of text.
		/// </summary>
		protected virtual void DrawText(System.Web.UI.WebControls.Style style, string text)
		{
			FontInfo font = style.Font;
			StringBuilder str = new StringBuilder( "<font" );
			if ( text.Length > 0 ) WriteFontName(str, font, " face=\"", "\"");
			str.Append(" style=\"");
			if(! font.Size.IsEmpty)
			    str.Append("font-size:").Append(font.Size.ToString(CultureInfo.InvariantCulture)).Append(';');
			if ( text.Length > 0 ) {
 				Color color = style.ForeColor;
				if( !color.IsEmpty )
					str.Append("color:").Append(ColorTranslator.ToHtml( color )).Append(";");
				WriteFontName(str, font, "font-face:", ";");
				if( font.Underline)
					str.Append("text-decoration:underline;");
			}
			str.Append("\">");
			// Bold and italic tags open in one order and close in reverse, so they nest correctly;
			// the text is padded with a space on each side.
			if ( text.Length > 0 ) {
				if ( font.Bold )				str.Append("<b>");
				if ( font.Italic )		str.Append("<i>");
			}
			str.Append(" ").Append(text.Length == 0 ? "&nbsp;" : text).Append(" ");
			if ( text.Length > 0 ) {
				if ( font.Italic )		str.Append("</i>");
				if ( font.Bold )				str.Append("</b>");
			}
			str.Append("</font>");
			w( str.ToString() );

		}


	}

	#endregion // RendererBase    
 
}

namespace Infragistics.WebUI.WebControls.Buttons
{
    using System;
    using System.Web.UI;
    using System.Globalization;
    using System.Drawing;
    using System.Text;

    using Infragistics.WebUI.Shared;
    
	/// <summary>
	/// Renders a WebButtonBase as one input element, in the state its name marks as down.
	/// </summary>
	internal class ButtonRenderDown : Infragistics.WebUI.Shared.RendererBase
	{
		internal WebButtonBase	owner;
		internal	ButtonRenderDown(WebButtonBase owner) {
			this.owner	= owner;
		}

		/// <summary>
		/// The parameter shadows the field o: NewLine comes from the parameter, but the markup is
		/// written through w to the field, so this must be called through Render.
		/// </summary>
		public override void VisitObjects(HtmlTextWriter o)
		{
			// Starts from a copy of the control's own style and merges the appearance style into
			// it; the merged result supplies colour and size.
			Style style = new Style( false );
			style.CopyFrom( this.owner.ControlStyle );
			style.Merge( owner.Appearance.Style, false );

			// Do the opening bracket
			StringBuilder str = new StringBuilder();
			str.Append( o.NewLine );
			// Indents by the current level after a leading line break, so the element starts on
			// its own line.
			wi( str );
			str.Append("<input id=\"").Append(owner.htmlID).Append("\" type=\"");
			// AutoSubmit selects a submit input, which posts the form; otherwise a plain button.
			str.Append(owner.AutoSubmit ? "submit":"button");
			str.Append("\" style=\"");
			Color c		= style.BackColor;
			if ( ! c.IsEmpty && ! c.Equals(Color.Transparent) ) str.Append("background-color:").Append(ColorTranslator.ToHtml(c)).Append(';');
			System.Web.UI.WebControls.Unit u		= style.Width;
			if ( ! u.IsEmpty ) str.Append("width:").Append(u.ToString(CultureInfo.InvariantCulture)).Append(';');
			u			= style.Height;
			if ( ! u.IsEmpty ) str.Append("height:").Append(u.ToString(CultureInfo.InvariantCulture)).Append(';');
			c			= style.ForeColor;
			if ( ! c.IsEmpty && ! c.Equals(Color.Transparent) ) str.Append("color:").Append(ColorTranslator.ToHtml(c)).Append(';');
			// The control's own inline CSS entries follow the merged colour and size values inside
			// the same style attribute.
			this.RenderAttributes( str, owner );
			str.Append("\" name=\"").Append(owner.UniqueID).Append("\"");
				str.Append(" value=\"").Append(this.owner.ToHtmlString( this.owner.Text )).Append("\"");
			string sAccessKey = owner.AccessKey;
			if(sAccessKey.Length > 0)
				str.Append(" accesskey=\"").Append(sAccessKey).Append("\"");
			// The variable is reused for the tooltip, which is HTML-attribute-encoded and written
			// as alt; an empty tooltip adds nothing.
			sAccessKey		= owner.ToolTip;
			if ( sAccessKey.Length > 0 ) str.Append(" alt=\"").Append(System.Web.HttpUtility.HtmlAttributeEncode(sAccessKey)).Append("\"");

			// Do the ending bracket
			str.Append(" />");
			str.Append( o.NewLine );
			w( str.ToString() );
		}
	}
}
