<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<html><head><title><%= config.SiteTitle %></title></head>
<body><h1><%= config.SiteName %></h1></body></html>
