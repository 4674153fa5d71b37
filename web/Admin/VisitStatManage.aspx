<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.VisitStatManage" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>流量统计设置</h4>
<p><asp:RadioButton id="rb1" runat="server" GroupName="stat" AutoPostBack="true" Text="我要啦-流量统计" />
<asp:RadioButton id="rb2" runat="server" GroupName="stat" AutoPostBack="true" Text="武林榜-流量统计" />
<asp:RadioButton id="rb3" runat="server" GroupName="stat" AutoPostBack="true" Text="一统统计" />
<asp:RadioButton id="rb4" runat="server" GroupName="stat" AutoPostBack="true" Text="其它" /></p>
<table>
  <tr><td>统计服务</td><td><asp:Label id="lbName" runat="server" /></td></tr>
  <tr><td>统计代码</td><td><asp:TextBox id="txtCode" runat="server" TextMode="MultiLine" Rows="5" Columns="60" /></td></tr>
  <tr><td>统计登录地址</td><td><asp:TextBox id="txtLoginLine" runat="server" Columns="60" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="清除设置" /></td></tr>
</table>
</af:Form>
</body></html>
