<%@ Page Language="C#" AutoEventWireup="true" CodeFile="shoufei.aspx.cs" Inherits="Manager_shoufei" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>收费管理</title>
    <script type="text/javascript" src="Manager.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>学号：<asp:TextBox ID="txtStudentID" runat="server" />
           金额：<asp:TextBox ID="txtJine" runat="server" />
           <asp:Button ID="btn_submit" runat="server" Text="收费" OnClick="btn_submit_Click" /></p>
        <p>学号：<asp:TextBox ID="txtQueryStudentID" runat="server" />
           <asp:Button ID="btn_query" runat="server" Text="查询" OnClick="btn_query_Click" /></p>
        <p><input type="checkbox" id="allSelect" runat="server" />全选
           <asp:Button ID="btnDeleteSelect" runat="server" Text="删除选中项" OnClick="btnDeleteSelect_Click" /></p>
        <asp:GridView ID="viewShoufei" runat="server" AutoGenerateColumns="false" DataKeyNames="CID"
            OnRowEditing="viewShoufei_RowEditing" OnRowUpdating="viewShoufei_RowUpdating" OnRowCancelingEdit="viewShoufei_RowCancelingEdit">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="studentID" HeaderText="学号" ReadOnly="true" />
                <asp:BoundField DataField="jine" HeaderText="金额" />
                <asp:CommandField ShowEditButton="true" EditText="编辑" UpdateText="更新" CancelText="取消" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="PageShoufei" runat="server" PageSize="10" OnPageChanged="PageShoufei_PageChanged" />
    </form>
</body>
</html>
