<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.PopAD" %>
<html>
<head><title><%= ad.Name %></title></head>
<body>
<div style="width:<%= ad.ADWidth %>px;height:<%= ad.ADHight %>px"><%= ad.Content %></div>
</body>
</html>
