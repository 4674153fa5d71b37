<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Category" %>
<%@ Register TagPrefix="uc" TagName="CatNav" Src="~/Modules/CatNav.ascx" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<div>当前位置：<a href="Default.aspx"><%= GetResourceString("Home") %></a> → 商品分类</div>
<uc:CatNav id="CatNav1" runat="server" />
</body>
</html>
