namespace Infragistics.WebUI.Util.Serialization
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.IO;
	using System.Reflection;
	using System.Text;
	using System.Xml;
	using Infragistics.WebUI.Shared;

	/// <summary>
	/// Writes a control's properties as xml (presets) and sets properties from xml: an attribute
	/// sets the property of its name, a child element stands for the property object of its name,
	/// and a child element of a list becomes a new item of the list's item type. Tag prefixes
	/// (igtbl:) need no namespace declaration.
	/// </summary>
	public sealed class Serializer
	{
		/// <summary>
		/// Only static members; no instance is ever made.
		/// </summary>
		private Serializer()
		{
		}

		#region Load

		/// <summary>Sets the object's properties from the xml; with reset, the others go back to their defaults first.</summary>
		public static void LoadFromXml(object obj, string xml, bool reset)
		{
			LoadFromReader(obj, new StringReader(xml), reset, false);
		}

		/// <summary>Loads a preset file saved by SavePreset.</summary>
		public static void LoadPreset(object obj, string filePath, bool reset)
		{
			using (StreamReader r = new StreamReader(filePath))
				LoadFromReader(obj, r, reset, true);
		}

		/// <summary>Loads a preset saved by SavePreset from the stream.</summary>
		public static void LoadPreset(object obj, Stream stream, bool reset)
		{
			LoadFromReader(obj, new StreamReader(stream), reset, true);
		}

		/// <summary>Loads a preset saved by SavePreset from the reader.</summary>
		public static void LoadPreset(object obj, TextReader reader, bool reset)
		{
			LoadFromReader(obj, reader, reset, true);
		}

		private static void LoadFromReader(object obj, TextReader text, bool reset, bool preset)
		{
			// Namespaces off lets prefixed names such as igtbl:Width load without a namespace
			// declaration. A null resolver means no external DTD or entity is fetched.
			XmlTextReader reader = new XmlTextReader(text);
			reader.Namespaces = false;
			reader.XmlResolver = null;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			// The whole document is parsed before any property is touched, so malformed xml throws
			// with the object unchanged.
			doc.Load(reader);
			XmlNode node = doc.DocumentElement;
			// A preset wraps the object's element in a Preset element, so its first child element
			// is the one loaded. An empty Preset returns here without any reset.
			if (preset)
				node = node == null ? null : node.SelectSingleNode("*");
			if (node == null)
				return;
			// Properties that are read-only or cannot be reset keep their values.
			if (reset)
				foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(obj))
					if (!p.IsReadOnly && p.CanResetValue(obj))
						p.ResetValue(obj);
			ProcessNode(node, obj);
		}

		/// <summary>
		/// Strips one prefix, e.g. "igtbl:Width" gives "Width"; a name without a colon is returned
		/// whole.
		/// </summary>
		private static string LocalName(string name)
		{
			int i = name.IndexOf(':');
			return i < 0 ? name : name.Substring(i + 1);
		}

		/// <summary>
		/// Property names are matched ignoring case. Unknown names and values that cannot be
		/// converted from text are skipped silently, but a failing conversion throws.
		/// </summary>
		private static void ProcessNode(XmlNode node, object obj)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj);
			foreach (XmlAttribute a in node.Attributes)
			{
				PropertyDescriptor p = props.Find(LocalName(a.Name), true);
				if (p == null || p.IsReadOnly || !p.Converter.CanConvertFrom(typeof(string)))
					continue;
				p.SetValue(obj, p.Converter.ConvertFromInvariantString(a.Value));
			}
			// Text, comment and other non-element children are ignored in both branches below.
			IList list = obj as IList;
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element)
					continue;
				// For a list, each child element becomes a new item of the indexer's type,
				// whatever the element is named. Items are appended, so loading without reset adds
				// to the existing items. The item type needs a public parameterless constructor.
				if (list != null)
				{
					PropertyInfo indexer = obj.GetType().GetProperty("Item", new Type[] { typeof(int) });
					Type itemType = indexer == null ? null : indexer.PropertyType;
					if (itemType == null || itemType == typeof(object) || itemType.IsAbstract)
						continue;
					object item = Activator.CreateInstance(itemType);
					ProcessNode(child, item);
					list.Add(item);
					continue;
				}
				PropertyDescriptor p = props.Find(LocalName(child.Name), true);
				if (p == null)
					continue;
				// A null property is created and assigned only when it is writable and has a
				// parameterless constructor; otherwise an existing object is filled in place,
				// which is how read-only properties such as Style are loaded.
				object value = p.GetValue(obj);
				if (value == null && !p.IsReadOnly && p.PropertyType.GetConstructor(Type.EmptyTypes) != null)
				{
					value = Activator.CreateInstance(p.PropertyType);
					p.SetValue(obj, value);
				}
				if (value != null)
					ProcessNode(child, value);
			}
		}

		#endregion Load

		#region Save

		/// <summary>Saves the object's set properties as a preset file.</summary>
		public static void SavePreset(object obj, string filePath, string name, string desc, PresetType presetType)
		{
			using (StreamWriter w = new StreamWriter(filePath, false, Encoding.UTF8))
				SavePreset(obj, w, name, desc, presetType);
		}

		/// <summary>Saves the object's set properties as a preset to the stream.</summary>
		public static void SavePreset(object obj, Stream stream, string name, string desc, PresetType presetType)
		{
			// The stream is flushed but not closed; it stays with the caller.
			StreamWriter w = new StreamWriter(stream, Encoding.UTF8);
			SavePreset(obj, w, name, desc, presetType);
			w.Flush();
		}

		/// <summary>
		/// Saves the object's set properties as a preset: a Preset element with the name,
		/// description and type, holding the object's element.
		/// </summary>
		public static void SavePreset(object obj, TextWriter writer, string name, string desc, PresetType presetType)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement preset = doc.CreateElement("Preset");
			preset.SetAttribute("Name", name);
			preset.SetAttribute("Description", desc);
			preset.SetAttribute("Type", presetType.ToString());
			doc.AppendChild(preset);
			XmlElement e = BuildElement(doc, obj.GetType().Name, obj);
			// An object with nothing set still gets an empty element, so LoadPreset finds a child
			// under Preset.
			preset.AppendChild(e != null ? e : doc.CreateElement(obj.GetType().Name));
			XmlTextWriter w = new XmlTextWriter(writer);
			w.Formatting = Formatting.Indented;
			doc.WriteTo(w);
			w.Flush();
		}

		/// <summary>
		/// The element of the object: an attribute per set property that converts to text, a child
		/// element per content property, a child element per list item; null when it holds nothing.
		/// </summary>
		private static XmlElement BuildElement(XmlDocument doc, string name, object obj)
		{
			XmlElement e = doc.CreateElement(name);
			IList list = obj as IList;
			if (list == null)
			{
				// Only writable properties whose value differs from the default and that convert
				// both to and from text become attributes; empty text is not written.
				foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(obj, new Attribute[] { DesignerSerializationVisibilityAttribute.Visible }))
				{
					if (p.IsReadOnly || !p.ShouldSerializeValue(obj) || !p.Converter.CanConvertFrom(typeof(string)) || !p.Converter.CanConvertTo(typeof(string)))
						continue;
					string text = p.Converter.ConvertToInvariantString(p.GetValue(obj));
					if (text != null && text.Length > 0)
						e.SetAttribute(p.Name, text);
				}
				foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(obj, new Attribute[] { DesignerSerializationVisibilityAttribute.Content }))
				{
					object value = p.GetValue(obj);
					// Content properties recurse; a sub-object with nothing to write returns null
					// and is left out.
					XmlElement child = value == null ? null : BuildElement(doc, p.Name, value);
					if (child != null)
						e.AppendChild(child);
				}
			}
			else
			{
				// The list's own properties are not written. Each item is named by its type's
				// short name and is written even when empty, so the item count survives a load.
				foreach (object item in list)
				{
					XmlElement child = item == null ? null : BuildElement(doc, item.GetType().Name, item);
					e.AppendChild(child != null ? child : doc.CreateElement(item.GetType().Name));
				}
			}
			// Null tells the caller to drop this element.
			return e.HasAttributes || e.HasChildNodes ? e : null;
		}

		#endregion Save
	}
}
