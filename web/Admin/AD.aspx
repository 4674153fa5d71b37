<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.AD" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="ftb" Namespace="FreeTextBoxControls" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>广告管理</h4>
<a href="AD.aspx">广告列表</a> <a href="AD.aspx?ADID=0">添加广告</a>
<% if (Request.QueryString["ADID"] == null) { %>
<h4>固定广告</h4>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundColumn DataField="ADID" HeaderText="ID" />
    <asp:BoundColumn DataField="Name" HeaderText="名称" />
    <asp:TemplateColumn HeaderText="显示"><ItemTemplate><a href="Actions.aspx?Action=ChangeADInNav&ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "IsOpen") %>"><%# DataBinder.Eval(Container.DataItem, "IsOpen").ToString() == "1" ? "是" : "否" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="AD.aspx?ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<h4>侧边广告</h4>
<asp:DataGrid id="dgLeftAdList" runat="server" AutoGenerateColumns="false" DataKeyField="ADID">
  <Columns>
    <asp:BoundColumn DataField="ADID" HeaderText="ID" />
    <asp:BoundColumn DataField="Name" HeaderText="名称" />
    <asp:TemplateColumn HeaderText="显示"><ItemTemplate><a href="Actions.aspx?Action=ChangeADInNav&ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "IsOpen") %>"><%# DataBinder.Eval(Container.DataItem, "IsOpen").ToString() == "1" ? "是" : "否" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="AD.aspx?ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
<h4>自定义广告</h4>
<asp:DataGrid id="dgCustomADList" runat="server" AutoGenerateColumns="false" DataKeyField="ADID">
  <Columns>
    <asp:BoundColumn DataField="ADID" HeaderText="ID" />
    <asp:BoundColumn DataField="Name" HeaderText="名称" />
    <asp:TemplateColumn HeaderText="显示"><ItemTemplate><a href="Actions.aspx?Action=ChangeADInNav&ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "IsOpen") %>"><%# DataBinder.Eval(Container.DataItem, "IsOpen").ToString() == "1" ? "是" : "否" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="AD.aspx?ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
<% } else { %>
<h4><asp:Literal id="ltrAction" runat="server" Text="编辑" />广告</h4>
<table>
  <tr><td>名称</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
  <tr><td>类型</td><td><asp:DropDownList id="ddlAdType" runat="server"><asp:ListItem Value="1">固定广告</asp:ListItem><asp:ListItem Value="2">侧边广告</asp:ListItem><asp:ListItem Value="3">自定义广告</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>内容</td><td><ftb:FreeTextBox id="ftbContent" runat="server" /></td></tr>
  <tr><td>显示</td><td><asp:CheckBox id="cbOpen" runat="server" /></td></tr>
<% if (Request.QueryString["ADID"] == "3") { %>
  <tr><td>宽度</td><td><asp:TextBox id="txtWidth" runat="server" /></td></tr>
  <tr><td>高度</td><td><asp:TextBox id="txtHigth" runat="server" /></td></tr>
  <tr><td>上边距</td><td><asp:TextBox id="txtTop" runat="server" /></td></tr>
  <tr><td>左边距</td><td><asp:TextBox id="txtLeft" runat="server" /></td></tr>
<% } %>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
<% } %>
</af:Form>
</body></html>
