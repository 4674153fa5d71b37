<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Currency" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lblAction" runat="server" /></h4>
<a href="Currency.aspx?Action=Manage">货币列表</a> | <a href="Currency.aspx?Action=Add">添加货币</a>
<% if (Request.QueryString["Action"] == "Manage") { %>
<asp:DataGrid id="dgCurrency" runat="server" AutoGenerateColumns="false" DataKeyField="CurrencyID">
  <Columns>
    <asp:BoundColumn DataField="Name" HeaderText="名称" />
    <asp:BoundColumn DataField="Code" HeaderText="代码" />
    <asp:BoundColumn DataField="Sign" HeaderText="符号" />
    <asp:BoundColumn DataField="Rate" HeaderText="汇率" />
    <asp:TemplateColumn HeaderText="默认"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "IsDefault").ToString() == "1" ? "默认货币" : "<a href=\"Actions.aspx?Action=DeleteCurrency&CID=" + DataBinder.Eval(Container.DataItem, "CurrencyID") + "\">设为默认</a>" %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="Currency.aspx?Action=Modify&CID=<%# DataBinder.Eval(Container.DataItem, "CurrencyID") %>">修改</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<% } else { %>
<table>
  <tr><td>货币</td><td><asp:DropDownList id="ddlName" runat="server" AutoPostBack="true">
    <asp:ListItem Value="0">请选择货币</asp:ListItem>
    <asp:ListItem Value="CNY">人民币</asp:ListItem>
    <asp:ListItem Value="HKD">港币</asp:ListItem>
    <asp:ListItem Value="TWD">新台币</asp:ListItem>
    <asp:ListItem Value="USD">美元</asp:ListItem>
    <asp:ListItem Value="EUR">欧元</asp:ListItem>
    <asp:ListItem Value="GBP">英镑</asp:ListItem>
    <asp:ListItem Value="CAD">加拿大元</asp:ListItem>
    <asp:ListItem Value="AUD">澳元</asp:ListItem>
    <asp:ListItem Value="KRW">韩元</asp:ListItem>
    <asp:ListItem Value="SGD">新加坡元</asp:ListItem>
    <asp:ListItem Value="JPY">日元</asp:ListItem>
  </asp:DropDownList></td></tr>
  <tr><td>代码</td><td><asp:TextBox id="txtCode" runat="server" /> *</td></tr>
  <tr><td>符号</td><td><asp:TextBox id="txtSign" runat="server" /> *</td></tr>
  <tr><td>汇率</td><td><asp:TextBox id="txtRate" runat="server" /> *</td></tr>
  <tr><td></td><td><asp:CheckBox id="cbxDefault" runat="server" Text="设为默认货币" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
<% } %>
</af:Form>
</body></html>
