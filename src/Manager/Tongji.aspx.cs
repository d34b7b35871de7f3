/*
 * Fills the View_Tongji grid with the selectTongji query result when the button is clicked, after
 * checking for an admin session on each load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Manager_Tongji : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["admin"] == null){
            Response.Write("<Script Language='JavaScript'>if ( window.confirm('你还没有登录或登录超时！')) { window.location.href='../Manager/AdminLogin.aspx' }else{window.location.href='../Manager/AdminLogin.aspx' } </script>");
            Response.End();
            return;
        }
    }

    protected void btn_reader_Click(object sender, System.EventArgs e)
    {
        // Data is loaded only on click and never in Page_Load, so the grid stays empty until the
        // button is pressed.
        View_Tongji.DataSource = DBFun.dataTable(SqlString.selectTongji());
        View_Tongji.DataBind();
    }
}
