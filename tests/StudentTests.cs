/*
 * Exercises the student pages: adding, querying with the pager, deleting ticked rows, viewing,
 * editing, several admins at once, and the shared script run in Node. Tests seed StudentInfo
 * directly with their own ID ranges and names, so a query by name finds only their rows. They then
 * check pages through Site and stored values through Site.Sql. The edit test checks that saving
 * returns to the same filtered list and page.
 */
using System.Diagnostics;

// Jobs 5 to 9: add a student, query with paging, delete the ticked ones, view and edit one; the pages' client script.
public class StudentTests
{
    /// <summary>
    /// Every add-form field; the remark holds a line break to check it is stored as sent.
    /// </summary>
    static readonly (string, string)[] NewStudent = [("txtStudentID", "5001"), ("txtName", "李四"), ("ddlSex", "女"),
        ("txtShengri", "2000-01-02"), ("txtCollegeID", "C5"), ("txtjiguan", "北京"), ("txthkAddress", "北京市海淀区"),
        ("txtPhone", "010-6000"), ("txtsuoji", "13900000000"), ("txtbeizhu", "第一行\n第二行")];

    /// <summary>
    /// Inserts count students with consecutive IDs starting at from, each with the given name,
    /// college C9 and sex 男.
    /// </summary>
    static void Students(string name, int from, int count)
    {
        for (int id = from; id < from + count; id++)
            Site.Sql($"insert into StudentInfo(StudentID, StudentName, CollegeID, Sex) values ('{id}', '{name}', 'C9', '男')");
    }

    static Site Query(string id, string name)
    {
        var site = Site.Admin();
        site.Get("ManagerStudentInfo.aspx");
        site.Click("btn_submit", ("txtStudentID", id), ("txtStudentName", name));
        return site;
    }

    [Fact]
    public void AddStudentStoresEveryFieldAndRefusesADuplicateID()
    {
        var site = Site.Admin();
        site.Get("AddStudent.aspx");
        site.Click("btn_addInfo", NewStudent);
        Assert.Equal("已经新的学生！", site.Alert);
        // One scalar joins every column with |: the password is stored as the StudentID and
        // isbaoming starts at 0.
        Assert.Equal("5001|5001|C5|李四|女|2000-01-02|北京|北京市海淀区|010-6000|13900000000|第一行\n第二行|0", Site.Sql(
            "select StudentID||'|'||SPassword||'|'||CollegeID||'|'||StudentName||'|'||Sex||'|'||birthday||'|'||Jiguan||'|'||HkAddress||'|'||Phone||'|'||Shouji||'|'||Beizhu||'|'||isbaoming from StudentInfo where StudentID = '5001'"));

        // Same fields but a new name; the repeated ID must be refused and leave one row.
        site.Click("btn_addInfo", [.. NewStudent, ("txtName", "王五")]);
        Assert.Equal("已经存在该学号的学生 无法输入!", site.Alert);
        Assert.Equal(1L, Site.Sql("select count(*) from StudentInfo where StudentID = '5001'"));
    }

    [Fact]
    public void QueryFindsByIDByNameByBothOrAllAndPages()
    {
        Students("分页", 6001, 12);
        Students("查询", 6100, 1);
        var site = Query("6100", "");
        Assert.Single(site.CheckBoxes);
        Assert.Contains("<td>6100</td><td>查询</td>", site.Html);

        Assert.Single(Query("6001", "分页").CheckBoxes);
        // ID and name must both match, so 6001 with the other name finds nothing.
        Assert.Empty(Query("6001", "查询").CheckBoxes);

        site = Query("", "");
        long all = (long)Site.Sql("select count(*) from StudentInfo");
        Assert.Equal(10, site.CheckBoxes.Length);
        // This is the pager link for the last page: with 23 rows, (23 + 9) / 10 = 3. At least 13
        // rows exist, so it is a link, not the current-page span.
        Assert.Contains($">{(all + 9) / 10}</a>", site.Html);

        site = Query("", "分页");
        Assert.Equal(10, site.CheckBoxes.Length);
        site.Command("2");
        // Page 2 of the twelve 分页 rows holds 6011 and 6012, and the current page number is a span.
        Assert.Equal(2, site.CheckBoxes.Length);
        Assert.Contains("<td>6011</td>", site.Html);
        Assert.Contains("<td>6012</td>", site.Html);
        Assert.Contains("<span>2</span>", site.Html);
    }

    [Fact]
    public void DeleteRemovesOnlyTheTickedStudents()
    {
        Students("删除", 7101, 3);
        var site = Query("", "删除");
        var boxes = site.CheckBoxes;
        // Ticking the first and third of three rows keeps only 7102, both in the table and in the
        // list shown after the delete.
        site.Click("btnDeleteSelect", (boxes[0], "on"), (boxes[2], "on"));
        Assert.Equal("已删除所有选中项", site.Alert);
        Assert.Equal("7102", Site.Sql("select group_concat(StudentID) from StudentInfo where StudentName = '删除'"));
        Assert.Single(site.CheckBoxes);
        Assert.Contains("<td>7102</td>", site.Html);
    }

    [Fact]
    public void SelectOpensTheStudentsPage()
    {
        Site.Sql("insert into StudentInfo(StudentID, StudentName, Sex, CollegeID, birthday, Jiguan, HkAddress, Phone, Shouji, Beizhu) values ('7201', '查看', '女', 'C7', '1999-09-09', '上海', '上海市', '021-1', '138', '好学生')");
        var site = Query("7201", "");
        // The link posts back and ends on the view page with the row's CID as id.
        site.Command("查看");
        Assert.Equal("/Manager/StudentInfoLook.aspx", site.Url.AbsolutePath);
        Assert.Equal("?id=" + Site.Sql("select CID from StudentInfo where StudentID = '7201'"), site.Url.Query);
        foreach (var value in new[] { "7201", "查看", "女", "C7", "1999-09-09", "上海", "上海市", "021-1", "138" })
            Assert.Contains($"value=\"{value}\"", site.Html);
        Assert.Contains("好学生</textarea>", site.Html);
    }

    [Fact]
    public void EditStoresTheChangeAndReturnsToTheSameQueryAndPage()
    {
        Students("修改", 7301, 12);
        var site = Query("", "修改");
        site.Command("2");
        // On page 2 the first row is 7311, since 7301 to 7310 fill page 1; the edit page shows its
        // ID and selected sex.
        site.Command("修改");
        Assert.Equal("/Manager/StudentInfoUpdate.aspx", site.Url.AbsolutePath);
        Assert.Contains("value=\"7311\"", site.Html);
        Assert.Contains("<option selected=\"selected\" value=\"男\">", site.Html);

        site.Click("btn_UpdateInfo", ("txtPhone", "8888"), ("txtName", "修改"));
        // Saving goes back to the list filtered by 修改 and still on page 2.
        Assert.Equal("/Manager/ManagerStudentInfo.aspx", site.Url.AbsolutePath);
        Assert.Equal("8888", Site.Sql("select Phone from StudentInfo where StudentID = '7311'"));
        Assert.Equal(2, site.CheckBoxes.Length);
        Assert.Contains("<td>7311</td>", site.Html);
        Assert.Contains("<span>2</span>", site.Html);

        site.Command("修改");
        // The row is deleted behind the page, so the save updates nothing and must say so.
        Site.Sql("delete from StudentInfo where StudentID = '7311'");
        site.Click("btn_UpdateInfo");
        Assert.Equal("错误!没用对应的数据被修改!", site.Alert);

        // A name containing & must survive the trip to the edit page and back as the list's
        // filter.
        Site.Sql("insert into StudentInfo(StudentID, StudentName) values ('7320', 'Tom&Jerry')");
        site = Query("", "Tom&Jerry");
        site.Command("修改");
        site.Click("btn_UpdateInfo", ("txtPhone", "7777"));
        Assert.Equal("/Manager/ManagerStudentInfo.aspx", site.Url.AbsolutePath);
        Assert.Single(site.CheckBoxes);
        Assert.Contains("<td>7320</td>", site.Html);
    }

    [Fact]
    public void AdminsQueryingAtOnceEachGetTheirOwnStudent()
    {
        Students("同时", 7401, 8);
        // Eight admins each query their own ID three times at once; a page showing another admin's
        // row fails the Contains.
        Parallel.For(0, 8, new ParallelOptions { MaxDegreeOfParallelism = 8 }, i =>
        {
            for (int n = 0; n < 3; n++)
                Assert.Contains($"<td>{7401 + i}</td><td>同时</td>", Query($"{7401 + i}", "").Html);
        });
    }

    // DoCheck ticks or clears every CheckBox1; MaxLengthCheck cuts the 备注 text at 3000 characters.
    [Fact]
    public void ClientScriptSelectsAllAndLimitsTheRemark()
    {
        var site = Site.Admin();
        site.Get("AddStudent.aspx");
        Assert.Contains("onKeyUp=\"MaxLengthCheck(&#39;txtbeizhu&#39;,3000);\"", site.Html);
        site.Get("ManagerStudentInfo.aspx");
        Assert.Contains("onclick =\"DoCheck(&#39;allSelect&#39;);\"", site.Html);
        Assert.Contains("<script type=\"text/javascript\" src=\"Manager.js\"></script>", site.Html);

        // Fetches Manager.js and runs it in Node against a fake document: the select-all box, a
        // 3005-character remark and four inputs, two of them grid checkboxes.
        string script = new HttpClient().GetStringAsync(Site.Root + "Manager.js").Result;
        var node = Process.Start(new ProcessStartInfo("node") { RedirectStandardInput = true, RedirectStandardOutput = true });
        node.StandardInput.Write(script + """
            var all = { checked: true }, remark = { value: "x".repeat(3005) };
            var inputs = [{ type: "checkbox", name: "ViewStudentInfo$ctl02$CheckBox1" }, { type: "checkbox", name: "ViewStudentInfo$ctl03$CheckBox1" },
                { type: "checkbox", name: "other" }, { type: "text", name: "txtStudentID" }];
            var document = { getElementById: id => id == "allSelect" ? all : remark, getElementsByTagName: () => inputs };
            DoCheck("allSelect");
            var ticked = inputs.map(i => !!i.checked).join();
            all.checked = false;
            DoCheck("allSelect");
            MaxLengthCheck("txtbeizhu", 3000);
            console.log(ticked + " " + inputs.map(i => !!i.checked).join() + " " + remark.value.length);
            """);
        node.StandardInput.Close();
        // Select-all ticks only the two CheckBox1 inputs and clearing it clears them; the remark
        // is cut from 3005 to 3000.
        Assert.Equal("true,true,false,false false,false,false,false 3000", node.StandardOutput.ReadToEnd().Trim());
    }
}
