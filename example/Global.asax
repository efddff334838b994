<%@ Application Language="C#" %>
<script runat="server">
    void Application_Start(object sender, EventArgs e)
    {
        // The SQL Server stand-in starts empty: install the procedures of $config/Sql.xml. After an
        // application restart (web.config or bin changed) they are there already.
        try
        {
            new Britevex.DataBaseConfig.proc();
        }
        catch (System.Data.SqlClient.SqlException)
        {
        }
    }

    void Application_BeginRequest(object sender, EventArgs e)
    {
        // Mono reads App_Browsers/Form.browser but does not hand its controlAdapters on to
        // Request.Browser.Adapters: register the form adapter here as well.
        Request.Browser.Adapters[typeof(System.Web.UI.HtmlControls.HtmlForm)] = typeof(Britevex.WebConConfig.HtmlFormAdapter);
    }
</script>
