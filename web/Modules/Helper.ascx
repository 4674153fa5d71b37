<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.Helper" %>
<%= GetHelp("#cccccc", "#ffffff", "#eeeeee") %>
