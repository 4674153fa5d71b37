<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.SpecialProduct" %>
<%= GetTitlePic("", "特价商品") %>
<% BindSpecialProductList(config.DiscountProductSizeInIndex); %>
<asp:DataList id="dlSpecialProducts" runat="server" RepeatColumns="4" Width="100%">
  <ItemTemplate>
    <a href='ShoppingCart.aspx?pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a><br>
    市场价：<%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MarketPrice", "{0:f2}") %><br>
    会员价：<%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MemberPrice", "{0:f2}") %><br>
    <%# GetAliPayButton(DataBinder.Eval(Container.DataItem, "ProductID").ToString()) %>
  </ItemTemplate>
</asp:DataList>
