<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.PayOnlineReceive" %>
<html>
<head><title>网银在线支付结果</title></head>
<body>
<h3><%= Server.HtmlEncode(status_msg) %></h3>
<table>
  <tr><td>订单号</td><td><%= Server.HtmlEncode(v_oid) %></td></tr>
  <tr><td>支付金额</td><td><%= Server.HtmlEncode(v_amount) %></td></tr>
  <tr><td>支付方式</td><td><%= Server.HtmlEncode(v_pmode) %></td></tr>
  <tr><td>备注</td><td><%= Server.HtmlEncode(remark1) %> <%= Server.HtmlEncode(remark2) %></td></tr>
</table>
</body>
</html>
