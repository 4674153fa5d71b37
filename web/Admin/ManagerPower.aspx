<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.ManagerPower" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4><asp:Label id="lblAction" runat="server" /></h4>
<asp:CheckBox id="cbxSelectAll" runat="server" AutoPostBack="true" Text="全选" /><br>
<asp:CheckBox id="cbxOrderManage" runat="server" Text="订单管理" /><br>
<asp:CheckBox id="cbxOrderNumberRule" runat="server" Text="订单号规则" /><br>
<asp:CheckBox id="cbxOrderReview" runat="server" Text="订单留言" /><br>
<asp:CheckBox id="cbxProductField" runat="server" Text="商品属性" /><br>
<asp:CheckBox id="cbxProductCategory" runat="server" Text="商品分类" /><br>
<asp:CheckBox id="cbxProductManage" runat="server" Text="商品管理" /><br>
<asp:CheckBox id="cbxProductAdd" runat="server" Text="添加商品" /><br>
<asp:CheckBox id="cbxManager" runat="server" Text="管理员" /><br>
<asp:CheckBox id="cbxMemberManage" runat="server" Text="会员管理" /><br>
<asp:CheckBox id="cbxMemberGroup" runat="server" Text="会员组" /><br>
<asp:CheckBox id="cbxAdvancePayment" runat="server" Text="预付款" /><br>
<asp:CheckBox id="cbxCurrency" runat="server" Text="货币" /><br>
<asp:CheckBox id="cbxPayment" runat="server" Text="支付方式" /><br>
<asp:CheckBox id="cbxShipping" runat="server" Text="配送方式" /><br>
<asp:CheckBox id="cbxShippingArea" runat="server" Text="配送地区" /><br>
<asp:CheckBox id="cbxShippingPrice" runat="server" Text="地区运费" /><br>
<asp:CheckBox id="cbxBulletin" runat="server" Text="公告" /><br>
<asp:CheckBox id="cbxHelpCategory" runat="server" Text="帮助分类" /><br>
<asp:CheckBox id="cbxHelp" runat="server" Text="帮助" /><br>
<asp:CheckBox id="cbxArticleCategory" runat="server" Text="文章分类" /><br>
<asp:CheckBox id="cbxArticle" runat="server" Text="文章" /><br>
<asp:CheckBox id="cbxSystemConfig" runat="server" Text="系统设置" /><br>
<asp:CheckBox id="cbxSystemBackup" runat="server" Text="数据备份" /><br>
<asp:CheckBox id="cbxTemplate" runat="server" Text="模板" /><br>
<asp:CheckBox id="cbxUploadFile" runat="server" Text="上传文件" /><br>
<asp:CheckBox id="cbxCache" runat="server" Text="缓存" /><br>
<asp:CheckBox id="cbxLink" runat="server" Text="友情链接" /><br>
<asp:CheckBox id="cbxAD" runat="server" Text="广告" /><br>
<asp:CheckBox id="cbxPublication" runat="server" Text="电子杂志" /><br>
<asp:CheckBox id="cbxProductReview" runat="server" Text="商品评论" /><br>
<asp:CheckBox id="cbxGuestReview" runat="server" Text="留言板" /><br>
<asp:CheckBox id="cbxEmail" runat="server" Text="邮件模板" /><br>
<asp:CheckBox id="cbxPoll" runat="server" Text="投票" /><br>
<asp:CheckBox id="cbxVisitStat" runat="server" Text="流量统计" /><br>
<asp:CheckBox id="cbxSaleStat" runat="server" Text="销售统计" /><br>
<asp:CheckBox id="cbxIP" runat="server" Text="IP过滤" /><br>
<asp:Button id="btnSave" runat="server" Text="保存" /> <a href="Manager.aspx?Action=Manage">返回</a>
</af:Form>
</body></html>
