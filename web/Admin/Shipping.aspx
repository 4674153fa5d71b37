<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Shipping" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lblAction" runat="server" /></h4>
<a href="Shipping.aspx?Action=Manage">配送方式列表</a> | <a href="Shipping.aspx?Action=Add">添加配送方式</a> | <a href="PriceTest.aspx">运费测试</a>
<% if (Request.QueryString["Action"] == "Manage") { %>
<asp:DataGrid id="dgShipping" runat="server" AutoGenerateColumns="false" DataKeyField="ShippingID">
  <Columns>
    <asp:BoundColumn DataField="ShippingID" HeaderText="ID" />
    <asp:BoundColumn DataField="Name" HeaderText="名称" />
    <asp:BoundColumn DataField="Price" HeaderText="默认运费公式" />
    <asp:BoundColumn DataField="Description" HeaderText="说明" />
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="Shipping.aspx?Action=Modify&ShippingID=<%# DataBinder.Eval(Container.DataItem, "ShippingID") %>">修改</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<% } else { %>
<table>
  <tr><td>名称</td><td><asp:TextBox id="txtName" runat="server" /> *</td></tr>
  <tr><td>默认运费公式</td><td><asp:TextBox id="txtPrice" runat="server" /> *
    （W=重量(千克) P=商品总价 Q=数量，可用 + - * / ( ) [ ] { } 与数字；C 取整仅限 SQL Server 版）</td></tr>
  <tr><td>说明</td><td><asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
<h4>公式测试</h4>
重量 <asp:TextBox id="txtWeight" runat="server" Text="1" Columns="6" /> 总价 <asp:TextBox id="txtTotalPrice" runat="server" Text="100" Columns="6" />
数量 <asp:TextBox id="txtQuantity" runat="server" Text="1" Columns="6" /> <asp:Button id="btnCount" runat="server" Text="计算" />
<% } %>
</af:Form>
</body></html>
