<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.MemberRegister" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<% BindTopNav(); %>
<asp:DataList id="dlTopNav" runat="server" RepeatDirection="Horizontal">
  <ItemTemplate><%# GetNavLink(DataBinder.Eval(Container.DataItem, "CategoryID").ToString(), DataBinder.Eval(Container.DataItem, "Name").ToString(), DataBinder.Eval(Container.DataItem, "Url").ToString()) %></ItemTemplate>
</asp:DataList>
<af:Form id="Form1" method="post" runat="server">
<table>
  <tr><td colspan="2"><%= GetTitlePic("", "会员注册") %></td></tr>
  <tr><td>用户名</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
  <tr><td>密码</td><td><asp:TextBox id="txtPassword" runat="server" TextMode="Password" /></td></tr>
  <tr><td>确认密码</td><td><asp:TextBox id="txtPassword2" runat="server" TextMode="Password" /></td></tr>
  <tr><td>电子邮件</td><td><asp:TextBox id="txtEmail" runat="server" /> <asp:CheckBox id="cbxHideEmail" runat="server" Text="隐藏" /></td></tr>
  <tr><td>密码提示问题</td><td><asp:TextBox id="txtQuestion" runat="server" /></td></tr>
  <tr><td>答案</td><td><asp:TextBox id="txtAnswer" runat="server" /></td></tr>
  <tr><td>QQ</td><td><asp:TextBox id="txtQQ" runat="server" /></td></tr>
  <tr><td>ICQ</td><td><asp:TextBox id="txtICQ" runat="server" /></td></tr>
  <tr><td>MSN</td><td><asp:TextBox id="txtMSN" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button id="btnRegister" runat="server" Text="注册" /></td></tr>
</table>
</af:Form>
<%= GetNavList() %>
</body>
</html>
