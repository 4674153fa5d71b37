<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.FiltrateIP" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>IP过滤</h4>
<p>禁止访问的IP：<asp:TextBox id="txtIP" runat="server" /> <asp:Button id="btnSubmit" runat="server" Text="添加" /></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="FiltrateID">
  <Columns>
    <asp:BoundColumn DataField="FiltrateID" HeaderText="ID" />
    <asp:BoundColumn DataField="IP" HeaderText="IP" />
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
