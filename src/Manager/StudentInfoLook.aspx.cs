/*
 * Fills the form with one student's stored record on first load, looking the student up by the id
 * request value. showData copies each column into its text box and sets the photo only when one is
 * stored.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Manager_StudentInfoLook : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["admin"] == null)
        {
            Response.Write("<Script Language='JavaScript'>if ( window.confirm('你还没有登录或登录超时！')) { window.location.href='../Manager/AdminLogin.aspx' }else{window.location.href='../Manager/AdminLogin.aspx' } </script>");
            return;
        }
        if (!this.IsPostBack)
        {
            // Request["id"] searches the query string, form, cookies and server variables. Without
            // an id, every field stays empty.
            object id = Request["id"];
            if (id != null)
            {
                System.Data.DataRow row = DBFun.GetDataRow(SqlString.SelectUpdateStudentInfo(id.ToString()));
                this.showData(row);
            }
        }
    }

    public void showData(System.Data.DataRow row)
    {
        this.txtbeizhu.Text = row["Beizhu"].ToString();
        this.txtCyMing.Text = row["CollegeID"].ToString();
        this.txthkAddress.Text = row["HkAddress"].ToString();
        this.txtjiguan.Text = row["Jiguan"].ToString();
        this.txtName.Text = row["StudentName"].ToString();
        this.txtPhone.Text = row["Phone"].ToString();
        this.txtShengri.Text = row["birthday"].ToString();
        this.txtStudentID.Text = row["StudentID"].ToString();
        this.txtsuoji.Text = row["Shouji"].ToString();
        this.txtSex.Text = row["Sex"].ToString();
        object myImg = row["Img"];
        // Img holds a file name under ~/Manager/StudentImg/. When it is null or DBNull, the image
        // keeps whatever URL the markup gives it.
        if (myImg != null && myImg != DBNull.Value)
        {
            this.StudentImg.ImageUrl = "~/Manager/StudentImg/" + myImg.ToString();
            this.StudentImg.DataBind();
        }
    }
}
