<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.SoftwareAdd" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><title>添加软件</title><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lblAction" runat="server" Text="添加/修改软件" /></h4>
<table>
  <tr><td>软件名称</td><td><asp:TextBox id="txtSoftwareName" runat="server" Columns="40" /></td></tr>
  <tr><td>版本</td><td><asp:TextBox id="txtSoftwareVersion" runat="server" /></td></tr>
  <tr><td>类别</td><td><asp:DropDownList id="ddlSoftCategories" runat="server" /></td></tr>
  <tr><td>大小</td><td><asp:TextBox id="txtSoftSize" runat="server" Columns="8" />
    <asp:RadioButton id="rbtKB" runat="server" GroupName="SizeUnit" Text="KB" Checked="true" />
    <asp:RadioButton id="rbtMB" runat="server" GroupName="SizeUnit" Text="MB" /></td></tr>
  <tr><td>运行环境</td><td><asp:CheckBoxList id="cblSystems" runat="server" RepeatDirection="Horizontal" /></td></tr>
  <tr><td>语言</td><td><asp:CheckBoxList id="cbxSoftwareLanguages" runat="server" RepeatDirection="Horizontal" /></td></tr>
  <tr><td>星级</td><td><asp:RadioButtonList id="rblSoftwareLevel" runat="server" RepeatDirection="Horizontal" /></td></tr>
  <tr><td>授权方式</td><td><asp:RadioButtonList id="rblLicenceType" runat="server" RepeatDirection="Horizontal" /></td></tr>
  <tr><td>软件类型</td><td><asp:RadioButtonList id="rblSoftwareType" runat="server" RepeatDirection="Horizontal" /></td></tr>
  <tr><td>属性</td><td><asp:CheckBox id="cbxCommend" runat="server" Text="推荐" /> <asp:CheckBox id="cbxTop" runat="server" Text="置顶" /></td></tr>
  <tr><td>作者网站</td><td><asp:TextBox id="txtAuthorWebsite" runat="server" Columns="40" /></td></tr>
  <tr><td>作者Email</td><td><asp:TextBox id="txtAuthorEmail" runat="server" Columns="40" /></td></tr>
  <tr><td>注册地址</td><td><asp:TextBox id="txtRegisterUrl" runat="server" Columns="40" /></td></tr>
  <tr><td>Logo</td><td><asp:TextBox id="txtLogo" runat="server" Columns="40" /></td></tr>
  <tr><td>截图</td><td><asp:TextBox id="txtImages" runat="server" Columns="40" /></td></tr>
  <tr><td>下载地址</td><td><asp:TextBox id="txtLinkNum" runat="server" Columns="3" /> 个
    <a href="#" onclick="window.open('SoftwareLinks.aspx?sid=<%= Request.QueryString["SoftID"] == null ? 0 : int.Parse(Request.QueryString["SoftID"]) %>&num=' + document.getElementById('txtLinkNum').value, 'links', 'width=600,height=400'); return false;">编辑下载地址</a></td></tr>
  <tr><td>简介</td><td><asp:TextBox id="txtSoftwareDesc" runat="server" TextMode="MultiLine" Rows="8" Columns="60" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnBack" runat="server" Text="返回" />
    <asp:TextBox id="Textbox4" runat="server" Visible="false" /></td></tr>
</table>
</af:Form>
</body></html>
