namespace Priveren.Web.Resources
{
    using System.Resources;
    using System.Text;
    using System.Threading;
    using System.Reflection;
    using System.Web;
    using System.Web.UI;

    /// <summary>
    /// This helper class allows usage of localized strings from Strings.resx
    /// without explict UI culture. Language of the strings is defined with
    /// HTTP Session "CurrentLanguage" value. If it is not defined, Thread
    /// current UI culture is used.
    /// </summary>
    public class ResourceText
    {
        /// <summary>
        /// One manager is shared by all requests and is created on first use.
        /// </summary>
        static ResourceManager _resourceManager;

        private ResourceText()
        {
        }

        public static void InitializeResources()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            _resourceManager = new ResourceManager("Priveren.Web.Resources.Strings", assembly);
            // Keys are matched without regard to case.
            _resourceManager.IgnoreCase = true;
        }

        public static string GetString(string key, params object[] args)
        {
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

            if (HttpContext.Current.Session["CurrentLanguage"] != null)
            {
                string currLang = (string)HttpContext.Current.Session["CurrentLanguage"];
                culture = new System.Globalization.CultureInfo(currLang);
            }

            string value = string.Format("MISSING RESOURCE {0} FOR CULTURE: {1}", key, culture.Name);

            if (_resourceManager == null)
                InitializeResources();

            try
            {   
                value = _resourceManager.GetString(key, culture) ?? value;

                // With params, calling without arguments passes an empty array, not null, so the
                // text still goes through Format. Literal braces in resources must be doubled.
                if (args != null)
                {
                    value = string.Format(value, args);
                }
            }
            catch(MissingManifestResourceException)
            {
            }

            return value;
        }
    }
}
