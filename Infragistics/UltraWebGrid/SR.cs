/*
 * Looks up grid strings by name in one embedded resource set, optionally for a culture and
 * formatted with arguments. Every GetString overload funnels into the culture-and-arguments one.
 * The two attributes take their text from SR.GetString, with the description looked up only on
 * first read.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Infragistics.WebUI.UltraWebGrid
{
	#region SR

	/// <summary>
	/// Loads the localized strings of the grid from the assembly resources.
	/// </summary>
	internal sealed class SR
	{
		/// <summary>
		/// Single shared instance, created by the first GetLoader call.
		/// </summary>
		private static SR loader = null;
		private ResourceManager resources = null;

		private SR()
		{
			string baseName = "Infragistics.WebUI.UltraWebGrid.Strings";
			resources = new ResourceManager( baseName, this.GetType().Assembly );
		}

		private static SR GetLoader()
		{
			if ( loader == null )
			{
				// The inner check stops two threads that both saw null from each creating an
				// instance.
				lock ( typeof(SR) )
				{
					if ( loader == null )
						loader = new SR();
				}
			}
			return loader;
		}

		public static string GetString( string name )
		{
			// A null culture makes ResourceManager use the current UI culture.
			return GetString( (CultureInfo)null, name );
		}

		public static string GetString( string name, params object[] args )
		{
			return GetString( (CultureInfo)null, name, args );
		}

		public static string GetString( CultureInfo culture, string name )
		{
			return GetString( culture, name, (object[])null );
		}

		public static string GetString( CultureInfo culture, string name, params object[] args )
		{
			SR sr = GetLoader();
			if ( sr == null )
				return null;

			string text = sr.resources.GetString( name, culture );
			// Formatting runs only when arguments are given: a resource "{0}" comes back raw from
			// GetString(name), but as "5" from GetString(name, 5).
			if ( args != null && args.Length > 0 )
				text = string.Format( text, args );

			return text;
		}
	}

	#endregion SR

	#region LocalizedCategoryAttribute

	/// <summary>
	/// Category attribute whose text is looked up in the localized resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute( string category ) : base( category )
		{
		}

		protected override string GetLocalizedString( string value )
		{
			// The category passed to the constructor serves as the resource name.
			return SR.GetString( value );
		}
	}

	#endregion LocalizedCategoryAttribute

	#region LocalizedDescriptionAttribute

	/// <summary>
	/// Description attribute whose text is looked up in the localized resources on first use.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool loaded = false;

		public LocalizedDescriptionAttribute( string description ) : base( description )
		{
		}

		public override string Description
		{
			get
			{
				if ( !loaded )
				{
					// Set before the lookup, so the lookup is not repeated even when the name has
					// no resource.
					loaded = true;
					// Replaces the stored resource name with the looked-up text, which
					// base.Description then returns.
					DescriptionValue = SR.GetString( base.Description );
				}
				return base.Description;
			}
		}
	}

	#endregion LocalizedDescriptionAttribute
}
