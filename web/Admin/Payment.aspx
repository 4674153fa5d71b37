<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Payment" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css">
<script language="javascript">
function ShowAlipayButton() {
  var v = document.getElementById('ddlAliPaySetting').value, img = document.getElementById('imgAlipayButton');
  img.style.display = (v == '0') ? 'none' : '';
  if (v != '0') img.src = '../upload/alipay_buttons/' + v;
}
</script></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lblAction" runat="server" /></h4>
<a href="Payment.aspx?Action=Manage">支付方式列表</a> | <a href="Payment.aspx?Action=Add">添加支付方式</a>
<% if (Request.QueryString["Action"] == "Manage") { %>
<asp:DataGrid id="dgPayment" runat="server" AutoGenerateColumns="false" DataKeyField="PaymentID">
  <Columns>
    <asp:BoundColumn DataField="PaymentID" HeaderText="ID" />
    <asp:BoundColumn DataField="Name" HeaderText="名称" />
    <asp:TemplateColumn HeaderText="接口"><ItemTemplate><%# GetInterfaceName(DataBinder.Eval(Container.DataItem, "InterfaceID").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="状态"><ItemTemplate><a href="Actions.aspx?Action=ChangePaymentStatus&PaymentID=<%# DataBinder.Eval(Container.DataItem, "PaymentID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "Status") %>"><%# DataBinder.Eval(Container.DataItem, "Status").ToString() == "1" ? "启用" : "停用" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="Payment.aspx?Action=Modify&PaymentID=<%# DataBinder.Eval(Container.DataItem, "PaymentID") %>">修改</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<% } else { %>
<table>
  <tr><td>支付名称</td><td><asp:TextBox id="txtName" runat="server" /> *</td></tr>
  <tr><td>支付接口</td><td><asp:DropDownList id="ddlInterface" runat="server" AutoPostBack="true">
    <asp:ListItem Value="0">请选择支付接口</asp:ListItem>
    <asp:ListItem Value="1">网下支付</asp:ListItem>
    <asp:ListItem Value="2">支付宝支付</asp:ListItem>
    <asp:ListItem Value="3">网银在线支付(国内)</asp:ListItem>
    <asp:ListItem Value="4">Paypal支付</asp:ListItem>
    <asp:ListItem Value="5">贝宝支付</asp:ListItem>
    <asp:ListItem Value="6">网银在线支付(国外)</asp:ListItem>
  </asp:DropDownList> <asp:Literal id="ltrPaymentInfo" runat="server" /></td></tr>
  <tr><td>支持货币</td><td><asp:CheckBoxList id="cblSupportCoins" runat="server" RepeatDirection="Horizontal" /></td></tr>
</table>
<asp:Panel id="pnlKeys" runat="server">
  <table><tr><td>商户ID</td><td><asp:TextBox id="txtUserID" runat="server" /></td></tr>
  <tr><td>私钥</td><td><asp:TextBox id="txtPrivateKey" runat="server" /></td></tr></table>
</asp:Panel>
<asp:Panel id="pnlAliPaySettings" runat="server">
  <table><tr><td>支付宝购买按钮</td><td><asp:DropDownList id="ddlAliPaySetting" runat="server">
    <asp:ListItem Value="0">不显示</asp:ListItem>
    <asp:ListItem Value="alipay_1.gif">按钮1 (alipay_1.gif)</asp:ListItem>
    <asp:ListItem Value="alipay_2.gif">按钮2 (alipay_2.gif)</asp:ListItem>
  </asp:DropDownList>
  <img id="imgAlipayButton" src="../upload/alipay_buttons/<%= config.AliPayButtonImage %>" style="display:<%= config.AliPayOpen ? "" : "none" %>"></td></tr></table>
</asp:Panel>
<asp:Panel id="pnlPaypal" runat="server">
  <table><tr><td>Email帐号</td><td><asp:TextBox id="txtEmail" runat="server" /></td></tr></table>
</asp:Panel>
<table>
  <tr><td>说明</td><td><asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
<% } %>
</af:Form>
</body></html>
