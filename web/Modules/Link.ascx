<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.Link" %>
<%= GetTitlePic("", "友情链接") %>
<%= GetLinks() %>
<asp:DataList id="dlLinks" runat="server" />
<asp:DataList id="dlLink" runat="server" />
