<%@ Page Language="C#" AutoEventWireup="true" CodeFile="StudentInfoLook.aspx.cs" Inherits="Manager_StudentInfoLook" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>查看学生信息</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>学号：<asp:TextBox ID="txtStudentID" runat="server" ReadOnly="true" /></p>
        <p>姓名：<asp:TextBox ID="txtName" runat="server" ReadOnly="true" /></p>
        <p>性别：<asp:TextBox ID="txtSex" runat="server" ReadOnly="true" /></p>
        <p>生日：<asp:TextBox ID="txtShengri" runat="server" ReadOnly="true" /></p>
        <p>学院编号：<asp:TextBox ID="txtCyMing" runat="server" ReadOnly="true" /></p>
        <p>籍贯：<asp:TextBox ID="txtjiguan" runat="server" ReadOnly="true" /></p>
        <p>户口地址：<asp:TextBox ID="txthkAddress" runat="server" ReadOnly="true" /></p>
        <p>电话：<asp:TextBox ID="txtPhone" runat="server" ReadOnly="true" /></p>
        <p>手机：<asp:TextBox ID="txtsuoji" runat="server" ReadOnly="true" /></p>
        <p>备注：<asp:TextBox ID="txtbeizhu" runat="server" TextMode="MultiLine" Rows="5" Columns="60" ReadOnly="true" /></p>
        <p>照片：<asp:Image ID="StudentImg" runat="server" /></p>
        <p><a href="ManagerStudentInfo.aspx">返回学生信息管理</a></p>
    </form>
</body>
</html>
