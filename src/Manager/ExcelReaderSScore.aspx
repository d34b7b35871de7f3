<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ExcelReaderSScore.aspx.cs" Inherits="Manager_ExcelReaderSScore" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>导入成绩</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>成绩表（.xls，工作表 Sheet1，列：学生编号、学生成绩）：<asp:FileUpload ID="FileUp" runat="server" />
           <asp:Button ID="btn_reader" runat="server" Text="导入" OnClick="btn_reader_Click" /></p>
        <p><asp:LinkButton ID="lkbDown" runat="server" Text="下载模板" OnClick="lkbDown_Click" /></p>
    </form>
</body>
</html>
