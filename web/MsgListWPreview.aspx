<%@ Page language="c#" Inherits="Priveren.Web.Client.MsgListWPreview" AutoEventWireup="false" %>
