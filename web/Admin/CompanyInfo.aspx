<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.CompanyInfo" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>公司信息</h4>
<a href="CompanyInfoAdd.aspx">添加信息</a>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="CompanyInfoID">
  <Columns>
    <asp:BoundColumn DataField="CompanyInfoID" HeaderText="ID" />
    <asp:BoundColumn DataField="InfoTitle" HeaderText="标题" />
    <asp:BoundColumn DataField="CategoryName" HeaderText="类别" />
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="CompanyInfoAdd.aspx?CompanyInfoID=<%# DataBinder.Eval(Container.DataItem, "CompanyInfoID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
