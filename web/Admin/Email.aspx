<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin.Email" %>
<%@ Register TagPrefix="af" Namespace="ActionlessForm" Assembly="quatetra" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="quatetra" %>
<html><head><link href="admin.css" rel="stylesheet" type="text/css"></head>
<body>
<af:Form id="Form1" method="post" runat="server">
<p><a href="Email.aspx?type=1">注册邮件</a> | <a href="Email.aspx?type=2">忘记密码</a> | <a href="Email.aspx?type=3">订单邮件</a> |
<a href="Email.aspx?type=4">库存警告</a> | <a href="Email.aspx?type=5">留言反馈</a></p>
<h4><asp:Label id="lbTitle" runat="server" /></h4>
<FTB:FreeTextBox id="ftbContent" runat="server" />
<p><asp:Label id="lbHelp" runat="server" /></p>
<asp:Button id="btnSave" runat="server" Text="保存" />
</af:Form>
</body></html>
