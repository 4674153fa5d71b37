<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.MemberGroup" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>会员组</h4> <a href="MemberGroupAdd.aspx">添加会员组</a>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="MemberGroupID">
  <Columns>
    <asp:BoundColumn DataField="GroupName" HeaderText="会员组" />
    <asp:BoundColumn DataField="Discount" HeaderText="折扣(%)" />
    <asp:TemplateColumn HeaderText="会员数"><ItemTemplate><%# GetNumber(DataBinder.Eval(Container.DataItem, "MemberGroupID").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="MemberGroupAdd.aspx?GroupID=<%# DataBinder.Eval(Container.DataItem, "MemberGroupID") %>">编辑</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<h4>会员转组</h4>
<table>
  <tr><td><asp:DropDownList id="ddl1" runat="server" AutoPostBack="true" /></td><td></td><td><asp:DropDownList id="ddl2" runat="server" AutoPostBack="true" /></td></tr>
  <tr><td><asp:ListBox id="lb1" runat="server" SelectionMode="Multiple" Rows="10" /></td>
    <td><asp:Button id="Button1" runat="server" Text="&gt;&gt;" /><br><asp:Button id="Button2" runat="server" Text="&lt;&lt;" /></td>
    <td><asp:ListBox id="lb2" runat="server" SelectionMode="Multiple" Rows="10" /></td></tr>
</table>
</af:Form>
</body></html>
