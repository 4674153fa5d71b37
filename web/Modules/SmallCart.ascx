<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.SmallCart" %>
<%= GetTitlePic("", "购物车") %>
<div>商品数量：<%= GetTotalQuantity() %> 件<br>
合计金额：<%= GetTotal() %><br>
<a href="ShoppingCart.aspx">查看购物车</a></div>
