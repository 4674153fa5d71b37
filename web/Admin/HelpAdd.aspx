<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.HelpAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="ftb" Namespace="FreeTextBoxControls" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="添加帮助信息" /></h4>
<table>
  <tr><td>类别</td><td><asp:DropDownList id="ddlCategory" runat="server" /></td></tr>
  <tr><td>标题</td><td><asp:TextBox id="txtName" runat="server" Columns="60" /></td></tr>
  <tr><td>内容</td><td><ftb:FreeTextBox id="ftbContent" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
</af:Form>
</body></html>
