<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.SoftwareConfig" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>下载设置</title><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>下载设置（多项用英文逗号分隔）</h4>
<table>
  <tr><td>频道名称</td><td><asp:TextBox id="txtSiteName" runat="server" Columns="60" /></td></tr>
  <tr><td>授权方式</td><td><asp:TextBox id="txtLicenceType" runat="server" Columns="60" /></td></tr>
  <tr><td>软件语言</td><td><asp:TextBox id="txtSoftwareLanguage" runat="server" Columns="60" /></td></tr>
  <tr><td>软件类型</td><td><asp:TextBox id="txtSoftwareType" runat="server" Columns="60" /></td></tr>
  <tr><td>运行环境</td><td><asp:TextBox id="txtSystem" runat="server" Columns="60" /></td></tr>
  <tr><td>默认运行环境</td><td><asp:TextBox id="txtDefaultSystem" runat="server" Columns="60" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="取消" /></td></tr>
</table>
</af:Form>
</body></html>
