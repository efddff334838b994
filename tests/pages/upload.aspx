<%@ Page Language="C#" %>
<script runat="server">
    // Test page: WebUpload (?job=WebUpload) or FileUpConfig saves the posted field "file" in uploads/.
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["job"] == "WebUpload")
        {
            Qcms.WebUpload upload = new Qcms.WebUpload();
            upload.UpLoadFunction("file", "uploads");
            Response.Write(upload.FileNameMsg + "|" + upload.FileErrMsg);
        }
        else
        {
            Britevex.Sm_Images.FileUpConfig upload = new Britevex.Sm_Images.FileUpConfig();
            upload.UpFule(file, "uploads");
            Response.Write(upload.FileName + "|" + upload.Err + "|" + upload.ErrMessage);
        }
        Response.End();
    }
</script>
<form runat="server"><asp:FileUpload ID="file" runat="server" /></form>
