<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ManagerStudentInfo.aspx.cs" Inherits="Manager_ManagerStudentInfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>学生信息管理</title>
    <script type="text/javascript" src="Manager.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>学号：<asp:TextBox ID="txtStudentID" runat="server" />
           姓名：<asp:TextBox ID="txtStudentName" runat="server" />
           <asp:Button ID="btn_submit" runat="server" Text="查询" OnClick="btn_submit_Click" /></p>
        <p><input type="checkbox" id="allSelect" runat="server" />全选
           <asp:Button ID="btnDeleteSelect" runat="server" Text="删除选中项" OnClick="btnDeleteSelect_Click" /></p>
        <asp:GridView ID="ViewStudentInfo" runat="server" AutoGenerateColumns="false" DataKeyNames="CID"
            OnRowEditing="ViewStudentInfo_RowEditing" OnSelectedIndexChanging="ViewStudentInfo_SelectedIndexChanging">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="StudentID" HeaderText="学号" />
                <asp:BoundField DataField="StudentName" HeaderText="姓名" />
                <asp:BoundField DataField="Sex" HeaderText="性别" />
                <asp:BoundField DataField="CollegeID" HeaderText="学院编号" />
                <asp:BoundField DataField="birthday" HeaderText="生日" />
                <asp:BoundField DataField="Shouji" HeaderText="手机" />
                <asp:CommandField ShowSelectButton="true" SelectText="查看" ShowEditButton="true" EditText="修改" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="PagerSInfo" runat="server" PageSize="10" OnPageChanged="PagerSInfo_PageChanged" />
    </form>
</body>
</html>
