<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.PriceTest" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="运费测试" /></h4>
<table>
  <tr><td>地区</td><td><asp:DropDownList id="ddlTopAreas" runat="server" AutoPostBack="true" /> <asp:DropDownList id="ddlSubAreas" runat="server" /></td></tr>
  <tr><td>商品总价</td><td><asp:TextBox id="txtPrice" runat="server" Text="100" /></td></tr>
  <tr><td>重量(千克)</td><td><asp:TextBox id="txtWeight" runat="server" Text="1" /></td></tr>
  <tr><td>数量</td><td><asp:TextBox id="txtQuantity" runat="server" Text="1" /></td></tr>
  <tr><td></td><td><asp:Button id="btnTest" runat="server" Text="测试" /></td></tr>
</table>
<% if (IsPostBack) { System.Data.IDataReader shippings = new quatetra.ShippingDB().GetShippings(); %>
<table><tr><th>配送方式</th><th>运费</th></tr>
<% while (shippings.Read()) { %><tr><td><%= shippings.GetString(1) %></td><td><%= GetShippingPrice(shippings.GetInt32(0)) %></td></tr><% } shippings.Close(); %>
</table>
<% } %>
</af:Form>
</body></html>
