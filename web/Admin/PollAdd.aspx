<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.PollAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lbTitle" runat="server" Text="添加投票" /></h4>
<table>
  <tr><td>主题</td><td><asp:TextBox id="txtTitle" runat="server" Columns="60" /></td></tr>
  <tr><td>投票项(每行一项)</td><td><asp:TextBox id="txtItem" runat="server" TextMode="MultiLine" Rows="8" Columns="40" /></td></tr>
  <tr><td>多选</td><td><asp:DropDownList id="ddlMultiple" runat="server"><asp:ListItem Value="False">否</asp:ListItem><asp:ListItem Value="True">是</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>首页显示</td><td><asp:DropDownList id="ddlinIndex" runat="server"><asp:ListItem Value="True">是</asp:ListItem><asp:ListItem Value="False">否</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
</af:Form>
</body></html>
