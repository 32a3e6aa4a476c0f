namespace Priveren.Web.Resources
{
    using System;
    using System.Web;
    using System.Web.UI;

	/// <summary>
	/// The intent of this module is to apply the Page/Field localization
	/// attribute.  This attribute should not be applied directly to the
	/// derived Page class, MPage, as they get clobbered when the page
	/// attributes are written
	/// </summary>
	public class GlobalizationMod : IHttpModule
	{
		HttpApplication _app;
		Page _page;

		public GlobalizationMod()
		{
		}

		public void Init(HttpApplication app)
		{
			this._app = app;
			this._app.PreRequestHandlerExecute += new EventHandler(this.OnPreRequest);
		}

		public void Dispose()
		{
			// A new delegate over the same target and method compares equal, so this removes the
			// handler added in Init.
			this._app.PreRequestHandlerExecute -= new EventHandler(this.OnPreRequest);
			if (this._page != null)
			{
				this._page.PreRender -= new EventHandler(this.OnPreRender);
			}
		}

		public void OnPreRequest(object sender, EventArgs eventArgs)
		{
			HttpContext context = ((HttpApplication) sender).Context;
			IHttpHandler handler =  context.Handler;

			// Only handlers that are Pages get the PreRender hook; any other handler passes
			// through unchanged.
			if (handler is Page)
			{
				this._page = (Page) handler;
				this._page.PreRender += new EventHandler(this.OnPreRender);
			}
		}

		public void OnPreRender(object sender, EventArgs eventArgs)
		{
            // The sender is the Page raising PreRender, so localization runs just before
            // rendering.
            ResourcePage rPage = new ResourcePage();
            rPage.LocalizePage(sender, eventArgs);
		}
    }
}
