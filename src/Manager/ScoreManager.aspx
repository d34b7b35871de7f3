<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ScoreManager.aspx.cs" Inherits="Manager_ScoreManager" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>成绩管理</title>
    <script type="text/javascript" src="Manager.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>学号：<asp:TextBox ID="txtStudentID" runat="server" />
           <asp:Button ID="btn_submit" runat="server" Text="查询" OnClick="btn_submit_Click" /></p>
        <p><input type="checkbox" id="allSelect" runat="server" />全选
           <asp:Button ID="btnDeleteSelect" runat="server" Text="删除选中项" OnClick="btnDeleteSelect_Click" /></p>
        <asp:GridView ID="view_Score" runat="server" AutoGenerateColumns="false" DataKeyNames="CID"
            OnRowEditing="view_Score_RowEditing" OnRowUpdating="view_Score_RowUpdating" OnRowCancelingEdit="view_Score_RowCancelingEdit">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="studentID" HeaderText="学号" />
                <asp:BoundField DataField="score" HeaderText="成绩" />
                <asp:CommandField ShowEditButton="true" EditText="编辑" UpdateText="更新" CancelText="取消" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="PagerScore" runat="server" PageSize="10" OnPageChanged="PagerScore_PageChanged" />
    </form>
</body>
</html>
