"""Stand-in for SQL Server: speaks enough TDS 7.4 on 127.0.0.1:1433 for System.Data.SqlClient
and runs each statement on a SQLite database file. Usage: sqlserver.py DBFILE [FILE.sql ...]
A new DBFILE gets src/App_Data/schema.sql; the other SQL files are run at every start."""
import os, socketserver, sqlite3, struct, sys

SCHEMA = os.path.join(os.path.dirname(__file__), "..", "src", "App_Data", "schema.sql")
COLLATION = b"\x09\x04\xd0\x00\x34"


def done(status, count=0):
    return struct.pack("<BHHQ", 0xFD, status, 0xC1, count)


def b_varchar(text):  # length in characters, then UTF-16LE
    return bytes([len(text)]) + text.encode("utf-16le")


def error(message):
    body = struct.pack("<IBB", 50000, 1, 16) + struct.pack("<H", len(message)) + message.encode("utf-16le")
    body += b_varchar("stub") + b_varchar("") + struct.pack("<I", 1)
    return struct.pack("<BH", 0xAA, len(body)) + body


def results(cur):
    out = b""
    if cur.description:
        out += struct.pack("<BH", 0x81, len(cur.description))
        for col in cur.description:
            out += struct.pack("<IHBH", 0, 1, 0xE7, 8000) + COLLATION + b_varchar(col[0])
        count = 0
        for row in cur:
            out += b"\xd1"
            for value in row:
                if value is None:
                    out += b"\xff\xff"
                else:
                    data = str(value).encode("utf-16le")
                    out += struct.pack("<H", len(data)) + data
            count += 1
    else:
        count = max(cur.rowcount, 0)
    return out + done(0x10, count)


def rpc_params(data, pos):
    """Reads sp_executesql's parameters: statement, declarations, then the values by name."""
    values = []
    while pos < len(data):
        n = data[pos]
        name = data[pos + 1:pos + 1 + 2 * n].decode("utf-16le")
        pos += 1 + 2 * n + 1
        kind = data[pos]
        if kind == 0xE7:
            length, = struct.unpack_from("<H", data, pos + 8)
            pos += 10
            value = None if length == 0xFFFF else data[pos:pos + length].decode("utf-16le")
            pos += 0 if length == 0xFFFF else length
        elif kind == 0x26:
            length = data[pos + 2]
            value = int.from_bytes(data[pos + 3:pos + 3 + length], "little", signed=True) if length else None
            pos += 3 + length
        else:
            raise ValueError("parameter type 0x%02x is not handled" % kind)
        values.append((name, value))
    return values[0][1], {name[1:]: value for name, value in values[2:]}


class Handler(socketserver.BaseRequestHandler):
    def read(self, n):
        data = b""
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                raise EOFError
            data += chunk
        return data

    def message(self):
        data = b""
        while True:
            kind, status, length = struct.unpack(">BBH", self.read(4))
            data += self.read(length - 4)[4:]
            if status & 1:
                return kind, data

    def send(self, data):
        for i in range(0, max(len(data), 1), 4088):
            chunk = data[i:i + 4088]
            last = i + 4088 >= len(data)
            self.request.sendall(struct.pack(">BBHHBB", 0x04, 1 if last else 0, len(chunk) + 8, 0, 1, 0) + chunk)

    def handle(self):
        db = sqlite3.connect(self.server.path, isolation_level=None)
        db.execute("pragma foreign_keys=on")
        try:
            while True:
                kind, data = self.message()
                if kind == 0x12:
                    options = [(0, b"\x10\x00\x00\x00\x00\x00"), (1, b"\x02"), (2, b"\x00"), (3, b"\x00" * 4), (4, b"\x00")]
                    offset, head, body = 5 * len(options) + 1, b"", b""
                    for token, value in options:
                        head += struct.pack(">BHH", token, offset + len(body), len(value))
                        body += value
                    self.send(head + b"\xff" + body)
                elif kind == 0x10:
                    env = b"\x07" + bytes([len(COLLATION)]) + COLLATION + b"\x00"
                    ack = b"\x01" + b"\x74\x00\x00\x04" + b_varchar("stub") + b"\x10\x00\x00\x00"
                    self.send(struct.pack("<BH", 0xE3, len(env)) + env + struct.pack("<BH", 0xAD, len(ack)) + ack + done(0))
                elif kind == 0x06:
                    self.send(done(0x20))
                elif kind in (0x01, 0x03):
                    skip, = struct.unpack_from("<I", data)
                    try:
                        if kind == 0x01:
                            sql, params = data[skip:].decode("utf-16le"), {}
                        else:
                            sql, params = rpc_params(data, skip + 6)
                        reply = results(db.execute(sql, params))
                    except (sqlite3.Error, ValueError) as e:
                        reply = error(str(e)) + done(0x02)
                    self.send(reply)
        except EOFError:
            pass
        finally:
            db.close()


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    path = sys.argv[1]
    fresh = not os.path.exists(path)
    with sqlite3.connect(path) as db:
        for name in ([SCHEMA] if fresh else []) + sys.argv[2:]:
            with open(name) as f:
                db.executescript(f.read())
    server = Server(("127.0.0.1", 1433), Handler)
    server.path = path
    server.serve_forever()
