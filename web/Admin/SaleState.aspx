<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.SaleState" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="dcwc" Namespace="Dundas.Charting.WebControl" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>销售统计</h4>
今日订单 <asp:Label id="lblOrderCount" runat="server" /> 今日销售额 <asp:Label id="lblSellTotal" runat="server" />
<asp:RadioButtonList id="rblMode" runat="server" AutoPostBack="true" RepeatDirection="Horizontal">
  <asp:ListItem Value="0" Selected="True">订单统计</asp:ListItem>
  <asp:ListItem Value="1">销售额统计</asp:ListItem>
  <asp:ListItem Value="2">销售时段统计</asp:ListItem>
</asp:RadioButtonList>
<dcwc:Chart id="Chart1" runat="server">
  <Series>
    <dcwc:Series Name="OrderAnalysis" />
    <dcwc:Series Name="SellAnalysis" />
    <dcwc:Series Name="TimeAnalysis" />
  </Series>
  <ChartAreas>
    <dcwc:ChartArea Name="Default" />
  </ChartAreas>
</dcwc:Chart>
</af:Form>
</body></html>
