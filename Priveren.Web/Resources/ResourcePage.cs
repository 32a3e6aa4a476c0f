/*
 * Localizes a page when called from its PreRender. LocalizePage picks the culture from the session
 * or the thread and does nothing when it equals the AppSettings "DefaultLanguage"; otherwise it
 * starts from the page class's [Localize] attribute. LocalizeObject recurses: for the page, and
 * for any field whose mode isn't Action, it walks the instance fields and descends into each
 * non-null field marked [Localize]. An Action-mode field gets its string loaded and set. The page
 * call stores the page and root attribute that the leaf calls read, so it must run first.
 * GetSupportedLanguages separately reads a language list from Languages.xml.
 */
namespace Priveren.Web.Resources
{
    using System;
    using System.Collections.Specialized; 
    using System.Configuration;
    using System.Reflection;
    using System.Threading;
    using System.Xml;
    using System.Web;
    using System.Web.UI;

	/// <summary>
	/// This class contains various page-level globalization functionality
	/// </summary>
    public class ResourcePage
    {
        public ResourcePage()
		{
		}

        /// <summary>
        /// Both are set only when LocalizeObject visits the Page. Leaf calls use them for the
        /// default base name, the ReplaceStrings check and the Page whose Cache and Application
        /// hold resources.
        /// </summary>
        private Page _targetPage;
        private LocalizeAttribute _rootAttribute;

        /// <summary>
        /// This method accesses the xml file to get the list of
        /// language options to display and their corresponding values
        /// </summary>
        public NameValueCollection GetSupportedLanguages()
        {
            // A relative path, so MapPath resolves it against the directory of the current
            // request.
            string filePath = @"Languages.xml";
            string sSettingsPath = HttpContext.Current.Server.MapPath(filePath);

            NameValueCollection collection = new NameValueCollection();
            

            // Without the file, an empty collection is returned.
            if (System.IO.File.Exists(sSettingsPath)) 
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(sSettingsPath);
                XmlNode configNodes = document.SelectSingleNode("languages");
                foreach (XmlNode node in configNodes.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Comment)
                    {
                        // Each non-comment child of the "languages" element maps its name
                        // attribute to its key attribute. A repeated name makes
                        // NameValueCollection join the keys with a comma.
                        collection.Add(node.Attributes["name"].Value, node.Attributes["key"].Value);
                    }
                }
            }

            return collection;
        }

        public void LocalizePage(object sender, EventArgs eventArgs)
        {
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

            if (HttpContext.Current.Session["CurrentLanguage"] != null)
            {
                string currLang = (string)HttpContext.Current.Session["CurrentLanguage"];
                culture = new System.Globalization.CultureInfo(currLang);
            }
            // if the user's language is the same as the default -- no need to localize

            if (ConfigurationSettings.AppSettings["DefaultLanguage"] != culture.Name)
            {
                Page page = (Page) sender;
                // With inherit true, the attribute is found even when it is declared on a base
                // class of the page's runtime type.
                object[] attributes = page.GetType().GetCustomAttributes(typeof(LocalizeAttribute), true);

                if (attributes != null && attributes.Length > 0)
                {
                    // A null FieldInfo is acceptable here, because the Page branch never reads it.
                    LocalizeObject(null, sender, (LocalizeAttribute) attributes[0]);
                }
            }
        }

        protected void LocalizeObject(FieldInfo fieldInfo, object target, LocalizeAttribute attr)
        {
            if (attr.Mode == LocalizeAttribute.LocalizeMode.None)
            {
                // the page fetches its strings itself
                return;
            }
            // every mode but Action walks the [Localize] fields of the page or control
            if (attr.Mode != LocalizeAttribute.LocalizeMode.Action || target is Page)
            {
                FieldInfo[] fields = null;
                Type type = null;

                if (target is Page)
                {
                    this._targetPage = (Page) target;
                    this._rootAttribute = attr;

                    // Fields come from the page's base class, where the code-behind declares them.
                    type = target.GetType().BaseType;
                }
                else
                {
                    type = target.GetType();
                }

                fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                foreach(FieldInfo field in fields)
                {
                    // A null field is skipped, so a [Localize] field that hasn't been created yet
                    // is left unchanged.
                    object fieldObj = field.GetValue(target);
                    if (fieldObj != null)
                    {
                        object[] attributes = field.GetCustomAttributes(typeof(LocalizeAttribute), false);

                        if (attributes != null && attributes.Length > 0)
                        {
                            LocalizeObject(field, fieldObj, (LocalizeAttribute) attributes[0]);
                        }
                    }
                }
            }
            else
            {
                // This fills in the attribute's own properties. For example, a bare [Localize] on
                // field "lblTitle" gets ResourceName "lblTitle" and the page attribute's base
                // name.
                if (attr.ResourceBaseName == null)
                {
                    attr.ResourceBaseName = this._rootAttribute.ResourceBaseName;
                }

                if (attr.ResourceName == null)
                {
                    attr.ResourceName = fieldInfo.Name;
                }

                // ReplaceStrings: the page sets some of its strings itself; fill only the ones it left empty
                if (this._rootAttribute.Mode == LocalizeAttribute.LocalizeMode.ReplaceStrings)
                {
                    // The property named by Action is read back and cast to string before the
                    // emptiness check.
                    string current = (string) target.GetType().InvokeMember(attr.Action, BindingFlags.GetProperty, null, target, null);
                    if (current != null && current.Length > 0)
                    {
                        return;
                    }
                }

                attr.LocalizeObject(target, this._targetPage);
            }
        }
    }
}
