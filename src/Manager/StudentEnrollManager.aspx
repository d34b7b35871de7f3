<%@ Page Language="C#" AutoEventWireup="true" CodeFile="StudentEnrollManager.aspx.cs" Inherits="Manager_StudentEnrollManager" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>报名管理</title>
    <script type="text/javascript" src="Manager.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>学号：<asp:TextBox ID="txtStudentID" runat="server" />
           姓名：<asp:TextBox ID="txtStudentName" runat="server" />
           <asp:Button ID="btn_submit" runat="server" Text="查询已报名学生" OnClick="btn_submit_Click" /></p>
        <p><input type="checkbox" id="allSelect" runat="server" />全选
           <asp:Button ID="btnDeleteSelect" runat="server" Text="清除选中项的报名" OnClick="btnDeleteSelect_Click" /></p>
        <asp:GridView ID="View_Enroll" runat="server" AutoGenerateColumns="false" DataKeyNames="CID" OnRowCreated="View_Enroll_RowCreated">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="StudentID" HeaderText="学号" />
                <asp:BoundField DataField="StudentName" HeaderText="姓名" />
                <asp:BoundField DataField="CollegeID" HeaderText="学院编号" />
                <asp:BoundField DataField="Beizhu" HeaderText="备注" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="PagerEnroll" runat="server" PageSize="10" OnPageChanged="PagerEnroll_PageChanged" />
    </form>
</body>
</html>
