<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Software" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>软件列表</title><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>软件列表</h4>
关键字 <asp:TextBox id="txtKeyword" runat="server" />
类别 <asp:DropDownList id="ddlCategory" runat="server" />
每页 <asp:TextBox id="txtPageSize" runat="server" Columns="3" />
<asp:Button id="btnSearch" runat="server" Text="搜索" />
<a href="SoftwareAdd.aspx">添加软件</a>
<asp:DataGrid id="dgSoftwareList" runat="server" AutoGenerateColumns="false" DataKeyField="SoftID" AllowPaging="true" PageSize="20">
  <Columns>
    <asp:TemplateColumn>
      <HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
      <ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:BoundColumn DataField="SoftID" HeaderText="ID" />
    <asp:TemplateColumn HeaderText="软件名称"><ItemTemplate><a href="SoftwareAdd.aspx?SoftID=<%# DataBinder.Eval(Container.DataItem, "SoftID") %>"><%# DataBinder.Eval(Container.DataItem, "SoftName") %></a></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="SoftVer" HeaderText="版本" />
    <asp:BoundColumn DataField="CategoryName" HeaderText="类别" />
    <asp:BoundColumn DataField="AllHits" HeaderText="下载" />
    <asp:BoundColumn DataField="SoftTime" HeaderText="时间" />
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
  <PagerStyle Mode="NumericPages" />
</asp:DataGrid>
<asp:Button id="btnDelete" runat="server" Text="删除所选" />
<asp:Label id="lblPager" runat="server" />
转到第 <asp:TextBox id="txtPage" runat="server" Columns="3" /> 页 <asp:Button id="btnJump" runat="server" Text="GO" />
<input type="hidden" id="controlID" runat="server" />
</af:Form>
</body></html>
