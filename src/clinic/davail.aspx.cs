/*
 * Shows the clinic's doctors with their leave dates and availability, and saves a chosen doctor's
 * Yes/No availability and department. Page_Load fills the department list once and binds the grid
 * through BindGrid. Selecting a grid row copies the doctor's name and id into txtchk and TextBox1.
 * Button1_Click then validates the inputs, checks that the department belongs to this unit's
 * facility, and updates m_doctor. Every handler shares one connection field, which each query
 * opens and closes again.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Net.Mail;

public partial class davail : System.Web.UI.Page
{
    /// <summary>
    /// Rebuilt in every Page_Load, because fields do not survive between requests; each step opens
    /// it and closes it again.
    /// </summary>
    SqlConnection con;
    SqlCommand cmd;

    /// <summary>
    /// Shared by the department list and the facility check; it is not closed directly, so closing
    /// the connection is what ends it.
    /// </summary>
    SqlDataReader dr;

    protected void Page_Load(object sender, EventArgs e)
    {
        con = new SqlConnection(get_ConnectionString);
        if (!IsPostBack)
        {
            // Filled only on first load; view state keeps the items on postbacks.
            cmd = new SqlCommand("Select deptname from m_department where (unitflag<>'1' and unitflag<>'2')", con);
            con.Open();
            dr = cmd.ExecuteReader();
            while (dr.Read() == true)
            {
                deptdrp.Items.Add(dr["deptname"].ToString());
            }
            // Added after the department names, so the placeholder is the last entry; setting Text
            // selects it, and Button1_Click refuses to save while it stays selected.
            deptdrp.Items.Add("Select Department");
            deptdrp.Text = "Select Department";
            

            // BindGrid closes con, which also ends the department reader opened above.
            BindGrid();
            lkinsertdoc.Attributes.Add("onclick", "javascript:popup()");
        }
    }
    rs r = new rs();
    /// <summary>
    /// Loads doctors whose unitflag is neither 1 nor 2, ordered by name; handlers that change the
    /// edit row, the page or the data call it again, because DataSource is not kept across
    /// postbacks. Closing an already closed connection does nothing.
    /// </summary>
    void BindGrid()
    {
        DataGrid1.DataSource = r.getvalue(@"select m_doctor.name as dname,m_doctor.doctorid as did,onleavefrom ,onleaveto,avail,deptname as deptname from m_doctor where unitflag<>2 and unitflag<>1 group by m_doctor.name,m_doctor.doctorid,onleavefrom,onleaveto,avail,deptname order by m_doctor.name");
        DataGrid1.DataBind();
        con.Close();
    }



    /// <summary>
    /// Saves only when lkinsertdoc reads "Click Here". The checks run in order: a doctor chosen,
    /// availability not "0" or empty, department not the placeholder. Each failure sets lblmsg,
    /// writes a page-load alert and returns.
    /// </summary>
    protected void Button1_Click(object sender, ImageClickEventArgs e)
    {
        if (lkinsertdoc.Text == "Click Here")
        {   
            if (txtchk.Text == "")
            {
                lblmsg.Text = "doctor is not selected for availability toggling";
                Response.Write("<script> function roo() { alert('doctor is not selected for availability toggling'); } window.onload = roo </" + "script>");
                return;
            }
            else if (Convert.ToString(DropDownList1.SelectedValue)=="0")
            {
                lblmsg.Text = "Please select yes or no for doctor availability.";
                Response.Write("<script> function roo() { alert('Please select yes or no for doctor availability.'); } window.onload = roo </" + "script>");
                return;
            }
            else if (Convert.ToString(DropDownList1.SelectedValue) == "")
            {
                lblmsg.Text = "Please select yes or no for doctor availability.";
                Response.Write("<script> function roo() { alert('Please select yes or no for doctor availability.'); } window.onload = roo </" + "script>");
                return;
            }
            else if (deptdrp.Text=="Select Department")
            {
                lblmsg.Text = "Please select department.";
                Response.Write("<script> function roo() { alert('Please select department.'); } window.onload = roo </" + "script>");
                return;
            }
            
            else if (deptdrp.Text!="1")
            {
                // Takes the shortname of the first facility row linked to the selected department
                // through dept_fcode.
                cmd = new SqlCommand(@"select shortname from med_pat_facilitydetails where fcode in
                                        (select dept_fcode from m_department where deptname=@deptname)", con);
                cmd.Parameters.AddWithValue("@deptname", deptdrp.SelectedItem.Text);
                con.Open();
                dr = cmd.ExecuteReader();
                if (dr.Read() == true)
                {
                    // The department's facility short name must match the unitname app setting,
                    // compared trimmed and case-insensitively; on a mismatch the user is sent to
                    // logout.aspx and nothing is saved. If no facility row is found, the check
                    // passes and the save goes ahead. The connection is closed first, as the
                    // redirect ends the request.
                    if (dr["shortname"].ToString().ToUpper().Trim() != ConfigurationManager.AppSettings["unitname"].ToString().ToUpper().Trim())
                    {
                        con.Close();
                        Response.Redirect("logout.aspx");
                    }
                }
                con.Close();
            }
                
            string sql1;
                // Only "Yes" or "No" reach the update; anything else just shows a message. The
                // update also needs ImageButton1 showing that exact image URL, otherwise nothing
                // is saved and no message is shown.
                if ((Convert.ToString(DropDownList1.SelectedValue) == "No")||(Convert.ToString(DropDownList1.SelectedValue) == "Yes"))
                {
                    if (ImageButton1.ImageUrl=="~/images/WebResource(1).gif")
                    {
                        // With a department chosen this becomes "update m_doctor set
                        // avail=@avail,deptname=@deptname where doctorname=@doctorname and
                        // doctorid=@doctorid and unitflag<>1 and unitflag<>2"; the keys come from
                        // txtchk and TextBox1.
                        sql1 = "update m_doctor set avail=@avail";
                            if (deptdrp.Text != "1")
                                sql1 = sql1 + @",deptname=@deptname";

                            sql1 = sql1 + @" where doctorname=@doctorname and doctorid=@doctorid and unitflag<>1 and unitflag<>2";
                            cmd = new SqlCommand(sql1, con);
                            cmd.Parameters.AddWithValue("@avail", Convert.ToString(DropDownList1.SelectedValue));
                            cmd.Parameters.AddWithValue("@deptname", Convert.ToString(deptdrp.Text));
                            cmd.Parameters.AddWithValue("@doctorname", txtchk.Text);
                            cmd.Parameters.AddWithValue("@doctorid", TextBox1.Text);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            // The label text is HTML-encoded and the alert text is
                            // JavaScript-string-encoded, so quotes in a doctor's name cannot end
                            // the markup or script early.
                            lblmsg.Text = HttpUtility.HtmlEncode(txtchk.Text + " is marked as Avail==" + DropDownList1.SelectedValue);
                            Response.Write("<script> function roo() { alert('" + HttpUtility.JavaScriptStringEncode(txtchk.Text + " is marked as Avail==" + DropDownList1.SelectedValue) + "'); } window.onload = roo </" + "script>");
                            // Rebinds to show the new value, then clears the inputs so the next
                            // save needs a fresh doctor selection.
                            BindGrid();
                            txtchk.Text = "";
                            TextBox1.Text = "";
                            DropDownList1.Text = "Selected";
                            deptdrp.Text = "Select Department";
                    }

                }
                
                else
                {
                    lblmsg.Text = "Please select yes or no for availability of the Doctor";
                    Response.Write("<script> function roo() { alert('Please select yes or no for availability of the Doctor'); } window.onload = roo </" + "script>");
                }
        }

        else
        {
            // Reached whenever lkinsertdoc shows any text other than "Click Here".
            lblmsg.Text = "you cannot select this day as leave";
            Response.Write("<script> function roo() { alert('you cannot select this day as leave'); } window.onload = roo </" + "script>");
        }
    }
    
        protected void lkinsertdoc_Click(object sender, EventArgs e)
        {
        }

    /// <summary>
    /// Fill opens a closed connection and closes it again by itself.
    /// </summary>
    public DataTable get_DataTable(string  sql, SqlConnection c)
    {
        SqlDataAdapter dap = new SqlDataAdapter(sql, c);
        DataTable dt = new DataTable();
        dap.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Opens Web.config on every read; a missing "smartDB" entry makes the indexer return null and
    /// the property throw.
    /// </summary>
    public string get_ConnectionString
    {
        get
        {
            Configuration webConfig = WebConfigurationManager.OpenWebConfiguration("~/Web.Config");
            ConnectionStringsSection connectionStrings = (ConnectionStringsSection)webConfig.GetSection("connectionStrings");

            return connectionStrings.ConnectionStrings["smartDB"].ConnectionString;
        }
    }
    protected void DataGrid1_Edit(object sender, DataGridCommandEventArgs e)
    {
        // Rebinding after setting EditItemIndex renders the row with its edit controls and sets a
        // fresh DataSource, which the avail lookup below reads.
        DataGrid1.EditItemIndex = e.Item.ItemIndex;
        BindGrid();
        // Cells 0 and 1 hold the name and id that Button1_Click uses as the update keys.
        txtchk.Text = Convert.ToString(DataGrid1.Items[e.Item.ItemIndex].Cells[0].Text);
        TextBox1.Text = Convert.ToString(DataGrid1.Items[e.Item.ItemIndex].Cells[1].Text);
        // A department missing from the list, or empty, leaves the placeholder, so the save asks
        // for one rather than keeping an earlier doctor's department.
        ListItem deptItem = deptdrp.Items.FindByValue(Convert.ToString(DataGrid1.Items[e.Item.ItemIndex].Cells[2].Text));
        deptdrp.Text = deptItem != null ? deptItem.Value : "Select Department";
        // Cells 3 and 4 are copied into TextBox7 and TextBox8.
        TextBox7.Text = Convert.ToString(DataGrid1.Items[e.Item.ItemIndex].Cells[3].Text);
        TextBox8.Text = Convert.ToString(DataGrid1.Items[e.Item.ItemIndex].Cells[4].Text);

        DropDownList dd = (DropDownList)DataGrid1.Items[e.Item.ItemIndex].FindControl("Dropdownlist2");
        // Reads avail from the bound data, not the cell, using DataSetIndex so rows on later pages
        // map correctly; the cast needs a DataTable source. An unknown value leaves the list's
        // default.
        ListItem availItem = dd.Items.FindByValue(Convert.ToString(DataBinder.Eval(((DataTable)DataGrid1.DataSource).DefaultView[DataGrid1.Items[e.Item.ItemIndex].DataSetIndex], "avail")));
        if (availItem != null)
            dd.SelectedValue = availItem.Value;
    }
    protected void DataGrid1_Cancel(object sender, DataGridCommandEventArgs e)
    {
        // -1 leaves edit mode.
        DataGrid1.EditItemIndex = -1;
        BindGrid();
    }
    protected void DataGrid1_Update(object sender, DataGridCommandEventArgs e)
    {
        DropDownList dds =(DropDownList)e.Item.Cells[5].Controls[1];
    }

    protected void DataGrid1_Paging(object sender, DataGridPageChangedEventArgs e)
    {
        DataGrid1.CurrentPageIndex = e.NewPageIndex;
        BindGrid();
    }
    protected void btn_back_1_Click(object sender, ImageClickEventArgs e)
    {
        // Redirecting makes a new GET, so Page_Load runs its first-load branch and resets every
        // input.
        Response.Redirect("davail.aspx");
    }
    protected void data_item(object sender, DataGridCommandEventArgs e)
    {
        // Pager commands are skipped so paging does not overwrite the selected doctor with pager
        // cell text.
        if (e.Item.ItemType == ListItemType.Pager)
            return;
        txtchk.Text = e.Item.Cells[0].Text;
        TextBox1.Text = e.Item.Cells[1].Text;
    }
    public void InsertDropDownList(int index, string selectvalue)
    {

        // The index counts rows on the current page only; an out-of-range index throws, and a row
        // without Dropdownlist2 gives null and throws on the next assignment.
        DataGridItem dataItem = DataGrid1.Items[index];

        DropDownList dd1 = dataItem.FindControl("Dropdownlist2") as DropDownList;

        dd1.SelectedValue = selectvalue;

    }
    protected void btnback_Click(object sender, ImageClickEventArgs e)
    {
        Response.Redirect("clinmenu.aspx");
    }
}
