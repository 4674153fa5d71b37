<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.ShippingArea" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lblAction" runat="server" /></h4>
<a href="ShippingArea.aspx?Action=Manage">配送地区列表</a> | <a href="ShippingArea.aspx?Action=Add">添加配送地区</a>
<% if (Request.QueryString["Action"] == "Manage") { %>
<asp:DataGrid id="dgShippingArea" runat="server" AutoGenerateColumns="false" DataKeyField="ShippingAreaID">
  <Columns>
    <asp:BoundColumn DataField="ShippingAreaID" HeaderText="ID" />
    <asp:BoundColumn DataField="Name" HeaderText="地区" />
    <asp:BoundColumn DataField="Code" HeaderText="代码" />
    <asp:BoundColumn DataField="Description" HeaderText="说明" />
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="ShippingArea.aspx?Action=Modify&ShippingAreaID=<%# DataBinder.Eval(Container.DataItem, "ShippingAreaID") %>">修改</a>
</ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<% } else { %>
<table>
  <tr><td>地区名称</td><td><asp:TextBox id="txtName" runat="server" /> *</td></tr>
  <tr><td>地区代码</td><td><asp:TextBox id="txtCode" runat="server" /></td></tr>
  <tr><td>上级地区</td><td><asp:DropDownList id="ddlArea" runat="server" /><asp:Label id="lblNotify" runat="server" /></td></tr>
  <tr><td>说明</td><td><asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
<% } %>
</af:Form>
</body></html>
