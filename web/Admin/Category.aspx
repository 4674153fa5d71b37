<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Category" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>商品分类</title><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>商品分类</h4> <a href="CategoryAdd.aspx">添加分类</a>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="CategoryID">
  <Columns>
    <asp:TemplateColumn HeaderText="分类名">
      <ItemTemplate><%# new string('　', (int)DataBinder.Eval(Container.DataItem, "Depth")) %>├<a href="CategoryAdd.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>"><%# DataBinder.Eval(Container.DataItem, "Name") %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:BoundColumn DataField="ProductNum" HeaderText="商品数" />
    <asp:TemplateColumn HeaderText="导航栏">
      <ItemTemplate><a href="Actions.aspx?Action=ChangeInNav&CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "InNav") %>"><%# (bool)DataBinder.Eval(Container.DataItem, "InNav") ? "是" : "否" %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="菜单栏">
      <ItemTemplate><a href="Actions.aspx?Action=ChangeInBar&CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "InBar") %>"><%# (bool)DataBinder.Eval(Container.DataItem, "InBar") ? "是" : "否" %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="启用">
      <ItemTemplate><a href="Actions.aspx?Action=ChangeCatActive&CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "IsActive") %>"><%# (bool)DataBinder.Eval(Container.DataItem, "IsActive") ? "是" : "否" %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="排序">
      <ItemTemplate><a style="visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), DataBinder.Eval(Container.DataItem, "ParentID").ToString(), "U") %>" href="Actions.aspx?Action=ChangeCatSort&CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>&Type=U">上移</a>
        <a style="visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), DataBinder.Eval(Container.DataItem, "ParentID").ToString(), "D") %>" href="Actions.aspx?Action=ChangeCatSort&CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>&Type=D">下移</a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
