<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.MemberMenu" %>
<div class="<%= GetFrameCss("", "membermenu") %>">
<%= GetTitlePic("", "会员中心") %>
<ul>
  <li><a href="MemberCenter.aspx">会员首页</a></li>
  <li><a href="MyInfo.aspx">个人资料</a></li>
  <li><a href="ChangePW.aspx">修改密码</a></li>
  <li><a href="MyOrders.aspx">我的订单</a></li>
  <li><a href="MyFavorite.aspx">我的收藏</a></li>
  <li><a href="MyAdvancePayment.aspx">预付款</a></li>
  <li><a href="Logout.aspx">退出（<%= Server.HtmlEncode(user.Name + "") %>）</a></li>
</ul>
</div>
