// Jobs 12 to 14: fees, enrolment and the statistics per college.
public class OfficeTests
{
    /// <summary>
    /// Queries the fees page for one StudentID; an empty ID still returns rows, as checked below.
    /// </summary>
    static Site Fees(string id)
    {
        var site = Site.Admin();
        site.Get("shoufei.aspx");
        site.Click("btn_query", ("txtQueryStudentID", id));
        return site;
    }

    [Fact]
    public void FeeIsCreatedThenToppedUpAndAnUnknownStudentIsRefused()
    {
        // Only 9101 exists, so a fee for 9199 must be refused and no row for it stored.
        Site.Sql("insert into StudentInfo(StudentID, StudentName) values ('9101', '收费')");
        var site = Site.Admin();
        site.Get("shoufei.aspx");
        site.Click("btn_submit", ("txtStudentID", "9199"), ("txtJine", "100"));
        Assert.Equal("当你没有该学号的学生!", site.Alert);
        site.Click("btn_submit", ("txtStudentID", "9101"), ("txtJine", "100"));
        Assert.Equal("已新增新的收费!", site.Alert);
        // A second payment adds to the student's existing row: 100 plus 50.5 leaves the single row
        // 9101:150.5.
        site.Click("btn_submit", ("txtStudentID", "9101"), ("txtJine", "50.5"));
        Assert.Equal("该学生金额已经冲值!", site.Alert);
        Assert.Equal("9101:150.5", Site.Sql("select group_concat(StudentID||':'||jine) from ShouFei where StudentID in ('9101', '9199')"));

        site = Fees("9101");
        Assert.Single(site.CheckBoxes);
        Assert.Contains("<td>9101</td><td>150.5</td>", site.Html);
    }

    [Fact]
    public void FeesQueryPagesEditAndDeleteTheTickedRows()
    {
        // Twelve fees, 100 to 111, for one student fill page 1 with ten rows and page 2 with 110
        // and 111.
        for (int i = 0; i < 12; i++)
            Site.Sql($"insert into ShouFei(StudentID, jine) values ('9150', {100 + i})");
        Assert.True(Fees("").CheckBoxes.Length > 0);
        var site = Fees("9150");
        Assert.Equal(10, site.CheckBoxes.Length);
        site.Command("2");
        Assert.Equal(2, site.CheckBoxes.Length);
        Assert.Contains("<td>9150</td><td>111</td>", site.Html);

        site.Command("编辑");
        // viewShoufei$ctl02$ctl00 is the edit box of the first row on the page; a non-number is
        // refused, then 300 is stored for that row.
        site.Command("更新", 0, ("viewShoufei$ctl02$ctl00", "一百"));
        Assert.Equal("错误 可能是输入无效的值", site.Alert);
        site.Command("更新", 0, ("viewShoufei$ctl02$ctl00", "300"));
        Assert.Equal("修改成功", site.Alert);
        Assert.Contains("<td>9150</td><td>300</td>", site.Html);
        // Only one row holds 300, so the update touched just the edited row.
        Assert.Equal(1L, Site.Sql("select count(*) from ShouFei where jine = 300"));

        var boxes = site.CheckBoxes;
        // After the edit, page 2 shows 300 and 111; ticking the second box removes only 111,
        // leaving eleven rows.
        site.Click("btnDeleteSelect", (boxes[1], "on"));
        Assert.Equal("已删除所有选中项！", site.Alert);
        Assert.Equal(11L, Site.Sql("select count(*) from ShouFei where StudentID = '9150'"));
        Assert.Equal(0L, Site.Sql("select count(*) from ShouFei where jine = 111"));
    }

    [Fact]
    public void EnrolmentListsSignedUpStudentsAndClearsTheTickedOnes()
    {
        Site.Sql("insert into StudentInfo(StudentID, StudentName, isbaoming) values ('9301', '报名甲', 1)");
        Site.Sql("insert into StudentInfo(StudentID, StudentName, isbaoming) values ('9302', '报名乙', 1)");
        Site.Sql("insert into StudentInfo(StudentID, StudentName, isbaoming) values ('9303', '报名丙', 0)");
        var site = Site.Admin();
        site.Get("StudentEnrollManager.aspx");
        site.Click("btn_submit", ("txtStudentID", ""), ("txtStudentName", ""));
        Assert.Contains(">9301</td>", site.Html);
        Assert.Contains(">9302</td>", site.Html);
        Assert.DoesNotContain(">9303</td>", site.Html);
        // Compared with the database count rather than with two, because the list shows every
        // signed-up student in the table.
        Assert.Equal(Site.Sql("select count(*) from StudentInfo where isbaoming = 1"), (long)site.CheckBoxes.Length);

        site.Click("btn_submit", ("txtStudentID", "9302"));
        Assert.Single(site.CheckBoxes);
        Assert.Contains(">9302</td>", site.Html);
        site.Click("btn_submit", ("txtStudentID", ""), ("txtStudentName", "报名甲"));
        Assert.Single(site.CheckBoxes);
        Assert.Contains(">9301</td>", site.Html);

        // Clearing resets isbaoming to 0 instead of deleting the student: the check below still
        // finds 9301, now with 0.
        site.Click("btnDeleteSelect", (site.CheckBoxes[0], "on"));
        Assert.Equal("已删除所有选中项!", site.Alert);
        Assert.Empty(site.CheckBoxes);
        Assert.Equal("9301:0,9302:1,9303:0", Site.Sql(
            "select group_concat(StudentID||':'||isbaoming) from (select * from StudentInfo where StudentID like '930_' order by StudentID)"));
    }

    [Fact]
    public void StatisticsCountStudentsPerCollege()
    {
        // Three rows share one StudentID across two colleges; the page counts rows per CollegeID,
        // so 统计甲 shows 2.
        foreach (var college in new[] { "统计甲", "统计甲", "统计乙" })
            Site.Sql($"insert into StudentInfo(StudentID, CollegeID) values ('9400', '{college}')");
        var site = Site.Admin();
        site.Get("Tongji.aspx");
        site.Click("btn_reader");
        Assert.Contains("<td>统计甲</td><td>2</td>", site.Html);
        Assert.Contains("<td>统计乙</td><td>1</td>", site.Html);
    }
}
