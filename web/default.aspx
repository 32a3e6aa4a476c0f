<%@ Page language="c#" Inherits="Priveren.Web.Client._Default" AutoEventWireup="false" %>
