<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.SystemConfig" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css">
<script language="javascript">
function ShopStop() { document.getElementById('rowShopStopWords').style.display = document.getElementById('ddlShopStop').value == '0' ? '' : 'none'; }
function CacheTime() { document.getElementById('rowCacheTime').style.display = document.getElementById('ddlUseCache').value == '1' ? '' : 'none'; }
</script></head>
<body onload="ShopStop(); CacheTime();">
<af:Form id="Form1" method="post" runat="server">
<h4>系统设置</h4>
<table>
  <tr><th colspan="2">网站信息</th></tr>
  <tr><td>网站名称</td><td><asp:TextBox id="txtSiteName" runat="server" Columns="40" /> *</td></tr>
  <tr><td>网站地址</td><td><asp:TextBox id="txtSiteUrl" runat="server" Columns="40" /></td></tr>
  <tr><td>网站标题</td><td><asp:TextBox id="txtSiteTitle" runat="server" Columns="40" /></td></tr>
  <tr><td>Meta 描述</td><td><asp:TextBox id="txtMetaDesc" runat="server" Columns="60" /></td></tr>
  <tr><td>Meta 关键字</td><td><asp:TextBox id="txtMetaKeywords" runat="server" Columns="60" /></td></tr>
  <tr><td>网站标志</td><td><FTB:FreeTextBox id="ftbLogo" runat="server" /></td></tr>
  <tr><td>页头广告</td><td><FTB:FreeTextBox id="ftbAD" runat="server" /></td></tr>
  <tr><td>版权信息</td><td><FTB:FreeTextBox id="ftbCopyright" runat="server" /></td></tr>
  <tr><th colspan="2">联系信息</th></tr>
  <tr><td>公司名称</td><td><asp:TextBox id="txtCompanyName" runat="server" Columns="40" /></td></tr>
  <tr><td>联系人</td><td><asp:TextBox id="txtLinkman" runat="server" /></td></tr>
  <tr><td>电话</td><td><asp:TextBox id="txtPhone" runat="server" /></td></tr>
  <tr><td>手机</td><td><asp:TextBox id="txtMobile" runat="server" /></td></tr>
  <tr><td>Email</td><td><asp:TextBox id="txtEmail" runat="server" /></td></tr>
  <tr><td>地址</td><td><asp:TextBox id="txtAddress" runat="server" Columns="40" /></td></tr>
  <tr><td>邮编</td><td><asp:TextBox id="txtPostalcode" runat="server" /></td></tr>
  <tr><th colspan="2">邮件服务器</th></tr>
  <tr><td>SMTP 服务器</td><td><asp:TextBox id="txtSmtpServer" runat="server" /></td></tr>
  <tr><td>SMTP 端口</td><td><asp:TextBox id="txtSmtpPort" runat="server" /></td></tr>
  <tr><td>SMTP 帐号</td><td><asp:TextBox id="txtSmtpAccount" runat="server" /></td></tr>
  <tr><td>SMTP 密码</td><td><asp:TextBox id="txtSmtpPassword" runat="server" /></td></tr>
  <tr><td>发信邮箱</td><td><asp:TextBox id="txtSmtpMailbox" runat="server" /></td></tr>
  <tr><td>SMTP 验证</td><td><asp:DropDownList id="ddlSmtpValidation" runat="server"><asp:ListItem Value="1">需要</asp:ListItem><asp:ListItem Value="0">不需要</asp:ListItem></asp:DropDownList></td></tr>
  <tr><th colspan="2">商城设置</th></tr>
  <tr><td>商城状态</td><td><asp:DropDownList id="ddlShopStop" runat="server"><asp:ListItem Value="1">营业</asp:ListItem><asp:ListItem Value="0">暂停营业</asp:ListItem></asp:DropDownList></td></tr>
  <tr id="rowShopStopWords"><td>暂停营业说明</td><td><asp:TextBox id="txtShopStopWords" runat="server" Columns="60" /></td></tr>
  <tr><td>使用缓存</td><td><asp:DropDownList id="ddlUseCache" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
  <tr id="rowCacheTime"><td>缓存时间(秒)</td><td><asp:TextBox id="txtCacheTime" runat="server" /></td></tr>
  <tr><td>语言</td><td><asp:DropDownList id="ddlLanguages" runat="server"><asp:ListItem Value="zh-cn">简体中文</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>模板</td><td><asp:DropDownList id="ddlTemplates" runat="server" /></td></tr>
  <tr><td>积分</td><td><asp:DropDownList id="ddlScores" runat="server"><asp:ListItem Value="1">按商品积分</asp:ListItem><asp:ListItem Value="-1">不使用积分</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>每页商品数</td><td><asp:TextBox id="txtProductPageSize" runat="server" /> *</td></tr>
  <tr><td>首页公告数</td><td><asp:TextBox id="txtBulletinSizeInIndex" runat="server" /> *</td></tr>
  <tr><td>首页推荐商品数</td><td><asp:TextBox id="txtCommendProductSizeInIndex" runat="server" /> *</td></tr>
  <tr><td>首页热卖商品数</td><td><asp:TextBox id="txtHotProductSizeInIndex" runat="server" /> *</td></tr>
  <tr><td>首页新品数</td><td><asp:TextBox id="txtNewProductSizeInIndex" runat="server" /> *</td></tr>
  <tr><td>首页特价商品数</td><td><asp:TextBox id="txtDiscountProductSizeInIndex" runat="server" /> *</td></tr>
  <tr><td>允许申请友情链接</td><td><asp:DropDownList id="ddlLinkAllowApply" runat="server"><asp:ListItem Value="1">允许</asp:ListItem><asp:ListItem Value="0">不允许</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>链接 Logo 宽×高</td><td><asp:TextBox id="txtLinkLogoWidth" runat="server" Columns="4" /> × <asp:TextBox id="txtLinkLogoHeight" runat="server" Columns="4" /> *</td></tr>
  <tr><td>评论审核</td><td><asp:DropDownList id="ddlReviewPass" runat="server"><asp:ListItem Value="1">需要审核</asp:ListItem><asp:ListItem Value="0">不需要审核</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>登录验证码</td><td><asp:DropDownList id="ddlCode" runat="server"><asp:ListItem Value="0">不使用</asp:ListItem><asp:ListItem Value="1">使用</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>缺货处理</td><td><asp:RadioButton id="rb1" runat="server" GroupName="StorageAlert" Text="缺货商品仍可购买" /><br>
    <asp:RadioButton id="rb2" runat="server" GroupName="StorageAlert" Text="缺货商品不可购买（清空购物车中的缺货商品）" /><br>
    <asp:RadioButton id="rb3" runat="server" GroupName="StorageAlert" Text="缺货商品不显示（清空购物车和收藏夹）" /></td></tr>
  <tr><td></td><td><asp:Button id="btnSave" runat="server" Text="保存" /> <asp:Button id="btnCancel" runat="server" Text="返回" /></td></tr>
</table>
<asp:TextBox id="txtLogo" runat="server" Visible="false" /><asp:TextBox id="txtDateFormat" runat="server" Visible="false" />
<asp:TextBox id="txtHeadAd" runat="server" Visible="false" /><asp:TextBox id="txtMarkUnit" runat="server" Visible="false" />
<asp:CheckBox id="cbxSendBugs" runat="server" Visible="false" />
</af:Form>
</body></html>
