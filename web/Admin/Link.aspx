<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Link" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>友情链接</h4>
<a href="Link.aspx?type=pass">已审核</a> <a href="Link.aspx?type=nopass">待审核</a> <a href="LinkAdd.aspx">添加链接</a>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="LinkID">
  <Columns>
    <asp:BoundColumn DataField="LinkID" HeaderText="ID" />
    <asp:TemplateColumn HeaderText="网站"><ItemTemplate><a href="<%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Url").ToString()) %>" target="_blank"><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Name").ToString()) %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="Logo"><ItemTemplate><%# GetLogo(DataBinder.Eval(Container.DataItem, "Url").ToString(), DataBinder.Eval(Container.DataItem, "Logo").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="Remark" HeaderText="说明" />
    <asp:TemplateColumn HeaderText="排序"><ItemTemplate>
      <a style="visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), "U") %>" href="Actions.aspx?Action=ChangeLinkSort&LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&Type=U&passType=<%= Request.QueryString["type"] %>">上移</a>
      <a style="visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), "D") %>" href="Actions.aspx?Action=ChangeLinkSort&LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&Type=D&passType=<%= Request.QueryString["type"] %>">下移</a>
    </ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="审核"><ItemTemplate><a href="Actions.aspx?Action=ChangeLinkInNav&LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "Passed") %>&passType=<%= Request.QueryString["type"] %>"><%# DataBinder.Eval(Container.DataItem, "Passed").ToString() == "1" ? "已审核" : "未审核" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="首页显示"><ItemTemplate><a href="Actions.aspx?Action=ChangeLinkHome&LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&Status=<%# DataBinder.Eval(Container.DataItem, "Home") %>&passType=<%= Request.QueryString["type"] %>"><%# DataBinder.Eval(Container.DataItem, "Home").ToString() == "1" ? "是" : "否" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="编辑"><ItemTemplate><a href="LinkAdd.aspx?LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&type=<%= Request.QueryString["type"] %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" HeaderText="删除" />
  </Columns>
</asp:DataGrid>
</af:Form>
</body></html>
