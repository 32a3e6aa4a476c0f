/*
 * Declares an internal class-level attribute whose LicensedWithProducts list is built once by the
 * static constructor. The list is a one-element array that every instance shares.
 */
using System;
using System.Web.Mail;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Schema;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Design;
using Microsoft.Win32;
using System.Reflection.Emit;
using System.Data.OleDb;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;

namespace Infragistics.WebUI.Shared
	{
	/// <summary>
	/// Licensing attribute used when designing asemblies
	/// used to license the component.  
	///  
	/// It has to be _internal_ not public
	/// </summary>
	[ 
	AttributeUsage(AttributeTargets.Class)
	]
	internal sealed class UltraLicenseAttribute : UltraLicenseAttributeBase	
	{

		/// <summary>
		/// Shared by all instances. The static constructor fills it before any member is used, so
		/// the getter does not see null.
		/// </summary>
		private static UltraProductInfoBase[] products;
		/// <summary>
		/// Passes the component name to the base attribute; this class adds only the product list.
		/// </summary>
		internal UltraLicenseAttribute(string componentName)
			: base(componentName)
		{
		}

		public override UltraProductInfoBase[] LicensedWithProducts
		{
			get
			{
				// Returns the static array itself, so a change to an element is seen by every
				// instance.
				return UltraLicenseAttribute.products;
			}
		}

		static UltraLicenseAttribute()
		{
			// Builds the single product entry; the literal arguments are passed to
			// UltraProductInfo as they stand.
			UltraLicenseAttribute.products = new UltraProductInfoBase[]{new UltraProductInfo("NetAdvantage Suite", "Infragistics.NET.Advantage", "8413", new Guid("{2353EDA0-6995-4113-807F-9EB2D7E31649}"), true, ProductType.Control, (byte) 0x5, (byte) 2)};
		}
	}
}
