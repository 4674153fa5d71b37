<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Main" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<form runat="server">
<h4>新订单</h4>
<asp:DataGrid id="dgOrderList" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:TemplateColumn HeaderText="订单号"><ItemTemplate><a href="OrderModify.aspx?OrderID=<%# DataBinder.Eval(Container.DataItem, "OrderID") %>"><%# DataBinder.Eval(Container.DataItem, "OrderNo") %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="会员"><ItemTemplate><%# GetMemberName(DataBinder.Eval(Container.DataItem, "MemberID").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="TotalPrice" HeaderText="金额" />
    <asp:BoundColumn DataField="OrderTime" HeaderText="时间" />
  </Columns>
</asp:DataGrid>
<h4>会员</h4>
<asp:DataGrid id="dgMember" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundColumn DataField="Name" HeaderText="会员名" />
    <asp:BoundColumn DataField="Email" HeaderText="Email" />
    <asp:BoundColumn DataField="AddDate" HeaderText="注册时间" />
  </Columns>
</asp:DataGrid>
<h4>待审核链接</h4>
<asp:DataGrid id="dgLink" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundColumn DataField="Name" HeaderText="名称" />
    <asp:BoundColumn DataField="Url" HeaderText="网址" />
  </Columns>
</asp:DataGrid>
<h4>留言</h4>
<a href="Review.aspx?type=product">商品评论</a> <%= GetCount(1) %><br>
<a href="OrderReview.aspx">订单留言</a> <%= GetCount(2) %><br>
<a href="Review.aspx?type=guest">留言板</a> <%= GetCount(3) %>
</form>
</body></html>
