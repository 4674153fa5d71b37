<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.MemberPassModify" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>重设会员密码</h4>
<table>
  <tr><td>会员名</td><td><asp:TextBox id="txtMemberName" runat="server" /></td></tr>
  <tr><td>新密码</td><td><asp:TextBox id="txtNewPassword" runat="server" /></td></tr>
  <tr><td>您的管理密码</td><td><asp:TextBox id="txtManagerPassword" runat="server" TextMode="Password" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSubmit" runat="server" Text="确定" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
</af:Form>
</body></html>
