<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.HelpCategory" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>帮助分类</h4>
<a href="HelpCategoryAdd.aspx">添加分类</a>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleCategoryID">
  <Columns>
    <asp:BoundColumn DataField="ArticleCategoryID" HeaderText="ID" />
    <asp:BoundColumn DataField="CategoryName" HeaderText="分类名" />
    <asp:BoundColumn DataField="Url" HeaderText="链接" />
    <asp:BoundColumn DataField="Number" HeaderText="文章数" />
    <asp:TemplateColumn HeaderText="排序"><ItemTemplate>
      <a style="visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), "U") %>" href="Actions.aspx?Action=ChangeHelpSort&CategoryID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>&Type=U">上移</a>
      <a style="visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), "D") %>" href="Actions.aspx?Action=ChangeHelpSort&CategoryID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>&Type=D">下移</a>
    </ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="导航显示"><ItemTemplate><a href="Actions.aspx?Action=ChangeHelpInNav&CatID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "Status") %>"><%# DataBinder.Eval(Container.DataItem, "Status").ToString() == "1" ? "是" : "否" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="HelpCategoryAdd.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
