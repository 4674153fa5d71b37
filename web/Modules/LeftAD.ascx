<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.LeftAD" %>
<asp:Repeater id="rptLeftADs" runat="server">
  <ItemTemplate><div><%# DataBinder.Eval(Container.DataItem, "Content") %></div></ItemTemplate>
</asp:Repeater>
