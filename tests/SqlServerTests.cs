/*
 * Tests of the SQL Server data classes, the pager and AjaxConfig against a TDS server run from a
 * Python script. xUnit builds a new instance for each test, so each test starts a server from the
 * seed, fakes a request to list.aspx with query page/1, and kills the server in Dispose. Most
 * tests construct DataBaseConfig.proc first, and the last two show the failure paths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using Britevex.Sm_Data;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SQL Server jobs against the stand-in in stubs/sqlserver, started anew for each test with
    /// the example site's seed on the port that tests/App.config names.
    /// </summary>
    public class SqlServerTests : IDisposable
    {
        readonly Process server;
        readonly StringWriter output;

        public SqlServerTests()
        {
            ProcessStartInfo start = new ProcessStartInfo("python3", "stubs/sqlserver/tds_server.py 14331 example/seed.sql");
            start.WorkingDirectory = Site.Root;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            // Blocks until the server writes its first line, so no query runs before it is
            // listening.
            server.StandardOutput.ReadLine();
            // The returned writer collects the response text that the failure tests inspect.
            // page/1 is the page number the pager reads.
            output = Web.Request("http://localhost/list.aspx", "page/1");
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
        }

        static string[] Column(DataTable table, string name)
        {
            // Reads one column of every row as strings, in row order, so asserts can compare
            // arrays.
            return table.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();
        }

        [Fact]
        public void MssqlDataConfigSelectsFiltersAndSorts()
        {
            new Britevex.DataBaseConfig.proc();
            MssqlDataConfig data = new MssqlDataConfig("article");
            Assert.Equal(7, data.Select().Tables[0].Rows.Count);
            // The seed gives one author ids 1, 3 and 5, and another author ids 2 and 6.
            Assert.Equal(new[] { "1", "3", "5" }, Column(data.Select("author='li'").Tables[0], "id"));
            Assert.Equal(new[] { "5", "3", "1" }, Column(data.Select("author='li'", "id DESC").Tables[0], "id"));
            Assert.Equal("7", Column(data.SortSelect("id DESC").Tables[0], "id")[0]);
            Assert.Equal(new[] { "6", "2" }, Column(data.SortSelect("author='wang'", "id DESC").Tables[0], "id"));
            Assert.Equal(new[] { "4", "7" }, Column(data.NewSelect.Sort("id IN (4, 7)", "id"), "id"));
            // This overload filters and sorts an already loaded DataSet in memory.
            Assert.Equal(new[] { "2", "6" }, Column(data.SortSelect(data.Select(), "author='wang'", "id"), "id"));
        }

        [Fact]
        public void MssqlAUDAddsUpdatesAndDeletesRows()
        {
            new Britevex.DataBaseConfig.proc();
            MssqlAUD add = new MssqlAUD("article");
            add["title"] = "新文章";
            add["author"] = "zhou";
            add.ToAddNew();
            MssqlAUD update = new MssqlAUD("article");
            update["title"] = "改过";
            update.ToUpDate("author='zhou'");
            new MssqlAUD("article").ToDelete("id=1");
            DataTable rows = new MssqlDataConfig("article").SortSelect("id").Tables[0];
            // id 1 is gone, and the added row got id 8, the next after the seed's 7.
            Assert.Equal(new[] { "2", "3", "4", "5", "6", "7", "8" }, Column(rows, "id"));
            Assert.Equal("改过", rows.Rows[6]["title"]);
        }

        [Fact]
        public void DataConfigAndDataAUDFollowMyDateConfig()
        {
            new Britevex.DataBaseConfig.proc();
            DataAUD add = new DataAUD("SM_USER");
            add["SM_USER"] = "zhao";
            add["email"] = "zhao@mail.com";
            add.ToAddNew();
            DataAUD update = new DataAUD("SM_USER");
            update["email"] = "new@mail.com";
            update.ToUpDate("SM_USER='zhao'");
            new DataAUD("SM_USER").ToDelete("SM_USER='admin'");
            // The seed's admin row is deleted, and the added user is kept.
            Assert.Equal(new[] { "li", "zhao" }, Column(new DataConfig("SM_USER").Select().Tables[0], "SM_USER"));
            Assert.Equal(new[] { "zhao", "li" }, Column(new DataConfig("SM_USER").Select("id DESC").Tables[0], "SM_USER"));
            // This two-argument Select returns a DataTable, and the empty sort keeps the default
            // order.
            Assert.Equal(new[] { "new@mail.com" }, Column(new DataConfig("SM_USER").Select("SM_USER='zhao'", ""), "email"));
            DataSet all = new DataConfig("SM_USER").Select();
            Assert.Equal(new[] { "zhao", "li" }, Column(new DataConfig().SortSelect(all, "SM_USER DESC"), "SM_USER"));
            Assert.Equal(new[] { "li" }, Column(new DataConfig().SortSelect(all, "SM_USER='li'", ""), "SM_USER"));
        }

        [Fact]
        public void PageListPagesTheTable()
        {
            new Britevex.DataBaseConfig.proc();
            MyJs.PageList pager = new MyJs.PageList();
            // Seven rows at three per page make three pages. The request's page/1 is the
            // zero-based second page, rows 4 to 6.
            pager.PageFun("list.aspx?", "id", "", 3, "article");
            Assert.Equal(new[] { "4", "5", "6" }, Column(pager.PageListdData.Tables[0], "id"));
            StringWriter html = new StringWriter();
            pager.RenderControl(new HtmlTextWriter(html));
            // Links carry zero-based numbers: first and previous point to page/0, and next and
            // last point to page/2.
            Assert.Equal("<span><div><ul><li>总共7条</li><li>3 页</li><li>每页3条</li><li>第2页</li>"
                + "<li><a href='list.aspx?page/0 '>首页</a></li><li><a href='list.aspx?page/0'>上一页</a></li>"
                + "<li><a href='list.aspx?page/2'>下一页</a></li><li><a href='list.aspx?page/2'>末页</a></li></ul></div></span>", html.ToString());
            MyJs.PageList quoted = new MyJs.PageList();
            // Three rows match the filter, which at two per page makes two pages, so page/1 holds
            // only id 5.
            quoted.PageFun("list.aspx?", "id", "author='li'", 2, "article");
            Assert.Equal(new[] { "5" }, Column(quoted.PageListdData.Tables[0], "id"));
            html = new StringWriter();
            quoted.RenderControl(new HtmlTextWriter(html));
            Assert.Contains("<li>总共3条</li><li>2 页</li>", html.ToString());
            MyJs.PageList doubleQuoted = new MyJs.PageList();
            // A double-quoted string inside the literal still runs and gives the same page as no
            // filter.
            doubleQuoted.PageFun("list.aspx?", "id", "title<>'say \"hi\"'", 3, "article");
            Assert.Equal(new[] { "4", "5", "6" }, Column(doubleQuoted.PageListdData.Tables[0], "id"));
        }

        [Fact]
        public void CheckUsernameLooksTheNameUp()
        {
            new Britevex.DataBaseConfig.proc();
            Assert.Equal("用户名已被占用", new Britevex.AjaxConfig().CheckUsername("li"));
            // A name holding quotes and OR matches no row, so it is reported as available.
            Assert.Equal("可以使用", new Britevex.AjaxConfig().CheckUsername("li' OR '1'='1"));
        }

        [Fact]
        public void AFailedQueryInstallsTheProceduresAndReloads()
        {
            // Without proc, the query fails, Select returns null and a reload script is written,
            // and the next Select succeeds.
            Assert.Null(new MssqlDataConfig("article").Select());
            HttpContext.Current.Response.Flush();
            Assert.Contains("location.reload();", output.ToString());
            Assert.Equal(7, new MssqlDataConfig("article").Select().Tables[0].Rows.Count);
        }

        [Fact]
        public void AQueryThatFailsOnceTheProceduresAreThereReportsItsError()
        {
            new Britevex.DataBaseConfig.proc();
            // Once the procedures exist, a failing query returns null and writes an Err heading
            // with the server's message.
            Assert.Null(new MssqlDataConfig("missing").Select());
            HttpContext.Current.Response.Flush();
            Assert.Contains("<font size=5><b>Err</b></font><br>", output.ToString());
            Assert.Contains("no such table: missing", output.ToString());
        }
    }
}
