<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Actions" %>
