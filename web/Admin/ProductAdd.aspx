<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.ProductAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="ftb" Namespace="FreeTextBoxControls" Assembly="quatetra" %>
<html><head><title>商品</title><link href="admin.css" rel="stylesheet" type="text/css">
<script type="text/javascript">
function ManageCustomFields(pid) { window.open('ProductCustomField.aspx?ProductID=' + pid, 'CustomFields', 'width=640,height=480,scrollbars=yes'); }
function SetThumbnail() { document.getElementById('txtPicWidth').disabled = !document.getElementById('cbxFromBigPic').checked; }
function CheckAlert() { document.getElementById('txtMininum').disabled = !document.getElementById('cbxNeedAlert').checked; }
function SelectFieldValue(i) {
	var lists = [], boxes = [], e = document.forms[0].elements;
	for (var k = 0; k < e.length; k++) {
		if (/ddlFieldValues$/.test(e[k].name)) lists.push(e[k]);
		if (/txtFieldValue$/.test(e[k].name)) boxes.push(e[k]);
	}
	if (lists[i].value != '0') boxes[i].value = lists[i].value;
}
</script>
</head>
<body>
<af:Form id="Form1" method="post" enctype="multipart/form-data" runat="server">
<h4><asp:Label id="lblTitleInfo" runat="server" Text="添加商品" /></h4>
<table>
  <tr><td>商品名称</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
  <tr><td>商品编号</td><td><asp:TextBox id="txtProductNo" runat="server" /></td></tr>
  <tr><td>品牌</td><td><asp:TextBox id="txtBrand" runat="server" /></td></tr>
  <tr><td>所属分类</td><td><asp:ListBox id="lbxCategories" runat="server" SelectionMode="Multiple" Rows="8" AutoPostBack="true" /></td></tr>
  <tr><td>商品属性</td><td>
    <asp:DataList id="dlProductFields" runat="server" DataKeyField="FieldID">
      <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "FieldName") %>
        <asp:DropDownList id="ddlFieldValues" runat="server" /> <asp:TextBox id="txtFieldValue" runat="server" /></ItemTemplate>
    </asp:DataList>
  </td></tr>
  <tr><td>简短描述</td><td><asp:TextBox id="txtShortDesc" runat="server" TextMode="MultiLine" /></td></tr>
  <tr><td>单位</td><td><asp:TextBox id="txtUnit" runat="server" Text="件" /></td></tr>
  <tr><td>单位重量</td><td><asp:TextBox id="txtWeight" runat="server" Text="0" /></td></tr>
  <tr><td>市场价格</td><td><asp:TextBox id="txtMarketPrice" runat="server" /></td></tr>
  <tr><td>会员价格</td><td><asp:TextBox id="txtMemberPrice" runat="server" /></td></tr>
  <tr><td>积分</td><td><asp:TextBox id="txtScore" runat="server" Text="0" /></td></tr>
  <tr><td>库存数量</td><td><asp:TextBox id="txtStorage" runat="server" Text="0" /></td></tr>
  <tr><td>库存警告</td><td><asp:CheckBox id="cbxNeedAlert" runat="server" /> 低于 <asp:TextBox id="txtMininum" runat="server" Text="0" /></td></tr>
  <tr><td>最低购买量</td><td><asp:TextBox id="txtMin" runat="server" Text="1" /></td></tr>
  <tr><td>缩略图</td><td><input type="file" id="File1" runat="server" /></td></tr>
  <tr><td>大图</td><td><input type="file" id="File2" runat="server" />
    <asp:CheckBox id="cbxFromBigPic" runat="server" Text="由大图生成缩略图，宽度" /> <asp:TextBox id="txtPicWidth" runat="server" Text="100" /></td></tr>
  <tr><td>相关图片</td><td><input type="file" name="relatedImg1" /> <input type="file" name="relatedImg2" /> <input type="file" name="relatedImg3" />
    <asp:DataGrid id="dgRelatedImgs" runat="server" AutoGenerateColumns="false" DataKeyField="img">
      <Columns>
        <asp:TemplateColumn><ItemTemplate><img src="../Upload/relatedImgs/<%# DataBinder.Eval(Container.DataItem, "img") %>" width="60"></ItemTemplate></asp:TemplateColumn>
        <asp:ButtonColumn CommandName="Delete" Text="删除" />
      </Columns>
    </asp:DataGrid></td></tr>
  <tr><td>选项</td><td>
    <asp:CheckBox id="cbxForSale" runat="server" Text="上架销售" Checked="true" />
    <asp:CheckBox id="cbxCommend" runat="server" Text="推荐" />
    <asp:CheckBox id="cbxSpecialOffer" runat="server" Text="特价" />
    <asp:CheckBox id="cbxHot" runat="server" Text="热卖" />
    <asp:CheckBox id="cbxIsCard" runat="server" Text="虚拟商品" />
    <asp:CheckBox id="cbxCanReview" runat="server" Text="允许评论" Checked="true" />
    <asp:CheckBox id="cbxDiscount" runat="server" Text="参与会员折扣" /></td></tr>
  <tr><td>附件</td><td><asp:Label id="lblCustomField" runat="server" /></td></tr>
  <tr><td>详细介绍</td><td><ftb:FreeTextBox id="ftbContent" runat="server" /></td></tr>
  <tr><td>相关商品</td><td><asp:TextBox id="txtAboutKey" runat="server" /> <asp:Button id="btnAbout" runat="server" Text="搜索" />
    <asp:DataGrid id="dgProductList" runat="server" AutoGenerateColumns="false" DataKeyField="ProductID">
      <Columns>
        <asp:TemplateColumn>
          <HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
          <ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
        </asp:TemplateColumn>
        <asp:BoundColumn DataField="Name" HeaderText="名称" />
      </Columns>
    </asp:DataGrid>
    <asp:DataGrid id="dgAbout" runat="server" AutoGenerateColumns="false" DataKeyField="ProductID">
      <Columns>
        <asp:TemplateColumn>
          <HeaderTemplate><asp:CheckBox id="chkAll1" runat="server" /></HeaderTemplate>
          <ItemTemplate><asp:CheckBox id="chkItem1" runat="server" /></ItemTemplate>
        </asp:TemplateColumn>
        <asp:BoundColumn DataField="Name" HeaderText="已关联商品" />
      </Columns>
    </asp:DataGrid></td></tr>
</table>
<asp:Repeater id="rptCustomField" runat="server" />
<asp:TextBox id="Textbox6" runat="server" Visible="false" />
<asp:Button id="Button1" runat="server" Visible="false" />
<asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="取消" />
</af:Form>
</body></html>
