<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.ListOther" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<div>当前位置：<%= GetCurrentPosition() %></div>
<% BindProductList(); %>
<asp:DataList id="dlProducts" runat="server" RepeatColumns="4" Width="100%">
  <ItemTemplate>
    <a href='ShoppingCart.aspx?pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a><br>
    市场价：<%# DataBinder.Eval(Container.DataItem, "MarketPrice", "{0:f2}") %><br>
    会员价：<%# DataBinder.Eval(Container.DataItem, "MemberPrice", "{0:f2}") %>
  </ItemTemplate>
</asp:DataList>
</body>
</html>
