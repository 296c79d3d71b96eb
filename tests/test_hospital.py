import re

SCRIPT = "<script language=javascript>window.parent.location.href='Doctor.aspx';self.close()</script>"


def sign_in(b, hid, path="davail.aspx"):
    b.get("AccountDeptUserid.aspx")
    b.post(huname="user", hid=hid, signin="Sign in")
    return b.get(path)


def rows(b):
    return re.findall(r"<td>([^<]*)</td><td>[^<]*</td><td>[^<]*</td><td>([^<]*)</td><td>([^<]*)</td><td><span[^>]*>([^<]*)</span>", b.html)


def test_open_requires_sign_in_then_shows_the_entry_form(browser):
    assert browser.get("davail.aspx").headers["Location"].endswith("/AccountDeptUserid.aspx")
    sign_in(browser, "1")
    assert re.findall(r'<option[^>]*value="([^"]*)"', browser.html)[:3] == ["Select Department", "Cardio", "Neuro"]
    assert browser.text("lbldocname") == "This Doctor" and 'readonly' not in browser.html.lower()
    assert 'id="T2"' in browser.html and 'id="tblgrid"' not in browser.html


def test_open_for_a_department_locks_it(browser):
    sign_in(browser, "1", "davail.aspx?dsp=Neuro")
    select = browser.select("deptdrp")
    assert 'disabled="disabled"' in select and '<option selected="selected" value="Neuro">' in select


def test_list_shows_the_hospital_records(browser):
    sign_in(browser, "1", "davail.aspx?pi=link")
    assert browser.text("Label5") == "Available Doctors List" and ("Dr Two", "2026-12-01", "2026-12-02", "No") in rows(browser)
    assert 'id="T2"' not in browser.html and 'name="btn_back_1"' in browser.html
    sign_in(browser, "2", "davail.aspx?pi=link")
    assert browser.text("Label5") == "No Doctor Added Yet"


def test_set_availability_inserts_the_record(browser):
    sign_in(browser, "1")
    browser.click("Button1", TextBox6="H1", TextBox1="Dr One", deptdrp="Cardio", TextBox7="2026-12-20", TextBox8="2026-12-24", DropDownList1="No")
    assert browser.text("lblmsg") == "Doctor Availability Set Successfully"
    assert [browser.value(n) for n in ("txtchk", "TextBox6", "TextBox1", "deptdrp")] == ["1", "", "", "Select Department"]
    browser.get("davail.aspx?pi=link")
    assert ("Dr One", "2026-12-20", "2026-12-24", "No") in rows(browser)


def test_set_availability_refuses_unknown_doctors_and_inactive_hospitals(browser):
    sign_in(browser, "1")
    browser.click("Button1", TextBox6="NOPE", TextBox1="Dr Nope", deptdrp="Cardio", DropDownList1="Yes")
    assert browser.text("lblmsg") == "This Doctor Does not Exists!!!"
    sign_in(browser, "2")
    browser.click("Button1", TextBox6="H4", TextBox1="Dr Four", deptdrp="Skin", DropDownList1="Yes")
    assert "Please Activate Your Account" in browser.text("lblmsg")
    browser.get("davail.aspx?pi=link")
    assert browser.text("Label5") == "No Doctor Added Yet"


def test_edit_preselects_the_saved_availability(browser):
    sign_in(browser, "1", "davail.aspx?pi=link")
    browser.link(r"<td>Dr Two</td>")
    assert '<option selected="selected" value="No">' in browser.select("DataGrid1")


def test_update_saves_dates_and_availability(browser):
    sign_in(browser, "1", "davail.aspx?pi=link")
    browser.link(r"<td>Dr Three</td>")
    row = re.search(r'name="(DataGrid1\$\w+)\$Dropdownlist2"', browser.html).group(1)
    browser.link(r"<td>Dr Three</td>", **{row + "$Dropdownlist2": "Select"})
    assert browser.text("Label11") == "Select Availability"
    dates = re.findall(r'<input type="text" value="[^"]*" name="(DataGrid1[^"]*)"', browser.html)
    browser.link(r"<td>Dr Three</td>", **{row + "$Dropdownlist2": "Yes", dates[0]: "2026-05-01", dates[1]: "2026-05-03"})
    assert browser.text("lblmsg") == "Updation Successfull"
    assert ("Dr Three", "2026-05-01", "2026-05-03", "Yes") in rows(browser)


def test_cancel_leaves_edit_mode(browser):
    sign_in(browser, "1", "davail.aspx?pi=link")
    browser.link(r"<td>Dr Two</td>")
    browser.link(r"Update</a>")
    assert "Dropdownlist2" not in browser.html and ("Dr Two", "2026-12-01", "2026-12-02", "No") in rows(browser)


def test_paging_then_edit_on_the_next_page(browser):
    sign_in(browser, "3", "davail.aspx?pi=link")
    assert len(rows(browser)) == 10
    browser.link(r"&lt;</span>&nbsp;")
    assert [r[0] for r in rows(browser)] == ["Dr P11", "Dr P12"]
    browser.link(r"<td>Dr P11</td>")
    assert '<option selected="selected" value="No">' in browser.select("DataGrid1")


def test_leaving(browser):
    sign_in(browser, "1")
    browser.click("btnback")
    assert SCRIPT in browser.html
    assert browser.post(__EVENTTARGET="lkinsertdoc").headers["Location"].endswith("/InsertDoctor.aspx")
    browser.get("davail.aspx?pi=link")
    browser.click("btn_back_1")
    assert SCRIPT in browser.html
    assert browser.click("logout").headers["Location"].endswith("/Home.aspx")
    assert browser.get("davail.aspx").headers["Location"].endswith("/AccountDeptUserid.aspx")
    sign_in(browser, "1")
    assert browser.post(__EVENTTARGET="lnklogout").headers["Location"].endswith("/AccountDeptUserid.aspx")
    assert browser.get("davail.aspx").headers["Location"].endswith("/AccountDeptUserid.aspx")
