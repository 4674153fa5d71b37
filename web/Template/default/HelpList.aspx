<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<% int id = int.Parse(Request.QueryString["id"]); %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<div>当前位置：<a href="Default.aspx"><%= quatetra.WebUtils.GetString("Home") %></a> → <%= new quatetra.ArticleCategoryDB().GetArticleCategoryDetails(id).CategoryName %></div>
<ul>
<% var dr = new quatetra.ArticleDB().GetArticles("", id, 4, "asc");
   while (dr.Read()) { %>
  <li><a href="HelpList.aspx?id=<%= id %>&aid=<%= dr["ArticleID"] %>"><%= Server.HtmlEncode(dr["Title"].ToString()) %></a></li>
<% } dr.Close(); %>
</ul>
<% if (Request.QueryString["aid"] != null) {
     quatetra.ArticleDetails article = new quatetra.ArticleDB().GetArticleDetails(int.Parse(Request.QueryString["aid"])); %>
<h3><%= Server.HtmlEncode(article.Title + "") %></h3>
<div><%= article.Content %></div>
<% } %>
</body>
</html>
