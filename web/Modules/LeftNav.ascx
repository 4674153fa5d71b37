<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.LeftNav" %>
<%= GetTitlePic("", "商品分类") %>
<% BindLeftNavTopCategory(); %>
<asp:Repeater id="rptTopCategory" runat="server">
  <ItemTemplate>
    <div><a href='List.aspx?CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><b><%# DataBinder.Eval(Container.DataItem, "Name") %></b></a></div>
    <asp:Repeater runat="server" DataSource='<%# GetSubCategory(DataBinder.Eval(Container.DataItem, "CategoryID").ToString()) %>'>
      <ItemTemplate>&nbsp;&nbsp;<a href='List.aspx?CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a><br></ItemTemplate>
    </asp:Repeater>
  </ItemTemplate>
</asp:Repeater>
<% BindLeftNav(); %>
<asp:DataList id="dlLeftNav" runat="server">
  <ItemTemplate><%# new string('　', (int)DataBinder.Eval(Container.DataItem, "Depth")) %><a href='List.aspx?CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a></ItemTemplate>
</asp:DataList>
