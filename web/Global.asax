<%@ Application Inherits="quatetra.Global" %>
