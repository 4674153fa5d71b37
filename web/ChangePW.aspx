<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.ChangePW" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="uc" TagName="MemberMenu" Src="~/Modules/MemberMenu.ascx" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<uc:MemberMenu id="MemberMenu1" runat="server" />
<af:Form id="Form1" method="post" runat="server">
<div class="<%= GetFrameCss("", "memberchangepassword") %>">
<%= GetTitlePic("", "修改密码") %>
<table>
  <tr><td>原密码</td><td><asp:TextBox id="txtOldPW" runat="server" TextMode="Password" /></td></tr>
  <tr><td>新密码</td><td><asp:TextBox id="txtNewPW" runat="server" TextMode="Password" /></td></tr>
  <tr><td>确认新密码</td><td><asp:TextBox id="txtCPW" runat="server" TextMode="Password" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSubmit" runat="server" Text="修改" /></td></tr>
</table>
</div>
</af:Form>
</body>
</html>
