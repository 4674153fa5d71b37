<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.CommendProduct" %>
<%= GetTitlePic("", "推荐商品") %>
<% BindCommendProductList(config.CommendProductSizeInIndex); %>
<asp:DataList id="dlCommendProductts" runat="server" RepeatColumns="4" Width="100%">
  <ItemTemplate>
    <a href='ShoppingCart.aspx?pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a><br>
    市场价：<%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MarketPrice", "{0:f2}") %><br>
    会员价：<%# GetCurrency() %><%# string.Format("{0:f2}", Convert.ToDecimal(DataBinder.Eval(Container.DataItem, "MemberPrice")) * Discount() / 100) %><br>
    <%# GetAliPayButton(DataBinder.Eval(Container.DataItem, "ProductID").ToString()) %>
  </ItemTemplate>
</asp:DataList>
