<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.MemberAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="会员添加" /></h4>
<table>
  <tr><td>会员名</td><td><asp:TextBox id="txtName" runat="server" /> *</td></tr>
  <tr><td>密码</td><td><asp:TextBox id="txtPassword" runat="server" /> *</td></tr>
  <tr><td>确认密码</td><td><asp:TextBox id="txtPassword2" runat="server" /> *</td></tr>
  <tr><td>Email</td><td><asp:TextBox id="txtEmail" runat="server" /> * <asp:CheckBox id="cbxHideEmail" runat="server" Text="隐藏Email" /></td></tr>
  <tr><td>找回密码问题</td><td><asp:TextBox id="txtQuestion" runat="server" /> *</td></tr>
  <tr><td>找回密码答案</td><td><asp:TextBox id="txtAnswer" runat="server" /> *</td></tr>
  <tr><td>会员组</td><td><asp:DropDownList id="ddlGroup" runat="server" /></td></tr>
  <tr><td>积分</td><td><asp:TextBox id="txtScore" runat="server" Text="0" /></td></tr>
  <tr><td>QQ</td><td><asp:TextBox id="txtQQ" runat="server" /></td></tr>
  <tr><td>ICQ</td><td><asp:TextBox id="txtICQ" runat="server" /></td></tr>
  <tr><td>MSN</td><td><asp:TextBox id="txtMSN" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
</af:Form>
</body></html>
