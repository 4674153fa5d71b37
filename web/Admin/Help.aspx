<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Help" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>帮助管理</h4>
<a href="HelpAdd.aspx">添加帮助</a>
<p>标题 <asp:TextBox id="txtKeyword" runat="server" /> <asp:DropDownList id="ddlCategory" runat="server" /> <asp:Button id="btnSearch" runat="server" Text="搜索" /></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleID">
  <Columns>
    <asp:BoundColumn DataField="ArticleID" HeaderText="ID" />
    <asp:BoundColumn DataField="Title" HeaderText="标题" />
    <asp:BoundColumn DataField="CategoryName" HeaderText="类别" />
    <asp:BoundColumn DataField="AddTime" HeaderText="时间" />
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="HelpAdd.aspx?ArticleID=<%# DataBinder.Eval(Container.DataItem, "ArticleID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
