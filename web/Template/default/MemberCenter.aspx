<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.MemberCenter" %>
<%@ Register TagPrefix="uc" TagName="MemberMenu" Src="~/Modules/MemberMenu.ascx" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<asp:DataList id="dlTopNav" runat="server" RepeatDirection="Horizontal" />
<uc:MemberMenu id="MemberMenu1" runat="server" />
<div class="<%= GetFrameCss("", "membercenter") %>">
<%= GetTitlePic("", "会员中心") %>
<table>
  <tr><td>用户名</td><td><%= Server.HtmlEncode(user.Name + "") %></td></tr>
  <tr><td>电子邮件</td><td><%= Server.HtmlEncode(user.Email + "") %></td></tr>
  <tr><td>注册时间</td><td><%= user.AddDate %></td></tr>
  <tr><td>预付款余额</td><td><%= user.AdvancePayment.ToString("f2") %></td></tr>
  <tr><td>积分</td><td><%= user.Score %></td></tr>
</table>
</div>
</body>
</html>
