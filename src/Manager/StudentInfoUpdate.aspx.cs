/*
 * Edits one student record, then sends the browser back to the student list where it left off. On
 * the first load it expects id, pageCount, pageIndex, where and select in the query string. It
 * loads the row for id into the form and keeps all five values in ViewState. On success the update
 * button redirects to ManagerStudentInfo.aspx with the four list values, so that page can restore
 * its pager and selected row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Manager_StudentInfoUpdate : System.Web.UI.Page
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
          
            object id = Request["id"];
            object pageCount = Request["pageCount"];
            object pageIndex = Request["pageIndex"];
            object where = Request["where"];
            object select = Request["select"];
            // If any parameter is missing or no row comes back, ViewState stays empty and the form
            // stays blank. The update button then does nothing, because it checks ViewState["id"].
            if (id != null && pageCount != null && pageIndex != null && where != null && select != null)
            {
                DataRow row = DBFun.GetDataRow(SqlString.SelectUpdateStudentInfo(id.ToString()));
                if (row != null)
                {
                    bindUpdateData(row);
                    ViewState["id"] = id;
                    ViewState["pageCount"] = pageCount;
                    ViewState["pageIndex"] = pageIndex;
                    ViewState["where"] = where;
                    ViewState["select"] = select;
                }
               
            }

            // This handler is attached on every first load, whether or not a record was found.
            txtbeizhu.Attributes.Add("onKeyUp", "MaxLengthCheck('" + txtbeizhu.ClientID + "',3000);");
        }    
    }
    #region
    public void bindUpdateData(DataRow row)
    {
        // The list is filled before its Text is set so that the stored sex can match an item. As a
        // result it is filled only when a record was loaded.
        DBFun.FillSexDw(ddlSex); //加载性别
        ddlSex.Text = row["Sex"].ToString();
        txtbeizhu.Text = row["Beizhu"].ToString();
        txtCollegeID.Text = row["CollegeID"].ToString();
        txthkAddress.Text = row["HkAddress"].ToString();
        txtjiguan.Text = row["Jiguan"].ToString();
        txtName.Text = row["StudentName"].ToString();
        txtPhone.Text = row["Phone"].ToString();
        txtShengri.Text = row["birthday"].ToString();
        txtStudentID.Text = row["StudentID"].ToString();
        txtsuoji.Text = row["Shouji"].ToString();
    }
    #endregion

    protected void btn_UpdateInfo_Click(object sender, EventArgs e)
    {
        //点击修改按钮触发
        object id = ViewState["id"];
        if (id != null)
        {
            string beizhu = txtbeizhu.Text;
            string collegeID = txtCollegeID.Text;
            string hkAddress = txthkAddress.Text;
            string jiguan = txtjiguan.Text;
            string studentName = txtName.Text;
            string phone = txtPhone.Text;
            string birthdate = txtShengri.Text;
            string studentID = txtStudentID.Text;
            string shouji = txtsuoji.Text;
            string sex = ddlSex.Text;
            try
            {
                // The id kept in ViewState is passed last and picks the row to change. The student
                // number travels as an ordinary editable field.
                bool flag = DBFun.ExecuteUpdate(SqlString.UpdateStudentInfo(studentID, collegeID, studentName, sex, birthdate, jiguan, hkAddress, phone, shouji, beizhu,id.ToString()));
                if (flag) {
                    string pageCount = ViewState["pageCount"].ToString();
                    string pageIndex = ViewState["pageIndex"].ToString();
                    string where = ViewState["where"].ToString();
                    string select = ViewState["select"].ToString();
                    // The values go back exactly as received. The list page takes its clause from
                    // Session["Where"] and uses the other three to restore the pager and the
                    // selection.
                    Response.Redirect("ManagerStudentInfo.aspx?pageCount="+pageCount+"&pageIndex="+pageIndex+"&where="+where+"&select="+select+"");
                }
                else
                {
                    Oper.MessagePop(this, "错误!没用对应的数据被修改!");
                }

            }
            catch (Exception)
            {
                Oper.MessagePop(this, "执行命令错误修改失败");
            }

        }
    }
}
