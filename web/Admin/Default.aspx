<%@ Page language="c#" AutoEventWireup="false" Inherits="quatetra.Admin._Default" %>
<html>
<head><title>后台管理</title></head>
<frameset rows="40,*" frameborder="0">
  <frame name="top" src="top.aspx" scrolling="no">
  <frameset cols="180,*">
    <frame name="left" src="Left.aspx">
    <frame name="main" src="Main.aspx">
  </frameset>
</frameset>
</html>
