/*
 * Queries, pages, edits in place and bulk-deletes score rows in the view_Score grid. A search
 * stores the score query and the count query in ViewState. Paging, edit, cancel, update and delete
 * all rebind by rerunning the stored QuerySql, so a search must happen first on the page. Row
 * editing sets EditIndex and rebinds, and the update reads the edit text boxes directly.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Manager_ScoreManager : System.Web.UI.Page
{
   
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["admin"] == null)//如果没有登陆进入登陆界面
        {
            HttpContext.Current.Response.Write("<Script Language='JavaScript'>if ( window.confirm('你还没有登录或登录超时！')) { window.location.href='../Manager/AdminLogin.aspx' }else{window.location.href='../Manager/AdminLogin.aspx' } </script>");
            HttpContext.Current.Response.End();
            return;
        }
        if (!IsPostBack)
        {
            allSelect.Attributes.Add("onclick ", "DoCheck('" + allSelect.ClientID + "');");
        }
    }
    protected void btn_submit_Click(object sender, EventArgs e)
    {//查询 
        string studentID = txtStudentID.Text;//学号
         ArrayList list = new ArrayList();
         if (studentID != "")
         {
             // Quotes are doubled as on the student page. An empty box adds nothing to the list
             // that goes to Oper.concatWhere.
             list.Add(" StudentID ='"+studentID.Replace("'", "''")+"' ");
         }
        string where= Oper.concatWhere(list);
        string sql=SqlString.selectScore(where);
        string sqlcount = SqlString.selectScoreCount(where);
        // The count runs first, so PagerScore holds its total before DBFun.PageIndex binds a page.
        bindPageCount(sqlcount);
        bindData(sql);
        ViewState["QuerySql"] = sql;
        ViewState["QuerySqlCount"] = sqlcount;
        view_Score.SelectedIndex = -1;
        view_Score.EditIndex = -1;//全部的行为不可编辑的行
    }
    #region  分页
    public void bindPageCount(string sql)
    {
        PagerScore.RecordCount = Convert.ToInt32(DBFun.ExecuteScalar(sql));
    }
    //绑定数据
    private void bindData(string sql)
    {
        view_Score.DataSource = DBFun.PageIndex(sql, PagerScore);
        view_Score.DataBind();
    }
    #endregion
    protected void btnDeleteSelect_Click(object sender, EventArgs e)
    {
        //删除所有选中的项目
        string cids = Oper.AllSelectItem(view_Score, "CheckBox1", "CID");
        if (cids != "")
        {
            try
            {
                bool flag = DBFun.ExecuteUpdate(SqlString.DeleteScoreInCid(cids));
                if (flag)
                {
                    Oper.MessagePop(this, "已经删除所有选中项!");
                }
                else
                {
                    Oper.MessagePop(this, "没有数据被删除！");
                }
                // The recount and rebind run whether or not rows were deleted, so the grid and the
                // pager show the state after the attempt.
                bindPageCount(ViewState["QuerySqlCount"].ToString());
                bindData(ViewState["QuerySql"].ToString());
            }
            catch (Exception ex)
            {
                
                Oper.MessagePop(this, ex.Message);
            }
        }
    }
 
    protected void view_Score_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        view_Score.EditIndex = -1;
        bindData(ViewState["QuerySql"].ToString());
    }
    protected void view_Score_RowEditing(object sender, GridViewEditEventArgs e)
    {
        view_Score.EditIndex = e.NewEditIndex;
        bindData(ViewState["QuerySql"].ToString());
    }
    protected void view_Score_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        //通过GridView的前台控件获取编辑时文本框的值
        string studentID = ((TextBox)(view_Score.Rows[e.RowIndex].Cells[1].Controls[0])).Text;
        string score = ((TextBox)(view_Score.Rows[e.RowIndex].Cells[2].Controls[0])).Text;
        // The row is updated by its CID data key. The student number is passed as an editable
        // value.
        string cid = view_Score.DataKeys[e.RowIndex]["CID"].ToString();
       
        try
        {
            bool flag = DBFun.ExecuteUpdate(SqlString.UpdateScore(cid, studentID, score));
            if (flag)
            {
                Oper.MessagePop(this, "修改成功");
            }
            else
            {
                Oper.MessagePop(this, "没有数据被修改 ");
            }
            view_Score.EditIndex = -1;
            bindData(ViewState["QuerySql"].ToString());
        }
        catch (Exception)
        {
            // The row stays in edit mode after this message, because EditIndex is reset only after
            // the update call returns.
            Oper.MessagePop(this, "错误！请输入有效的值");
        }
    }
    protected void PagerScore_PageChanged(object sender, System.EventArgs e)
    {
        view_Score.EditIndex = -1; //禁止编辑行
        view_Score.SelectedIndex = -1;
        //开始呈现分页
        bindData(ViewState["QuerySql"].ToString());
    }
}
