<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.OrderListPrint" %>
<html><head><title>打印订单</title></head>
<body>
<asp:DataGrid id="dgOrderList" runat="server" AutoGenerateColumns="false" BorderWidth="1">
  <Columns>
    <asp:BoundColumn DataField="OrderNo" HeaderText="订单号" />
    <asp:TemplateColumn HeaderText="会员"><ItemTemplate><%# GetMemberName(DataBinder.Eval(Container.DataItem, "MemberID").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="应付"><ItemTemplate><%# GetPay(DataBinder.Eval(Container.DataItem, "TotalPrice").ToString(), DataBinder.Eval(Container.DataItem, "AdvancePayment").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="付款方式"><ItemTemplate><%# GetPaymentName(DataBinder.Eval(Container.DataItem, "PaymentType").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="配送方式"><ItemTemplate><%# GetShippingName(DataBinder.Eval(Container.DataItem, "ShippingType").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="跟单员"><ItemTemplate><%# GetMember(DataBinder.Eval(Container.DataItem, "OrderID").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="OrderTime" HeaderText="下单时间" />
    <asp:TemplateColumn HeaderText="状态"><ItemTemplate><%# GetStatus(DataBinder.Eval(Container.DataItem, "OrderID").ToString()) %></ItemTemplate></asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
</body></html>
