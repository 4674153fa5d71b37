<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Bulletin" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<% BindTopNav(); %>
<asp:DataList id="dlTopNav" runat="server" RepeatDirection="Horizontal">
  <ItemTemplate><%# GetNavLink(DataBinder.Eval(Container.DataItem, "CategoryID").ToString(), DataBinder.Eval(Container.DataItem, "Name").ToString(), DataBinder.Eval(Container.DataItem, "Url").ToString()) %></ItemTemplate>
</asp:DataList>
<div><%= GetNavList() %></div>
<%= GetTitlePic("", "商店公告") %>
<h3><%= article.Title %></h3>
<div><%= article.AddTime.ToString(GetResourceString("DateTimeFormatYMD")) %></div>
<div><%= article.Content %></div>
</body>
</html>
