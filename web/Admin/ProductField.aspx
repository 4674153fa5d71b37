<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.ProductField" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>商品属性</title><link href="admin.css" rel="stylesheet" type="text/css">
<script type="text/javascript">
function advsearch() { if (document.getElementById('cbAddToAdvSearch').checked) document.getElementById('txtFieldValues').focus(); }
</script>
</head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>商品属性</h4>
<asp:DataGrid id="dgCustomField" runat="server" AutoGenerateColumns="false" DataKeyField="ProductFieldID">
  <Columns>
    <asp:TemplateColumn HeaderText="属性名">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "FieldName") %></ItemTemplate>
      <EditItemTemplate><asp:TextBox id="fieldName" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "FieldName") %>' /></EditItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="可选值(逗号分隔)">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "FieldValues") %></ItemTemplate>
      <EditItemTemplate><asp:TextBox id="fieldValues" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "FieldValues") %>' /></EditItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="高级搜索">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "AddToAdvSearch").ToString() == "1" ? "是" : "否" %></ItemTemplate>
      <EditItemTemplate><asp:CheckBox id="cbxAddToAdvSearch" runat="server" Checked='<%# DataBinder.Eval(Container.DataItem, "AddToAdvSearch").ToString() == "1" %>' /></EditItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="多选">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "IsMultiple").ToString() == "1" ? "是" : "否" %></ItemTemplate>
      <EditItemTemplate><asp:RadioButton id="rbtIsMultiple" runat="server" GroupName="multiple" Text="是" Checked='<%# DataBinder.Eval(Container.DataItem, "IsMultiple").ToString() == "1" %>' />
        <asp:RadioButton id="rbtNotMultiple" runat="server" GroupName="multiple" Text="否" Checked='<%# DataBinder.Eval(Container.DataItem, "IsMultiple").ToString() != "1" %>' /></EditItemTemplate>
    </asp:TemplateColumn>
    <asp:EditCommandColumn EditText="编辑" UpdateText="保存" CancelText="取消" />
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<h4>添加属性</h4>
<table>
  <tr><td>属性名</td><td><asp:TextBox id="txtFieldName" runat="server" /></td></tr>
  <tr><td>可选值(逗号分隔)</td><td><asp:TextBox id="txtFieldValues" runat="server" /></td></tr>
  <tr><td>加入高级搜索</td><td><asp:CheckBox id="cbAddToAdvSearch" runat="server" /></td></tr>
  <tr><td>多选</td><td><asp:RadioButton id="rbIsMultiple" runat="server" GroupName="newMultiple" Text="是" />
    <asp:RadioButton id="rbNotMultiple" runat="server" GroupName="newMultiple" Text="否" Checked="true" /></td></tr>
</table>
<asp:RadioButton id="rbtIsMultiple" runat="server" Visible="false" /><asp:RadioButton id="rbtNotMultiple" runat="server" Visible="false" />
<asp:Button id="btnSubmit" runat="server" Text="添加" /> <asp:Button id="btnCancel" runat="server" Text="取消" />
</af:Form>
</body></html>
