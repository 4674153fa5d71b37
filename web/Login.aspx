<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Login" %>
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
  <tr><td colspan="2"><%= GetTitlePic("", GetResourceString("LoginButtonLogin")) %></td></tr>
  <tr><td><%= GetResourceString("LoginAccountRequest") %></td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
  <tr><td>请输入密码</td><td><asp:TextBox id="txtPass" runat="server" TextMode="Password" /></td></tr>
  <tr style="display:<%= NeedCode %>"><td><img src="CheckCode.aspx" alt="" /></td><td><asp:TextBox id="logincode" runat="server" /></td></tr>
  <tr><td></td><td><asp:DropDownList id="ddlKeepLogin" runat="server">
    <asp:ListItem Value="0" /><asp:ListItem Value="1" /><asp:ListItem Value="7" /><asp:ListItem Value="30" /><asp:ListItem Value="365" />
  </asp:DropDownList></td></tr>
  <tr><td></td><td><asp:Button id="btnLogin" runat="server" /> <asp:Button id="btnBuyNow" runat="server" />
    <asp:LinkButton id="lbtLogin" runat="server" Visible="false" /></td></tr>
  <tr><td></td><td><a href="MemberRegister.aspx">注册</a> <a href="MemberLostpass.aspx">忘记密码</a></td></tr>
</table>
</af:Form>
</body>
</html>
