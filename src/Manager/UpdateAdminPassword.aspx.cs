/*
 * Changes the admin password after checking a user name and the current password. The button looks
 * up the pair through SqlString.selectAdminLogin and stops with an error message when the lookup
 * returns null. Otherwise it runs SqlString.UpdateAdminLoginPassword with the new password and
 * reports whether anything changed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Manager_UpdateAdminPassword : System.Web.UI.Page
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // With no admin session, a confirm script is written that sends the browser to
        // AdminLogin.aspx whichever choice is made.
        if (Session["admin"] == null)//如果没有登陆进入登陆界面
        {
            HttpContext.Current.Response.Write("<Script Language='JavaScript'>if ( window.confirm('你还没有登录或登录超时！')) { window.location.href='../Manager/AdminLogin.aspx' }else{window.location.href='../Manager/AdminLogin.aspx' } </script>");

        }
    }
    protected void btn_reader_Click(object sender, EventArgs e)
    {
        //密码修改
        string username = txtUsername.Text;
        string password = txtPassword.Text;
        string newPassword = txtnewPassword.Text;
        string newpasswordTow = txtnewPasswordTow.Text;
        object flag = DBFun.ExecuteScalar(SqlString.selectAdminLogin(username, password));
        // A null result is taken to mean the name and password matched no record.
        if (flag == null)
        {
            Oper.MessagePop(this, "用户名或密码错误");
            return;
        }
        try
        {
            bool update = DBFun.ExecuteUpdate(SqlString.UpdateAdminLoginPassword(newPassword));
            if (update)
            {
                Oper.MessagePop(this, "密码已经修改!");
            }
            else
            {
                Oper.MessagePop(this, "没有密码被改变！");
            }
        }
        catch (Exception)
        {

            Oper.MessagePop(this, "运行出错未能修改 ");
        }
      
    }
}
