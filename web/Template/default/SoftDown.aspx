<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<%@ Register TagPrefix="uc" TagName="DownCatNav" Src="~/Modules/DownCatNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="SoftList" Src="~/Modules/SoftList.ascx" %>
<%@ Register TagPrefix="uc" TagName="DownHotList" Src="~/Modules/DownHotList.ascx" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<div>当前位置：<a href="Default.aspx">首页</a> → <a href="SoftDown.aspx">软件下载</a></div>
<table width="100%"><tr>
<td width="200"><uc:DownCatNav id="DownCatNav1" runat="server" /></td>
<td><uc:SoftList id="SoftList1" runat="server" /></td>
<td width="200"><uc:DownHotList id="DownHotList1" runat="server" /></td>
</tr></table>
</body>
</html>
