<%@ Page Language="C#" %>
<%@ Register Assembly="Editor" Namespace="Editor" TagPrefix="ed" %>
<%@ Register Assembly="MyJs" Namespace="MyJs" TagPrefix="my" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        Menu.DataSource = new Britevex.Sm_Data.MssqlDataConfig("menu").Select();
        Menu.SerialNumber = "pid";
        Menu.MainNumber = "mid";
        Menu.link = "url";
        Menu.StartPage = 0;
        Menu.MeunStyle = 1;
        Pager.PageFun("Default.aspx?", "id", "", 3, "article");
        Britevex.Template.Template list = new Britevex.Template.Template("index.htm");
        list.Add("title", "文章");
        list.TemplateFor("articles", Pager.PageListdData.Tables[0]);
        list.TemplateIf("posted", IsPostBack);
        Articles.Text = list.Show();
        if (IsPostBack)
            Posted.Text = HttpUtility.HtmlEncode(TextEditor.Text);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Example</title></head>
<body>
<form id="form1" runat="server">
    <my:JavaMenu ID="Menu" runat="server" />
    <ed:Editor ID="TextEditor" runat="server" />
    <input type="submit" value="Post" />
    <p>Posted: <span id="posted"><asp:Literal ID="Posted" runat="server" /></span></p>
    <asp:Literal ID="Articles" runat="server" />
    <my:PageList ID="Pager" runat="server" />
    <p>Ajax CheckUsername: <input id="uname" value="admin" />
        <button type="button" onclick="check()">Check</button> <span id="answer"></span></p>
</form>
<script>
    function check() {
        var body = new URLSearchParams({ uname: document.getElementById('uname').value });
        fetch('ajax/Britevex.AjaxConfig,Britevex.ashx?method=CheckUsername', { method: 'POST', body: body })
            .then(function (r) { return r.text(); })
            .then(function (text) { document.getElementById('answer').textContent = text; });
    }
</script>
</body>
</html>
