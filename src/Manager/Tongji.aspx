<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Tongji.aspx.cs" Inherits="Manager_Tongji" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>学院统计</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Button ID="btn_reader" runat="server" Text="统计各学院人数" OnClick="btn_reader_Click" /></p>
        <asp:GridView ID="View_Tongji" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="collegeID" HeaderText="学院编号" />
                <asp:BoundField DataField="data" HeaderText="学生人数" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
