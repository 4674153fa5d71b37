<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Template" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lblAction" runat="server" /></h4>
<a href="Template.aspx?Action=Manage">模板列表</a> | <a href="Template.aspx?Action=Add">添加模板</a>
<% if (Request.QueryString["Action"] == "Manage") { %>
<asp:DataGrid id="dgTemplate" runat="server" AutoGenerateColumns="false" DataKeyField="TemplateID">
  <Columns>
    <asp:BoundColumn DataField="Name" HeaderText="模板名称" />
    <asp:BoundColumn DataField="Folder" HeaderText="文件夹" />
    <asp:TemplateColumn HeaderText="当前模板"><ItemTemplate><%# IsCurrentTemplate(DataBinder.Eval(Container.DataItem, "Folder").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Choose" Text="使用此模板" />
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="Template.aspx?Action=Modify&TemplateID=<%# DataBinder.Eval(Container.DataItem, "TemplateID") %>">修改</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<% } else { %>
<table>
  <tr><td>模板文件夹</td><td>Template/<asp:TextBox id="txtFolder" runat="server" /> <asp:Button id="btnGetTemInfo" runat="server" Text="读取模板信息" /></td></tr>
  <tr><td>模板名称</td><td><asp:TextBox id="txtTName" runat="server" /></td></tr>
</table>
<asp:Panel id="pnlTemplateInfo" runat="server"><div <%= IsTemplate %>>
  <asp:Label id="lblDescription" runat="server" /><br><asp:Image id="imgTemplateImage" runat="server" />
</div></asp:Panel>
<asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" />
<% } %>
</af:Form>
</body></html>
