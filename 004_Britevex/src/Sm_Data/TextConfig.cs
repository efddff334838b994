/*
 * Returns the whole content of a file, read as UTF-8, from under BasicConfig.MapFile(). The file
 * is read only when BasicConfig.ToSuffix accepts the name; otherwise an empty string is returned.
 * Read errors are not caught.
 */
using System.Text;
using System.IO;

namespace Britevex.Sm_Data
{
    /// <summary>
    /// 文本转换模块多节点操作
    /// </summary>
    public class TextConfig
    {
        private string Text_Sql = null;

        public TextConfig(string FileName)
        {

            Text_Sql = FileName;

        }



        public string Select()
        {
            string Text = "";
            // A rejected name returns "" without touching the disk.
            if (new Britevex.BasicConfig().ToSuffix(Text_Sql))
            {
                string FileLocation
                = new BasicConfig().MapFile() + "/" + Text_Sql;

                System.IO.StreamReader File = new System.IO.StreamReader(FileLocation, System.Text.Encoding.GetEncoding("utf-8"));
                Text = File.ReadToEnd();
                File.Close();
                File.Dispose();

            }

            return Text;
        }
	
	}
}
