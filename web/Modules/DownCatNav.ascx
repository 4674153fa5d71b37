<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.DownCatNav" %>
<span class="tt">软件分类</span>
<% BindDownCatNavTopCategory(); %>
<asp:Repeater id="rptTopCategory" runat="server">
  <ItemTemplate><a href='SoftDown.aspx?CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><%# DataBinder.Eval(Container.DataItem, "CategoryName") %></a><br></ItemTemplate>
</asp:Repeater>
