<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.List" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<div><%= GetNavList() %></div>
<div>购物车：<%= GetTotalQuantity() %> 件，<%= GetCurrency() %><%= GetTotal() %> <a href="ShoppingCart.aspx">查看购物车</a></div>
<div>当前位置：<%= GetCurrentPosition() %></div>
<af:Form id="Form1" method="post" runat="server">
<% BindSubCatList(); %>
<div style="display:<%= HasSubCategory %>">
<asp:DataList id="dlSubCatList" runat="server" RepeatDirection="Horizontal">
  <ItemTemplate><a href='List.aspx?CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a></ItemTemplate>
</asp:DataList>
</div>
<% BindProductList(); %>
<asp:DataList id="dlProducts" runat="server" RepeatColumns="4" Width="100%">
  <ItemTemplate>
    <%# DataBinder.Eval(Container.DataItem, "ThumbnailImg").ToString() == "" ? "" : "<img src='Upload/" + DataBinder.Eval(Container.DataItem, "ThumbnailImg") + "' width=" + GetStyle(DataBinder.Eval(Container.DataItem, "ThumbnailImg").ToString(), 1, 100, 100) + " height=" + GetStyle(DataBinder.Eval(Container.DataItem, "ThumbnailImg").ToString(), 2, 100, 100) + " border=0><br>" %>
    <a href='ShoppingCart.aspx?pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a><br>
    市场价：<%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MarketPrice", "{0:f2}") %><br>
    会员价：<%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MemberPrice", "{0:f2}") %><br>
    <%# GetAliPayButton(DataBinder.Eval(Container.DataItem, "ProductID").ToString()) %>
  </ItemTemplate>
</asp:DataList>
<div>
  <asp:HyperLink id="hplPrev" runat="server" Text="上一页" /> <asp:Label id="lbPage" runat="server" /> <asp:HyperLink id="hplNext" runat="server" Text="下一页" />
  <asp:Label id="lblPagerInfo" runat="server" /> <asp:Label id="lblCurrentPage" runat="server" /> <asp:Label id="lblTotalPage" runat="server" />
  转到第 <asp:TextBox id="txtGOPage" runat="server" Columns="3" /> 页 <asp:Button id="btnGo" runat="server" Text="GO" />
</div>
<asp:DataList id="dlNavList" runat="server" />
</af:Form>
<div><span class="tt">资讯</span><br><%= GetNews(0, 5, "images/nav_ic01.gif", 20) %></div>
</body>
</html>
