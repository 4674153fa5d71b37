<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.AdvancePaymentAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="添加预付款" /></h4>
<table>
  <tr><td>会员名</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
  <tr><td>金额</td><td><asp:TextBox id="txtCost" runat="server" /> （负数为扣款）</td></tr>
  <tr><td>备注</td><td><asp:TextBox id="txtRemark" runat="server" /></td></tr>
  <tr><td>经办人</td><td><asp:TextBox id="txtDoPeople" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button id="btnAdd" runat="server" Text="添加" /> <a href="AdvancePayment.aspx">返回</a></td></tr>
</table>
</af:Form>
</body></html>
