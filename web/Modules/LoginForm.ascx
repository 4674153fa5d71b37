<%@ Control language="c#" AutoEventWireup="false" Inherits="quatetra.Modules.LoginForm" %>
<%= GetTitlePic("", GetResourceString("LoginButtonLogin")) %>
<form action="Login.aspx" method="post">
<table>
  <tr><td><%= GetResourceString("LoginAccountRequest") %></td><td><input type="text" name="memberName" size="12"></td></tr>
  <tr><td>请输入密码</td><td><input type="password" name="memberPass" size="12"></td></tr>
  <tr style="display:<%= hasCode ? "" : "none" %>"><td><img src="CheckCode.aspx" alt=""></td><td><input type="text" name="logincode" size="6"></td></tr>
  <tr><td></td><td><select name="keepLogin">
    <option value="0"><%= GetResourceString("LoginTextKeep1Hour") %></option>
    <option value="1"><%= GetResourceString("LoginTextKeep1Day") %></option>
    <option value="7"><%= GetResourceString("LoginTextKeep1Week") %></option>
    <option value="30"><%= GetResourceString("LoginTextKeep1Month") %></option>
    <option value="365"><%= GetResourceString("LoginTextKeep1Year") %></option>
  </select></td></tr>
  <tr><td></td><td><input type="submit" value="<%= GetResourceString("LoginButtonLogin") %>"> <a href="MemberRegister.aspx">注册</a></td></tr>
</table>
</form>
