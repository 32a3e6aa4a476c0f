/*
 * Chooses which grid client script files to register on the page, and writes the grid's
 * per-instance script block. The static method reads the layout's read-only level, band settings
 * and column settings. Each variant file name is built by inserting a suffix such as "_srt" before
 * the extension of two names: the configured JavaScriptFileName and a fixed common script path.
 * Each variant is registered under its own key. RenderSpecificJavaScript wraps four array
 * renderers, called in a fixed order, in a single script element. Both methods emit nothing for
 * XmlHttp requests or grids without bands.
 */
using System; 
using System.Text;
using System.Web; 
using System.Web.UI; 
using Infragistics.WebUI.Shared; 
using Infragistics.WebUI.Shared.Resources;
using Infragistics.WebUI.Shared.Util;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region RenderDHTMLGrid

	// overrides necessary to render a DHTML grid
	internal partial class RenderDHTMLGrid : GridRendererBase
	{	
		#region Static Methods

		// takes a grid as arg for access to Page and the sorting configuration
		public static String RenderGeneralJavaScript( Infragistics.WebUI.UltraWebGrid.UltraWebGrid grid )
		{
			UltraGridLayout lo = grid.DisplayLayout;			
			Page page = grid.Page;
			
			// Not script output: the builder is only a scratch buffer, cleared before each file
			// name is assembled.
			System.Text.StringBuilder 	JavaScriptSource = new System.Text.StringBuilder();

			int indx;
			int indx2;
			String filenamebase = String.Empty;
			String filenameext = String.Empty;
			int jsFileExtPos = -1;
			int jsFileExtPosCommon = -1;
			// filename_ro ends up holding the last name or block built, and it is the method's
			// return value.
			String filename_ro = String.Empty;
			String filename_ro_full = String.Empty;


			// Returns null before anything is registered when there are no bands or the first band
			// has no column collection.
			if ( lo.Grid.Bands.Count == 0 || lo.Grid.Bands[0].Columns == null )
				return null;

			// An XmlHttp request gets an empty string rather than null, and nothing is registered
			// for it.
			if( lo.Grid.IsXmlHttpRequest )
			{
				return String.Empty;
			}


			// LevelZero registers no scripts at all, not even the base file.
			if ( lo.ReadOnly == ReadOnly.LevelZero) 
			{
				return null;
			}

			// Render JavaScriptFileName file with different functionality based on ReadOnly setting...

			if ( (lo.ReadOnly == ReadOnly.LevelOne) || (lo.ReadOnly == ReadOnly.LevelTwo) )
			{
				// Gen file name based on filename: new name = ~ab.c --> ~ab_ro.c      	
				jsFileExtPos = lo.JavaScriptFileName.LastIndexOf(".");
				jsFileExtPosCommon = "/ig_common/20052/scripts/ig_WebGrid.js".LastIndexOf(".");
				// Requires a dot after the first character. For example, "ig_WebGrid.js" splits
				// into "ig_WebGrid" and ".js", giving "ig_WebGrid_ro.js". Without such a dot
				// nothing is registered and an empty string is returned.
				if (jsFileExtPos > 0) 
				{
					filenamebase = lo.JavaScriptFileName.Substring(0, jsFileExtPos);
					filenameext = lo.JavaScriptFileName.Substring(jsFileExtPos);
					String filenamebaseCommon = "/ig_common/20052/scripts/ig_WebGrid.js".Substring(0, jsFileExtPosCommon);
					String filenameextCommon = "/ig_common/20052/scripts/ig_WebGrid.js".Substring(jsFileExtPosCommon);

					// RO only file
					filename_ro = JavaScriptSource.Clear().Append(filenamebase).Append("_ro").Append(filenameext).ToString();
					filename_ro_full = JavaScriptSource.Clear().Append(filenamebaseCommon).Append("_ro").Append(filenameextCommon).ToString();
					
					// Arguments are the common path, an empty string, the local name, the resource
					// name, the control and the registration key.
					Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( filename_ro_full, String.Empty, filename_ro, "ig_WebGrid_ro.js", lo.Grid, "IGUltraWebGridJS_ro" );
					// LevelTwo adds the "_ro2" file on top of "_ro", so the name returned is the
					// "_ro2" one.
					if ( lo.ReadOnly == ReadOnly.LevelTwo )
					{
						// Read only and events... 
						filename_ro = JavaScriptSource.Clear().Append(filenamebase).Append("_ro2").Append(filenameext).ToString();
						filename_ro_full = JavaScriptSource.Clear().Append(filenamebaseCommon).Append("_ro2").Append(filenameextCommon).ToString();
						
						Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( filename_ro_full, String.Empty, filename_ro, "ig_WebGrid_ro2.js", lo.Grid, "IGUltraWebGridJS_ro2" );
					}
				}

				// Read-only grids return here, so they never get the base file or any feature
				// variants.
				return filename_ro;
			}

			// otherwise render everything below...
			// also handles case where read only == none (regular main DHTML source file)

			// render complete list of include definitions here...
			// Version-independent includes...
			jsFileExtPos = lo.JavaScriptFileName.LastIndexOf(".");
			jsFileExtPosCommon = "/ig_common/20052/scripts/ig_WebGrid.js".LastIndexOf(".");
			// Reached for NotSet and any level other than LevelZero, LevelOne or LevelTwo. The
			// variants below are only considered when the name has an extension.
			if (jsFileExtPos > 0) 
			{
				filenamebase = lo.JavaScriptFileName.Substring(0, jsFileExtPos);
				filenameext = lo.JavaScriptFileName.Substring(jsFileExtPos);
				String filenamebaseCommon = "/ig_common/20052/scripts/ig_WebGrid.js".Substring(0, jsFileExtPosCommon);
				String filenameextCommon = "/ig_common/20052/scripts/ig_WebGrid.js".Substring(jsFileExtPosCommon);

				// Sort-dependent
				for ( indx = 0; indx < lo.Bands.Count && !grid.enableClientSideSorting; indx++ )
				{
					if ( lo.Bands[indx].AllowSortingResolved == AllowSorting.OnClient )
						grid.enableClientSideSorting = true;
				}
				if ( grid.enableClientSideSorting )
				{
					filename_ro = JavaScriptSource.Clear().Append(filenamebase).Append("_srt").Append(filenameext).ToString();
					filename_ro_full = JavaScriptSource.Clear().Append(filenamebaseCommon).Append("_srt").Append(filenameextCommon).ToString();
					
					Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( filename_ro_full, String.Empty, filename_ro, "ig_WebGrid_srt.js", lo.Grid, "IGUltraWebGridJS_srt" );				
				}

				// Add-new-dependent
				grid.addNewIncl = (lo.AllowAddNewDefault == AllowAddNew.Yes);
				for ( indx = 0; indx < lo.Bands.Count && !grid.addNewIncl; indx++ )
				{
					grid.addNewIncl = lo.Bands[indx].AllowAdd == AllowAddNew.Yes;
				}
				if ( grid.addNewIncl )
				{
					filename_ro = JavaScriptSource.Clear().Append(filenamebase).Append("_an").Append(filenameext).ToString();
					filename_ro_full = JavaScriptSource.Clear().Append(filenamebaseCommon).Append("_an").Append(filenameextCommon).ToString();
					
					Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( filename_ro_full, String.Empty, filename_ro, "ig_WebGrid_an.js", lo.Grid, "IGUltraWebGridJS_an" );
				}

				// Move-dependent
				bool moveDependent = false;
				// A Flat view only checks band 0, while other views check every band. Moving
				// OnServer or OnClient both count.
				for ( indx = 0; indx < (( lo.ViewType == ViewType.Flat ) ? 1 : lo.Bands.Count) && !moveDependent; indx++ )
				{
					if ( lo.Bands[indx].AllowColumnMovingResolved == AllowColumnMoving.OnServer
						||  lo.Bands[indx].AllowColumnMovingResolved == AllowColumnMoving.OnClient )
					{
						moveDependent = true;
					}
				}
				// The OutlookGroupBy view needs this file even when no band allows column moving.
				if ( 	 lo.ViewType == ViewType.OutlookGroupBy || moveDependent )
				{
					filename_ro = JavaScriptSource.Clear().Append(filenamebase).Append("_gb").Append(filenameext).ToString();
					filename_ro_full = JavaScriptSource.Clear().Append(filenamebaseCommon).Append("_gb").Append(filenameextCommon).ToString();
					
					Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( filename_ro_full, String.Empty, filename_ro, "ig_WebGrid_gb.js", lo.Grid, "IGUltraWebGridJS_gb" );
				}

				// Data formatting-dependent
				bool formatDependent = false;
				for ( indx = 0; indx < ((lo.ViewType == ViewType.Flat) ? 1 : lo.Bands.Count) && !formatDependent; indx++ )
				{
					for ( indx2 = 0; indx2 < lo.Bands[indx].Columns.Count && !formatDependent; indx2++ )
					{
						// Any column with a non-empty Format string in the checked bands is
						// enough.
						if ( lo.Bands[indx].Columns[indx2].Format != null && lo.Bands[indx].Columns[indx2].Format.Length > 0 )
						{
							formatDependent = true;
						}
					}
				}
				if ( 	 formatDependent )
				{
					filename_ro = JavaScriptSource.Clear().Append(filenamebase).Append("_ft").Append(filenameext).ToString();
					filename_ro_full = JavaScriptSource.Clear().Append(filenamebaseCommon).Append("_ft").Append(filenameextCommon).ToString();
					
					Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( filename_ro_full, String.Empty, filename_ro, "ig_WebGrid_ft.js", lo.Grid, "IGUltraWebGridJS_ft" );
				}

				// Xml-dependent
				if ( lo.Grid.Browser == Infragistics.WebUI.Shared.BrowserLevel.Xml || ( lo.IsNetscape() && lo.LoadOnDemand == LoadOnDemand.Xml )  )
				{
					filename_ro = JavaScriptSource.Clear().Append(filenamebase).Append("_xml").Append(filenameext).ToString();
					filename_ro_full = JavaScriptSource.Clear().Append(filenamebaseCommon).Append("_xml").Append(filenameextCommon).ToString();
					
					Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( filename_ro_full, String.Empty, filename_ro, "ig_WebGrid_xml.js", lo.Grid, "IGUltraWebGridJS_xml" );
				}
			}
				
			// Base-line ig_WebGrid.js
			Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( "/ig_common/20052/scripts/ig_WebGrid.js", String.Empty, lo.JavaScriptFileName, "ig_WebGrid.js", lo.Grid, "IGUltraWebGridJS" );

			// Trial notice, registered when the current second is a multiple of five.
			if ( lo.trial )
			{
				DateTime now = DateTime.Now;
				int seconds = now.Second;
				// Shows the notice only when the render happens in a second divisible by five. For
				// example, second 35 registers the block and second 36 does not.
				if ( seconds%5 == 0 ) 
				{
					// Reuses filename_ro, so in this case the method returns the script markup
					// instead of a file name.
					filename_ro = JavaScriptSource.Clear().Append("\r\n<script Language=\"javascript\">\r\n").Append("\talert(\"UltraWebGrid Trial Version.  Copyright 2002-2004, Infragistics, Inc.  All rights reserved.\");").Append("</script>\r\n").ToString();
					page.RegisterClientScriptBlock("IGUltraWebGridTrial",filename_ro); 
				}
			}
			// Returns the trial block, the last variant name registered, or an empty string when
			// no variant applied.
			return filename_ro;
		}

		#endregion Static Methods

		/// <summary>
		/// Uses the renderer's own layout field rather than taking a grid argument.
		/// </summary>
		public override void RenderSpecificJavaScript()
		{
			// Stricter than the static method: the first band must also have at least one column.
			if ( lo.Grid.Bands.Count == 0 || lo.Grid.Bands[0].Columns == null || lo.Grid.Bands[0].Columns.Count == 0 )
				return;

			// Only NotSet grids get the property arrays; every read-only level, LevelZero
			// included, skips them.
			if ( lo.ReadOnly != ReadOnly.NotSet ) 
				return;

			if( lo.Grid.IsXmlHttpRequest )
			{
				return;
			}

			// The HTML comment markers wrap the arrays, and indent and outdent around the calls
			// control the nesting of their output.
			iwl( "<script language=\"javascript\"> <!--" );
			indent();
			
			RenderGridPropertiesArray();
			RenderBandsArray();
			RenderColumnsArrays();
			RenderClientSideEventsArray();

			outdent();
			wl();			
			iwl( "--> </script>" );
		}
	}
	#endregion RenderDHTMLGrid
}
