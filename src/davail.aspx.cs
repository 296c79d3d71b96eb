/*
 * Records and edits doctor leave and availability rows in the dleave table for the hospital held
 * in Session["hid"]. On first load it checks the login session and picks which panels show from
 * the "pi" query value. It then binds the grid and copies each row's availability text into view
 * state, and fills the department list. The grid's edit, update, cancel and paging handlers rebind
 * through DataDisplay. Edit preselects the row's availability from that view-state copy, and
 * Update writes it back there after saving. Button1_Click inserts a new row only when an
 * administrator row for the hospital has avail='Yes'.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;


public partial class davail : System.Web.UI.Page
{
    /// <summary>
    /// Button1_Click runs its insert only while this is 0 and sets it to 1 in its finally block. It
    /// is a plain instance field, not kept in ViewState or Session, so it does not carry its value
    /// from one request to the next.
    /// </summary>
    private int i_error;


	protected void Page_Load(object sender, System.EventArgs e)
	{

        // This check runs before anything else because every query below reads Session["hid"]. The
        // return stops the rest of Page_Load if execution goes on after the redirect.
        if (Session["huname"] == null)
        {
            Response.Redirect("AccountDeptUserid.aspx");
            return;
        }


        // Setup runs only on the first request. Postbacks rely on view state for the grid, the
        // lists and the client-side attributes added here.
        if (!Page.IsPostBack)
		{

            // With no "pi" value the entry form T2 shows and the grid is hidden; "pi=link" shows
            // the grid and its back button instead. Any other value leaves visibility as the
            // markup sets it.
            if (Request.QueryString["pi"] == null)
            {
                T2.Visible = true;
                tblgrid.Visible = false;
                btn_back_1.Visible = false;
            }
            else if (Request.QueryString["pi"] == "link")
            {
                T2.Visible = false;
                tblgrid.Visible = true;
                btn_back_1.Visible = true;

            }
            // These client functions run before the postback, and a false return from them cancels
            // the submit.
            Button1.Attributes.Add("OnClick", "JavaScript:return doctoravail()");
            btnback.Attributes.Add("OnClick", "JavaScript:return avail_chk_back()");
            lkinsertdoc.Attributes.Add("OnClick", "JavaScript:return avail_chk_back()");

            // Button1_Click sets this to "1" only after a successful insert.
            txtchk.Text = "0";

            // DataDisplay must bind the grid first, because items() reads the Label4 controls of
            // the rows just bound.
            DataDisplay();
            items();

            // Only when both session values are missing are the id and name boxes left editable.
            // When both are set, the form is prefilled and the label names the doctor.
            if (Session["did"] == null && Session["dname"] == null)
            {

                TextBox6.ReadOnly = false;
                TextBox1.ReadOnly = false;

                lbldocname.Text = "This Doctor";

            }
            else
            {
                TextBox6.Text = Session["did"].ToString();
                TextBox1.Text = Session["dname"].ToString();
                lbldocname.Text = Session["dname"].ToString();
            }

            string hospitalid = Session["hid"].ToString();

            string connectionstring = common.connect();
            SqlConnection myConnection = new SqlConnection(connectionstring);

            try
            {
                myConnection.Open();
                string myselectquery = "select deptname from dept where hid=@hid";
                SqlDataAdapter da = new SqlDataAdapter(myselectquery, myConnection);
                da.SelectCommand.Parameters.AddWithValue("@hid", hospitalid);
                DataSet ds = new DataSet();
                da.Fill(ds, "dept");
                if (ds.Tables["dept"].Rows.Count > 0)
                {
                    deptdrp.DataSource = ds.Tables["dept"];
                    deptdrp.DataBind();
                    if (Request.QueryString["dsp"] == null)
                    {
                        deptdrp.Items.Insert(0, "Select Department");
                    }
                    else
                    {
                        deptdrp.Items.Insert(0, "Select Department");
                        // j starts at 1 because the "Select Department" placeholder takes list
                        // index 0, so data row i sits at list index i+1. For example, if "dsp"
                        // matches row 2, item 3 is selected and the list is disabled.
                        int j = 1;                      
                        for (int i = 0; i <= (ds.Tables[0].Rows.Count - 1); i++)
                        {
                            if (ds.Tables["dept"].Rows[i]["deptname"].ToString() == Request.QueryString["dsp"])
                            {
                                // Post-increment: the matching row's index j is selected, and j
                                // then moves on. If more than one name matches, the last match wins.
                                deptdrp.SelectedIndex = j++;
                                deptdrp.Enabled = false;
                            }
                            else
                            {
                                j = j + 1;
                            }
                        }
                    }
                }

                
            }
            catch (Exception e1) { e1.Message.ToString(); }
            finally { myConnection.Close(); }

           
		}
	}


    /// <summary>
    /// Joins dleave to doctor on did and hid, so only leave rows whose doctor exists in the same
    /// hospital are listed. Callers set CurrentPageIndex or EditItemIndex before calling, and the
    /// rebind applies them. Any exception is swallowed, leaving the grid as it was.
    /// </summary>
    protected void DataDisplay()
    {
        string connectionstring = common.connect();
        SqlConnection myConnection = new SqlConnection(connectionstring);
        string myselectquery = "select dleave.dname,dleave.did,dleave.deptname,dleave.onleavefrom,dleave.onleaveto,dleave.avail from dleave,doctor where dleave.hid=@hid and doctor.did=dleave.did and doctor.hid=dleave.hid";
        string hospitalid = Session["hid"].ToString();
        try
        {
            myConnection.Open();
            DataSet ds = new DataSet();

            SqlDataAdapter myCommand = new SqlDataAdapter(myselectquery, myConnection);
            myCommand.SelectCommand.Parameters.AddWithValue("@hid", hospitalid);
            myCommand.Fill(ds, "dleave");
            if (ds.Tables["dleave"].Rows.Count > 0)
            {
                DataGrid1.Visible = true;
                DataGrid1.DataSource = ds.Tables["dleave"];
                DataGrid1.DataBind();
                Label5.Visible = true;
                Label5.Text = "Available Doctors List";
            }
            else
            {
                DataGrid1.Visible = false;
                Label5.Visible = true;
                Label5.Text = "No Doctor Added Yet";
            }


        }
        catch (Exception e1) { e1.Message.ToString(); }
        finally { myConnection.Close(); }
    }

    /// <summary>
    /// The new page index must be set before rebinding. items() then refreshes the availability
    /// copy so it matches the rows on the new page.
    /// </summary>
    protected void DataGrid1_Paging(Object o, DataGridPageChangedEventArgs e)
    {
        DataGrid1.CurrentPageIndex = e.NewPageIndex;
        DataDisplay();
        items();
    }

    /// <summary>
    /// Setting EditItemIndex and rebinding makes the row render with its edit template, which holds
    /// Dropdownlist2. The department query only decides whether the preselect below runs; its rows
    /// are not used otherwise.
    /// </summary>
    protected void DataGrid1_Edit(object sender, DataGridCommandEventArgs e)
    {
        DataGrid1.EditItemIndex = e.Item.ItemIndex;
        DataDisplay();

        string connectionstring = common.connect();
        SqlConnection myConnection = new SqlConnection(connectionstring);

        try
        {

            myConnection.Open();
            string myselectquery = "select deptname from dept where hid=@hid";
            SqlDataAdapter da = new SqlDataAdapter(myselectquery, myConnection);
            da.SelectCommand.Parameters.AddWithValue("@hid", Session["hid"].ToString());
            DataSet ds = new DataSet();
            da.Fill(ds, "dept");
            if (ds.Tables["dept"].Rows.Count > 0)
            {
                DropDownList dpd1 = (DropDownList)DataGrid1.Items[e.Item.ItemIndex].Cells[5].FindControl("Dropdownlist2");

                // The array comes from items(), filled on first load, on each page change and after an insert, and is indexed by row
                // position on the current page. A row index past what was stored gives a null
                // entry, so FindByText returns null and IndexOf gives -1, which leaves no item
                // selected.
                String[] avail = (String[])ViewState["edited_avail"];
                ListItem currentListItem = dpd1.Items.FindByText(avail[DataGrid1.EditItemIndex]);
                dpd1.SelectedIndex = dpd1.Items.IndexOf(currentListItem);
            }
        }
       

        catch (Exception e1) { e1.Message.ToString(); }
        finally { myConnection.Close(); }
    }

    /// <summary>
    /// Copies the Label4 text of each row on the current grid page into a ten-entry array, indexed
    /// by row position, and stores it in ViewState under "edited_avail".
    /// </summary>
    private void items()
    {
        string[] str = new string[10];

        for (int i = 0; i <= (DataGrid1.Items.Count - 1); i++)
        {

            Label l = (Label)DataGrid1.Items[i].Cells[2].FindControl("Label4");
            str[i] = l.Text;

        }
        ViewState["edited_avail"] = str;

    }

    /// <summary>
    /// Leaves edit mode and rebinds without touching the database.
    /// </summary>
    protected void DataGrid1_Cancel(object sender, DataGridCommandEventArgs e)
    {
        DataGrid1.EditItemIndex = -1;
        DataDisplay();
    }

    /// <summary>
    /// Rejects the "Select" placeholder with a message and keeps the row in edit mode. Otherwise it
    /// updates the dleave row matched by the row's key and the session hospital.
    /// </summary>
    protected void DataGrid1_Update(object sender, DataGridCommandEventArgs e)
    {
        string update_available = ((DropDownList)e.Item.FindControl("Dropdownlist2")).SelectedItem.Text;

        if (update_available == "Select")
        {
            Label11.Visible = true;
            Label11.Text = "Select Availability";

            return;
        }
        else
        {
            Label11.Visible = false;
        }
       

        // The key comes from the grid's DataKeys at the row's position on the current page.
        string did = DataGrid1.DataKeys[e.Item.ItemIndex].ToString();

        // In edit mode, cells 3 and 4 hold the bound date text boxes as their first control.
        TextBox fromdate = (TextBox)e.Item.Cells[3].Controls[0];
        TextBox todate = (TextBox)e.Item.Cells[4].Controls[0];

        
        string connectionstring = common.connect();
        SqlConnection myConnection = new SqlConnection(connectionstring);

        string myupdatequery = "update dleave set onleavefrom=@onleavefrom,onleaveto=@onleaveto,avail=@avail where did=@did and hid=@hid";
        string hospitalid = Session["hid"].ToString();

        try
        {
            myConnection.Open();
            SqlCommand mycommand = new SqlCommand(myupdatequery, myConnection);
            // The dates are passed as text, so SQL Server converts them using its own date format
            // settings. Text it cannot parse raises an error, which the catch reports as a failed
            // update.
            mycommand.Parameters.AddWithValue("@onleavefrom", fromdate.Text);
            mycommand.Parameters.AddWithValue("@onleaveto", todate.Text);
            mycommand.Parameters.AddWithValue("@avail", update_available);
            mycommand.Parameters.AddWithValue("@did", did);
            mycommand.Parameters.AddWithValue("@hid", hospitalid);

            int rowaffected = mycommand.ExecuteNonQuery();
            // Zero affected rows means no dleave row matched that did and hid.
            if (rowaffected != 0)
            {
                lblmsg.Text = "Updation Successfull";

                // The saved value is written to the same position in the copy, so the next Edit on
                // this row preselects it without calling items() again.
                String[] avail = (String[])ViewState["edited_avail"];

                avail.SetValue(update_available, e.Item.ItemIndex);
                ViewState["edited_avail"] = avail;
            }
            else
            {
                lblmsg.Text = "Updation Failed";
            }
            // Edit mode is cleared before the rebind so the row shows its saved values as plain
            // text.
            DataGrid1.EditItemIndex = -1;

            DataDisplay();

        }


        catch (Exception e1) { e1.Message.ToString(); lblmsg.Text = "Updation Failed"; }
        finally { myConnection.Close(); }
    }







	#region Web Form Designer generated code
	/// <summary>
	/// Handlers are wired in InitializeComponent before base.OnInit runs.
	/// </summary>
	override protected void OnInit(EventArgs e)
	{
		InitializeComponent();
		base.OnInit(e);
	}
	
	protected void InitializeComponent()
	{    
		this.Button1.Click += new ImageClickEventHandler(this.Button1_Click);
		this.btnback.Click += new ImageClickEventHandler(this.btnback_Click);
		this.DataGrid1.ItemCommand += new DataGridCommandEventHandler(data_item);
	}
	#endregion
	
	/// <summary>
	/// ExecuteScalar returns the first column of the first row, or null when no administrator row
	/// for the hospital has avail='Yes'. In the null case the "Yes" comparison fails and the
	/// activation message shows instead of an insert.
	/// </summary>
	protected void Button1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
       
        if (i_error == 0)
        {
            string connectionstring = common.connect();
            string myselectquery = "select avail from administrator where avail='Yes' and hid=@hid";
            string hospitalid = Session["hid"].ToString();
            SqlConnection myConnection = new SqlConnection(connectionstring);

            try
            {
                myConnection.Open();
                SqlCommand ncommand = new SqlCommand(myselectquery, myConnection);
                ncommand.Parameters.AddWithValue("@hid", hospitalid);
                string checkavailability = (string)ncommand.ExecuteScalar();

                if (checkavailability == "Yes")
                {
                    // The values are positional, so their order must match the column order of
                    // dleave.
                    string myinsertquery = "insert into dleave values(@dname,@did,@deptname,@onleavefrom,@onleaveto,@avail,@hid)";
                    ncommand = new SqlCommand(myinsertquery, myConnection);
                    ncommand.Parameters.AddWithValue("@dname", TextBox1.Text);
                    ncommand.Parameters.AddWithValue("@did", TextBox6.Text);
                    ncommand.Parameters.AddWithValue("@deptname", deptdrp.SelectedItem.Text);
                    ncommand.Parameters.AddWithValue("@onleavefrom", TextBox7.Text);
                    ncommand.Parameters.AddWithValue("@onleaveto", TextBox8.Text);
                    ncommand.Parameters.AddWithValue("@avail", DropDownList1.SelectedItem.Text);
                    // hid is sent as an int here, while the other queries on this page pass it as
                    // a string.
                    ncommand.Parameters.AddWithValue("@hid", Convert.ToInt32(Session["hid"].ToString()));
                    int rowaffected = ncommand.ExecuteNonQuery();
                    if (rowaffected != 0)
                    {
                        lblmsg.Text = "Doctor Availability Set Successfully";
                        txtchk.Text = "1";

                        DataDisplay();
                        items();
                    }
                    else
                    {
                        lblmsg.Text = "Setting Doctor Availability Failed";
                    }
                }
                else
                {
                    lblmsg.Text = "<b><font color=red>Please Activate Your Account.Go To LogIn Page For Activation</font></b>";

                }
            }

            catch (Exception e1)
            {
                // Any exception from either query, including a failed insert, ends with this
                // message.
                e1.Message.ToString();
                lblmsg.Text = "This Doctor Does not Exists!!!";
            }
            finally
            {
                // Whether the insert worked or not, this clears the session doctor, empties the
                // form, resets both lists and re-enables the department list that a "dsp" value
                // may have locked.
                myConnection.Close();
                Session.Remove("did");
                Session.Remove("dname");
                TextBox1.Text = "";
                TextBox6.Text = "";
                TextBox7.Text = "";
                TextBox8.Text = "";
                deptdrp.SelectedIndex = 0;
                DropDownList1.SelectedIndex = 0;
                deptdrp.Enabled = true;
                i_error = 1;

            }

        }
	}

	
	protected void btnback_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
        // The startup script sends the parent window to Doctor.aspx and closes this window when
        // the response loads.
        Page.ClientScript.RegisterStartupScript(GetType(),"close","<script language=javascript>window.parent.location.href='Doctor.aspx';self.close()</script>");
		
	}
	
	protected void logout_Click(object sender, System.Web.UI.ImageClickEventArgs e)
	{
		// The session is abandoned before the redirect, so the next request starts with no login
		// values.
		Session.Abandon();
		Response.Redirect("Home.aspx");
	}
    protected void lnklogout_Click(object sender, System.EventArgs e)
    {
        Session.Abandon();
        // Same as logout_Click except for the redirect target.
        Response.Redirect("AccountDeptUserid.aspx");
    }	

    protected void data_item(Object source, DataGridCommandEventArgs e)
    {

    }

    /// <summary>
    /// lkinsertdoc also runs the avail_chk_back client check, added in Page_Load, before this
    /// postback.
    /// </summary>
    protected void lkinsertdoc_Click(object sender, System.EventArgs e)
    {
        Response.Redirect("InsertDoctor.aspx");
        
    }
    protected void btn_back_1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Same startup script as btnback_Click, used by the back button shown when "pi=link".
        Page.ClientScript.RegisterStartupScript(GetType(), "close", "<script language=javascript>window.parent.location.href='Doctor.aspx';self.close()</script>");
    }
}
