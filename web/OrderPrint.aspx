<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.OrderPrint_aspx" %>
<html>
<head><title>订单 - <%= config.SiteTitle %></title></head>
<body>
<% if (orderStatus != "") { %>
<h3><%= config.SiteName %> 订单：<%= order.OrderNo %> <%= orderStatus %></h3>
<table border="1" cellspacing="0" cellpadding="3">
  <tr><td>会员</td><td><%= GetMemberName(order.MemberID) %></td><td>下单时间</td><td><%= order.OrderTime %></td></tr>
  <tr><td>收货人</td><td><%= order.ReceiverName %> <%= order.ReceiverPhone %> <%= order.ReceiverEmail %></td><td>收货地址</td><td><%= order.ReceiverAddress %> <%= order.ReceiverPostalcode %></td></tr>
  <tr><td>订购人</td><td><%= order.BuyerName %> <%= order.BuyerPhone %> <%= order.BuyerEmail %></td><td>订购人地址</td><td><%= order.BuyerAddress %> <%= order.BuyerPostalcode %></td></tr>
  <tr><td>配送方式</td><td><%= GetShippingName(order.ShippingType) %></td><td>支付方式</td><td><%= GetPaymentName(order.PaymentType) %></td></tr>
  <tr><td>备注</td><td colspan="3"><%= order.Remark %></td></tr>
</table>
<table border="1" cellspacing="0" cellpadding="3">
  <tr><th>商品</th><th>单价</th><th>数量</th><th>小计</th><th>定制加价</th><th>参与折扣</th></tr>
<asp:Repeater id="rptOrderItems" runat="server">
  <ItemTemplate>
  <tr><td><%# DataBinder.Eval(Container.DataItem, "ProductName") %><br><%# GetItemNames(DataBinder.Eval(Container.DataItem, "OrderProductID").ToString()) %></td>
    <td><%# DataBinder.Eval(Container.DataItem, "UnitPrice", "{0:f}") %></td>
    <td><%# DataBinder.Eval(Container.DataItem, "Quantity") %></td>
    <td><%# DataBinder.Eval(Container.DataItem, "SubPrice", "{0:f}") %></td>
    <td><%# DataBinder.Eval(Container.DataItem, "ItemsPrice", "{0:f}") %></td>
    <td><%# GetIsDiscount(DataBinder.Eval(Container.DataItem, "IsDiscount").ToString()) %></td></tr>
  </ItemTemplate>
</asp:Repeater>
</table>
<p>商品金额（折后）：<%= order.ProductPrice.ToString("0.00") %>　折扣：<%= order.Discount %>%　定制加价：<%= order.CustomItemPrice.ToString("0.00") %>　运费：<%= order.ShipPrice.ToString("0.00") %><br>
订单总额：<%= order.TotalPrice.ToString("0.00") %>　预付款已付：<%= order.AdvancePayment.ToString("0.00") %>　应付：<b><%= GetPay() %></b></p>
<% } %>
</body>
</html>
