<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<% quatetra.NewsDetails news = new quatetra.NewsDB().GetNewsDetails(int.Parse(Request.QueryString["NewsID"])); %>
<html>
<head><title><%= Server.HtmlEncode(news.Title + "") %> - <%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<div>当前位置：<a href="Default.aspx"><%= quatetra.WebUtils.GetString("Home") %></a> → <a href="NewsList.aspx?id=<%= news.CategoryID %>"><%= news.CategoryName %></a></div>
<h3><%= Server.HtmlEncode(news.Title + "") %></h3>
<div><%= news.AddTime.ToString(quatetra.WebUtils.GetString("DateTimeFormatYMD")) %>　<%= Server.HtmlEncode(news.Writer + "") %></div>
<div><%= news.Content %></div>
</body>
</html>
