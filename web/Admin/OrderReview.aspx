<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.OrderReview" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="订单留言" /></h4>
<asp:DataGrid id="dgReviews" runat="server" AutoGenerateColumns="false" DataKeyField="OrderReviewID" AllowPaging="true" PageSize="20">
  <Columns>
    <asp:TemplateColumn HeaderText="订单号"><ItemTemplate><a href="OrderModify.aspx?OrderID=<%# DataBinder.Eval(Container.DataItem, "OrderID") %>"><%# GetOrderNo(DataBinder.Eval(Container.DataItem, "OrderID").ToString()) %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="留言">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Body") %></ItemTemplate>
      <EditItemTemplate><asp:TextBox id="txtBody" runat="server" TextMode="MultiLine" Text='<%# DataBinder.Eval(Container.DataItem, "Body") %>' /></EditItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="回复">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Reply") %></ItemTemplate>
      <EditItemTemplate><asp:TextBox id="txtReply" runat="server" TextMode="MultiLine" Text='<%# DataBinder.Eval(Container.DataItem, "Reply") %>' /></EditItemTemplate>
    </asp:TemplateColumn>
    <asp:BoundColumn DataField="AddTime" HeaderText="时间" ReadOnly="true" />
    <asp:BoundColumn DataField="IP" HeaderText="IP" ReadOnly="true" />
    <asp:EditCommandColumn EditText="回复" UpdateText="保存" CancelText="取消" />
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
