<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Manager" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lblAction" runat="server" /></h4>
<a href="Manager.aspx?Action=Manage">管理员列表</a> | <a href="Manager.aspx?Action=Add">添加管理员</a>
<asp:DataGrid id="dgAdmin" runat="server" AutoGenerateColumns="false" DataKeyField="AdminID">
  <Columns>
    <asp:BoundColumn DataField="AdminID" HeaderText="ID" />
    <asp:TemplateColumn HeaderText="会员名"><ItemTemplate><%# GetMemberAccount(DataBinder.Eval(Container.DataItem, "MemberID").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="类型"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Flag").ToString() == "3" ? "超级管理员" : "管理员" %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="ManagerPower.aspx?AdminID=<%# DataBinder.Eval(Container.DataItem, "AdminID") %>">权限</a>
      <a href="OrderList.aspx?AdminMemberID=<%# DataBinder.Eval(Container.DataItem, "MemberID") %>">跟进的订单</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<p>把会员设为管理员：会员名 <asp:TextBox id="txtMemberAccount" runat="server" />
<asp:Button id="btnSave" runat="server" Text="添加" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></p>
</af:Form>
</body></html>
