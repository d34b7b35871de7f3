using System.Text.RegularExpressions;

// Jobs 1 to 4: login, the home page, pages refusing a visitor, the password change.
public class AdminTests
{
    const string NoLogin = "你还没有登录或登录超时！";

    [Fact]
    public void LoginLandsOnHomePageAndWrongPasswordStays()
    {
        var site = new Site();
        site.Get("AdminLogin.aspx");
        site.Click("btn_submit", ("txtusername", "admin"), ("txtpassword", "wrong"));
        Assert.Equal("用户名或密码错误！", site.Alert);
        Assert.EndsWith("/Manager/AdminLogin.aspx", site.Url.AbsolutePath);

        site.Click("btn_submit", ("txtusername", "admin"), ("txtpassword", "admin"));
        Assert.EndsWith("/Manager/index.html", site.Url.AbsolutePath);
    }

    [Fact]
    public void HomePageLinksEveryPageAndEachOpens()
    {
        var site = Site.Admin();
        var links = Regex.Matches(site.Html, "href=\"([^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(["AddStudent.aspx", "ManagerStudentInfo.aspx", "ScoreManager.aspx", "ExecalReaderSScore.aspx",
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
    [InlineData("StudentInfoUpdate.aspx"), InlineData("ScoreManager.aspx"), InlineData("ExecalReaderSScore.aspx")]
    [InlineData("StudentEnrollManager.aspx"), InlineData("Tongji.aspx"), InlineData("UpdateAdminPassword.aspx")]
    public void PagesSendAVisitorToTheLogin(string page)
    {
        var html = new Site().Get(page);
        Assert.Contains("window.confirm('" + NoLogin + "')", html);
        Assert.Contains("window.location.href='../Manager/AdminLogin.aspx'", html);
    }

    [Fact]
    public void PasswordChangesOnlyWithTheRightCurrentLogin()
    {
        try
        {
            var site = Site.Admin();
            site.Get("UpdateAdminPassword.aspx");
            site.Click("btn_reader", ("txtUsername", "admin"), ("txtPassword", "wrong"), ("txtnewPassword", "new1"), ("txtnewPasswordTow", "new1"));
            Assert.Equal("用户名或密码错误", site.Alert);
            Assert.Equal("admin", Site.Sql("select password from Admin where CID = 1"));

            site.Click("btn_reader", ("txtUsername", "admin"), ("txtPassword", "admin"), ("txtnewPassword", "new1"), ("txtnewPasswordTow", "new1"));
            Assert.Equal("密码已经修改!", site.Alert);
            Assert.Equal("用户名或密码错误！", Site.Admin("admin").Alert);
            Assert.EndsWith("/Manager/index.html", Site.Admin("new1").Url.AbsolutePath);
        }
        finally
        {
            Site.Sql("update Admin set password = 'admin' where CID = 1");
        }
    }
}
