namespace Infragistics.WebUI.Shared
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web.UI;

	#region Interfaces

	/// <summary>
	/// An object whose settings can be backed up, then kept (Commit) or put back (Rollback).
	/// </summary>
	public interface ISupportRollback
	{
		/// <summary>True while a backup is kept.</summary>
		bool HasChanges { get; }
		/// <summary>Keeps a copy of the present settings.</summary>
		void CreateBackup();
		/// <summary>Keeps the present settings and drops the backup.</summary>
		void Commit();
		/// <summary>Puts back the settings of the backup.</summary>
		void Rollback();
	}

	/// <summary>
	/// A control that a grid column can use as its cell editor.
	/// </summary>
	public interface IProvidesEmbeddableEditor
	{
		/// <summary>The client id of the editor.</summary>
		string EditorClientID { get; }
		/// <summary>True when the editor edits values of the type.</summary>
		bool CanEditType(Type type);
		/// <summary>True when the editor can render values of the type.</summary>
		bool CanRenderType(Type type);
		/// <summary>The html of the value, as the editor shows it.</summary>
		string RenderValue(object value);
	}

	/// <summary>
	/// A control whose settings can be saved to and loaded from a preset file.
	/// </summary>
	public interface ISupportPresetSerialization
	{
		/// <summary>The document naming the properties a preset holds, or null for all.</summary>
		System.Xml.XmlDocument FilterDocument { get; }
	}

	/// <summary>The kind of settings a preset holds.</summary>
	public enum PresetType
	{
		/// <summary>All settings.</summary>
		All,
		/// <summary>Appearance settings.</summary>
		Appearance,
		/// <summary>Behavior settings.</summary>
		Behavior
	}

	/// <summary>A control that takes plug-ins.</summary>
	public interface IPlugInConsumer
	{
	}

	/// <summary>A control that the designer's navigation bar edits.</summary>
	public interface ICanEditNavBar
	{
	}

	/// <summary>The kind of browser a control renders for.</summary>
	public enum BrowserLevel
	{
		/// <summary>Chosen from the request's browser.</summary>
		Auto,
		/// <summary>Rich html and script.</summary>
		UpLevel,
		/// <summary>Plain html.</summary>
		DownLevel,
		/// <summary>An XmlHttp request of the control's script: only the xml answer is rendered.</summary>
		Xml
	}

	#endregion Interfaces

	#region WebComponentBase

	/// <summary>
	/// Base of the settings objects of the web controls (pager, boxes, client side events ...):
	/// the settings live in a view state bag, which can be tracked, saved, loaded, reset and
	/// backed up.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class WebComponentBase : IStateManager, ISupportRollback
	{
		/// <summary>
		/// Made on first use of ViewState; stays null while nothing is read or set.
		/// </summary>
		private StateBag viewState = null;
		private bool isTrackingViewState = false;
		private Hashtable backup = null;

		/// <summary>Constructor.</summary>
		public WebComponentBase()
		{
		}

		/// <summary>The bag the settings are kept in.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
					// false makes the keys case-sensitive.
					this.viewState = new StateBag(false);
					// A bag made after tracking has started tracks at once, so its first settings
					// are saved too.
					if (this.isTrackingViewState)
						((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}

		/// <summary>True once tracking of view state changes has started.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>Starts tracking changes of the settings.</summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public virtual void TrackViewState()
		{
			this.isTrackingViewState = true;
			// Without a bag only the flag is set; the bag starts tracking when it is made.
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
		}

		/// <summary>Saves the changed settings.</summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public virtual object SaveViewState()
		{
			// Null when no bag was ever made, since there is nothing to save.
			return this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState();
		}

		/// <summary>Loads settings saved by SaveViewState.</summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public virtual void LoadViewState(object savedState)
		{
			// Reading ViewState makes the bag if needed, so loaded settings have somewhere to go.
			if (savedState != null)
				((IStateManager)this.ViewState).LoadViewState(savedState);
		}

		/// <summary>Puts every setting back to its default.</summary>
		public virtual void Reset()
		{
			// Clear removes every key, so each setting reads as its default afterwards.
			if (this.viewState != null)
				this.viewState.Clear();
		}

		#region ISupportRollback

		/// <summary>True while a backup made by CreateBackup is kept.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool HasChanges
		{
			get { return this.backup != null; }
		}

		/// <summary>Keeps a copy of the present settings.</summary>
		public virtual void CreateBackup()
		{
			// Values are stored as they are, so a reference value in the backup is the same object
			// as in the bag.
			this.backup = new Hashtable();
			foreach (string key in this.ViewState.Keys)
				this.backup[key] = this.ViewState[key];
		}

		/// <summary>Keeps the present settings and drops the backup.</summary>
		public virtual void Commit()
		{
			this.backup = null;
		}

		/// <summary>Puts back the settings of the backup.</summary>
		public virtual void Rollback()
		{
			if (this.backup == null)
				return;
			// Clearing first drops settings added after the backup, which the loop would not
			// overwrite.
			this.ViewState.Clear();
			foreach (DictionaryEntry e in this.backup)
				this.ViewState[(string)e.Key] = e.Value;
			this.backup = null;
		}

		#endregion ISupportRollback

		#region IStateManager

		/// <summary>
		/// The interface members forward to the virtual public ones, so overrides in subclasses
		/// also apply through IStateManager.
		/// </summary>
		bool IStateManager.IsTrackingViewState { get { return this.IsTrackingViewState; } }
		void IStateManager.TrackViewState() { this.TrackViewState(); }
		object IStateManager.SaveViewState() { return this.SaveViewState(); }
		void IStateManager.LoadViewState(object state) { this.LoadViewState(state); }

		#endregion IStateManager
	}

	#endregion WebComponentBase

	#region Licensing

	/// <summary>A control that holds an Infragistics licence.</summary>
	public interface IUltraLicensedComponent
	{
		/// <summary>The licence of the control, or null when it has none.</summary>
		UltraLicense License { get; }
	}

	/// <summary>An Infragistics licence.</summary>
	public abstract class UltraLicense : License
	{
	}

	/// <summary>
	/// The licence provider named on the controls. It grants no licence: GetLicense gives null.
	/// </summary>
	public class UltraLicenseProvider : LicenseProvider
	{
		/// <summary>Grants no licence.</summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return null;
		}
	}

	/// <summary>The kind of a licensed product.</summary>
	public enum ProductType
	{
		/// <summary>A control.</summary>
		Control
	}

	/// <summary>Describes a product a component is licensed with.</summary>
	public abstract class UltraProductInfoBase
	{
	}

	/// <summary>A product a component is licensed with.</summary>
	public class UltraProductInfo : UltraProductInfoBase
	{
		private string name;
		private Guid id;

		/// <summary>Describes the product.</summary>
		public UltraProductInfo(string name, string registryName, string code, Guid id, bool suite, ProductType type, byte majorVersion, byte minorVersion)
		{
			this.name = name;
			this.id = id;
		}

		/// <summary>The name of the product.</summary>
		public override string ToString()
		{
			// "B" formats the id as 32 hex digits in groups 8-4-4-4-12 inside braces.
			return this.name + " " + this.id.ToString("B");
		}
	}

	/// <summary>Names the component licensed and the products it is licensed with.</summary>
	public abstract class UltraLicenseAttributeBase : Attribute
	{
		private string componentName;

		/// <summary>Names the licensed component.</summary>
		protected UltraLicenseAttributeBase(string componentName)
		{
			this.componentName = componentName;
		}

		/// <summary>The name of the licensed component.</summary>
		public string ComponentName
		{
			get { return this.componentName; }
		}

		/// <summary>The products the component is licensed with.</summary>
		public abstract UltraProductInfoBase[] LicensedWithProducts { get; }
	}

	#endregion Licensing

	#region PrimitiveTypeConverter

	/// <summary>
	/// Converts a property of type object that holds a primitive value (number, bool, date,
	/// string) to and from text.
	/// </summary>
	public class PrimitiveTypeConverter : TypeConverter
	{
		/// <summary>Text converts.</summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		/// <summary>Text is kept as text.</summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Text is kept as the string itself, not parsed: "5" stays the string "5", not a
			// number.
			if (value is string)
				return value;
			return base.ConvertFrom(context, culture, value);
		}
	}

	#endregion PrimitiveTypeConverter
}

namespace Infragistics.WebUI.WebControls
{
	/// <summary>A control that resolves the urls of its images against its own image directory.</summary>
	public interface IProvideImageDirectoryResolution
	{
		/// <summary>The url of the image as the browser reaches it.</summary>
		string ResolveImageUrl(string imageUrl);
	}
}

namespace Infragistics.WebUI.Shared
{
	#region SR

	/// <summary>The strings shared by the controls.</summary>
	internal sealed class SR
	{
		private SR()
		{
		}

		/// <summary>The text of the key; the key itself when it has none.</summary>
		public static string GetString(string name)
		{
			return name;
		}
	}

	#endregion SR
}
