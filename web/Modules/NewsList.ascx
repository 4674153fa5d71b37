<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.NewsList" %>
<%= GetTitlePic("", "资讯") %>
<div><%= GetNews(0, 8) %></div>
