/*
 * Checks one posted file's size and extension and saves it under the application's base directory
 * with a new name built from the time. UpLoadFunction(string) looks the file up in the current
 * request's Files by form field name and hands it to the HttpPostedFile overload. That overload
 * calls UploadConfig to gather the file's name, size and matched extension into a Hashtable. On
 * success the relative saved path is left in FileNameMsg; on failure a message is left in
 * FileErrMsg, and neither field is cleared between calls.
 */
using System;
using System.Web;

namespace Qcms
{
    /// <summary>
    /// 上传文件功能类
    /// </summary>
    public class WebUpload
    {
        /// <summary>
        /// 重定向文件名
        /// </summary>
        public string FileNameMsg;
        /// <summary>
        /// 文件返回信息
        /// <remarks>
        /// 如果出现异常这里存放异常消息
        /// </remarks>
        /// </summary>
        public string FileErrMsg;
        /// <summary>
        /// UploadConfig(配置文件大小.
        /// 
        /// </summary>
        private int MaxLength = 6144000;//设置上传文件大小

        public WebUpload()
        {
        }


        /// <summary>
        /// 设置上传文件的大小和类型
        /// </summary>
        /// <param name="UpLoadFile"></param>
        private System.Collections.Hashtable UploadConfig(HttpPostedFile UpLoadFile)
        {
            string[] UploadFilePostfixName = null;
            System.Collections.Hashtable htb_config = null;
            string temp_FilePostfixName = null;
            htb_config = new System.Collections.Hashtable();

            try
            {
                htb_config.Add("FileName", UpLoadFile.FileName);
                htb_config.Add("FileSize", UpLoadFile.ContentLength);
                // The extension is lowercased before it is compared, so "photo.JPG" matches
                // ".jpg".
                UploadFilePostfixName = new string[] { ".gif", ".jpg", ".png", ".bmp", ".zip", ".rar", ".doc", ".xls", ".docx" };
                temp_FilePostfixName = System.IO.Path.GetExtension(htb_config["FileName"].ToString()).ToLower();
                int i = 0, j = UploadFilePostfixName.Length;
                // "FilePostfixName" is added only on a match, and the list has no duplicates, so
                // Add runs at most once; an unlisted extension leaves the key absent.
                while (i < j)
                {
                    if (temp_FilePostfixName == UploadFilePostfixName[i])
                    {
                        htb_config.Add("FilePostfixName", UploadFilePostfixName[i]);
                    }
                    i++;
                }
                return htb_config;
            }
            catch
            { }
            return htb_config;
        }
        /// <summary>
        /// 上传文件业务
        /// </summary>
        /// <param name="UploadName"></param>
        /// <param name="MapFile"></param>
        public void UpLoadFunction(string UploadName, string MapFile)
        {
            // If no field has this name, the indexer returns null and reading FileName in the
            // overload throws, which the outer catch reports as "File is not found".
            this.UpLoadFunction(HttpContext.Current.Request.Files[UploadName], MapFile);
        }

        public void UpLoadFunction(HttpPostedFile UploadName, string MapFile)
        {
            System.Collections.Hashtable htb_Upload = null;
            string _ApplicationPath = null;
            try//获取设置文件
            {
                // An empty FileName, meaning no file was chosen, does nothing and sets neither
                // field.
                if (UploadName.FileName.Length != 0)
                {
                    try
                    {
                        htb_Upload = UploadConfig(UploadName);
                        // The test is strictly less than, so a file of exactly 6144000 bytes is
                        // rejected.
                        if (Convert.ToInt32(htb_Upload["FileSize"]) < MaxLength)
                        {
                            _ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
                            try
                            {
                                // The original name is dropped. If the extension was unlisted, the
                                // indexer returns null and ToString throws, so this catch reports
                                // a type error.
                                FileNameMsg = "" + MapFile + "/" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + htb_Upload["FilePostfixName"].ToString() + "";
                            }
                            catch
                            {
                                FileErrMsg = "Sorry you not upload ,File type is incorrect";
                                return;
                            }
                            // The target path is a plain string join, so MapFile must supply any
                            // separator needed after BaseDirectory.
                            UploadName.SaveAs(_ApplicationPath + FileNameMsg);
                        }
                        else
                        {
                            FileErrMsg = "Sorry you not upload ,File size is incorrect";
                        }
                    }
                    catch(Exception _errMsg)
                    {
                        FileErrMsg = _errMsg.Message;//返回错误代码
                    }
                }
            }
            catch
            {
                FileErrMsg = "Sorry you not upload ,File is not found";
            }
        }
    }
}
