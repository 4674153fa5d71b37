<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.Bulletin" %>
<div><span class="tt">公告：</span><%= GetBulletin(config.BulletinSizeInIndex) %></div>
