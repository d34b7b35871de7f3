<%@ Page Language="C#" AutoEventWireup="true" CodeFile="UpdateAdminPassword.aspx.cs" Inherits="Manager_UpdateAdminPassword" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>修改密码</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>用户名：<asp:TextBox ID="txtUsername" runat="server" /></p>
        <p>原密码：<asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
        <p>新密码：<asp:TextBox ID="txtnewPassword" runat="server" TextMode="Password" /></p>
        <p>确认新密码：<asp:TextBox ID="txtnewPasswordTow" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="btn_reader" runat="server" Text="修改" OnClick="btn_reader_Click" /></p>
    </form>
</body>
</html>
