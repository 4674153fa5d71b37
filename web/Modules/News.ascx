<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.News" %>
<span class="tt">新闻</span>
<% BindNews(0, 8); %>
<asp:DataList id="dlNews" runat="server">
  <ItemTemplate>·<a href='NewsShow.aspx?NewsID=<%# DataBinder.Eval(Container.DataItem, "ArticleID") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a> [<%# DataBinder.Eval(Container.DataItem, "AddTime", "{0:yyyy-MM-dd}") %>]</ItemTemplate>
</asp:DataList>
