<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="~/Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="~/Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Top2LevelNav" Src="~/Modules/Top2LevelNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="CatNav" Src="~/Modules/CatNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="LeftNav" Src="~/Modules/LeftNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="LeftNavTop2Level" Src="~/Modules/LeftNavTop2Level.ascx" %>
<%@ Register TagPrefix="uc" TagName="SmallCart" Src="~/Modules/SmallCart.ascx" %>
<%@ Register TagPrefix="uc" TagName="LoginForm" Src="~/Modules/LoginForm.ascx" %>
<%@ Register TagPrefix="uc" TagName="Bulletin" Src="~/Modules/Bulletin.ascx" %>
<%@ Register TagPrefix="uc" TagName="BulletinScroll" Src="~/Modules/BulletinScroll.ascx" %>
<%@ Register TagPrefix="uc" TagName="NewProduct" Src="~/Modules/NewProduct.ascx" %>
<%@ Register TagPrefix="uc" TagName="HotProduct" Src="~/Modules/HotProduct.ascx" %>
<%@ Register TagPrefix="uc" TagName="CommendProduct" Src="~/Modules/CommendProduct.ascx" %>
<%@ Register TagPrefix="uc" TagName="SpecialProduct" Src="~/Modules/SpecialProduct.ascx" %>
<%@ Register TagPrefix="uc" TagName="TopSaleProduct" Src="~/Modules/TopSaleProduct.ascx" %>
<%@ Register TagPrefix="uc" TagName="CustomProducts" Src="~/Modules/CustomProducts.ascx" %>
<%@ Register TagPrefix="uc" TagName="News" Src="~/Modules/News.ascx" %>
<%@ Register TagPrefix="uc" TagName="NewsList" Src="~/Modules/NewsList.ascx" %>
<%@ Register TagPrefix="uc" TagName="NewsCatNav" Src="~/Modules/NewsCatNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="Poll" Src="~/Modules/Poll.ascx" %>
<%@ Register TagPrefix="uc" TagName="Link" Src="~/Modules/Link.ascx" %>
<%@ Register TagPrefix="uc" TagName="LeftAD" Src="~/Modules/LeftAD.ascx" %>
<%@ Register TagPrefix="uc" TagName="Guest" Src="~/Modules/Guest.ascx" %>
<%@ Register TagPrefix="uc" TagName="Helper" Src="~/Modules/Helper.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="~/Modules/Footer.ascx" %>
<html><head><title><%= config.SiteTitle %></title>
<link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<h1><%= config.SiteName %></h1>
<% if (quatetra.WebUtils.ADInfo(3).IsOpen) { %><script type="text/javascript">window.open('PopAD.aspx', 'popad', 'width=<%= quatetra.WebUtils.ADInfo(3).ADWidth %>,height=<%= quatetra.WebUtils.ADInfo(3).ADHight %>,top=<%= quatetra.WebUtils.ADInfo(3).ADTop %>,left=<%= quatetra.WebUtils.ADInfo(3).ADLeft %>');</script><% } %>
<uc:Header id="Header1" runat="server" />
<uc:NavBar id="NavBar1" runat="server" />
<div>
<a href="List.aspx">所有商品</a> |
<a href="Category.aspx">商品分类</a> |
<a href="ListOther.aspx?Type=commend">推荐商品</a> |
<a href="ListOther.aspx?Type=hot">热卖商品</a> |
<a href="ListOther.aspx?Type=new">最新商品</a> |
<a href="ListOther.aspx?Type=special">特价商品</a> |
<a href="Price.aspx">报价</a> |
<a href="PollList.aspx">网上调查</a> |
<a href="SoftDown.aspx">软件下载</a>
</div>
<uc:Top2LevelNav id="Top2LevelNav1" runat="server" />
<uc:Bulletin id="Bulletin1" runat="server" />
<div><%= quatetra.WebUtils.GetAD(1) %></div>
<table width="100%"><tr>
<td width="200">
  <uc:LoginForm id="LoginForm1" runat="server" />
  <uc:SmallCart id="SmallCart1" runat="server" />
  <uc:LeftNav id="LeftNav1" runat="server" />
  <uc:LeftNavTop2Level id="LeftNavTop2Level1" runat="server" />
  <uc:BulletinScroll id="BulletinScroll1" runat="server" />
  <uc:Poll id="Poll1" runat="server" />
  <uc:NewsCatNav id="NewsCatNav1" runat="server" />
  <uc:NewsList id="NewsList1" runat="server" />
  <uc:LeftAD id="LeftAD1" runat="server" />
  <uc:Link id="Link1" runat="server" />
</td>
<td>
  <uc:CatNav id="CatNav1" runat="server" />
  <uc:CommendProduct id="CommendProduct1" runat="server" />
  <div align="right"><a href="ListOther.aspx?Type=commend">更多</a></div>
  <uc:NewProduct id="NewProduct1" runat="server" />
  <div align="right"><a href="ListOther.aspx?Type=new">更多</a></div>
  <uc:HotProduct id="HotProduct1" runat="server" />
  <div align="right"><a href="ListOther.aspx?Type=hot">更多</a></div>
  <uc:SpecialProduct id="SpecialProduct1" runat="server" />
  <div align="right"><a href="ListOther.aspx?Type=special">更多</a></div>
  <div><%= quatetra.WebUtils.GetAD(2) %></div>
  <uc:TopSaleProduct id="TopSaleProduct1" runat="server" />
  <uc:CustomProducts id="CustomProducts1" runat="server" />
  <uc:News id="News1" runat="server" />
  <uc:Guest id="Guest1" runat="server" />
</td>
</tr></table>
<uc:Helper id="Helper1" runat="server" />
<uc:Footer id="Footer1" runat="server" />
</body></html>
