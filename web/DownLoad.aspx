<%@ Page language="c#" Inherits="Priveren.Web.Client.DownLoad" AutoEventWireup="false" %>
