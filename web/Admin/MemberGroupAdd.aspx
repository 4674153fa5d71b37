<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.MemberGroupAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="会员组添加" /></h4>
<table>
  <tr><td>会员组名称</td><td><asp:TextBox id="txtName" runat="server" /> *</td></tr>
  <tr><td>折扣</td><td><asp:TextBox id="txtDiscount" runat="server" Text="100" /> %（如 95 表示九五折）</td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
</af:Form>
</body></html>
