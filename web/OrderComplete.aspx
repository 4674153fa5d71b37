<%@ Page language="c#" %>
<% Server.Transfer("OrderPrint.aspx"); %>
