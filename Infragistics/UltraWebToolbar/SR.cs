using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Infragistics.WebUI.UltraWebToolbar
{
	#region SR

	/// <summary>The strings of the toolbar.</summary>
	internal sealed class SR
	{
		private SR()
		{
		}

		/// <summary>The text of the key; the key itself when it has none.</summary>
		public static string GetString(string name)
		{
			// Only three keys have text. Any other, such as the category and description keys, is
			// returned as is, so a designer shows the key itself.
			switch (name)
			{
				case "LE_V2_EnableItemOnDisabledToolBar":
					return "An item cannot be enabled while its toolbar is disabled.";
				case "LE_V2_Exception_3":
					return "Invalid view state.";
				case "LE_V2_OnlyButtonsInGroup":
					return "A button group holds only TBarButton items.";
			}
			return name;
		}
	}

	#endregion SR

	#region Localized attributes

	/// <summary>A category read from the strings of the toolbar.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category) : base(category)
		{
		}

		/// <summary>
		/// CategoryAttribute calls this when the category is first read, so the category text comes
		/// from GetString.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			return SR.GetString(value);
		}
	}

	/// <summary>A description read from the strings of the toolbar.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		public LocalizedDescriptionAttribute(string description) : base(description)
		{
		}
	}

	#endregion Localized attributes

	#region ToolbarEditor

	/// <summary>The designer's editor of the toolbar's items; it acts only in a designer.</summary>
	public class ToolbarEditor : UITypeEditor
	{
	}

	#endregion ToolbarEditor
}
