using System.Web;
using System.Xml.Serialization;
using System.Drawing;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Priveren.Web.Client;

namespace Priveren.Web.Client
{
	public enum ImageLinkButtonMode
	{
		Text  = 0,
		Image = 1,
		Both  = 2
	}
}
