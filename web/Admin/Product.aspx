<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Product" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>商品列表</title><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>商品列表</h4>
关键字 <asp:TextBox id="txtKeyword" runat="server" /> 类别 <asp:DropDownList id="ddlCategory" runat="server" />
<asp:Button id="btnSearch" runat="server" Text="搜索" /> <a href="ProductAdd.aspx">添加商品</a>
<asp:DataGrid id="dgProductList" runat="server" AutoGenerateColumns="false" DataKeyField="ProductID" AllowPaging="true" PageSize="20">
  <Columns>
    <asp:TemplateColumn>
      <HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
      <ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:BoundColumn DataField="ProductNo" HeaderText="编号" />
    <asp:TemplateColumn HeaderText="名称">
      <ItemTemplate><a href="ProductAdd.aspx?ProductID=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>"><%# DataBinder.Eval(Container.DataItem, "Name") %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="市场价">
      <ItemTemplate><asp:TextBox id="txtMarketPrice" runat="server" Columns="6" Text='<%# DataBinder.Eval(Container.DataItem, "MarketPrice") %>' /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="会员价">
      <ItemTemplate><asp:TextBox id="txtMemberPrice" runat="server" Columns="6" Text='<%# DataBinder.Eval(Container.DataItem, "MemberPrice") %>' /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="状态">
      <ItemTemplate><a href="Actions.aspx?Action=ChangeProductStatus&pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "Status") %>&Keyword=<%# Server.UrlEncode(Request.QueryString["keyword"]) %>&CatID=<%# Request.QueryString["CatID"] %>"><%# DataBinder.Eval(Container.DataItem, "Status").ToString() == "0" ? "停用" : "正常" %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="销售">
      <ItemTemplate><a href="Actions.aspx?Action=ChangeProductIsForSale&pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&IsForSale=<%# DataBinder.Eval(Container.DataItem, "IsForSale") %>&Keyword=<%# Server.UrlEncode(Request.QueryString["keyword"]) %>&CatID=<%# Request.QueryString["CatID"] %>"><%# DataBinder.Eval(Container.DataItem, "IsForSale").ToString() == "1" ? "是" : "否" %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="推荐">
      <ItemTemplate><a href="Actions.aspx?Action=ChangePCommend&PID=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&IsCommend=<%# DataBinder.Eval(Container.DataItem, "IsCommend").ToString() == "1" ? "false" : "true" %>&Keyword=<%# Server.UrlEncode(Request.QueryString["keyword"]) %>&CatID=<%# Request.QueryString["CatID"] %>"><%# DataBinder.Eval(Container.DataItem, "IsCommend").ToString() == "1" ? "是" : "否" %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="特价">
      <ItemTemplate><a href="Actions.aspx?Action=ChangePSpecial&PID=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&IsSpecial=<%# DataBinder.Eval(Container.DataItem, "IsSpecialOffer").ToString() == "1" ? "false" : "true" %>&Keyword=<%# Server.UrlEncode(Request.QueryString["keyword"]) %>&CatID=<%# Request.QueryString["CatID"] %>"><%# DataBinder.Eval(Container.DataItem, "IsSpecialOffer").ToString() == "1" ? "是" : "否" %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="热卖">
      <ItemTemplate><a href="Actions.aspx?Action=ChangePHot&PID=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&IsHot=<%# DataBinder.Eval(Container.DataItem, "IsHot").ToString() == "1" ? "false" : "true" %>&Keyword=<%# Server.UrlEncode(Request.QueryString["keyword"]) %>&CatID=<%# Request.QueryString["CatID"] %>"><%# DataBinder.Eval(Container.DataItem, "IsHot").ToString() == "1" ? "是" : "否" %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="虚拟">
      <ItemTemplate><a href="Actions.aspx?Action=ChangePVirtual&PID=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&IsVirtual=<%# DataBinder.Eval(Container.DataItem, "IsVirtual").ToString() == "1" ? "false" : "true" %>&Keyword=<%# Server.UrlEncode(Request.QueryString["keyword"]) %>&CatID=<%# Request.QueryString["CatID"] %>"><%# DataBinder.Eval(Container.DataItem, "IsVirtual").ToString() == "1" ? "是" : "否" %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="排序">
      <ItemTemplate><asp:ImageButton id="imgU" runat="server" CommandName="Up" AlternateText="上移" /> <asp:ImageButton id="imgD" runat="server" CommandName="Down" AlternateText="下移" /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<asp:Button id="btnDelete" runat="server" Text="删除选中" /> <asp:Button id="btnSavePrice" runat="server" Text="保存价格" /><br>
<asp:Label id="lblPager" runat="server" /> 跳到第 <asp:TextBox id="txtPage" runat="server" Columns="3" /> 页 <asp:Button id="btnJump" runat="server" Text="GO" />
<input type="hidden" id="controlID" runat="server" />
<input type="hidden" id="funcID" runat="server" /><input type="hidden" id="funcType" runat="server" />
<asp:LinkButton id="ChangeSort" runat="server" />
</af:Form>
</body></html>
