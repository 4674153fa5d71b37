<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Checkout" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html>
<head><title>结算 - <%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css">
<script language="javascript">
function PleaseWait(buttonDiv, waitDiv, msg) {
  document.getElementById(buttonDiv).style.display = 'none';
  var d = document.getElementById(waitDiv); d.innerHTML = msg; d.style.display = '';
}
function BuyerSame() {
  var f = ['Address', 'Name', 'Email', 'Phone', 'Postalcode'];
  if (!document.getElementById('cbxSame').checked) return;
  for (var i = 0; i < f.length; i++) document.getElementById('txtB' + f[i]).value = document.getElementById('txtR' + f[i]).value;
}
</script>
</head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h3>购物车</h3>
<table>
  <tr><th>商品</th><th>单价</th><th>定制加价</th><th>数量</th></tr>
<asp:Repeater id="rptShoppingCart" runat="server">
  <ItemTemplate>
  <tr><td><%# DataBinder.Eval(Container.DataItem, "Name") %><br><%# GetItemNames(DataBinder.Eval(Container.DataItem, "Items").ToString()) %></td>
    <td><%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "Price", "{0:f}") %></td>
    <td><%# GetFieldItemPrice(DataBinder.Eval(Container.DataItem, "Items").ToString()) %></td>
    <td><%# DataBinder.Eval(Container.DataItem, "Quantity") %></td></tr>
  </ItemTemplate>
</asp:Repeater>
</table>
<p>数量：<%= GetTotalQuantity() %>　重量：<%= GetTotalWeight() %>　商品金额：<%= GetCurrency() %><%= GetTotal() %>（含定制加价 <%= GetCustomItemTotal() %>）<br>
会员折扣：<%= GetDiscount() %>%　折后金额：<%= GetCurrency() %><%= GetDiscountTotal() %></p>
<h3>收货人</h3>
<table>
  <tr><td>配送地区</td><td><asp:DropDownList id="ddlTopAreas" runat="server" AutoPostBack="true" /> <asp:DropDownList id="ddlSubAreas" runat="server" AutoPostBack="true" /></td></tr>
  <tr><td>地址</td><td><asp:TextBox id="txtRAddress" runat="server" /></td></tr>
  <tr><td>姓名</td><td><asp:TextBox id="txtRName" runat="server" /></td></tr>
  <tr><td>Email</td><td><asp:TextBox id="txtREmail" runat="server" /></td></tr>
  <tr><td>电话</td><td><asp:TextBox id="txtRPhone" runat="server" /></td></tr>
  <tr><td>邮编</td><td><asp:TextBox id="txtRPostalcode" runat="server" /></td></tr>
</table>
<h3>订购人</h3>
<asp:CheckBox id="cbxSame" runat="server" />
<table>
  <tr><td>地址</td><td><asp:TextBox id="txtBAddress" runat="server" /></td></tr>
  <tr><td>姓名</td><td><asp:TextBox id="txtBName" runat="server" /></td></tr>
  <tr><td>Email</td><td><asp:TextBox id="txtBEmail" runat="server" /></td></tr>
  <tr><td>电话</td><td><asp:TextBox id="txtBPhone" runat="server" /></td></tr>
  <tr><td>邮编</td><td><asp:TextBox id="txtBPostalcode" runat="server" /></td></tr>
</table>
<h3>配送方式</h3>
<asp:RadioButtonList id="rblShipping" runat="server" />
<h3>支付方式</h3>
<asp:RadioButtonList id="rblPayment" runat="server" />
<asp:CheckBox id="cbPayment" runat="server" Text="使用预付款支付" />（余额：<%= GetCurrency() %><%= member.AdvancePayment %>）
<h3>备注</h3>
<asp:TextBox id="txtRemark" runat="server" TextMode="MultiLine" Rows="4" Columns="40" />
<div id="pleaseWaitButtonDiv_PleaseWaitButton1"><asp:Button id="btnSave" runat="server" /></div>
<div id="pleaseWaitButtonDiv2_PleaseWaitButton1" style="display:none"></div>
</af:Form>
</body>
</html>
