<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.BulletinScroll" %>
<span class="tt">商店公告</span>
<marquee direction="up" scrollamount="1" height="100" onmouseover="this.stop()" onmouseout="this.start()">
<asp:Repeater id="rptBulletin" runat="server">
  <ItemTemplate>·<a href='Bulletin.aspx?id=<%# DataBinder.Eval(Container.DataItem, "ArticleID") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a><br></ItemTemplate>
</asp:Repeater>
</marquee>
