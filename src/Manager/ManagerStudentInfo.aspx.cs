/*
 * Searches, pages, bulk-deletes and opens student records in the ViewStudentInfo grid. A search
 * builds a where clause. SetBind then counts the matching rows into the PagerSInfo pager, binds
 * the current page, and stores the query, the count query and the clause in ViewState so that
 * later postbacks can rerun them. Editing a row redirects to StudentInfoUpdate.aspx with the pager
 * state. The first load after that page returns reads the state back to show the same page with
 * the same row selected.
 */
using System;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Manager_ManagerStudentInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, System.EventArgs e)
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
            // These values come back from StudentInfoUpdate.aspx. The clause is read from Session,
            // where RowEditing put it, not from the query string. The state is restored only when
            // all four values are present, and otherwise the grid stays empty until a search.
            object pageCount = Request["pageCount"];
            object pageIndex = Request["pageIndex"];
            object where = Session["Where"];
            object select = Request["select"];
            if (pageCount != null && pageIndex != null && where != null && select != null)
            {
                // pageCount carries the record count, not a number of pages. The pager gets its
                // total and page index before bindData, so DBFun.PageIndex binds the restored
                // page.
                PagerSInfo.RecordCount = Convert.ToInt32(pageCount);
                PagerSInfo.CurrentPageIndex = Convert.ToInt32(pageIndex);
                string sql = SqlString.SelectStudentInfo(where.ToString());
                string sqlCount = SqlString.SelectStudentInfoCount(where.ToString());
                bindData(sql);
              ViewState["QuerySql"] = sql;
              ViewState["queryCountSql"] = sqlCount;
              ViewState["Where"] = where;
                ViewStudentInfo.SelectedIndex = Convert.ToInt32(select);
            }
        }
    }
    protected void btn_submit_Click(object sender, EventArgs e)
    {
        //查询
        string studentID = txtStudentID.Text;//学号
        string studentName = txtStudentName.Text;//姓名
        //根据你输入的条件进行拼接字符
        ArrayList list = new ArrayList();
        //拼接的条件

        if (studentID != "")
        {
            // Single quotes are doubled before the value goes inside quotes, so O'Hara becomes
            // 'O''Hara'.
            list.Add(" StudentID = '" + studentID.Replace("'", "''") + "'");
        }
        if (studentName != "")
        {
            list.Add(" StudentName ='" + studentName.Replace("'", "''") + "'");
        }
 
        //拼接存储的字符
        StringBuilder sb = new StringBuilder();
        // Example: number 1001 and name Li give " Where  StudentID = '1001' AND  StudentName
        // ='Li'". With both boxes empty the clause is "" and the query has no filter.
        for (int i = 0; i < list.Count; i++)
        {
            if (i == 0)
            {
                //第一次拼接的时候拼上Where
                sb.Append(" Where ");
            }
            sb.Append(list[i].ToString());
            //如果不是最后一个条件就把and拼进去
            if (i != list.Count - 1)
            {
                sb.Append(" AND ");
            }
        }

        ViewStudentInfo.SelectedIndex = -1;
        ViewStudentInfo.EditIndex = -1;//全部的行为不可编辑的行
        string where=sb.ToString();
        SetBind(where);
    }
    #region 前台方式分页
    private void SetBind(string where)
    {
        string sql = SqlString.SelectStudentInfo(where);
        string sqlCount = SqlString.SelectStudentInfoCount(where);
        pageCount(sqlCount);
        bindData(sql);
        //把SQL语句保存在ViewState 
        ViewState["QuerySql"] = sql;
        ViewState["queryCountSql"] = sqlCount;
        ViewState["Where"] = where;

    }
    //记录总数
    public void pageCount(string sql)
    {
        PagerSInfo.RecordCount = Convert.ToInt32(DBFun.ExecuteScalar(sql));
    }
    //绑定数据
    public void bindData(string sql)
    {
        ViewStudentInfo.DataSource = DBFun.PageIndex(sql, PagerSInfo);
        ViewStudentInfo.DataBind();
    }
    #endregion
    protected void btnDeleteSelect_Click(object sender, EventArgs e)
    {
        //删除所有选中的项目
        string cids = AllSelectItem();
        if (cids != "")
        {
            try
            {
                bool flag = DBFun.ExecuteUpdate(SqlString.DeleteInStudentInfo(cids));
                if (flag)
                {
                    Oper.MessagePop(this, "已删除所有选中项");
                    // The count and the data are rerun only after a successful delete. Both use
                    // the queries a search stored in ViewState.
                    pageCount(ViewState["queryCountSql"].ToString());
                    bindData(ViewState["QuerySql"].ToString());
                }
                else
                {
                    Oper.MessagePop(this, "没有项目被删除");
                }

            }
            catch (Exception ex)
            {

                Oper.MessagePop(this, ex.Message);
            }
        }

    }
    /// <summary>
    /// Example: checked rows with CIDs 3 and 7 build "3,7,", and the trailing comma is cut to give
    /// "3,7". With nothing checked it returns "", and the caller skips the delete.
    /// </summary>
    private string AllSelectItem()//获得所有checkbox选中的item
    {
        StringBuilder sb = new StringBuilder();
        
        for (int i = 0; i < ViewStudentInfo.Rows.Count; i++)//gridview里的行数
        {
            // Every row must contain a CheckBox with ID CheckBox1. Otherwise the cast gives null
            // and reading Checked throws.
            CheckBox ck = (CheckBox)ViewStudentInfo.Rows[i].FindControl("CheckBox1");
            if (ck.Checked)//如果选中
            {
                sb.Append(ViewStudentInfo.DataKeys[i]["CID"].ToString());
                sb.Append(',');
            }
        }
        string selected = sb.ToString();
        if (selected == "")
        {
            return selected;
        }
        string cids = selected.Substring(0, selected.Length - 1);
        return cids;
    }
    protected void ViewStudentInfo_RowEditing(object sender, GridViewEditEventArgs e)
    {
        //修改
      
        string id=ViewStudentInfo.DataKeys[e.NewEditIndex]["CID"].ToString();
        int pageCount = PagerSInfo.RecordCount;//记录总数
        int pageIndex = PagerSInfo.CurrentPageIndex;//当前页
        // The clause is copied into Session because Page_Load reads it from there when the update
        // page redirects back.
        string where = ViewState["Where"].ToString();//查询条件
        int select = e.NewEditIndex;//选中行的行号
        Session["Where"] = where;
        // select is the grid row index, so the edited row is selected again on return.
        Response.Redirect("StudentInfoUpdate.aspx?pageCount=" + pageCount + "&pageIndex=" + pageIndex + "&where=" + where + "&select=" + select + "&id=" + id + "");

    }
    //查看
    protected void ViewStudentInfo_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        string id = ViewStudentInfo.DataKeys[e.NewSelectedIndex]["CID"].ToString();
        Response.Redirect("StudentInfoLook.aspx?id="+id+"");
    }
    protected void PagerSInfo_PageChanged(object sender, System.EventArgs e)
    {
        // Paging clears edit and selection and rebinds the stored query. The record count is not
        // recomputed.
        ViewStudentInfo.EditIndex = -1; //禁止编辑行
        ViewStudentInfo.SelectedIndex = -1;
        //开始呈现分页
        bindData(ViewState["QuerySql"].ToString());
    }
}
