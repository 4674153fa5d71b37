<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.SoftwareLinks" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>下载地址</title><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>下载地址（名称或地址留空即删除）</h4>
<asp:DataGrid id="dgLinkList" runat="server" AutoGenerateColumns="false" DataKeyField="LinkID">
  <Columns>
    <asp:TemplateColumn HeaderText="镜像名称"><ItemTemplate><asp:TextBox id="txtLinkName" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "LinkName") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="下载地址"><ItemTemplate><asp:TextBox id="txtLinkUrl" runat="server" Columns="50" Text='<%# DataBinder.Eval(Container.DataItem, "LinkUrl") %>' /></ItemTemplate></asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<asp:Button id="btnFinish" runat="server" Text="完成" />
</af:Form>
</body></html>
