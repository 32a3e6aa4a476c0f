using System;
using Priveren.Web.Controls;

namespace Priveren.Web.Client
{
	// ====================================================================================
	/// <summary>
	/// Paged event handler delegate.
	/// </summary>
	// ====================================================================================
	public delegate void PageDelegate( Object sender, PageChangedEventArgs e );
}
