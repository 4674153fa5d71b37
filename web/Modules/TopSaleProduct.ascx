<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.TopSaleProduct" %>
<%= GetTitlePic("", "销售排行") %>
<% BindTopSaleProductList(config.HotProductSizeInIndex); %>
<asp:DataList id="dlTopSaleProductts" runat="server" RepeatColumns="4" Width="100%">
  <ItemTemplate>
    <a href='ShoppingCart.aspx?pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a><br>
    第<%# DataBinder.Eval(Container.DataItem, "TopIndex") %>名<br>
    市场价：<%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MarketPrice", "{0:f2}") %><br>
    会员价：<%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MemberPrice", "{0:f2}") %><br>
    <%# GetAliPayButton(DataBinder.Eval(Container.DataItem, "ProductID").ToString()) %>
  </ItemTemplate>
</asp:DataList>
