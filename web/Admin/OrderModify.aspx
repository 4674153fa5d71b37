<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.OrderModify" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>订单处理</h4>
<table border="1">
  <tr><td>订单号</td><td><%= order.OrderNo %></td><td>状态</td><td><%= orderStatus %></td></tr>
  <tr><td>会员</td><td><%= GetMemberName(order.MemberID) %></td><td>下单时间</td><td><%= order.OrderTime %></td></tr>
  <tr><td>付款方式</td><td><%= GetPaymentName(order.PaymentType) %></td><td>配送方式</td><td><%= GetShippingName(order.ShippingType) %></td></tr>
  <tr><td>订购人</td><td><%= order.BuyerName %> <%= order.BuyerPhone %> <%= order.BuyerEmail %><br><%= order.BuyerAddress %> <%= order.BuyerPostalcode %></td>
      <td>收货人</td><td><%= order.ReceiverName %> <%= order.ReceiverPhone %> <%= order.ReceiverEmail %><br><%= order.ReceiverAddress %> <%= order.ReceiverPostalcode %></td></tr>
  <tr><td>商品金额</td><td><%= order.ProductPrice %></td><td>运费</td><td><%= order.ShipPrice %></td></tr>
  <tr><td>订单总额</td><td><%= order.TotalPrice %></td><td>预付款</td><td><%= order.AdvancePayment %></td></tr>
  <tr><td>应付</td><td><%= GetPay() %></td><td>积分</td><td><%= order.Score %></td></tr>
  <tr><td>发票</td><td><%= order.NeedInvoice ? order.InvoiceHead : "否" %></td><td>备注</td><td><%= order.Remark %></td></tr>
</table>
<asp:Repeater id="rptOrderItems" runat="server">
  <HeaderTemplate><table border="1"><tr><th>商品</th><th>组件</th><th>数量</th><th>单价</th><th>小计</th><th>折扣</th></tr></HeaderTemplate>
  <ItemTemplate><tr><td><%# DataBinder.Eval(Container.DataItem, "ProductName") %></td><td><%# GetItemNames(DataBinder.Eval(Container.DataItem, "OrderProductID").ToString()) %></td><td><%# DataBinder.Eval(Container.DataItem, "Quantity") %></td><td><%# DataBinder.Eval(Container.DataItem, "UnitPrice") %></td><td><%# DataBinder.Eval(Container.DataItem, "SubPrice") %></td><td><%# GetIsDiscount(DataBinder.Eval(Container.DataItem, "IsDiscount").ToString()) %></td></tr></ItemTemplate>
  <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<p>
<asp:CheckBox id="cb1" runat="server" Text="已确认" />
<asp:CheckBox id="cb2" runat="server" Text="已付款" />
<asp:CheckBox id="cb3" runat="server" Text="已发货" />
<asp:CheckBox id="cb4" runat="server" Text="已完成" />
<asp:CheckBox id="cb5" runat="server" Text="已取消" />
</p>
处理说明<br><asp:TextBox id="txtMessage" runat="server" TextMode="MultiLine" Rows="3" Columns="60" />
<br><asp:Button id="btnSave" runat="server" Text="保存" />
<h4>处理记录</h4>
<%= GetManageHistory() %>
</af:Form>
</body></html>
