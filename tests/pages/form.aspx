<%@ Page Language="C#" %>
<%-- Test page: a form whose action the form adapter writes. --%>
<form id="form1" runat="server"></form>
