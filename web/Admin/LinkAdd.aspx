<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.LinkAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="添加友情链接" /></h4>
<table>
  <tr><td>网站名称</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
  <tr><td>网址</td><td><asp:TextBox id="txtUrl" runat="server" Text="http://" /></td></tr>
  <tr><td>Logo地址</td><td><asp:TextBox id="txtLogo" runat="server" /></td></tr>
  <tr><td>说明</td><td><asp:TextBox id="txtremark" runat="server" TextMode="MultiLine" /></td></tr>
  <tr><td>首页显示</td><td><asp:CheckBox id="cbTop" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
</af:Form>
</body></html>
