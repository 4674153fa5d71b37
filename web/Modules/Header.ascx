<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.Header" %>
<table width="100%"><tr>
  <td><a href="Default.aspx"><%= config.SiteLogo != "" ? "<img src='" + config.SiteLogo + "' border=0 alt='" + config.SiteName + "'>" : "<b>" + config.SiteName + "</b>" %></a></td>
  <td><%= logo != null && logo != "" ? "<img src='" + logo + "' border=0>" : "" %><%= headAd %></td>
</tr>
<tr><td colspan="2"><%= GetCategorys() %></td></tr>
</table>
