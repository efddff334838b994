/*
 * Checks that XmlDataAUD and XmlDataConfig, given a DataSet subclass type, create, extend, read
 * and delete rows of a typed XML file in the table Xmltable. Sm_Xml_Dome loads through plain
 * ReadXml.
 */
using System.Data;
using Britevex.Sm_Data;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A typed data set of a site's, as its schema tool writes one: it reads its own XML.
    /// </summary>
    public class Sm_Xml_Dome : DataSet
    {
        protected override void ReadXmlSerializable(System.Xml.XmlReader reader)
        {
            ReadXml(reader);
        }
    }

    public class TypedXmlTests
    {
        [Fact]
        public void TypedFileIsCreatedUpdatedAndReadWithItsClass()
        {
            Web.Request("http://localhost/a.aspx", "");
            // Deleting the file first makes the first add create it.
            System.IO.File.Delete(new Britevex.BasicConfig().MapFile() + "/typed.xml");
            XmlDataAUD add = new XmlDataAUD("/typed.xml", typeof(Sm_Xml_Dome));
            add["Text1"] = "one";
            add.ToAddNew();
            XmlDataAUD second = new XmlDataAUD("/typed.xml", typeof(Sm_Xml_Dome));
            second["Text1"] = "two";
            second.ToAddNew();
            XmlDataConfig data = new XmlDataConfig("/typed.xml", typeof(Sm_Xml_Dome));
            DataTable rows = data.Select().Tables["Xmltable"];
            Assert.Equal(new object[] { "one", "two" }, new[] { rows.Rows[0]["Text1"], rows.Rows[1]["Text1"] });
            // Rows get ids when added, and deleting by the first row's id leaves only the second.
            new XmlDataAUD("/typed.xml", typeof(Sm_Xml_Dome)).ToDelete("id='" + rows.Rows[0]["id"] + "'");
            Assert.Equal("two", data.Select().Tables["Xmltable"].Rows[0]["Text1"]);
        }
    }
}
