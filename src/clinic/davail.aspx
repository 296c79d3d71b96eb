<%@ Page Language="C#" AutoEventWireup="true" CodeFile="davail.aspx.cs" Inherits="davail" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Doctor Availability</title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="lblmsg" runat="server" />
<table>
<tr><td>Doctor</td><td><asp:TextBox ID="txtchk" runat="server" /> <asp:TextBox ID="TextBox1" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:DropDownList ID="deptdrp" runat="server" /></td></tr>
<tr><td>On leave</td><td><asp:TextBox ID="TextBox7" runat="server" /> to <asp:TextBox ID="TextBox8" runat="server" /></td></tr>
<tr><td>Available</td><td><asp:DropDownList ID="DropDownList1" runat="server">
<asp:ListItem Value="Selected">Select</asp:ListItem><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td><asp:Image ID="ImageButton1" runat="server" ImageUrl="~/images/WebResource(1).gif" /></td><td>
<asp:ImageButton ID="Button1" runat="server" AlternateText="Save" OnClick="Button1_Click" />
<asp:ImageButton ID="btnback" runat="server" AlternateText="Back" OnClick="btnback_Click" />
<asp:ImageButton ID="btn_back_1" runat="server" AlternateText="Doctor Availability" OnClick="btn_back_1_Click" />
<asp:LinkButton ID="lkinsertdoc" runat="server" Text="Click Here" OnClick="lkinsertdoc_Click" /></td></tr>
</table>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="10"
 OnItemCommand="data_item" OnEditCommand="DataGrid1_Edit" OnCancelCommand="DataGrid1_Cancel"
 OnUpdateCommand="DataGrid1_Update" OnPageIndexChanged="DataGrid1_Paging">
<Columns>
<asp:BoundColumn DataField="dname" HeaderText="Doctor" ReadOnly="True" />
<asp:BoundColumn DataField="did" HeaderText="Id" ReadOnly="True" />
<asp:BoundColumn DataField="deptname" HeaderText="Department" ReadOnly="True" />
<asp:BoundColumn DataField="onleavefrom" HeaderText="Leave From" ReadOnly="True" />
<asp:BoundColumn DataField="onleaveto" HeaderText="Leave To" ReadOnly="True" />
<asp:TemplateColumn HeaderText="Available">
<ItemTemplate><%# Eval("avail") %></ItemTemplate>
<EditItemTemplate>
<asp:DropDownList ID="Dropdownlist2" runat="server"><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:DropDownList>
</EditItemTemplate>
</asp:TemplateColumn>
<asp:EditCommandColumn EditText="Edit" UpdateText="Update" CancelText="Cancel" />
</Columns>
</asp:DataGrid>
</form>
</body>
</html>
