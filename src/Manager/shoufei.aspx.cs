/*
 * Records, queries, edits and bulk-deletes shoufei amounts per student in the viewShoufei grid.
 * The submit button checks that the student number exists. It then inserts a new shoufei row, or
 * updates the existing one through UpdateNewShouFei. The query button stores its data and count
 * SQL in ViewState. Paging, in-grid edit, cancel, update and delete all rerun those stored
 * queries, so they need a query first.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Manager_shoufei : System.Web.UI.Page
{
   
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (Session["admin"] == null)//如果没有登陆进入登陆界面
        {
            HttpContext.Current.Response.Write("<Script Language='JavaScript'>if ( window.confirm('你还没有登录或登录超时！')) { window.location.href='../Manager/AdminLogin.aspx' }else{window.location.href='../Manager/AdminLogin.aspx' } </script>");
            HttpContext.Current.Response.End();
            return;
        }
        if (!IsPostBack) { 
            allSelect.Attributes.Add("onclick ", "DoCheck('" + allSelect.ClientID + "');");
        }
    }
    protected void btn_submit_Click(object sender, EventArgs e)
    {
        //新加学生收费信息
        string studentID = txtStudentID.Text;
        string jine = txtJine.Text;
        // Two lookups run in order. The student must exist, and then the second result picks the
        // insert or the update, so each click makes at most one write.
        object studentIsExist = DBFun.ExecuteScalar(SqlString.selectStudentIsExist(studentID));
        if (studentIsExist == null) {
            Oper.MessagePop(this, "当你没有该学号的学生!");
            return;
        }
        object isExist = DBFun.ExecuteScalar(SqlString.SelectIsExistStudentShouFei(studentID));
        bool flag =false;
        try
        {
            if (isExist == null)
            {
                flag = DBFun.ExecuteUpdate(SqlString.InsertShouFei(studentID, jine));
                if (flag)
                {
                    Oper.MessagePop(this, "已新增新的收费!");
                }
                else
                {
                    Oper.MessagePop(this, "新增收费失败!");
                }
            }
            else
            {
                flag = DBFun.ExecuteUpdate(SqlString.UpdateNewShouFei(studentID, jine));
                if (flag)
                {
                    Oper.MessagePop(this, "该学生金额已经冲值!");
                }
                else
                {
                    Oper.MessagePop(this, "错误冲值失败!");
                }
            }
        }
        catch (Exception ex)
        {

            // Single quotes in the exception text are turned into spaces before it is passed to
            // MessagePop.
            string mess= ex.Message.Replace("'"," ");
            Oper.MessagePop(this, mess);
        }
    }
    protected void btn_query_Click(object sender, EventArgs e)
    {
        //查询
        string studentID = txtQueryStudentID.Text;
        ArrayList list = new ArrayList();
        if (studentID != "") {
            list.Add(" StudentID ='"+studentID.Replace("'", "''")+"'");
        }
        // An empty box leaves the list empty before it goes to Oper.concatWhere, as on the score
        // page.
        string where=Oper.concatWhere(list);
        string Countsql = SqlString.SelectShouFeiCount(where);
        string sql = SqlString.SelectShouFei(where);
        // 将总记录数传给Pager
        PageCount(Countsql);
        //调用函数 进行分页显示
        bindQuery(sql);
        ViewState["QuerySql"] = sql;
        ViewState["QueryCountSql"] = Countsql;
    }
    #region 分页
    private void PageCount(string sql)
    {
        PageShoufei.RecordCount = Convert.ToInt32(DBFun.ExecuteScalar(sql));
    }
    private void bindQuery(string sql)
    {
        viewShoufei.DataSource = DBFun.PageIndex(sql, PageShoufei);
        viewShoufei.DataBind();
    }
    #endregion
    protected void viewShoufei_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        viewShoufei.EditIndex = -1;
        bindQuery(ViewState["QuerySql"].ToString());

    }
    protected void viewShoufei_RowEditing(object sender, GridViewEditEventArgs e)
    {
        viewShoufei.EditIndex = e.NewEditIndex;
        bindQuery(ViewState["QuerySql"].ToString());
    }
    protected void viewShoufei_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {//修改编辑信息
       // Only cell 2 is read, as the edit TextBox holding the new amount. The row is chosen by its
       // CID data key, not by student number.
       string money=((TextBox)(viewShoufei.Rows[e.RowIndex].Cells[2].Controls[0])).Text;
       string cid = viewShoufei.DataKeys[e.RowIndex]["CID"].ToString();
       try
       {
           bool flag = DBFun.ExecuteUpdate(SqlString.UpdateShoufei(cid, money));
           if (flag)
           {
               Oper.MessagePop(this, "修改成功");
           }
           else
           {
               Oper.MessagePop(this, "异常没有数据被修改!");
           }
           viewShoufei.EditIndex = -1;
           bindQuery(ViewState["QuerySql"].ToString());
         
       }
       catch (Exception)
       {
           // The row stays in edit mode after this message, since EditIndex is reset only after
           // the update call returns.
           Oper.MessagePop(this, "错误 可能是输入无效的值");
       }
    
    }
    protected void btnDeleteSelect_Click(object sender, EventArgs e)
    {//批量删除
        // The checked CIDs come back as one string, and an empty string skips the delete.
        string cids = Oper.AllSelectItem(viewShoufei, "CheckBox1", "CID");
        if (cids != "")
        {
            try
            {
                

                bool flag = DBFun.ExecuteUpdate(SqlString.DeleteShoufei(cids));
                if (flag)
                {
                    Oper.MessagePop(this, "已删除所有选中项！");
                }
                else
                {
                    Oper.MessagePop(this, "未知愿意没有数据被删除！");
                }
                // Selection and edit are cleared and the count is rerun, so the pager total
                // reflects any removed rows whatever the delete reported.
                viewShoufei.SelectedIndex = -1;
                viewShoufei.EditIndex = -1;
                PageCount(this.ViewState["QueryCountSql"].ToString());
                bindQuery(this.ViewState["QuerySql"].ToString());
            }
            catch (Exception ex)
            {

                Oper.MessagePop(this, ex.Message);
            }
        }

    }
    protected void PageShoufei_PageChanged(object sender, System.EventArgs e)
    {
        // Paging rebinds the stored query without recounting, so the total stays as set by the
        // last query or delete.
        viewShoufei.EditIndex = -1; //禁止编辑行
        viewShoufei.SelectedIndex = -1;
        //开始呈现分页
        bindQuery(ViewState["QuerySql"].ToString());
    }  
}
