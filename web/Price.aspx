<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Price" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<div>当前位置：<a href="Default.aspx">首页</a> → 报价</div>
<af:Form id="Form1" method="post" runat="server">
<%= GetTitlePic("", "商品报价") %>
<div><asp:DropDownList id="ddlCategory" runat="server" /> <asp:Button id="btnGo" runat="server" Text="查看" /></div>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" Width="100%">
  <Columns>
    <asp:TemplateColumn HeaderText="商品名称"><ItemTemplate><a href='ShoppingCart.aspx?pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="Brand" HeaderText="品牌" />
    <asp:BoundColumn DataField="MarketPrice" HeaderText="市场价" DataFormatString="{0:f2}" />
    <asp:TemplateColumn HeaderText="会员价"><ItemTemplate><%# GetPrice(DataBinder.Eval(Container.DataItem, "MemberPrice", "{0:f2}"), DataBinder.Eval(Container.DataItem, "ProductID").ToString()) %></ItemTemplate></asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
</af:Form>
</body>
</html>
