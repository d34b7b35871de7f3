/*
 * Checks the admin login form: the submit handler looks up the entered credentials, shows an error
 * popup when nothing matches, otherwise stores the result in session and redirects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Manager_Adminlogin : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void btn_submit_Click(object sender, EventArgs e)
    {
        //登陆判断 
        string username=txtusername.Text;
        string password=txtpassword.Text;
        object login = DBFun.ExecuteScalar(SqlString.selectAdminLogin(username,password));
        // A null scalar means no matching admin, so the handler stops here.
        if (login == null)
        {
            Oper.MessagePop(this,"用户名或密码错误！");
            return;
        }
        // Set before redirecting, because Response.Redirect ends the request by default.
        Session["admin"] = login.ToString();
        Response.Redirect("index.html");
    }
}
