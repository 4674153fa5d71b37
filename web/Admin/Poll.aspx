<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Poll" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>投票管理</h4>
<a href="PollAdd.aspx">添加投票</a>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="PollID">
  <Columns>
    <asp:BoundColumn DataField="PollID" HeaderText="ID" />
    <asp:BoundColumn DataField="Title" HeaderText="主题" />
    <asp:BoundColumn DataField="Vote" HeaderText="票数" />
    <asp:TemplateColumn HeaderText="多选"><ItemTemplate><a href="Actions.aspx?Action=ChangePollMultiple&PollID=<%# DataBinder.Eval(Container.DataItem, "PollID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "Multiple") %>"><%# DataBinder.Eval(Container.DataItem, "Multiple").ToString() == "1" ? "是" : "否" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="首页显示"><ItemTemplate><a href="Actions.aspx?Action=ChangePollinIndex&PollID=<%# DataBinder.Eval(Container.DataItem, "PollID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "inIndex") %>"><%# DataBinder.Eval(Container.DataItem, "inIndex").ToString() == "1" ? "是" : "否" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="PollAdd.aspx?PollID=<%# DataBinder.Eval(Container.DataItem, "PollID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
