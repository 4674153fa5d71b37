<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.SoftwareCategory" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>软件分类</title><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>软件分类</h4>
<a href="SoftwareCategory.aspx?Action=Manage">分类列表</a> <a href="SoftwareCategory.aspx?Action=Add">添加分类</a>
<% if (dgCategoryList.Visible) { %>
<p><asp:Button id="btnModifyUp" runat="server" Text="保存修改" /> <asp:Button id="btnDeleteUp" runat="server" Text="删除所选" /></p>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="CategoryID">
  <Columns>
    <asp:TemplateColumn>
      <HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
      <ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:BoundColumn DataField="CategoryID" HeaderText="ID" />
    <asp:TemplateColumn HeaderText="分类名称"><ItemTemplate><%# new string('　', (int)DataBinder.Eval(Container.DataItem, "Depth")) %>├<asp:TextBox id="categoryName" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "CategoryName") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="排序"><ItemTemplate><asp:TextBox id="txtSort" runat="server" Columns="4" Text='<%# DataBinder.Eval(Container.DataItem, "Sort") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="启用"><ItemTemplate><asp:CheckBox id="isActive" runat="server" Checked='<%# DataBinder.Eval(Container.DataItem, "IsActive") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="SoftwareNum" HeaderText="软件数" />
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="SoftwareCategory.aspx?Action=Add&CategoryID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>">添加子类</a> <a href="SoftwareCategory.aspx?Action=Modify&CategoryID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>">修改</a></ItemTemplate></asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<p><asp:Button id="btnModifyDn" runat="server" Text="保存修改" /> <asp:Button id="btnDeleteDn" runat="server" Text="删除所选" /></p>
<% } else { %>
<table>
  <tr><td>分类名称</td><td><asp:TextBox id="txtCategoryName" runat="server" /></td></tr>
  <tr><td>上级分类</td><td><asp:DropDownList id="ddlSoftCategories" runat="server" /></td></tr>
  <tr><td>说明</td><td><asp:TextBox id="txtCategoryDesc" runat="server" TextMode="MultiLine" Rows="4" Columns="40" /></td></tr>
  <tr><td>启用</td><td><asp:CheckBox id="cbxActive" runat="server" Checked="true" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnBack" runat="server" Text="返回" /></td></tr>
</table>
<% } %>
</af:Form>
</body></html>
