<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.PollList" %>
<html>
<head><title><%= config.SiteTitle %></title><link href="Template/<%= config.TemplateFolder %>/style.css" rel="stylesheet" type="text/css"></head>
<body>
<%= GetTitlePic("", "网上调查") %>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" Width="100%">
  <Columns>
    <asp:TemplateColumn HeaderText="调查主题"><ItemTemplate><a href='PollView.aspx?PollID=<%# DataBinder.Eval(Container.DataItem, "PollID") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="总票数"><ItemTemplate><%# GetVote(DataBinder.Eval(Container.DataItem, "Vote").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="结果"><ItemTemplate><a href='PollView.aspx?type=view&PollID=<%# DataBinder.Eval(Container.DataItem, "PollID") %>'><%# GetResourceString("PollResult") %></a></ItemTemplate></asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
</body>
</html>
