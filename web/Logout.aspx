<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Logout" %>
