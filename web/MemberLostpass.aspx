<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.MemberLostpass" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<% BindTopNav(); %>
<asp:DataList id="dlTopNav" runat="server" RepeatDirection="Horizontal">
  <ItemTemplate><%# GetNavLink(DataBinder.Eval(Container.DataItem, "CategoryID").ToString(), DataBinder.Eval(Container.DataItem, "Name").ToString(), DataBinder.Eval(Container.DataItem, "Url").ToString()) %></ItemTemplate>
</asp:DataList>
<af:Form id="Form1" method="post" runat="server">
<%= GetTitlePic("", GetTitle()) %>
<% if (Request.QueryString["Step"] != "2") { %>
<table>
  <tr><td>用户名</td><td><asp:TextBox id="txtAccount" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSubmit" runat="server" Text="下一步" /></td></tr>
</table>
<% } else { %>
<table>
  <tr><td>用户名</td><td><%= Server.HtmlEncode(Request.QueryString["UserName"] + "") %></td></tr>
  <tr><td>密码提示问题</td><td><%= Server.HtmlEncode(Session["LostPWQuestion"] + "") %></td></tr>
  <tr><td>答案</td><td><asp:TextBox id="txtAnswer" runat="server" /></td></tr>
  <tr><td>新密码</td><td><asp:TextBox id="txtPW" runat="server" TextMode="Password" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSend" runat="server" Text="提交" /></td></tr>
</table>
<% } %>
</af:Form>
<%= GetNavList() %>
</body>
</html>
