<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.CompanyInfoCat" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>公司信息分类</h4>
<a href="CompanyInfoCatAdd.aspx">添加分类</a>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="CompanyInfoCatID">
  <Columns>
    <asp:BoundColumn DataField="CompanyInfoCatID" HeaderText="ID" />
    <asp:BoundColumn DataField="CategoryName" HeaderText="分类名" />
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="CompanyInfoCatAdd.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem, "CompanyInfoCatID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
