/*
 * Adds, updates and deletes records in an XML file whose path is BasicConfig.MapFile() followed by
 * the document name. Column/value pairs set through the indexer are applied to a new record or to
 * the records that match. ToAddNew first tries to add a DataRow through a DataSet read of the
 * file. If that throws, it falls back to XmlDocument editing. With no type given, it appends a
 * Data element under an xml root. With a type given and no file, it creates a seed Sm_Xml_Dome
 * document and fills its single row through ToUpdates. Each new record gets an id built from
 * DateTime.Now in the format yyyy-MM-dd HH:mm:ss.fffffff.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Xml;
namespace Britevex.Sm_Data
{
    public class XmlDataAUD
    {
        string Xml_Sql = null;
        Type _ClassName = null;
        /// <summary>
        /// A null XmlResolver stops Load from resolving external references such as DTDs.
        /// </summary>
        XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
        /// <summary>
        /// Each entry is {column, value}, applied in the order it was set.
        /// </summary>
        List<string[]> Pages = new List<string[]>();
        public XmlDataAUD()
        { }
        public XmlDataAUD(string Document, Type ClassName)
        {
            Xml_Sql = Document;
            _ClassName = ClassName;
        }
        public XmlDataAUD(string Document)
        {
            Xml_Sql = Document;
        }
        public string this[string index]
        {
            set { Pages.Add(new string[2] { index, value.ToString() }); }
        }
        public void ToAddNew()
        {
            Sm_Data.XmlDataConfig xml = new Sm_Data.XmlDataConfig(Xml_Sql);
            try
            {

                DataSet Ds = xml.Select();
                // NewRow uses the schema read from the file, so an id column and every key set
                // through the indexer must already exist. Otherwise the assignment throws and the
                // catch path runs.
                DataRow Dr = Ds.Tables[0].NewRow();
                Dr["id"] = new Britevex.BasicConfig().TransformationDate(DateTime.Now, "yyyy-MM-dd HH:mm:ss.fffffff");
                for (int i = 0; i <= Pages.Count - 1; i++)
                {
                    string[] page = Pages[i];
                    Dr[page[0]] = page[1];
                }
                Ds.Tables[0].Rows.Add(Dr);
                // WriteXml rewrites the whole file from the DataSet, including the new row.
                Ds.WriteXml(new Britevex.BasicConfig().MapFile() + Xml_Sql);

            }
            catch
            {
                if (_ClassName == null)
                {
                    // A missing file starts from an empty xml root element.
                    if (System.IO.File.Exists(new Britevex.BasicConfig().MapFile() + Xml_Sql))
                        xmlDoc.Load(new Britevex.BasicConfig().MapFile() + Xml_Sql);
                    else
                        xmlDoc.LoadXml("<xml></xml>");
                    XmlNode root = xmlDoc.SelectSingleNode("xml");
                    XmlElement elmchild = xmlDoc.CreateElement("Data");
                    elmchild.SetAttribute("id", new Britevex.BasicConfig().TransformationDate(DateTime.Now, "yyyy-MM-dd HH:mm:ss.fffffff"));
                    for (int i = 0; i <= Pages.Count - 1; i++)
                    {
                        string[] page = Pages[i];
                        // Each pair becomes an attribute of the new Data element, not a child
                        // element, so this file uses a different layout from the DataSet path.
                        elmchild.SetAttribute(page[0], page[1]);
                    }
                    root.AppendChild(elmchild);
                    xmlDoc.Save(new Britevex.BasicConfig().MapFile() + Xml_Sql);
                }
                else
                {
                    if (System.IO.File.Exists(new Britevex.BasicConfig().MapFile() + Xml_Sql))
                        throw;
                    string id = new Britevex.BasicConfig().TransformationDate(DateTime.Now, "yyyy-MM-dd HH:mm:ss.fffffff");
                    // Seeds the file with one Xmltable row that carries the id and four empty
                    // elements, Text1 to Text4. That row is then updated with the collected pairs
                    // by matching its id.
                    xmlDoc.LoadXml("<Sm_Xml_Dome><Xmltable id='" + id + "'><Text1/><Text2/><Text3/><Text4/></Xmltable></Sm_Xml_Dome>");
                    xmlDoc.Save(new Britevex.BasicConfig().MapFile() + Xml_Sql);
                    ToUpdates("id='" + id + "'");
                }
            }
        }
        public void ToDelete(string Inquiry)
        {
            xmlDoc.Load(new Britevex.BasicConfig().MapFile() + Xml_Sql);
            XmlNode root, elmchild;
            if (_ClassName != null)
            {
                root = xmlDoc.SelectSingleNode("Sm_Xml_Dome");
                // Inquiry is placed inside an XPath attribute predicate: id='x' gives
                // //Xmltable[@id='x']. SelectSingleNode returns only the first match, and
                // RemoveChild needs that match to be a direct child of the root.
                elmchild = xmlDoc.SelectSingleNode("//Xmltable[@" + Inquiry + "]");
            }
            else
            {
                root = xmlDoc.SelectSingleNode("xml");
                elmchild = xmlDoc.SelectSingleNode("//Data[@" + Inquiry + "]");
            }
            // When nothing matches, the file is left unwritten.
            if (elmchild != null)
            {
                root.RemoveChild(elmchild);
                xmlDoc.Save(new Britevex.BasicConfig().MapFile() + Xml_Sql);
            }
        }
        public void ToUpdates(string Inquiry)
        {
            DataSet Ds = new DataSet();
            Ds.ReadXml(new Britevex.BasicConfig().MapFile() + Xml_Sql);
            // Here Inquiry is a DataTable.Select filter, not XPath, such as id='x'. Every matching
            // row in the first table is updated with all the pairs.
            DataRow[] drs = Ds.Tables[0].Select(Inquiry.ToString());
            foreach (DataRow dr in drs)
            {
                dr.BeginEdit();
                for (int i = 0; i <= Pages.Count - 1; i++)
                {
                    string[] page = Pages[i];
                    dr[page[0]] = page[1];
                }
                dr.EndEdit();
            }
            Ds.GetChanges(DataRowState.Modified);
            // WriteXml writes the current values of the whole DataSet back over the file.
            Ds.WriteXml(new Britevex.BasicConfig().MapFile() + Xml_Sql);
        }
    }
}
