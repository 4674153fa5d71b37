<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.News" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>新闻管理</h4>
<a href="NewsAdd.aspx">添加新闻</a>
<p>标题 <asp:TextBox id="txtKeyword" runat="server" /> <asp:DropDownList id="ddlCategory" runat="server" />
  每页 <asp:TextBox id="txtPageSize" runat="server" Columns="3" /> <asp:Button id="btnSearch" runat="server" Text="搜索" /></p>
<asp:DataGrid id="dgNewsList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleID" AllowPaging="true" PageSize="20">
  <PagerStyle Mode="NumericPages" />
  <Columns>
    <asp:TemplateColumn>
      <HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
      <ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:BoundColumn DataField="ArticleID" HeaderText="ID" />
    <asp:BoundColumn DataField="Title" HeaderText="标题" />
    <asp:BoundColumn DataField="CategoryName" HeaderText="类别" />
    <asp:BoundColumn DataField="Writer" HeaderText="作者" />
    <asp:BoundColumn DataField="AddTime" HeaderText="时间" />
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="NewsAdd.aspx?NewsID=<%# DataBinder.Eval(Container.DataItem, "ArticleID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
<p><asp:Button id="btnDelete" runat="server" Text="删除所选" /></p>
<p><asp:Label id="lblPager" runat="server" /> 转到第 <asp:TextBox id="txtPage" runat="server" Columns="3" /> 页 <asp:Button id="btnJump" runat="server" Text="GO" />
<input type="hidden" id="controlID" runat="server" /></p>
</af:Form>
</body></html>
