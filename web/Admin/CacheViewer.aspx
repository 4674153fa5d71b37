<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.CacheViewer" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>缓存</h4>
<p>缓存项：<asp:Literal id="litCount" runat="server" /> 个 <asp:HyperLink id="hlRefresh" runat="server" Text="刷新" />
<asp:LinkButton id="lbRemoveAll" runat="server" Text="清除全部缓存" /></p>
<asp:DataGrid id="dgCachedItems" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:TemplateColumn HeaderText="#"><ItemTemplate><asp:Literal id="Counter" runat="server" /></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="键"><ItemTemplate><asp:Literal id="CacheItemName" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "CacheKey") %>' /></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="CacheType" HeaderText="类型" />
    <asp:BoundColumn DataField="Count" HeaderText="条数" />
    <asp:TemplateColumn><ItemTemplate><asp:LinkButton id="lbRemove" runat="server" CommandName="Remove" Text="清除" /></ItemTemplate></asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<p>更新页面：<asp:LinkButton id="lbtUpdate" runat="server" Text="首页" /> <asp:LinkButton id="lbtUpdateList" runat="server" Text="商品列表" />
<asp:LinkButton id="lbtUpdateNews" runat="server" Text="新闻" /> <asp:LinkButton id="lbtUpdatePrice" runat="server" Text="价格表" />
<asp:LinkButton id="lbtUpdateSearch" runat="server" Text="搜索" /></p>
</af:Form>
</body></html>
