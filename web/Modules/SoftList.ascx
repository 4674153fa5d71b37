<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.SoftList" %>
<span class="tt">最新软件</span>
<% BindSoftList(Request.QueryString["CatID"] != null ? Request.QueryString["CatID"] : "0", 20, "dlSoftList", "SoftID", "DESC"); %>
<asp:DataList id="dlSoftList" runat="server" Width="100%">
  <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "SoftName") %> <%# DataBinder.Eval(Container.DataItem, "SoftVer") %> [<%# DataBinder.Eval(Container.DataItem, "CategoryName") %>] <%# DataBinder.Eval(Container.DataItem, "SoftSize") %>K</ItemTemplate>
</asp:DataList>
