<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.Guest" %>
<span class="tt">最新留言</span>
<% Bind(5); %>
<asp:DataList id="dgList" runat="server" Width="100%">
  <ItemTemplate>
    <b><%# DataBinder.Eval(Container.DataItem, "UserName") %></b> [<%# DataBinder.Eval(Container.DataItem, "AddTime", "{0:yyyy-MM-dd}") %>]<br>
    <%# DataBinder.Eval(Container.DataItem, "Body") %><br>
    <%# DataBinder.Eval(Container.DataItem, "Reply") %>
  </ItemTemplate>
</asp:DataList>
