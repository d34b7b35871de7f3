<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AdminLogin.aspx.cs" Inherits="Manager_Adminlogin" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>管理员登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>用户名：<asp:TextBox ID="txtusername" runat="server" /></p>
        <p>密码：<asp:TextBox ID="txtpassword" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="btn_submit" runat="server" Text="登录" OnClick="btn_submit_Click" /></p>
    </form>
</body>
</html>
