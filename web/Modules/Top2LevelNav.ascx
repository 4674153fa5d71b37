<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.Top2LevelNav" %>
<div><%= GetNavList() %></div>
