<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.VisitStat" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<h4>流量统计</h4>
<p>尚未设置流量统计服务。请在 <a href="VisitStatManage.aspx">流量统计设置</a> 中选择统计服务并填写其统计代码和登录地址。</p>
</body></html>
