<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.ArticleCategory" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>文章分类</h4>
<a href="ArticleCategoryAdd.aspx">添加分类</a>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleCategoryID">
  <Columns>
    <asp:BoundColumn DataField="ArticleCategoryID" HeaderText="ID" />
    <asp:BoundColumn DataField="CategoryName" HeaderText="分类名" />
    <asp:BoundColumn DataField="Url" HeaderText="链接" />
    <asp:BoundColumn DataField="Number" HeaderText="文章数" />
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="ArticleCategoryAdd.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
