using System;
using System.ComponentModel;

namespace Infragistics.WebUI.WebControls.Buttons
{
	#region SR

	/// <summary>The strings of the buttons.</summary>
	internal sealed class SR
	{
		private SR()
		{
		}

		/// <summary>The text of the key; the key itself when it has none.</summary>
		public static string GetString(string name)
		{
			// Only one key has its own text here; every other name comes back unchanged, so a
			// caller always gets a non-null string when it passes one.
			switch (name)
			{
				case "Button_ToString_HasData":
					return "(Modified)";
			}
			return name;
		}
	}

	#endregion SR

	#region LocalizedDescriptionAttribute

	/// <summary>A description read from the strings of the buttons.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// The key is kept as the description as given; it is not passed through GetString.
		/// </summary>
		public LocalizedDescriptionAttribute(string description) : base(description)
		{
		}
	}

	#endregion LocalizedDescriptionAttribute
}
