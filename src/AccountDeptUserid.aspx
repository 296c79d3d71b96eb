<%-- Stand-in for the larger program's sign-in page: puts the user name and hospital id into the
     session and opens davail.aspx. It checks no password. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void signin_Click(object sender, EventArgs e)
    {
        Session["huname"] = huname.Text;
        Session["hid"] = hid.Text;
        Response.Redirect("davail.aspx");
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body>
<form id="form1" runat="server">
User name <asp:TextBox ID="huname" runat="server" />
Hospital id <asp:TextBox ID="hid" runat="server" />
<asp:Button ID="signin" runat="server" Text="Sign in" OnClick="signin_Click" />
</form>
</body>
</html>
