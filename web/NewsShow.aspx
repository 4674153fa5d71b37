<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<% Trans("NewsShow.aspx"); %>
