<%@ Control language="c#" Inherits="Priveren.Web.Client.ContactTree" AutoEventWireup="false" %>
<%@ Register TagPrefix="ignav" Namespace="Infragistics.WebUI.UltraWebNavigator" Assembly="Infragistics.Stubs" %>
<ignav:UltraWebTree id="UltraWebTree1" runat="server" TargetUrl="Contacts.aspx?cf={0}" TargetFrame="rightframe" />
