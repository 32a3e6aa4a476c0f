/*
 * Writes a grid layout's bands, columns and, optionally, its top-level row values as XML, and
 * reads that XML back into a layout. SaveLayout emits a single UltraGridLayout element that holds
 * an optional Bands section and an optional Rows section. LoadLayout loads the whole input into an
 * XmlDocument and selects those same paths. Bands are matched by position and columns by key,
 * while rows are rebuilt from scratch. The style and behaviour flags of both methods are accepted
 * but never read.
 */
using System;
using System.Globalization;
using System.Web.UI.WebControls;
using System.Xml;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region XmlWrite

	/// <summary>
	/// Writes a layout as XML: its bands with their columns (key, header, width, hidden) and,
	/// when asked, the values of the top-level rows. Styles and behaviours are not written.
	/// </summary>
	internal class XmlWrite
	{
		internal void SaveLayout(UltraGridLayout layout, XmlTextWriter writer, bool bWriteStyles, bool bWriteBehaviors, bool bWriteColumns, bool bWriteData)
		{
			writer.WriteStartElement("UltraGridLayout");
			writer.WriteAttributeString("Name", layout.Name);
			if (bWriteColumns)
			{
				writer.WriteStartElement("Bands");
				foreach (UltraGridBand band in layout.Bands)
				{
					writer.WriteStartElement("Band");
					writer.WriteAttributeString("Key", band.Key);
					foreach (UltraGridColumn column in band.Columns)
					{
						writer.WriteStartElement("Column");
						writer.WriteAttributeString("Key", column.Key);
						writer.WriteAttributeString("HeaderText", column.HeaderText);
						// Width is written with the invariant culture because LoadLayout parses it
						// with the invariant culture, so the value round-trips whatever the
						// server's culture is.
						writer.WriteAttributeString("Width", column.Width.ToString(CultureInfo.InvariantCulture));
						// The reader compares this text exactly with "true", so any other value in
						// the XML loads as a visible column.
						writer.WriteAttributeString("Hidden", column.Hidden ? "true" : "false");
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			if (bWriteData)
			{
				writer.WriteStartElement("Rows");
				foreach (UltraGridRow row in layout.Rows)
				{
					writer.WriteStartElement("Row");
					foreach (UltraGridCell cell in row.Cells)
						writer.WriteElementString("Cell", cell.Value == null || cell.Value is DBNull ? string.Empty : Convert.ToString(cell.Value, CultureInfo.InvariantCulture));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			// Flushes buffered output to the underlying stream but leaves the writer open; closing
			// it is the caller's job.
			writer.Flush();
		}
	}

	#endregion XmlWrite

	#region XmlRead

	/// <summary>
	/// Reads a layout written by <see cref="XmlWrite"/>: columns are matched by key (and added
	/// when missing); rows are replaced when data is read.
	/// </summary>
	internal class XmlRead
	{
		internal void LoadLayout(UltraGridLayout layout, XmlTextReader reader, bool bReadStyles, bool bReadBehaviors, bool bReadColumns, bool bReadData)
		{
			XmlDocument document = new XmlDocument();
			document.Load(reader);
			if (bReadColumns)
			{
				// Bands are matched by order, not by key: the nth Band element updates
				// layout.Bands[n]. For example, three Band elements read into a one-band layout
				// add two new bands, and each band's Key is then overwritten from the XML.
				int bandIndex = 0;
				foreach (XmlElement bandElement in document.SelectNodes("/UltraGridLayout/Bands/Band"))
				{
					if (layout.Bands.Count <= bandIndex)
						layout.Bands.Add(new UltraGridBand(layout.IsTrackingViewState));
					UltraGridBand band = layout.Bands[bandIndex++];
					band.Key = bandElement.GetAttribute("Key");
					foreach (XmlElement columnElement in bandElement.SelectNodes("Column"))
					{
						// Columns are matched by key within their band. A column missing from the
						// XML keeps its current settings.
						UltraGridColumn column = band.Columns.FromKey(columnElement.GetAttribute("Key"));
						if (column == null)
						{
							column = new UltraGridColumn(layout.IsTrackingViewState);
							column.Key = columnElement.GetAttribute("Key");
							band.Columns.Add(column);
						}
						column.HeaderText = columnElement.GetAttribute("HeaderText");
						// Unit.Parse throws when the Width attribute is malformed.
						column.Width = Unit.Parse(columnElement.GetAttribute("Width"), CultureInfo.InvariantCulture);
						column.Hidden = columnElement.GetAttribute("Hidden") == "true";
					}
				}
			}
			if (bReadData)
			{
				// Existing rows are discarded first, so the read data replaces the layout's rows
				// rather than merging with them.
				layout.Rows.Clear();
				foreach (XmlElement rowElement in document.SelectNodes("/UltraGridLayout/Rows/Row"))
				{
					UltraGridRow row = new UltraGridRow(layout.IsTrackingViewState);
					layout.Rows.Add(row);
					int i = 0;
					// Cells are filled by position, and each gets the element's text as a string
					// whatever the column's type.
					foreach (XmlElement cellElement in rowElement.SelectNodes("Cell"))
						row.Cells[i++].Value = cellElement.InnerText;
				}
			}
		}
	}

	#endregion XmlRead
}
