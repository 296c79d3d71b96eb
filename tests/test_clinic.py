import re

PAGE = "clinic/davail.aspx"


def grid(b):
    return re.findall(r"<td>([^<]*)</td><td>[^<]*</td><td>[^<]*</td><td>[^<]*</td><td>[^<]*</td><td>\s*([^<]*?)\s*</td><td><a", b.html)


def test_open_lists_departments_and_doctors(browser):
    browser.get(PAGE)
    options = re.findall(r"<option (selected=\"selected\" )?value=\"([^\"]*)\"", browser.select("deptdrp"))
    assert options == [("", "Cardio"), ("", "Ortho"), ("selected=\"selected\" ", "Select Department")]
    names = [name for name, _ in grid(browser)]
    assert names[:3] == ["A Ann", "A Bob", "A Cid"] and "A Dan" not in browser.html and len(names) == 10


def test_edit_fills_the_form_and_preselects_availability(browser):
    browser.get(PAGE)
    browser.link(r"<td>A Ann</td>")
    assert [browser.value(n) for n in ("txtchk", "TextBox1", "deptdrp", "TextBox7")] == ["A Ann", "D1", "Cardio", "2026-12-01"]
    assert '<option selected="selected" value="No">' in browser.select("DataGrid1")
    browser.link(r"<td>Z01</td>")
    assert browser.value("deptdrp") == "Select Department"


def test_save_marks_the_doctor(browser):
    browser.get(PAGE)
    browser.link(r"<td>A Cid</td>")
    browser.click("Button1", DropDownList1="Yes")
    assert browser.text("lblmsg") == "A Cid is marked as Avail==Yes"
    assert [browser.value(n) for n in ("txtchk", "TextBox1", "deptdrp", "DropDownList1")] == ["", "", "Select Department", "Selected"]
    browser.get(PAGE)
    assert ("A Cid", "Yes") in grid(browser)


def test_save_refuses_what_is_missing_and_other_units(browser):
    browser.get(PAGE)
    browser.click("Button1", DropDownList1="Yes", deptdrp="Cardio")
    assert browser.text("lblmsg") == "doctor is not selected for availability toggling"
    browser.link(r"<td>A Ann</td>")
    browser.click("Button1", DropDownList1="Selected")
    assert browser.text("lblmsg") == "Please select yes or no for availability of the Doctor"
    browser.click("Button1", DropDownList1="Yes", deptdrp="Select Department")
    assert browser.text("lblmsg") == "Please select department."
    r = browser.click("Button1", DropDownList1="Yes", deptdrp="Ortho")
    assert r.headers["Location"].endswith("/clinic/logout.aspx")
    browser.get(PAGE)
    assert ("A Ann", "No") in grid(browser)


def test_cancel_and_update_leave_the_row(browser):
    browser.get(PAGE)
    browser.link(r"<td>A Bob</td>")
    browser.link(r"<td>A Bob</td>", **{re.search(r'name="(\S+Dropdownlist2)"', browser.html).group(1): "No"})
    assert "Dropdownlist2" in browser.html
    browser.link(r"Update</a>")
    assert "Dropdownlist2" not in browser.html and ("A Bob", "Yes") in grid(browser)


def test_paging_shows_the_next_doctors(browser):
    browser.get(PAGE)
    browser.link(r"&lt;</span>&nbsp;")
    assert [name for name, _ in grid(browser)] == ["Z08", "Z09", "Z10", "Z11", "Z12"]


def test_leaving(browser):
    browser.get(PAGE)
    assert browser.click("btn_back_1").headers["Location"].endswith("/clinic/davail.aspx")
    browser.get(PAGE)
    assert browser.click("btnback").headers["Location"].endswith("/clinic/clinmenu.aspx")
