<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<% quatetra.ArticleDetails article = new quatetra.ArticleDB().GetArticleDetails(int.Parse(Request.QueryString["nid"])); %>
<html>
<head><title><%= Server.HtmlEncode(article.Title + "") %> - <%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<div>当前位置：<a href="Default.aspx"><%= quatetra.WebUtils.GetString("Home") %></a> → 资讯</div>
<h3><%= Server.HtmlEncode(article.Title + "") %></h3>
<div><%= article.AddTime.ToString(quatetra.WebUtils.GetString("DateTimeFormatYMD")) %></div>
<div><%= article.Content %></div>
</body>
</html>
