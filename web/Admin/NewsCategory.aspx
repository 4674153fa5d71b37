<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.NewsCategory" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>新闻分类</h4>
<a href="NewsCategory.aspx?Action=Manage">分类列表</a> <a href="NewsCategory.aspx?Action=Add">添加一级分类</a>
<% if (dgCategoryList.Visible) { %>
<p><asp:Button id="btnModifyUp" runat="server" Text="保存修改" /> <asp:Button id="btnDeleteUp" runat="server" Text="删除所选" /></p>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="CategoryID">
  <Columns>
    <asp:TemplateColumn>
      <HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
      <ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:BoundColumn DataField="CategoryID" HeaderText="ID" />
    <asp:TemplateColumn HeaderText="分类名"><ItemTemplate><%# new string('　', (int)DataBinder.Eval(Container.DataItem, "Depth")) %>├<asp:TextBox id="categoryName" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "CategoryName") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="排序"><ItemTemplate><asp:TextBox id="txtSort" runat="server" Columns="4" Text='<%# DataBinder.Eval(Container.DataItem, "Sort") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="启用"><ItemTemplate><asp:CheckBox id="isActive" runat="server" Checked='<%# (bool)DataBinder.Eval(Container.DataItem, "IsActive") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="ArticleNum" HeaderText="新闻数" />
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate>
      <a href="NewsCategory.aspx?Action=Add&CategoryID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>">添加子类</a>
      <a href="NewsCategory.aspx?Action=Modify&CategoryID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>">编辑</a>
    </ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
<p><asp:Button id="btnModifyDn" runat="server" Text="保存修改" /> <asp:Button id="btnDeleteDn" runat="server" Text="删除所选" /></p>
<% } else { %>
<table>
  <tr><td>分类名</td><td><asp:TextBox id="txtCategoryName" runat="server" /></td></tr>
  <tr><td>所属分类</td><td><asp:DropDownList id="ddlNewsCategories" runat="server" /></td></tr>
  <tr><td>简介</td><td><asp:TextBox id="txtCategoryDesc" runat="server" TextMode="MultiLine" /></td></tr>
  <tr><td>启用</td><td><asp:CheckBox id="cbxActive" runat="server" Checked="true" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnBack" runat="server" Text="返回" /></td></tr>
</table>
<% } %>
</af:Form>
</body></html>
