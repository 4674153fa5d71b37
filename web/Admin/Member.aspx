<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Member" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css">
<script language="javascript">
function ChangeStatus(id) { document.getElementById('funcID').value = id; __doPostBack('ChangeMemberStatus', ''); }
</script></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<h4>会员列表</h4> <a href="MemberAdd.aspx">添加会员</a>
<p><asp:DropDownList id="ddlSearch" runat="server">
  <asp:ListItem Value="0">全部字段</asp:ListItem>
  <asp:ListItem Value="[Name]">会员名</asp:ListItem>
  <asp:ListItem Value="Realname">真实姓名</asp:ListItem>
  <asp:ListItem Value="Email">Email</asp:ListItem>
  <asp:ListItem Value="QQ">QQ</asp:ListItem>
  <asp:ListItem Value="MSN">MSN</asp:ListItem>
</asp:DropDownList>
<asp:TextBox id="txtKeyword" runat="server" /> <asp:DropDownList id="ddlGroup" runat="server" />
<asp:Button id="btnSearch" runat="server" Text="搜索" /></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="MemberID" AllowPaging="true" PageSize="20">
  <Columns>
    <asp:TemplateColumn><ItemTemplate><asp:CheckBox id="deleteCheckbox" runat="server" /></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="MemberID" HeaderText="ID" />
    <asp:BoundColumn DataField="Name" HeaderText="会员名" />
    <asp:BoundColumn DataField="Email" HeaderText="Email" />
    <asp:BoundColumn DataField="GroupId" HeaderText="会员组" />
    <asp:BoundColumn DataField="AdvancePayment" HeaderText="预付款" />
    <asp:BoundColumn DataField="Score" HeaderText="积分" />
    <asp:TemplateColumn HeaderText="状态"><ItemTemplate><a href="javascript:ChangeStatus(<%# DataBinder.Eval(Container.DataItem, "MemberID") %>)"><%# DataBinder.Eval(Container.DataItem, "Status").ToString() == "1" ? "正常" : "已禁用" %></a></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="MemberAdd.aspx?MemberID=<%# DataBinder.Eval(Container.DataItem, "MemberID") %>">编辑</a>
      <a href="MemberPassModify.aspx?MemberName=<%# Server.UrlEncode(DataBinder.Eval(Container.DataItem, "Name").ToString()) %>">重设密码</a></ItemTemplate></asp:TemplateColumn>
    <asp:ButtonColumn CommandName="Delete" Text="删除" />
  </Columns>
</asp:DataGrid>
<asp:Button id="btnDelete" runat="server" Text="删除所选" />
<asp:LinkButton id="ChangeMemberStatus" runat="server" OnClick="ChangeMemberStatus_Click" />
<input type="hidden" id="funcID" runat="server" />
<p><asp:Label id="lblPager" runat="server" /> 转到第<asp:TextBox id="txtPage" runat="server" Columns="3" />页
<asp:Button id="btnJump" runat="server" Text="GO" /><input type="hidden" id="controlID" runat="server" /></p>
</af:Form>
</body></html>
