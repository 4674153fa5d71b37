<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.SystemBackup" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>数据备份</h4>
<p>文件（网站目录下的路径）：<asp:TextBox id="txtFilePath" runat="server" Columns="40" /></p>
<p><asp:Button id="btnBackupDB" runat="server" Text="备份数据库" /> <asp:Button id="btnRestoreDB" runat="server" Text="从此文件恢复数据库" />
<asp:Button id="btnCompress" runat="server" Text="压缩数据库" /></p>
</af:Form>
</body></html>
