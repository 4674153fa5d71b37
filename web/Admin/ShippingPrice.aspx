<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.ShippingPrice" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>地区运费 <asp:Label id="lblAction" runat="server" /></h4>
<p><asp:DropDownList id="ddlArea" runat="server" /> <asp:DropDownList id="ddlShipping" runat="server" />
<asp:Button id="btnSet" runat="server" Text="设定" /></p>
<p><asp:Label id="lblInfo" runat="server" /></p>
<asp:DataGrid id="dgShippingPrice" runat="server" AutoGenerateColumns="false" DataKeyField="PriceID">
  <Columns>
    <asp:BoundColumn DataField="AreaName" HeaderText="地区" />
    <asp:TemplateColumn HeaderText="配送公式"><ItemTemplate><asp:TextBox id="txtExpression" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "Expression") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Edit" Text="保存此行" />
  </Columns>
</asp:DataGrid>
<asp:Button id="btnSave" runat="server" Text="全部保存" Visible="false" />
<p>配送方式：<%= GetShippingName() %>。公式中 W=重量(千克) P=商品总价 Q=数量；未单独设定的地区使用该配送方式的默认公式。</p>
</af:Form>
</body></html>
