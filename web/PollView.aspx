<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.PollView" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<asp:Literal id="ltTitle" runat="server" />
<%= GetPoll() %>
<asp:Literal id="ltPoll" runat="server" />
<asp:Literal id="CopyRight" runat="server" />
</body>
</html>
