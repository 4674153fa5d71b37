<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.OrderNumberRule" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>订单号规则</h4>
<table>
  <tr><td>规则</td><td><asp:TextBox id="txtOrderNumberRule" runat="server" /> {Area} 地区代码 {Time} 时间 {Number} 序号</td></tr>
  <tr><td>时间格式</td><td><asp:TextBox id="txtTimeFormat" runat="server" /></td></tr>
  <tr><td>序号位数</td><td><asp:TextBox id="txtOrderNum" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="取消" /></td></tr>
</table>
</af:Form>
</body></html>
