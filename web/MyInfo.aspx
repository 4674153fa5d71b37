<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.MyInfo" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="uc" TagName="MemberMenu" Src="~/Modules/MemberMenu.ascx" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<uc:MemberMenu id="MemberMenu1" runat="server" />
<af:Form id="Form1" method="post" runat="server">
<div class="<%= GetFrameCss("", "memberinfo") %>">
<%= GetTitlePic("", "个人资料") %>
<table>
  <tr><td>用户名</td><td><%= Server.HtmlEncode(user.Name + "") %></td></tr>
  <tr><td>会员等级</td><td><%= GetLevel(user.GroupId) %></td></tr>
  <tr><td>电子邮件</td><td><asp:TextBox id="txtEmail" runat="server" /></td></tr>
  <tr><td>密码提示问题</td><td><asp:TextBox id="txtQuestion" runat="server" /></td></tr>
  <tr><td>答案</td><td><asp:TextBox id="txtAnswer" runat="server" /></td></tr>
  <tr><td>QQ</td><td><asp:TextBox id="txtQQ" runat="server" /></td></tr>
  <tr><td>ICQ</td><td><asp:TextBox id="txtICQ" runat="server" /></td></tr>
  <tr><td>MSN</td><td><asp:TextBox id="txtMSN" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button id="btnRegister" runat="server" Text="保存" /><asp:Button id="btnSubmit" runat="server" Visible="false" /></td></tr>
</table>
</div>
</af:Form>
</body>
</html>
