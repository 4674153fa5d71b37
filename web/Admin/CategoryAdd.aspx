<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.CategoryAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="ftb" Namespace="FreeTextBoxControls" Assembly="quatetra" %>
<html><head><title>商品分类</title><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lblAction" runat="server" Text="添加" />商品分类</h4>
<table>
  <tr><td>分类名</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
  <tr><td>上级分类</td><td><asp:DropDownList id="ddlCategory" runat="server" /></td></tr>
  <tr><td>每页商品数</td><td><asp:TextBox id="txtProductPageSize" runat="server" /></td></tr>
  <tr><td>显示在菜单栏</td><td><asp:DropDownList id="ynInBar" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>显示在导航栏</td><td><asp:DropDownList id="ynInNav" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>商品属性</td><td>复制自 <asp:DropDownList id="ddlCategories" runat="server" AutoPostBack="true" />
    <asp:CheckBoxList id="cblProductFields" runat="server" RepeatDirection="Horizontal" /></td></tr>
  <tr><td>图片(移出)</td><td><asp:TextBox id="txtImgMouseout" runat="server" /></td></tr>
  <tr><td>图片(移入)</td><td><asp:TextBox id="txtImgMouseover" runat="server" /></td></tr>
  <tr><td>Logo</td><td><ftb:FreeTextBox id="ftbLogo" runat="server" /></td></tr>
  <tr><td>顶部广告</td><td><ftb:FreeTextBox id="ftbTopAD" runat="server" /></td></tr>
  <tr><td>商品广告</td><td><ftb:FreeTextBox id="ftbAD" runat="server" /></td></tr>
</table>
<asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="取消" />
</af:Form>
</body></html>
