import os, re, signal, subprocess, tempfile, time
from html.parser import HTMLParser
import pytest, requests

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
BASE = "http://127.0.0.1:8080/"


class Form(HTMLParser):
    """The values a browser posts back: hidden and text inputs, and each enabled select's choice."""
    def __init__(self, html):
        super().__init__()
        self.fields, self.select = {}, None
        self.feed(html)

    def handle_starttag(self, tag, attrs):
        a = dict(attrs)
        if tag == "input" and a.get("type") in ("hidden", "text"):
            self.fields[a["name"]] = a.get("value") or ""
        elif tag == "select" and "disabled" not in a:
            self.select = a["name"]
        elif tag == "option" and self.select and ("selected" in a or self.select not in self.fields):
            self.fields[self.select] = a["value"]

    def handle_endtag(self, tag):
        if tag == "select":
            self.select = None


class Browser:
    def __init__(self):
        self.session, self.html = requests.Session(), ""

    def get(self, path):
        self.path = path
        return self.done(self.session.get(BASE + path, allow_redirects=False))

    def post(self, **fields):
        data = Form(self.html).fields
        data.update(fields)
        return self.done(self.session.post(BASE + self.path, data=data, allow_redirects=False))

    def click(self, button, **fields):
        return self.post(**{button + ".x": "1", button + ".y": "1"}, **fields)

    def link(self, pattern, **fields):
        """Follows the first __doPostBack link after the text that pattern finds."""
        m = re.search(pattern + r".*?__doPostBack\(&#39;(.*?)&#39;,&#39;(.*?)&#39;\)", self.html, re.S)
        return self.post(__EVENTTARGET=m.group(1), __EVENTARGUMENT=m.group(2), **fields)

    def done(self, response):
        assert response.status_code in (200, 302), response.text
        self.html = response.text
        return response

    def value(self, name):
        return Form(self.html).fields.get(name)

    def text(self, id):
        return re.search(r'<span id="%s">(.*?)</span>' % id, self.html).group(1)

    def select(self, name):
        """The first select whose name starts with name, as HTML."""
        return re.search(r'<select name="%s.*?</select>' % re.escape(name), self.html, re.S).group(0)


@pytest.fixture(scope="session", autouse=True)
def server():
    db = os.path.join(tempfile.mkdtemp(), "test.db")
    proc = subprocess.Popen([os.path.join(ROOT, "start"), os.path.join(ROOT, "tests", "rows.sql")],
                            env=dict(os.environ, DB=db), start_new_session=True)
    try:
        for _ in range(120):
            try:
                if requests.get(BASE + "clinic/davail.aspx", timeout=60).status_code == 200:
                    break
            except requests.ConnectionError:
                pass
            time.sleep(1)
        yield
    finally:
        os.killpg(proc.pid, signal.SIGTERM)
        proc.wait()


@pytest.fixture
def browser():
    return Browser()
