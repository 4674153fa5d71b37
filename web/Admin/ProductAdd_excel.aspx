<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.ProductAdd_excel" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>Excel导入商品</title><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" enctype="multipart/form-data" runat="server">
<h4>Excel导入商品</h4>
Excel文件(.xls，工作表 Sheet1，第一行为列名) <input type="file" id="excel1" runat="server" />
<asp:Button id="btnUpload" runat="server" Text="上传导入" /><br>
<asp:Label id="Label1" runat="server" />
</af:Form>
</body></html>
