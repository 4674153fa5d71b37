<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.AdvancePayment" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>预付款</h4> <a href="AdvancePaymentAdd.aspx">添加预付款</a>
<p>会员名 <asp:TextBox id="txtKeyword" runat="server" /> <asp:Button id="btnSearch" runat="server" Text="搜索" /></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="AdvancePaymentID" AllowPaging="true" PageSize="20">
  <Columns>
    <asp:BoundColumn DataField="Name" HeaderText="会员名" />
    <asp:BoundColumn DataField="AdvancePayment" HeaderText="金额" />
    <asp:BoundColumn DataField="Remark" HeaderText="备注" />
    <asp:BoundColumn DataField="WorkPeople" HeaderText="经办人" />
    <asp:BoundColumn DataField="AddTime" HeaderText="时间" />
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<p><asp:Label id="lblPager" runat="server" /> 转到第<asp:TextBox id="txtPage" runat="server" Columns="3" />页
<asp:Button id="btnJump" runat="server" Text="GO" /><input type="hidden" id="controlID" runat="server" /></p>
</af:Form>
</body></html>
