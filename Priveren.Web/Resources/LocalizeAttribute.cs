/*
 * Reads a localized string for a page or field and writes it into a named property of the target
 * object. LocalizeObject takes the culture from the session "CurrentLanguage" value, or else from
 * the thread's UI culture. It gets the string through LoadResource and sets it by reflection on
 * the property named by Action. LoadResource keeps each looked-up string in the page's Cache.
 * GetResourceManager keeps one ResourceManager per assembly and base name in application state. A
 * string that can't be found becomes a "MISSING RESOURCE" placeholder, and that placeholder is
 * cached too.
 */
namespace Priveren.Web.Resources
{
    using System;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Web;
    using System.Web.UI;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
    public class LocalizeAttribute : Attribute
    {
        /// <summary>
        /// In ResourcePage, None stops processing and Action loads a single string into a field's
        /// object. ReplaceStrings, when set on the page, skips targets that already have text.
        /// Every other value makes ResourcePage walk the target's fields.
        /// </summary>
        public enum LocalizeMode
        {
            Fields,
            Action,
            Explicit,
            SingleTag,
            Control,
            ReplaceStrings,
            Custom_Resources,
            Passthrough,
            None
        }

        private string				_action;
        private string				_resourceName;
        private string				_resourceBaseName;
        private LocalizeMode _mode;


        /// <summary>
        /// A bare [Localize] therefore sets the target's Text property. ResourceName and
        /// ResourceBaseName start null, and ResourcePage fills them from the field name and the
        /// page's attribute.
        /// </summary>
        public LocalizeAttribute()
        {
            this._action = "Text";
            this._mode = LocalizeMode.Action;
        }

        public string Action
        {
            get
            {
                return this._action;
            }
            set
            {
                this._action = value;
            }
        }

        public string ResourceName
        {
            get
            {
                return this._resourceName;
            }
            set
            {
                this._resourceName = value;
            }
        }

        public string ResourceBaseName
        {
            get
            {
                return this._resourceBaseName;
            }
            set
            {
                this._resourceBaseName = value;
            }
        }

        public LocalizeMode Mode
        {
            get
            {
                return this._mode;
            }
            set
            {
                this._mode = value;
            }
        }

        public virtual void LocalizeObject(object target, Page page)
        {
            Type baseType = page.GetType().BaseType;

            Assembly assembly = Assembly.GetExecutingAssembly();
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

            if (HttpContext.Current.Session["CurrentLanguage"] != null)
            {
                string currLang = (string)HttpContext.Current.Session["CurrentLanguage"];
                culture = new System.Globalization.CultureInfo(currLang);
            }

            string value = (string) LoadResource(ResourceName, culture, page, assembly);
            // Action must name a public property on the target's runtime type that accepts a
            // string. For example, Action "Text" on a Label sets its Text to the loaded value.
            target.GetType().InvokeMember(Action, BindingFlags.SetProperty, null, target, new object[] {value});
        }

        protected object LoadResource(string resourceName, System.Globalization.CultureInfo culture, Page page, Assembly assembly)
        {
            // For example, base name "X.Strings", culture "fr-FR" and resource "Title" give the
            // key "resource.{assembly full name}.X.Strings.fr-FR.Title". The same resource in
            // another culture is cached separately.
            string cacheKey = String.Format("resource.{0}.{1}.{2}.{3}", assembly.FullName, ResourceBaseName, culture.Name, resourceName);

            object value = page.Cache[cacheKey];
            if (value != null)
            {
                return value;
            }

            ResourceManager resourceManager = this.GetResourceManager(ResourceBaseName, page, assembly);

            // The placeholder is set before the lookup, so it survives both a null result and a
            // MissingManifestResourceException. It is then cached like a real string, so the
            // lookup isn't repeated while the cache entry lives.
            value = string.Format("MISSING RESOURCE {0} FOR CULTURE: {1}", resourceName, culture.Name);
            try
            {   
                value = resourceManager.GetString(resourceName, culture) ?? value;
            }
            catch(MissingManifestResourceException)
            {
            }

            page.Cache[cacheKey] = value;

            return value;
        }


        protected ResourceManager GetResourceManager(string baseName, Page page, Assembly assembly)
        {
            // The key holds no culture, because one ResourceManager serves all cultures for that
            // base name and is shared by every request through Application state.
            string keyName = String.Format("{0}.{1}", assembly.FullName, baseName);
            if (page.Application[keyName] == null)
            {
                page.Application[keyName] = new ResourceManager(baseName, assembly);
            }

            return (ResourceManager) page.Application[keyName];
        }
    }

}
