<%@ Control language="c#" Inherits="Priveren.Web.Client.Search1" AutoEventWireup="false" %>
<table cellspacing="0" cellpadding="2">
	<tr>
		<td><asp:Label id="Label1" runat="server">From:</asp:Label></td>
		<td><asp:TextBox id="txtFrom" runat="server" /></td>
		<td><asp:Label id="Label3" runat="server">To:</asp:Label></td>
		<td><asp:TextBox id="txtTo" runat="server" /></td>
	</tr>
	<tr>
		<td><asp:Label id="Label2" runat="server">Subject:</asp:Label></td>
		<td><asp:TextBox id="txtSubject" runat="server" /></td>
		<td><asp:Label id="Label4" runat="server">Body:</asp:Label></td>
		<td><asp:TextBox id="txtBody" runat="server" /></td>
	</tr>
	<tr>
		<td><asp:Label id="Label5" runat="server">Header or body:</asp:Label></td>
		<td><asp:TextBox id="txtHeaderOrBody" runat="server" /></td>
		<td><asp:Label id="Label6" runat="server">Date:</asp:Label></td>
		<td>
			<asp:DropDownList id="ddlDate" runat="server">
				<asp:ListItem Value="1">within 1 day of</asp:ListItem>
				<asp:ListItem Value="3">within 3 days of</asp:ListItem>
				<asp:ListItem Value="7">within 1 week of</asp:ListItem>
				<asp:ListItem Value="30">within 1 month of</asp:ListItem>
			</asp:DropDownList>
			<asp:TextBox id="txtDate" runat="server" Columns="10" />
			<a href="#" onclick="window.open('DateChooser.aspx?field=<%= txtDate.ClientID %>', 'datechooser', 'width=260,height=240,resizable=yes'); return false;">...</a>
			<asp:Label id="Label7" runat="server">(m/d/yyyy)</asp:Label>
		</td>
	</tr>
	<tr>
		<td><asp:Label id="Label8" runat="server">Attachments:</asp:Label></td>
		<td><asp:CheckBox id="chkAttachment" runat="server" Text="Only with attachments" /></td>
		<td><asp:Label id="Label9" runat="server" /></td>
		<td>
			<asp:Button id="btnSearch" runat="server" Text="Search" />
			<asp:Button id="btnCancel" runat="server" Text="Cancel" />
			<asp:Label id="lblResults" runat="server" />
		</td>
	</tr>
</table>
