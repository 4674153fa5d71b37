<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.NewsAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="ftb" Namespace="FreeTextBoxControls" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" enctype="multipart/form-data" runat="server">
<h4><asp:Label id="lblAction" runat="server" Text="添加" />新闻</h4>
<table>
  <tr><td>分类</td><td><asp:DropDownList id="ddlNewsCategories" runat="server" /></td></tr>
  <tr><td>标题</td><td><asp:TextBox id="txtTitle" runat="server" Columns="60" /></td></tr>
  <tr><td>关键字</td><td><asp:TextBox id="txtKeys" runat="server" /></td></tr>
  <tr><td>作者</td><td><asp:TextBox id="txtAuthor" runat="server" /></td></tr>
  <tr><td>来源</td><td><asp:TextBox id="txtFrom" runat="server" /></td></tr>
  <tr><td>属性</td><td><asp:CheckBox id="cbxIsTop" runat="server" Text="置顶" /> <asp:CheckBox id="cbxIsBest" runat="server" Text="推荐" /></td></tr>
  <tr><td>标题图片</td><td><input type="file" id="File1" runat="server" /></td></tr>
  <tr><td>内容</td><td><ftb:FreeTextBox id="ftbContent" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnBack" runat="server" Text="返回" /></td></tr>
</table>
</af:Form>
</body></html>
