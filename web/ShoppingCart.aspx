<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.ShoppingCart" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html>
<head><title>购物车 - <%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h3>购物车</h3>
<asp:DataGrid id="dgShoppingCart" runat="server" AutoGenerateColumns="false" DataKeyField="RecordID">
  <Columns>
    <asp:TemplateColumn HeaderText="商品"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Name") %><br><%# GetItemNames(DataBinder.Eval(Container.DataItem, "Items").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="单价"><ItemTemplate><%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "Price", "{0:f}") %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="定制加价"><ItemTemplate><%# GetFieldItemPrice(DataBinder.Eval(Container.DataItem, "Items").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="数量"><ItemTemplate><asp:TextBox id="txtQuantity" runat="server" Columns="4" Text='<%# DataBinder.Eval(Container.DataItem, "Quantity") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="移除"><ItemTemplate><asp:LinkButton id="lbtDelete" runat="server" CommandName="Delete" CommandArgument='<%# DataBinder.Eval(Container.DataItem, "ProductID") + "|" + DataBinder.Eval(Container.DataItem, "Items") %>'>删除</asp:LinkButton></ItemTemplate></asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<p>商品数量：<%= GetTotalQuantity() %>　定制加价：<%= GetCurrency() %><%= GetCustomItemTotal() %>　合计：<%= GetCurrency() %><b><%= GetTotal() %></b></p>
<asp:Button id="btnUpdate" runat="server" Text="更新数量" /> <a href="Checkout.aspx">去结算</a>
</af:Form>
</body>
</html>
