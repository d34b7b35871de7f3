<%@ Page Language="C#" AutoEventWireup="true" CodeFile="StudentInfoUpdate.aspx.cs" Inherits="Manager_StudentInfoUpdate" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>修改学生信息</title>
    <script type="text/javascript" src="Manager.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>学号：<asp:TextBox ID="txtStudentID" runat="server" /></p>
        <p>姓名：<asp:TextBox ID="txtName" runat="server" /></p>
        <p>性别：<asp:DropDownList ID="ddlSex" runat="server" /></p>
        <p>生日：<asp:TextBox ID="txtShengri" runat="server" /></p>
        <p>学院编号：<asp:TextBox ID="txtCollegeID" runat="server" /></p>
        <p>籍贯：<asp:TextBox ID="txtjiguan" runat="server" /></p>
        <p>户口地址：<asp:TextBox ID="txthkAddress" runat="server" /></p>
        <p>电话：<asp:TextBox ID="txtPhone" runat="server" /></p>
        <p>手机：<asp:TextBox ID="txtsuoji" runat="server" /></p>
        <p>备注：<asp:TextBox ID="txtbeizhu" runat="server" TextMode="MultiLine" Rows="5" Columns="60" /></p>
        <p><asp:Button ID="btn_UpdateInfo" runat="server" Text="修改" OnClick="btn_UpdateInfo_Click" /></p>
    </form>
</body>
</html>
