namespace Infragistics.WebUI.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.IO;
	using System.Web.UI;

	#region Attributes

	/// <summary>Names the arguments a client side event handler receives (read by the designer).</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ClientSideEventArgumentsAttribute : Attribute
	{
		/// <summary>Names the arguments.</summary>
		public ClientSideEventArgumentsAttribute(string arguments)
		{
		}
	}

	/// <summary>Tells the designer to switch to the design view once the property is edited.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class SwitchToDesignViewAttribute : Attribute
	{
		/// <summary>Sets whether the designer switches.</summary>
		public SwitchToDesignViewAttribute(bool switchView)
		{
		}
	}

	/// <summary>The kinds of file the designer's file path editor offers.</summary>
	public enum FileTypes
	{
		/// <summary>Image files.</summary>
		Image
	}

	/// <summary>Tells the file path editor which kind of file the property takes.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class FileEditorTypeAttribute : Attribute
	{
		/// <summary>Sets the kind of file.</summary>
		public FileEditorTypeAttribute(FileTypes fileType)
		{
		}
	}

	/// <summary>The xml namespace of the control's tags, for the editor's intellisense.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class IntellisenseTargetNamespaceAttribute : Attribute
	{
		/// <summary>Sets the namespace.</summary>
		public IntellisenseTargetNamespaceAttribute(string targetNamespace)
		{
		}
	}

	#endregion Attributes

	#region Editors

	/// <summary>The designer's editor of file path properties; it acts only in a designer.</summary>
	public class FilePathUIEditor : UITypeEditor
	{
	}

	#endregion Editors

	#region Design time html

	/// <summary>A control that hands its client side events to the designer.</summary>
	public interface IGetClientSideEvents
	{
		/// <summary>The name of the control on the client.</summary>
		string GetClientSideControlName();
		/// <summary>The object holding the client side events.</summary>
		object GetClientSideEvents();
	}

	/// <summary>A control that gives the designer the html it shows.</summary>
	public interface IProvideDesignTimeHtml
	{
		/// <summary>The html shown in the designer.</summary>
		string GetDesignTimeHtml();
	}

	/// <summary>Gives as design time html what the control renders.</summary>
	public class DesignTimeHtmlProvider : IProvideDesignTimeHtml
	{
		private Control control;

		/// <summary>Provides the html of the control.</summary>
		public DesignTimeHtmlProvider(Control control)
		{
			// The control must not be null by the time GetDesignTimeHtml is called.
			this.control = control;
		}

		/// <summary>
		/// This is an explicit implementation, so it can only be called through
		/// IProvideDesignTimeHtml.
		/// </summary>
		string IProvideDesignTimeHtml.GetDesignTimeHtml()
		{
			StringWriter sw = new StringWriter();
			HtmlTextWriter w = new HtmlTextWriter(sw);
			// The control renders into a string in memory, not into a response.
			this.control.RenderControl(w);
			// Flush before reading, so text buffered in the HtmlTextWriter reaches the
			// StringWriter.
			w.Flush();
			return sw.ToString();
		}
	}

	#endregion Design time html
}
