<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.DownHotList" %>
<span class="tt">下载排行</span>
<% BindDownHotList(10); %>
<asp:Repeater id="rptSoftHotList" runat="server">
  <ItemTemplate>·<%# DataBinder.Eval(Container.DataItem, "SoftName") %> (<%# DataBinder.Eval(Container.DataItem, "AllHits") %>)<br></ItemTemplate>
</asp:Repeater>
