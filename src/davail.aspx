<%@ Page Language="C#" AutoEventWireup="true" CodeFile="davail.aspx.cs" Inherits="davail" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Doctor Availability</title>
<script type="text/javascript">
function doctoravail() {
    if (document.getElementById("TextBox6").value == "" || document.getElementById("TextBox1").value == ""
        || document.getElementById("deptdrp").selectedIndex < 1) {
        alert("Enter the doctor's id and name and select a department.");
        return false;
    }
    return true;
}
function avail_chk_back() {
    return document.getElementById("txtchk").value == "1" || confirm("Availability is not saved. Leave this page?");
}
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:Label ID="lblmsg" runat="server" />
<asp:ImageButton ID="logout" runat="server" AlternateText="Log out" OnClick="logout_Click" />
<asp:LinkButton ID="lnklogout" runat="server" Text="Sign in again" OnClick="lnklogout_Click" />
<table id="T2" runat="server">
<tr><td>Doctor id</td><td><asp:TextBox ID="TextBox6" runat="server" ReadOnly="True" /></td></tr>
<tr><td><asp:Label ID="lbldocname" runat="server" /></td><td><asp:TextBox ID="TextBox1" runat="server" ReadOnly="True" /></td></tr>
<tr><td>Department</td><td><asp:DropDownList ID="deptdrp" runat="server" DataTextField="deptname" /></td></tr>
<tr><td>On leave</td><td><asp:TextBox ID="TextBox7" runat="server" /> to <asp:TextBox ID="TextBox8" runat="server" /></td></tr>
<tr><td>Available</td><td><asp:DropDownList ID="DropDownList1" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList></td></tr>
<tr><td><asp:TextBox ID="txtchk" runat="server" style="display:none" /></td><td>
<asp:ImageButton ID="Button1" runat="server" AlternateText="Set Availability" />
<asp:ImageButton ID="btnback" runat="server" AlternateText="Back" />
<asp:LinkButton ID="lkinsertdoc" runat="server" Text="Add a Doctor" OnClick="lkinsertdoc_Click" /></td></tr>
</table>
<table id="tblgrid" runat="server">
<tr><td><asp:Label ID="Label5" runat="server" /></td></tr>
<tr><td><asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="10" DataKeyField="did"
 OnEditCommand="DataGrid1_Edit" OnCancelCommand="DataGrid1_Cancel" OnUpdateCommand="DataGrid1_Update" OnPageIndexChanged="DataGrid1_Paging">
<Columns>
<asp:BoundColumn DataField="dname" HeaderText="Doctor" ReadOnly="True" />
<asp:BoundColumn DataField="did" HeaderText="Id" ReadOnly="True" />
<asp:BoundColumn DataField="deptname" HeaderText="Department" ReadOnly="True" />
<asp:BoundColumn DataField="onleavefrom" HeaderText="Leave From" />
<asp:BoundColumn DataField="onleaveto" HeaderText="Leave To" />
<asp:TemplateColumn HeaderText="Available">
<ItemTemplate><asp:Label ID="Label4" runat="server" Text='<%# Eval("avail") %>' /></ItemTemplate>
<EditItemTemplate><asp:DropDownList ID="Dropdownlist2" runat="server"><asp:ListItem>Select</asp:ListItem><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList></EditItemTemplate>
</asp:TemplateColumn>
<asp:EditCommandColumn EditText="Edit" UpdateText="Update" CancelText="Cancel" />
</Columns>
</asp:DataGrid></td></tr>
<tr><td><asp:Label ID="Label11" runat="server" /> <asp:ImageButton ID="btn_back_1" runat="server" AlternateText="Back" OnClick="btn_back_1_Click" /></td></tr>
</table>
</form>
</body>
</html>
