/*
 * Tests of the file-backed data classes. XmlDataConfig reads an XML file that XmlDataAUD changes,
 * TxtDataAUD, TextConfig and TxtData write and read a comma-separated text file, and
 * OfficeDataConfig derives a workbook name. Each XmlDataAUD gathers values through its indexer and
 * then applies one add, update or delete. The XmlDataConfig built first sees each change on its
 * next Select.
 */
using System.Data;
using System.IO;
using Britevex.Sm_Data;
using Xunit;

namespace Tests
{
    public class FileDataTests
    {
        [Fact]
        public void XmlRowsAreSelectedSortedAddedUpdatedAndDeleted()
        {
            Web.Request("http://localhost/a.aspx", "");
            string path = Web.File("xmldata/users.xml", "<xml><Data id=\"1\" name=\"b\" age=\"30\" /><Data id=\"2\" name=\"a\" age=\"20\" /></xml>");
            // The reader gets the path without a leading slash and the writers get it with one,
            // and both name the same file.
            XmlDataConfig data = new XmlDataConfig("xmldata/users.xml");
            Assert.Equal(2, data.Select().Tables[0].Rows.Count);
            Assert.Equal("a", data.Select("name ASC").Rows[0]["name"]);
            Assert.Equal("b", data.Sort("age > '25'", "name").Rows[0]["name"]);
            // Sorted by id descending, the rows are 2 then 1, so row 1 holds id 1.
            Assert.Equal("1", data.NewSelect.Sort("id DESC").Rows[1]["id"]);

            XmlDataAUD add = new XmlDataAUD("/xmldata/users.xml");
            add["name"] = "c";
            add["age"] = "40";
            add.ToAddNew();
            XmlDataAUD update = new XmlDataAUD("/xmldata/users.xml");
            update["name"] = "z";
            update.ToUpdates("id='1'");
            new XmlDataAUD("/xmldata/users.xml").ToDelete("id='2'");
            DataTable rows = data.Select("name");
            Assert.Equal(new[] { "c", "z" }, new[] { rows.Rows[0]["name"], rows.Rows[1]["name"] });
            Assert.Equal("40", rows.Rows[0]["age"]);
            // A field the file has not had yet is added with the row, the other rows kept; ids differ.
            XmlDataAUD more = new XmlDataAUD("/xmldata/users.xml");
            more["email"] = "d@mail.com";
            more.ToAddNew();
            rows = data.Select("id");
            // The row given only an email has no name, so its name is DBNull, and sorted by id it
            // comes last.
            Assert.Equal(new object[] { "z", "c", System.DBNull.Value }, new[] { rows.Rows[0]["name"], rows.Rows[1]["name"], rows.Rows[2]["name"] });
            Assert.NotEqual(rows.Rows[1]["id"], rows.Rows[2]["id"]);

            // With the file gone, the first add creates it holding just the new row.
            File.Delete(path);
            XmlDataAUD first = new XmlDataAUD("/xmldata/users.xml");
            first["name"] = "new";
            first.ToAddNew();
            Assert.Equal("new", data.Select().Tables[0].Rows[0]["name"]);
        }

        [Fact]
        public void TextFilesAreWrittenReadAsRowsAndDeleted()
        {
            Web.Request("http://localhost/a.aspx", "");
            new TxtDataAUD("txtdata.txt").ToAddNew("a,b,c\nd,e,f,g");
            // Select returns the text with a line end added after the last line.
            Assert.Equal("a,b,c\nd,e,f,g\n", new TextConfig("txtdata.txt").Select());
            DataTable all = new TxtData("txtdata.txt").Select().Convert;
            // The widest line, d,e,f,g, sets four columns.
            Assert.Equal(4, all.Columns.Count);
            Assert.Equal(new object[] { "d", "e", "f", "g" }, all.Rows[1].ItemArray);
            // Select(1) returns only the line at zero-based index 1.
            DataTable line = new TxtData("txtdata.txt").Select(1).Convert;
            Assert.Equal(new object[] { "d", "e", "f", "g" }, line.Rows[0].ItemArray);
            Web.File("txtdata.xml", "x");
            // A file not ending in .txt reads as an empty string.
            Assert.Equal("", new TextConfig("txtdata.xml").Select());
            new TxtDataAUD("txtdata.txt").ToDelete();
            Assert.False(File.Exists(Path.Combine(new Britevex.BasicConfig().MapFile(), "txtdata.txt")));
        }

        [Fact]
        public void OfficeDataConfigNamesTheWorkbookWithoutItsExtension()
        {
            OfficeDataConfig office = new OfficeDataConfig();
            // Everything from the first dot on is dropped, not just the extension.
            office.Data = "/data/book.2026.xls";
            Assert.Equal("/data/book", office.ToName);
        }
    }
}
