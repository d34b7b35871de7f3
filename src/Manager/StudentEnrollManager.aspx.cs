/*
 * Lists students with isbaoming=1 in a paged grid, optionally filtered by exact ID and name, and
 * deletes the rows whose boxes are checked. A search builds one WHERE clause and feeds it to two
 * queries. The count query sets the pager total, and the page query fills the grid. Both SQL
 * strings are kept in ViewState so that page changes and deletions can replay them, which means a
 * search has to run before either of those actions.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Manager_StudentEnrollManager : System.Web.UI.Page
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (Session["admin"] == null){
            Response.Write("<Script Language='JavaScript'>if ( window.confirm('你还没有登录或登录超时！')) { window.location.href='../Manager/AdminLogin.aspx' }else{window.location.href='../Manager/AdminLogin.aspx' } </script>");
            Response.End();
            return;
        }
        if (!this.IsPostBack)
        {
            // Wires the select-all box to the client-side DoCheck function, passing its generated
            // client ID. The attribute is added only on the first load because control attributes
            // persist across postbacks.
            allSelect.Attributes.Add("onclick ", "DoCheck('" + allSelect.ClientID + "');");
        }
    }

    protected void View_Enroll_RowCreated(object sender, GridViewRowEventArgs e)
    {
        for (int i = 0; i < e.Row.Cells.Count; i++)
        {
            // Every cell, header cells included, gets this style so that long text wraps instead
            // of widening the grid.
            e.Row.Cells[i].Attributes.Add("style", "word-break :break-all ; word-wrap:break-word");
        }
    }

    protected void btn_submit_Click(object sender, System.EventArgs e)
    {
        string studentID = this.txtStudentID.Text;
        string studentName = txtStudentName.Text;
        System.Collections.ArrayList conds = new System.Collections.ArrayList();
        conds.Add(" isbaoming=1 ");
        if (studentID != "")
        {
            // An empty box adds no condition. Doubling single quotes keeps a value such as O'Neil
            // valid inside the quoted literal.
            conds.Add(" StudentID ='" + studentID.Replace("'", "''") + "'");
        }
        if (studentName != "")
        {
            conds.Add("StudentName ='" + studentName.Replace("'", "''") + "'");
        }
        string where = Oper.concatWhere(conds);
        string countSQL = SqlString.SelectStudentInfoCount(where);
        string pageSQL = SqlString.SelectStudentInfo(where);
        PageCount(countSQL);
        bindData(pageSQL);
        this.ViewState["queryCount"] = countSQL;
        this.ViewState["querySQL"] = pageSQL;
    }

    private void PageCount(string sql)
    {
        this.PagerEnroll.RecordCount = System.Convert.ToInt32(DBFun.ExecuteScalar(sql));
    }

    private void bindData(string sql)
    {
        View_Enroll.DataSource = DBFun.PageIndex(sql, this.PagerEnroll);
        View_Enroll.DataBind();
    }

    protected void PagerEnroll_PageChanged(object sender, System.EventArgs e)
    {
        // Edit and selection indexes are cleared because they point at rows of the previous page.
        // Only the page query is rerun here, so the record total stays the same.
        View_Enroll.EditIndex = -1;
        View_Enroll.SelectedIndex = -1;
        bindData(this.ViewState["querySQL"].ToString());
    }

    protected void btnDeleteSelect_Click(object sender, System.EventArgs e)
    {
        // The CID values of the checked rows come back as one string. An empty string means
        // nothing was checked, and the handler does nothing.
        string cids = Oper.AllSelectItem(View_Enroll, "CheckBox1", "CID");
        if (cids != "")
        {
            try
            {
                bool res = DBFun.ExecuteUpdate(SqlString.DeleteStudentBaoming(cids));
                if (res)
                {
                    Oper.MessagePop(this, "已删除所有选中项!");
                }else{
                    Oper.MessagePop(this, "没有数据被删除");
                }
                // The saved count and page queries are rerun so that the pager total and the grid
                // both reflect the removed rows.
                PageCount(this.ViewState["queryCount"].ToString());
                bindData(this.ViewState["querySQL"].ToString());
            }
            catch (System.Exception)
            {
                Oper.MessagePop(this, "运行错误没有删除所有选中!");
            }
        }
    }
}
