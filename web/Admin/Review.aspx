<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Review" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="商品评论管理" /></h4>
<asp:DataGrid id="dgReviews" runat="server" AutoGenerateColumns="false" DataKeyField="ReviewID" AllowPaging="true" PageSize="20">
  <Columns>
    <asp:TemplateColumn HeaderText="选择"><ItemTemplate><asp:CheckBox id="deleteCheckbox" runat="server" /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="商品"><ItemTemplate><%# GetProductName(DataBinder.Eval(Container.DataItem, "ProductID").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="留言人"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "UserName") %> (<%# GetMemberName(DataBinder.Eval(Container.DataItem, "MemberID").ToString()) %>)<br><%# DataBinder.Eval(Container.DataItem, "Email") %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="内容">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Body") %><%# GetScore(DataBinder.Eval(Container.DataItem, "Score").ToString()) %></ItemTemplate>
      <EditItemTemplate><asp:TextBox id="txtBody" runat="server" TextMode="MultiLine" Text='<%# DataBinder.Eval(Container.DataItem, "Body") %>' /></EditItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="回复">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Reply") %></ItemTemplate>
      <EditItemTemplate><asp:TextBox id="txtReply" runat="server" TextMode="MultiLine" Text='<%# DataBinder.Eval(Container.DataItem, "Reply") %>' /><br><asp:CheckBox id="cbxSendEmail" runat="server" Text="邮件通知" /></EditItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="审核">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Status").ToString() == "1" ? "已审核" : "未审核" %></ItemTemplate>
      <EditItemTemplate><asp:CheckBox id="cbxActive" runat="server" Text="审核通过" /></EditItemTemplate>
    </asp:TemplateColumn>
    <asp:BoundColumn DataField="AddTime" HeaderText="时间" ReadOnly="true" />
    <asp:EditCommandColumn EditText="编辑" UpdateText="保存" CancelText="取消" />
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<asp:Button id="btnDelete" runat="server" Text="删除所选" />
</af:Form>
</body></html>
