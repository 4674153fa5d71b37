<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Top" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body><b>后台管理</b> | <a href="../Default.aspx" target="_blank">网站首页</a> | <a href="Main.aspx" target="main">管理首页</a> | <a href="../Logout.aspx?type=x" target="_top">退出</a></body></html>
