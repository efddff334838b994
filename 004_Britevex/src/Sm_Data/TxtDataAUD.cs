/*
 * Writes or deletes a text file under BasicConfig.MapFile(). The path is resolved once in the
 * constructor, and only when BasicConfig.ToSuffix accepts the name. ToAddNew replaces the file's
 * content, and ToDelete removes the file.
 */
using System;

namespace Britevex.Sm_Data
{
    /// <summary>
    /// 文本修改模块
    /// </summary>
    public class TxtDataAUD
    {
        /// <summary>
        /// Stays null when the name is rejected. ToAddNew then fails into its error output, and
        /// File.Delete throws ArgumentNullException.
        /// </summary>
        private string Text_Sql=null ;

        public TxtDataAUD(string FileName)
        {

            if (new Britevex.BasicConfig().ToSuffix(FileName))
            {
                Text_Sql = new Britevex.BasicConfig().MapFile() + "/" + FileName;
            }


        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="Content"></param>
        public void ToAddNew(string Content)
        {
            try
            {
                // CreateText truncates an existing file, so the content replaces it rather than
                // being appended. WriteLine adds a line break at the end.
                System.IO.StreamWriter Write = System.IO.File.CreateText(Text_Sql);
                Write.WriteLine(Content);
                Write.Flush();
                Write.Close();
                Write.Dispose();
            }
            catch (Exception ex)
            {
                // Failure writes a small HTML error showing the exception source and method, then
                // ends the response.
                System.Web.HttpContext.Current.Response.Write("<font size=5><b>Err</b></font><br>" + ex.Source + "<br>" + ex.TargetSite);
                System.Web.HttpContext.Current.Response.End();
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void ToDelete()
        {
            System.IO.File.Delete(Text_Sql);
        }

    }
}
