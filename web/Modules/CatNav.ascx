<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.CatNav" %>
<%= GetTitlePic("", "商品分类") %>
<% BindNavList(); %>
<asp:DataList id="dlNavList" runat="server" DataKeyField="CategoryID" RepeatColumns="2" Width="100%">
  <ItemTemplate>
    <a href='List.aspx?CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><b><%# DataBinder.Eval(Container.DataItem, "Name") %></b></a>
    <asp:DataList id="dlChild" runat="server" RepeatDirection="Horizontal">
      <ItemTemplate><a href='List.aspx?CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a></ItemTemplate>
    </asp:DataList>
  </ItemTemplate>
</asp:DataList>
