<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.MyFavorite" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="uc" TagName="MemberMenu" Src="~/Modules/MemberMenu.ascx" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<uc:MemberMenu id="MemberMenu1" runat="server" />
<af:Form id="Form1" method="post" runat="server">
<div class="<%= GetFrameCss("", "memberfavorite") %>">
<%= GetTitlePic("", "我的收藏") %>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="FavoriteID">
  <Columns>
    <asp:BoundColumn DataField="Name" HeaderText="商品" />
    <asp:BoundColumn DataField="MemberPrice" HeaderText="会员价" DataFormatString="{0:f2}" />
    <asp:ButtonColumn CommandName="Update" Text="购买" />
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
</div>
</af:Form>
</body>
</html>
