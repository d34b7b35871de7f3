/*
 * Checks the admin pages end to end through Site, reading results from the returned HTML (alert
 * text, final URL, links) and from the database through Site.Sql. Each test makes its own Site, so
 * no two tests share a session: Site.Admin logs in first, a bare new Site stays a visitor, and
 * Expired keeps a page but drops the session cookie. The password test changes the shared Admin
 * row and restores it in finally.
 */
using System.Text.RegularExpressions;

// Jobs 1 to 4: login, the home page, pages refusing a visitor, the password change.
public class AdminTests
{
    /// <summary>
    /// Pages show this text in a window.confirm, not an alert, so Site.Alert cannot read it.
    /// </summary>
    const string NoLogin = "你还没有登录或登录超时！";

    [Fact]
    public void LoginLandsOnHomePageAndWrongPasswordStays()
    {
        var site = new Site();
        site.Get("AdminLogin.aspx");
        site.Click("btn_submit", ("txtusername", "admin"), ("txtpassword", "wrong"));
        Assert.Equal("用户名或密码错误！", site.Alert);
        Assert.EndsWith("/Manager/AdminLogin.aspx", site.Url.AbsolutePath);

        // The same Site posts again from the page the failed login returned, and a right password
        // follows the redirect to the home page.
        site.Click("btn_submit", ("txtusername", "admin"), ("txtpassword", "admin"));
        Assert.EndsWith("/Manager/index.html", site.Url.AbsolutePath);
    }

    [Fact]
    public void HomePageLinksEveryPageAndEachOpens()
    {
        var site = Site.Admin();
        // Every href in document order; comparing the whole list also catches an extra or
        // reordered link.
        var links = Regex.Matches(site.Html, "href=\"([^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(["AddStudent.aspx", "ManagerStudentInfo.aspx", "ScoreManager.aspx", "ExcelReaderSScore.aspx",
            "shoufei.aspx", "StudentEnrollManager.aspx", "Tongji.aspx", "UpdateAdminPassword.aspx"], links);
        foreach (var link in links)
        {
            site.Get(link);
            Assert.True(site.Response.IsSuccessStatusCode, link);
            Assert.DoesNotContain(NoLogin, site.Html);
            Assert.Contains("<form", site.Html);
        }
    }

    [Theory]
    [InlineData("AddStudent.aspx"), InlineData("ManagerStudentInfo.aspx"), InlineData("StudentInfoLook.aspx?id=1")]
    [InlineData("StudentInfoUpdate.aspx"), InlineData("ScoreManager.aspx"), InlineData("ExcelReaderSScore.aspx")]
    [InlineData("StudentEnrollManager.aspx"), InlineData("Tongji.aspx"), InlineData("UpdateAdminPassword.aspx"), InlineData("shoufei.aspx")]
    public void PagesSendAVisitorToTheLogin(string page)
    {
        // A Site that never logged in has no session cookie, so each page must answer with the
        // confirm and a move to the login page.
        var html = new Site().Get(page);
        Assert.Contains("window.confirm('" + NoLogin + "')", html);
        Assert.Contains("window.location.href='../Manager/AdminLogin.aspx'", html);
    }

    // A browser whose session has ended posts a page's button back: it gets only the way to the login, and nothing changes.
    [Fact]
    public void PostBacksAfterTheSessionEndsChangeNothing()
    {
        Site.Sql("insert into StudentInfo(StudentID, StudentName, Phone, isbaoming) values ('4001', '过期', '4000', 1)");
        Site.Sql("insert into StudentScore(StudentID, Score) values ('4001', 50)");
        Site.Sql("insert into ShouFei(StudentID, jine) values ('4001', 10)");
        // One scalar joins every row of the three tables; equal before and after means no post
        // changed anything.
        const string data = "select (select group_concat(StudentID||StudentName||Phone||isbaoming) from StudentInfo)||"
            + "(select group_concat(StudentID||Score) from StudentScore)||(select group_concat(StudentID||jine) from ShouFei)";
        object before = Site.Sql(data);
        // Runs the query button when given, so rows with checkboxes are on the page, then returns
        // the page without the session.
        static Site Expired(string page, string query = null)
        {
            var site = Site.Admin();
            site.Get(page);
            if (query != null)
                site.Click(query, ("txtStudentID", "4001"), ("txtQueryStudentID", "4001"));
            return site.Expired();
        }
        var sites = new[] { Expired("AddStudent.aspx"), Expired("ManagerStudentInfo.aspx", "btn_submit"), Expired("ScoreManager.aspx", "btn_submit"),
            Expired("StudentEnrollManager.aspx", "btn_submit"), Expired("shoufei.aspx", "btn_query"), Expired("Tongji.aspx"),
            Expired("ExcelReaderSScore.aspx"), Expired("StudentInfoUpdate.aspx?pageCount=1&pageIndex=1&where=&select=0&id="
                + Site.Sql("select CID from StudentInfo where StudentID = '4001'")) };
        sites[0].Click("btn_addInfo", ("txtStudentID", "4002"));
        // Indexes 1 to 4 are the pages with a result grid; each ticks the first row's box, found
        // in the kept HTML.
        foreach (var site in sites[1..5])
            site.Click("btnDeleteSelect", (site.CheckBoxes[0], "on"));
        sites[5].Click("btn_reader");
        sites[6].Upload("btn_reader", "FileUp", "scores.xls", File.ReadAllBytes("data/scores.xls"));
        sites[7].Click("btn_UpdateInfo", ("txtPhone", "4444"));
        foreach (var site in sites)
        {
            Assert.Contains("window.confirm('" + NoLogin + "')", site.Html);
            Assert.DoesNotContain("<form", site.Html);
        }
        Assert.Equal(before, Site.Sql(data));
    }

    [Fact]
    public void PasswordChangesOnlyWithTheRightCurrentLogin()
    {
        // finally puts the password back even when an assertion fails, since other tests log in
        // with the default one through Site.Admin.
        try
        {
            var site = Site.Admin();
            site.Get("UpdateAdminPassword.aspx");
            site.Click("btn_reader", ("txtUsername", "admin"), ("txtPassword", "wrong"), ("txtnewPassword", "new1"), ("txtnewPasswordTow", "new1"));
            Assert.Equal("用户名或密码错误", site.Alert);
            Assert.Equal("admin", Site.Sql("select password from Admin where CID = 1"));

            site.Click("btn_reader", ("txtUsername", "admin"), ("txtPassword", "admin"), ("txtnewPassword", "new1"), ("txtnewPasswordTow", "new1"));
            Assert.Equal("密码已经修改!", site.Alert);
            // Fresh logins: the old password must now fail and the new one must reach the home
            // page.
            Assert.Equal("用户名或密码错误！", Site.Admin("admin").Alert);
            Assert.EndsWith("/Manager/index.html", Site.Admin("new1").Url.AbsolutePath);
        }
        finally
        {
            Site.Sql("update Admin set password = 'admin' where CID = 1");
        }
    }
}
