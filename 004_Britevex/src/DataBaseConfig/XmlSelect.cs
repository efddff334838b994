/*
 * Loads the document named in the constructor into a DataSet. With no type it uses Xml_Link; with
 * a type it uses Xsd_Link. It then calls the parameterless Sql on whichever of the two was built.
 */
using System;
using System.Data;

namespace Britevex.DataBaseConfig
{
    public class XmlSelect : SelectConfig
    {

        public XmlSelect(string Document, Type ClassName)
        {
            SqlAction = Document;
            _ClassName = ClassName;
        }
        public override DataSet Selectabstract
        {
            get
            {
                DataConfig DataTransfer;
                if (_ClassName == null)
                    DataTransfer = new Xml_Link(SqlAction);
                else
                    DataTransfer = new Xsd_Link(SqlAction, _ClassName);
                return DataTransfer.Sql();
            }
        }
    }
}
