<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.OrderList" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>订单列表<asp:Label id="lblTitleInfo" runat="server" /></h4>
<asp:DropDownList id="ddlKeyType" runat="server">
  <asp:ListItem Value="OrderID">订单编号</asp:ListItem>
  <asp:ListItem Value="MemberID">会员编号</asp:ListItem>
</asp:DropDownList>
<asp:TextBox id="txtKeyword" runat="server" />
确认 <asp:DropDownList id="ddlConfirmed" runat="server">
  <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="1">已确认</asp:ListItem><asp:ListItem Value="0">未确认</asp:ListItem>
</asp:DropDownList>
付款 <asp:DropDownList id="ddlPayed" runat="server">
  <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="2">已付款</asp:ListItem><asp:ListItem Value="0">未付款</asp:ListItem>
</asp:DropDownList>
发货 <asp:DropDownList id="ddlShipped" runat="server">
  <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="2">已发货</asp:ListItem><asp:ListItem Value="0">未发货</asp:ListItem>
</asp:DropDownList>
完成 <asp:DropDownList id="ddlFinished" runat="server">
  <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="1">已完成</asp:ListItem><asp:ListItem Value="0">未完成</asp:ListItem>
</asp:DropDownList>
取消 <asp:DropDownList id="ddlCancelled" runat="server">
  <asp:ListItem Value="">全部</asp:ListItem><asp:ListItem Value="1">已取消</asp:ListItem><asp:ListItem Value="0">未取消</asp:ListItem>
</asp:DropDownList>
<br>日期从 <asp:TextBox id="txtDateFrom" runat="server" /> 到 <asp:TextBox id="txtDateTo" runat="server" />
<asp:Button id="btnSearch" runat="server" Text="查询" />
<asp:DataGrid id="dgOrderList" runat="server" AutoGenerateColumns="false" DataKeyField="OrderID" AllowPaging="true" PageSize="20">
  <Columns>
    <asp:TemplateColumn HeaderText="跟单员"><ItemTemplate><asp:DropDownList id="ddlManagers" runat="server" /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="删除"><ItemTemplate><asp:CheckBox id="deleteCheckbox" runat="server" /> <asp:LinkButton runat="server" CommandName="Delete" Text="删除" /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="订单号"><ItemTemplate><a href="OrderModify.aspx?OrderID=<%# DataBinder.Eval(Container.DataItem, "OrderID") %>"><%# DataBinder.Eval(Container.DataItem, "OrderNo") %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="会员"><ItemTemplate><%# GetMemberName(DataBinder.Eval(Container.DataItem, "MemberID").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="应付"><ItemTemplate><%# GetPay(DataBinder.Eval(Container.DataItem, "TotalPrice").ToString(), DataBinder.Eval(Container.DataItem, "AdvancePayment").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="付款方式"><ItemTemplate><%# GetPaymentName(DataBinder.Eval(Container.DataItem, "PaymentType").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="配送方式"><ItemTemplate><%# GetShippingName(DataBinder.Eval(Container.DataItem, "ShippingType").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="OrderTime" HeaderText="下单时间" />
    <asp:TemplateColumn HeaderText="状态"><ItemTemplate><%# GetStatus(DataBinder.Eval(Container.DataItem, "OrderID").ToString()) %></ItemTemplate></asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<asp:Label id="lblPager" runat="server" />
转到 <asp:TextBox id="txtPage" runat="server" Columns="3" /> 页 <asp:Button id="btnJump" runat="server" Text="跳转" />
<input type="hidden" id="controlID" runat="server" /><input type="hidden" id="Hidden1" runat="server" />
<br><asp:Button id="btnDelete" runat="server" Text="删除所选" />
<asp:Button id="btnUpdateManagers" runat="server" Text="更新跟单员" />
<asp:Button id="bt_print" runat="server" Text="打印" />
</af:Form>
</body></html>
