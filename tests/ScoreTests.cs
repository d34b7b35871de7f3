// Jobs 10 and 11: scores (query, edit, delete, paging) and their import from Excel with the template's download.
public class ScoreTests
{
    static Site Query(string id)
    {
        var site = Site.Admin();
        site.Get("ScoreManager.aspx");
        site.Click("btn_submit", ("txtStudentID", id));
        return site;
    }

    [Fact]
    public void QueryPagesAndDeleteRemovesOnlyTheTickedScores()
    {
        // Scores 60 to 71 for one student: ten on page 1, then 70 and 71 on page 2.
        for (int i = 0; i < 12; i++)
            Site.Sql($"insert into StudentScore(StudentID, Score) values ('8001', {60 + i})");
        var site = Query("8001");
        Assert.Equal(10, site.CheckBoxes.Length);
        site.Command("2");
        Assert.Equal(2, site.CheckBoxes.Length);
        Assert.Contains("<td>8001</td><td>70</td>", site.Html);
        Assert.Contains("<td>8001</td><td>71</td>", site.Html);

        var boxes = site.CheckBoxes;
        // The second box on page 2 belongs to 71, so only that score goes.
        site.Click("btnDeleteSelect", (boxes[1], "on"));
        Assert.Equal("已经删除所有选中项!", site.Alert);
        Assert.Equal(11L, Site.Sql("select count(*) from StudentScore where StudentID = '8001'"));
        Assert.Equal(0L, Site.Sql("select count(*) from StudentScore where Score = 71"));
        // Delete with nothing ticked must still succeed, show no alert and delete nothing.
        site.Click("btnDeleteSelect");
        Assert.True(site.Response.IsSuccessStatusCode);
        Assert.Equal("", site.Alert);
        Assert.Equal(11L, Site.Sql("select count(*) from StudentScore where StudentID = '8001'"));
        Assert.True(Query("").CheckBoxes.Length > 0);
    }

    [Fact]
    public void EditStoresAValidScoreRefusesAnInvalidOneAndCancels()
    {
        Site.Sql("insert into StudentScore(StudentID, Score) values ('8100', 70)");
        var site = Query("8100");
        site.Command("编辑");
        // In the edit row ctl00 is the StudentID box and ctl01 the score box; a non-numeric score
        // is refused and 70 stays stored.
        site.Command("更新", 0, ("view_Score$ctl02$ctl01", "八十"));
        Assert.Equal("错误！请输入有效的值", site.Alert);
        Assert.Equal(70.0, Site.Sql("select Score from StudentScore where StudentID = '8100'"));

        // Cancel leaves edit mode, so the row shows plain cells again, followed by its links.
        site.Command("取消");
        Assert.Contains("<td>8100</td><td>70</td><td><a", site.Html);

        site.Command("编辑");
        // Both boxes are saved: the row moves from 8100 to 8101 with score 88.5.
        site.Command("更新", 0, ("view_Score$ctl02$ctl00", "8101"), ("view_Score$ctl02$ctl01", "88.5"));
        Assert.Equal("修改成功", site.Alert);
        Assert.Equal(88.5, Site.Sql("select Score from StudentScore where StudentID = '8101'"));
        Assert.Equal(0L, Site.Sql("select count(*) from StudentScore where StudentID = '8100'"));
    }

    [Fact]
    public void ImportAddsTheSheetsRowsAndRefusesNoFileOrAnotherKind()
    {
        var site = Site.Admin();
        site.Get("ExcelReaderSScore.aspx");
        // An empty file name with no bytes counts as no file chosen.
        site.Upload("btn_reader", "FileUp", "", []);
        Assert.Equal("请选择要上传的文件！", site.Alert);
        // The extension decides: a .txt holding a valid score line is refused, and none of the
        // three IDs gets a row.
        site.Upload("btn_reader", "FileUp", "scores.txt", "7001,81"u8.ToArray());
        Assert.Equal("文件格式不符，可以上传的文件格式为：.xls", site.Alert);
        Assert.Equal(0L, Site.Sql("select count(*) from StudentScore where StudentID in ('7001', '7002', '7003')"));

        site.Upload("btn_reader", "FileUp", "scores.xls", File.ReadAllBytes("data/scores.xls"));
        Assert.Equal("已经成功导入", site.Alert);
        // The three sheet rows come back in insertion order by CID; the scores are SQLite reals,
        // so 81 reads 81.0.
        Assert.Equal("7001:81.0,7002:92.5,7003:60.0", Site.Sql(
            "select group_concat(StudentID||':'||Score) from (select * from StudentScore where StudentID in ('7001', '7002', '7003') order by CID)"));
    }

    [Fact]
    public void TemplateDownloadsAsAnAttachment()
    {
        var site = Site.Admin();
        site.Get("ExcelReaderSScore.aspx");
        // The template link is a postback answered with the file as an attachment, compared byte
        // for byte with the copy in the source tree.
        site.Command("下载模板");
        Assert.Equal("attachment; filename=StudentScore.xls", string.Join(",", site.Response.Content.Headers.GetValues("Content-Disposition")));
        Assert.Equal(File.ReadAllBytes("../../../../src/Manager/Template/StudentScore.xls"), site.Response.Content.ReadAsByteArrayAsync().Result);
    }
}
