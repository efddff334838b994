/*
 * Saves a file posted through a FileUpload control under the site path from BasicConfig.MapFile,
 * and reports the result in the public Err, ErrMessage and FileName fields. Err starts true and
 * becomes false on any failure: an extension outside the list, a size over the limit, a save
 * error, or an exception while reading the posted name. When FlieMessage is null, the file gets a
 * time-stamped name in the MapFile folder. Otherwise FlieMessage is used as the path below the
 * site root. Errors are caught rather than thrown, so callers must read Err after UpFule returns.
 */
using System;
using System.Web.UI.WebControls;
namespace Britevex.Sm_Images
{
    public class FileUpConfig
    {
        /// <summary>
        /// 构造
        /// </summary>
        public FileUpConfig()
        {
        }
        /// <summary>
        /// 错误提示
        /// </summary>
        public string ErrMessage;
        /// <summary>
        /// 错误状态
        /// </summary>
        public bool Err;
        /// <summary>
        ///  文件路径
        /// </summary>
        public string FileName;




        /// <summary>
        /// Optional fixed target path below the site root. When set, it replaces the generated name
        /// and is also returned as FileName.
        /// </summary>
        public string FlieMessage = null;
        /// <summary>
        /// 上传函数
        /// </summary>
        /// <param name="FileData">包含文件内容的类</param>
        /// <param name="MapFile">存放图片的文件名</param>
        public void UpFule(FileUpload FileData, string MapFile)
        {


            Err = true;
            try
            {
                string filepath = FileData.PostedFile.FileName;
                int _length = filepath.Length;
                int _lastdot = filepath.LastIndexOf(".");
                // The extension comes from the client's file name, dot included, with its case
                // kept: photo.JPG gives .JPG. A name without a dot makes LastIndexOf return -1,
                // Substring then throws, and the outer catch reports the upload as failed.
                string filetypes = filepath.Substring(_lastdot, _length - _lastdot);
                bool _type = false;
                string fileDir = string.Empty;
                string mapFile = new BasicConfig().MapFile() + "/" + MapFile + "/";//要存放上传的文件的目录,“/”绝对路径,“”相对路径
                if (FileData.HasFile)                               // 确定 FileUpload 控件上是否已包含文件。
                {
                    // The type check compares the lowercased extension against the list, while the
                    // saved name keeps filetypes in its original case.
                    string fileExtension = System.IO.Path.GetExtension(FileData.FileName).ToLower();//转换为小写字符
                    string[] FileTypes ={ ".gif", ".jpg", ".png", ".bmp", ".zip", ".rar", ".doc", ".xls", ".docx" };                   // 定义上传文件的类型字符串
                    for (int cn = 0; cn < FileTypes.Length; cn++)
                    {
                        if (fileExtension == FileTypes[cn])        // 判断上传文件的类型
                        {
                            _type = true;                         // 给布尔变量赋值为true
                        }
                    }
                }
                // The limit is 99242880 bytes. A larger file is rejected before a name is built,
                // whatever its type.
                if (FileData.PostedFile.ContentLength > 99242880)  //判断文件大小是否超出限制
                {
                    ErrMessage = " 对不起,文件太大,不能上传。上传文件不能大于80M ！";
                    Err = false;
                }
                else                                                   //否则文件大小合适的话，则允许上传
                {
                    // The name is the current time down to milliseconds followed by the extension,
                    // in the form yyyyMMddHHmmssfff.jpg. Two uploads in the same millisecond with
                    // the same extension get the same name.
                    fileDir = System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + filetypes;
                    if (_type)                                //如果type为true，说明是允许的类型
                    {
                        try
                        {
                            FileData.SaveAs(FlieMessage == null ? mapFile + fileDir : new BasicConfig().MapFile() + "/" + FlieMessage);
                            // FileName holds the path relative to the site root (the folder plus
                            // the generated name), not the full disk path.
                            FileName = FlieMessage == null ? MapFile + "/" + fileDir : FlieMessage;
                        }
                        catch (Exception ex)
                        {
                            ErrMessage = ex.ToString();           // 捕获上 传文件时的错误信息
                            Err = false;
                        }
                    }
                    else                                                  //提示错误信息
                    {
                        ErrMessage = "上传失败，格式不允许！";
                        Err = false;
                    }

                }
            }
            catch
            {
                ErrMessage = "上传失败！";
                Err = false;
            }
            GC.Collect();

        }

    }

}
