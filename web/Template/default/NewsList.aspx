<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="~/Modules/NavBar.ascx" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<uc:NavBar id="NavBar1" runat="server" />
<div>当前位置：<a href="Default.aspx"><%= quatetra.WebUtils.GetString("Home") %></a> → 新闻</div>
<%= quatetra.WebUtils.GetNews(Request.QueryString["id"] == null ? 0 : int.Parse(Request.QueryString["id"]), 0, 0, "nav_ic01.gif", "", "") %>
</body>
</html>
