<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.TempTrans" %>
<%@ Register TagPrefix="uc" TagName="MemberMenu" Src="~/Modules/MemberMenu.ascx" %>
<% quatetra.MemberDetails user = quatetra.WebUtils.CurrentUser;
   string shopFolder = System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"];
   if (user == null)
     Response.Redirect("Login.aspx?ReturnUrl=/" + shopFolder + "MyOrders.aspx");
   else if (user.Name == "anonymous")
   {
     Response.Write(quatetra.WebUtils.GetString("MsgPleaseSignInFirst"));
     Response.Write(quatetra.WebUtils.Redirect("/" + shopFolder + "Default.aspx"));
     Response.End();
   } %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<uc:MemberMenu id="MemberMenu1" runat="server" />
<div class="myorders">
<span class="tt">我的订单</span>
<table>
  <tr><th>订单号</th><th>下单时间</th><th>订单总额</th></tr>
<% foreach (System.Data.DataRow row in new quatetra.OrderDB().GetOrdersTable(user.MemberID).Rows) { %>
  <tr><td><a href="OrderPrint.aspx?OrderID=<%= row["OrderID"] %>"><%= row["OrderNo"] %></a></td><td><%= row["OrderTime"] %></td><td><%= string.Format("{0:f2}", row["TotalPrice"]) %></td></tr>
<% } %>
</table>
</div>
</body>
</html>
