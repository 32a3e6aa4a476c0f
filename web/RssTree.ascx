<%@ Control language="c#" Inherits="Priveren.Web.Client.RssTree" AutoEventWireup="false" %>
<%@ Register TagPrefix="ignav" Namespace="Infragistics.WebUI.UltraWebNavigator" Assembly="Infragistics.Stubs" %>
<ignav:UltraWebTree id="UltraWebTree1" runat="server" />
