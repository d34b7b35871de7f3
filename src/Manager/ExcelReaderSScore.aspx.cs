/*
 * Imports student scores from an uploaded Excel workbook into the StudentScore table for a
 * logged-in admin. The upload is saved under a fixed file name in the Excel folder, read from
 * Sheet1 into a DataTable, turned into one insert per row, and run as a single list. Any error is
 * shown in a popup. A second button sends the same-named workbook back as a download.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class Manager_ExcelReaderSScore : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without an admin session, the page writes a script that sends the browser to the login
        // page whichever button is pressed. It then ends the response so nothing else renders.
        if (Session["admin"] == null){
            Response.Write("<Script Language='JavaScript'>if ( window.confirm('你还没有登录或登录超时！')) { window.location.href='../Manager/AdminLogin.aspx' }else{window.location.href='../Manager/AdminLogin.aspx' } </script>");
            Response.End();
            return;
        }
    }

    protected void btn_reader_Click(object sender, System.EventArgs e)
    {
        string fileName = "StudentScore.xls";
        try
        {
            // Only .xls files are accepted. Saving under the fixed name replaces any earlier
            // upload, and DataTableToDB reads that same file back.
            DBFun.Upload(FileUp, new string[] { ".xls" }, 10, Server.MapPath("~/Manager/Excel/"), fileName);
            DataTable dt = DataTableToDB(fileName);
            ExcelWriter(dt);
        }
        catch (System.Exception E1)
        {
            Oper.MessagePop(this, E1.Message);
        }
    }

    public DataTable DataTableToDB(string excelName)
    {
        // MapPath("Excel") resolves relative to this page's folder, so it reaches the same
        // ~/Manager/Excel/ path the upload wrote to.
        string url = Server.MapPath("Excel") + "/" + excelName;
        return DBFun.ExcelToDataTable(url, "Sheet1");
    }

    private void ExcelWriter(DataTable datatable)
    {
        string[] sql = new string[datatable.Rows.Count];
        try
        {
            for (int i = 0; i < sql.Length; i++)
            {
                DataRow dr = datatable.Rows[i];
                // Both cells go through Convert.ToDecimal and an invariant-culture format, so 95.5
                // is written as 95.5 on any server culture. An empty or non-numeric cell throws
                // before any insert runs.
                sql[i] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Insert into StudentScore(StudentID,Score) Values({0},{1})", Convert.ToDecimal(dr["学生编号"]), Convert.ToDecimal(dr["学生成绩"]));
            }
            bool res = DBFun.ExecuteSqlList(sql);
            if (res)
            {
                Oper.MessagePop(this, "已经成功导入");
            }
        }
        catch (System.Exception e1)
        {
            string exWrite = e1.Message.Replace("'", " ");
            Oper.MessagePop(this, exWrite);
        }
    }

    protected void lkbDown_Click(object sender, System.EventArgs e)
    {
        DBFun.DownLoad(this, "StudentScore.xls");
    }
}
