<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.ProductCustomField" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>附件管理</title><link href="admin.css" rel="stylesheet" type="text/css">
<script type="text/javascript">
function newCustomField() { document.getElementById('newField').style.display = document.getElementById('ddlCustomFieldNames').value == '0' ? '' : 'none'; }
</script>
</head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>附件管理</h4>
<asp:DataGrid id="dgCustomField" runat="server" AutoGenerateColumns="false" DataKeyField="ProductCustomFieldID">
  <Columns>
    <asp:TemplateColumn HeaderText="属性名">
      <ItemTemplate><asp:TextBox id="CustomField" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "FieldName") %>' /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="可多选">
      <ItemTemplate><asp:CheckBox id="isMultiple" runat="server" Checked='<%# DataBinder.Eval(Container.DataItem, "Multiple").ToString() == "1" %>' /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="可计数">
      <ItemTemplate><asp:CheckBox id="isCountable" runat="server" Checked='<%# DataBinder.Eval(Container.DataItem, "Countable").ToString() == "1" %>' /></ItemTemplate>
    </asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="选项">
      <ItemTemplate>
        <asp:Repeater id="rptItems" runat="server" DataSource='<%# GetFieldItems(DataBinder.Eval(Container.DataItem, "ProductCustomFieldID").ToString()) %>'>
          <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "ItemName") %>,<%# DataBinder.Eval(Container.DataItem, "Price") %>元
            <a href="Actions.aspx?Action=DeleteFieldItem&ItemID=<%# DataBinder.Eval(Container.DataItem, "CustomFieldItemID") %>&pid=<%# Request.QueryString["ProductID"] %>">删除</a><br></ItemTemplate>
        </asp:Repeater>
      </ItemTemplate>
    </asp:TemplateColumn>
    <asp:ButtonColumn CommandName="update" Text="修改" />
    <asp:ButtonColumn CommandName="delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<asp:Repeater id="rptCustomField" runat="server" />
<table>
  <tr><td>属性</td><td><asp:DropDownList id="ddlCustomFieldNames" runat="server" /></td></tr>
  <tr id="newField"><td>新属性名</td><td><asp:TextBox id="txtNewFieldName" runat="server" />
    <asp:CheckBox id="cbxMultiple" runat="server" Text="可多选" /> <asp:CheckBox id="cbxCountable" runat="server" Text="可计数" /></td></tr>
  <tr><td>选项来源</td><td><asp:DropDownList id="ddlTypes" runat="server" AutoPostBack="true">
    <asp:ListItem Value="1">输入新选项</asp:ListItem><asp:ListItem Value="2">选择已有选项</asp:ListItem>
  </asp:DropDownList></td></tr>
  <tr><td>选项</td><td>
    <asp:Panel id="pnlType1" runat="server">名称 <asp:TextBox id="txtNewFieldValue" runat="server" /> 价格 <asp:TextBox id="txtPrice" runat="server" Text="0" /></asp:Panel>
    <asp:Panel id="pnlType2" runat="server" Visible="false"><asp:CheckBoxList id="cblItems" runat="server" /></asp:Panel>
  </td></tr>
  <tr><td>关联商品编号</td><td><asp:TextBox id="txtShopProductID" runat="server" Text="0" /> <asp:CheckBox id="cbxSelected" runat="server" Text="默认选中" /></td></tr>
</table>
<asp:Button id="btnSubmit" runat="server" Text="添加" />
</af:Form>
</body></html>
