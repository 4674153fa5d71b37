<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.CustomProducts" %>
<span class="tt">人气商品</span>
<% BindCustomProductList(0, 8, "dlCustomProductts", "Hits"); %>
<asp:DataList id="dlCustomProductts" runat="server" RepeatColumns="4" Width="100%">
  <ItemTemplate>
    <a href='ShoppingCart.aspx?pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a><br>
    会员价：<%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MemberPrice", "{0:f2}") %>
  </ItemTemplate>
</asp:DataList>
