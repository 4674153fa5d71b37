<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.HelpCategoryAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="添加帮助类别" /></h4>
<table>
  <tr><td>分类名</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
  <tr><td>链接</td><td><asp:TextBox id="txtUrl" runat="server" /></td></tr>
  <tr><td>新窗口打开</td><td><asp:DropDownList id="ynNewWindow" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
</af:Form>
</body></html>
