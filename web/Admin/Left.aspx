<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Left" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head><body>
<h4>订单管理</h4>
<% if (IsPowerIncluded("OrderManage")) { %><a href="OrderList.aspx" target="main">订单列表</a><br><% } %>
<% if (IsPowerIncluded("OrderNumberRule")) { %><a href="OrderNumberRule.aspx" target="main">订单号规则</a><br><% } %>
<% if (IsPowerIncluded("OrderReview")) { %><a href="OrderReview.aspx" target="main">订单留言</a><br><% } %>
<% if (IsPowerIncluded("SaleStat")) { %><a href="SaleState.aspx" target="main">销售统计</a><br><% } %>
<h4>商品管理</h4>
<% if (IsPowerIncluded("ProductManage")) { %><a href="Product.aspx" target="main">商品列表</a><br><% } %>
<% if (IsPowerIncluded("ProductAdd")) { %><a href="ProductAdd.aspx" target="main">添加商品</a><br><% } %>
<% if (IsPowerIncluded("ProductAdd")) { %><a href="ProductAdd_excel.aspx" target="main">Excel导入商品</a><br><% } %>
<% if (IsPowerIncluded("ProductField")) { %><a href="ProductField.aspx" target="main">商品属性</a><br><% } %>
<% if (IsPowerIncluded("ProductCategory")) { %><a href="Category.aspx" target="main">商品分类</a><br><% } %>
<% if (IsPowerIncluded("ProductCategory")) { %><a href="CategoryAdd.aspx" target="main">添加分类</a><br><% } %>
<% if (IsPowerIncluded("ProductReview")) { %><a href="Review.aspx?type=product" target="main">商品评论</a><br><% } %>
<% if (IsPowerIncluded("GuestReview")) { %><a href="Review.aspx?type=guest" target="main">留言板</a><br><% } %>
<h4>会员管理</h4>
<% if (IsPowerIncluded("MemberManage")) { %><a href="Member.aspx" target="main">会员列表</a><br><% } %>
<% if (IsPowerIncluded("MemberManage")) { %><a href="MemberAdd.aspx" target="main">添加会员</a><br><% } %>
<% if (IsPowerIncluded("MemberGroup")) { %><a href="MemberGroup.aspx" target="main">会员组</a><br><% } %>
<% if (IsPowerIncluded("AdvancePayment")) { %><a href="AdvancePayment.aspx" target="main">预付款</a><br><% } %>
<% if (IsPowerIncluded("Manager")) { %><a href="Manager.aspx?Action=Manage" target="main">管理员</a><br><% } %>
<h4>商店设置</h4>
<% if (IsPowerIncluded("Payment")) { %><a href="Payment.aspx?Action=Manage" target="main">支付方式</a><br><% } %>
<% if (IsPowerIncluded("Shipping")) { %><a href="Shipping.aspx?Action=Manage" target="main">配送方式</a><br><% } %>
<% if (IsPowerIncluded("ShippingArea")) { %><a href="ShippingArea.aspx?Action=Manage" target="main">配送地区</a><br><% } %>
<% if (IsPowerIncluded("ShippingPrice")) { %><a href="ShippingPrice.aspx" target="main">地区运费</a><br><% } %>
<% if (IsPowerIncluded("Currency")) { %><a href="Currency.aspx?Action=Manage" target="main">货币</a><br><% } %>
<h4>内容管理</h4>
<% if (IsPowerIncluded("Bulletin")) { %><a href="Bulletin.aspx" target="main">公告</a><br><% } %>
<% if (IsPowerIncluded("ArticleCategory")) { %><a href="ArticleCategory.aspx" target="main">文章分类</a><br><% } %>
<% if (IsPowerIncluded("Article")) { %><a href="Article.aspx" target="main">文章</a><br><% } %>
<% if (IsPowerIncluded("HelpCategory")) { %><a href="HelpCategory.aspx" target="main">帮助分类</a><br><% } %>
<% if (IsPowerIncluded("Help")) { %><a href="Help.aspx" target="main">帮助</a><br><% } %>
<% if (IsPowerIncluded("Publication")) { %><a href="Publication.aspx" target="main">电子杂志</a><br><% } %>
<a href="News.aspx" target="main">新闻</a><br>
<a href="NewsCategory.aspx?Action=Manage" target="main">新闻分类</a><br>
<a href="CompanyInfo.aspx" target="main">公司信息</a><br>
<a href="CompanyInfoCat.aspx" target="main">公司信息分类</a><br>
<% if (IsPowerIncluded("Link")) { %><a href="Link.aspx" target="main">友情链接</a><br><% } %>
<% if (IsPowerIncluded("AD")) { %><a href="AD.aspx" target="main">广告</a><br><% } %>
<% if (IsPowerIncluded("Poll")) { %><a href="Poll.aspx" target="main">投票</a><br><% } %>
<% if (IsPowerIncluded("Email")) { %><a href="Email.aspx?type=1" target="main">邮件模板</a><br><% } %>
<h4>软件下载</h4>
<a href="Software.aspx" target="main">软件列表</a><br>
<a href="SoftwareAdd.aspx" target="main">添加软件</a><br>
<a href="SoftwareCategory.aspx?Action=Manage" target="main">软件分类</a><br>
<a href="SoftwareConfig.aspx" target="main">下载设置</a><br>
<h4>系统</h4>
<% if (IsPowerIncluded("SystemConfig")) { %><a href="SystemConfig.aspx" target="main">系统设置</a><br><% } %>
<% if (IsPowerIncluded("Template")) { %><a href="Template.aspx?Action=Manage" target="main">模板</a><br><% } %>
<% if (IsPowerIncluded("Cache")) { %><a href="CacheViewer.aspx" target="main">缓存</a><br><% } %>
<% if (IsPowerIncluded("SystemBackup")) { %><a href="SystemBackup.aspx" target="main">数据备份</a><br><% } %>
<% if (IsPowerIncluded("VisitStat")) { %><a href="VisitStatManage.aspx" target="main">流量统计设置</a><br><% } %>
<% if (IsPowerIncluded("IP")) { %><a href="FiltrateIP.aspx" target="main">IP过滤</a><br><% } %>
<% if (IsPowerIncluded("VisitStat")) { %><a href="<%= GetUrl(config.StatsLoginUrl) %>" target="main">流量统计</a><br><% } %>
</body></html>
