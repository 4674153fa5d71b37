<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.NewsCatNav" %>
<span class="tt">新闻分类</span>
<% BindLeftNewsNav(); %>
<asp:DataList id="dlLeftNav" runat="server">
  <ItemTemplate><%# new string('　', (int)DataBinder.Eval(Container.DataItem, "Depth")) %><a href='NewsList.aspx?id=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><%# DataBinder.Eval(Container.DataItem, "CategoryName") %></a></ItemTemplate>
</asp:DataList>
