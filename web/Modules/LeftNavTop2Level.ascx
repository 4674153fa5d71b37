<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.LeftNavTop2Level" %>
<%= GetTitlePic("", "商品分类") %>
<asp:Repeater id="rptTopCategory" runat="server">
  <ItemTemplate>
    <div><a href='List.aspx?CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><b><%# DataBinder.Eval(Container.DataItem, "Name") %></b></a>
      <%# GetCategoryHeadAD(DataBinder.Eval(Container.DataItem, "CategoryID").ToString()) %></div>
    <asp:Repeater runat="server" DataSource='<%# GetSubCategory(DataBinder.Eval(Container.DataItem, "CategoryID").ToString()) %>'>
      <ItemTemplate><a href='List.aspx?CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a> </ItemTemplate>
    </asp:Repeater>
  </ItemTemplate>
</asp:Repeater>
<asp:DataList id="dlLeftNav" runat="server" />
