/*
 * Adds one student record from the form fields. Page_Load turns away requests with no "admin"
 * session entry by writing a confirm script that sends the browser to AdminLogin.aspx whichever
 * button is pressed. On the first load it fills the sex list. The add button first checks whether
 * the student number is already in use and only then runs the insert, reporting the result through
 * Oper.MessagePop.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Manager_AddStudent : System.Web.UI.Page
{
   
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (Session["admin"] == null)//如果没有登陆进入登陆界面
        {
            HttpContext.Current.Response.Write("<Script Language='JavaScript'>if ( window.confirm('你还没有登录或登录超时！')) { window.location.href='../Manager/AdminLogin.aspx' }else{window.location.href='../Manager/AdminLogin.aspx' } </script>");
            // Ending the response here means no controls are filled and no handler runs for a
            // visitor who is not logged in.
            HttpContext.Current.Response.End();
            return;
        }
        if (!IsPostBack)
        {
            DBFun.FillSexDw(ddlSex);
            // Each key release in txtbeizhu calls the client-side MaxLengthCheck with this
            // control's client ID and the limit 3000.
            txtbeizhu.Attributes.Add("onKeyUp", "MaxLengthCheck('" + txtbeizhu.ClientID + "',3000);");
        }
    }
    protected void btn_addInfo_Click(object sender, EventArgs e)
    {
        //新增加学生
        string beizhu = txtbeizhu.Text;
        string collegeID = txtCollegeID.Text;
        string hkAddress = txthkAddress.Text;
        string jiguan = txtjiguan.Text;
        string studentName = txtName.Text;
        string phone = txtPhone.Text;
        string birthdate=txtShengri.Text;
        string studentID = txtStudentID.Text;
        string shouji= txtsuoji.Text;
        string sex = ddlSex.Text;
       //判断学号是否存在
        object isExist = DBFun.ExecuteScalar(SqlString.selectStudentIsExist(studentID));
        // A non-null scalar is taken to mean the number is taken, so a duplicate student number
        // stops before any insert.
        if (isExist != null)
        {
            Oper.MessagePop(this, "已经存在该学号的学生 无法输入!");
            return;
        }
        try
        {
            bool flag = DBFun.ExecuteUpdate(SqlString.InsertStudentInfo(studentID,collegeID,studentName,sex,birthdate,jiguan,hkAddress,phone,shouji,beizhu));
            if (flag){
                Oper.MessagePop(this, "已经新的学生！");
            }
            else{
                Oper.MessagePop(this, "被有学生信息被录入！");
            }
        }
        catch (Exception)
        {
            // Any exception from the insert shows one fixed message, and its detail is not shown.
            Oper.MessagePop(this, "运行错误没有添加数据!");
        }
    }
}
