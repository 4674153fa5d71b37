<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.Footer" %>
<div align="center">
<%= config.CompanyName %> <%= config.Address %> <%= config.Phone %> <a href="mailto:<%= config.Email %>"><%= config.Email %></a><br>
<%= config.Copyright %><br>
<%= config.StatsCode %>
</div>
