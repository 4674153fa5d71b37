<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.AliPay" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html>
<head><title>支付宝购买 - <%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css">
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
<h3>支付宝购买</h3>
<p><%= product.Name %>　单价：￥<%= product.MemberPrice.ToString("0.00") %>　会员折扣：<%= GetDiscount() %>%　折后：￥<%= GetDiscountTotal().ToString("0.00") %></p>
<asp:Repeater id="rptShoppingCart" runat="server" />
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
<asp:CheckBox id="cbxSame" runat="server" Text="订购人与收货人相同" />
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
<h3>备注</h3>
<asp:TextBox id="txtRemark" runat="server" TextMode="MultiLine" Rows="4" Columns="40" />
<div id="pleaseWaitButtonDiv_PleaseWaitButton1"><asp:Button id="btnSave" runat="server" Text="去支付宝付款" /></div>
<div id="pleaseWaitButtonDiv2_PleaseWaitButton1" style="display:none"></div>
</af:Form>
</body>
</html>
