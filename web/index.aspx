<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<% Trans("index"); %>
