<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.MyAdvancePayment" %>
<%@ Register TagPrefix="uc" TagName="MemberMenu" Src="~/Modules/MemberMenu.ascx" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<uc:MemberMenu id="MemberMenu1" runat="server" />
<div class="<%= GetFrameCss("", "memberbalance") %>">
<%= GetTitlePic("", "预付款") %>
<p>预付款余额：<%= user.AdvancePayment.ToString("f2") %></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundColumn DataField="AddTime" HeaderText="时间" />
    <asp:BoundColumn DataField="AdvancePayment" HeaderText="金额" DataFormatString="{0:f2}" />
    <asp:BoundColumn DataField="Remark" HeaderText="说明" />
    <asp:BoundColumn DataField="WorkPeople" HeaderText="经办人" />
  </Columns>
</asp:DataGrid>
</div>
</body>
</html>
