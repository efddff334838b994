#!/usr/bin/env python3
"""Stand-in for SQL Server: a small TDS 7.4 server over SQLite, for the libraries' SQL Server paths.

Usage: tds_server.py PORT [SEED.sql]   (listens on 127.0.0.1:PORT; the seed file is run at start)

It answers PRELOGIN (encryption not supported) and LOGIN7, then SQL batches and sp_executesql RPC
requests (the form SqlClient sends a command with parameters in; int and nvarchar values). Plain SQL
runs on an in-memory SQLite database, with the @parameters bound by name; EXEC takes them as
arguments. CREATE PROCEDURE [name] records the procedure as installed (its T-SQL is not run); EXEC
of a procedure that is not installed fails with error 2812 as SQL Server does. The
three procedures of $config/Sql.xml are run by their contracts here:
  [$root] table, inquiry = '', sort = ''           rows of table, WHERE inquiry, ORDER BY sort
  [$root_work] table, a, b, type                   1 insert (a fields, b values), 2 update (a SET,
                                                   b WHERE), 3 delete (a WHERE)
  [$RootPage] table, rows, start, idfield, inquiry, mode
                                                   mode 0: the count of matching rows as an int;
                                                   mode 1: rows rows from start, ordered by idfield
Results go back as COLMETADATA, ROW and DONE tokens (INT for integers, NVARCHAR otherwise), failures
as an ERROR token.
"""
import re
import socketserver
import sqlite3
import struct
import sys
import threading

PACKET = 4096


class SqlError(Exception):
    def __init__(self, number, message):
        super().__init__(message)
        self.number = number


def us_varchar(text):
    data = text.encode('utf-16-le')
    return struct.pack('<H', len(text)) + data


def b_varchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def done(status=0, count=0):
    return b'\xfd' + struct.pack('<HHQ', status, 0, count)


def error(number, message):
    body = struct.pack('<iBB', number, 1, 16) + us_varchar(message) + b_varchar('stand-in') + b_varchar('') + struct.pack('<i', 1)
    return b'\xaa' + struct.pack('<H', len(body)) + body + done(0x02)


def result(columns, rows):
    """COLMETADATA, ROW and DONE tokens for a result set."""
    ints = [all(isinstance(r[i], int) and -2**31 <= r[i] < 2**31 for r in rows if r[i] is not None) and
            any(r[i] is not None for r in rows) for i in range(len(columns))]
    out = bytearray(b'\x81' + struct.pack('<H', len(columns)))
    for name, is_int in zip(columns, ints):
        out += struct.pack('<IH', 0, 0x0001)
        out += b'\x26\x04' if is_int else b'\xe7' + struct.pack('<H', 8000) + b'\x09\x04\xd0\x00\x34'
        out += b_varchar(name)
    for row in rows:
        out += b'\xd1'
        for value, is_int in zip(row, ints):
            if is_int:
                out += b'\x00' if value is None else b'\x04' + struct.pack('<i', value)
            elif value is None:
                out += b'\xff\xff'
            else:
                data = str(value).encode('utf-16-le')
                out += struct.pack('<H', len(data)) + data
    return bytes(out) + done(0x10, len(rows))


def arguments(text):
    """The arguments of an EXEC: '...' with '' inside, "..." with "" inside, or bare words."""
    values = []
    for m in re.finditer(r"\s*(?:'((?:[^']|'')*)'|\"((?:[^\"]|\"\")*)\"|([^,\s]+))\s*(?:,|$)", text):
        if m.group(1) is not None:
            values.append(m.group(1).replace("''", "'"))
        elif m.group(2) is not None:
            values.append(m.group(2).replace('""', '"'))
        elif m.group(3) is not None:
            values.append(m.group(3))
    return values


class Database:
    def __init__(self):
        self.db = sqlite3.connect(':memory:', check_same_thread=False, isolation_level=None)
        self.lock = threading.Lock()
        self.procedures = set()

    def run(self, sql, params=None):
        """Runs one batch, with the values of its @parameters; returns the response tokens."""
        with self.lock:
            try:
                return self.batch(sql.strip(), params or {})
            except SqlError as e:
                return error(e.number, str(e))
            except sqlite3.Error as e:
                return error(50000, str(e))

    def query(self, sql, params=()):
        cursor = self.db.execute(sql, params)
        if cursor.description is None:
            return done(0x10, max(cursor.rowcount, 0))
        return result([d[0] for d in cursor.description], cursor.fetchall())

    def batch(self, sql, params):
        create = re.match(r'CREATE\s+PROC(?:EDURE)?\s+(?:\[([^\]]+)\]|(\S+))', sql, re.I)
        if create:
            name = create.group(1) or create.group(2)
            if name.lower() in self.procedures:
                raise SqlError(2714, "There is already an object named '%s' in the database." % name)
            self.procedures.add(name.lower())
            return done()
        call = re.match(r'EXEC(?:UTE)?\s*(?:\[([^\]]+)\]|([^\s\'"]+))(.*)$', sql, re.I | re.S)
        if not call:
            return self.query(sql, {name[1:]: value for name, value in params.items()})
        name = call.group(1) or call.group(2)
        if name.lower() not in self.procedures:
            raise SqlError(2812, "Could not find stored procedure '%s'." % name)
        args = [str(params.get(arg, arg)) for arg in arguments(call.group(3))]
        procedure = {'$root': self.root, '$root_work': self.root_work, '$rootpage': self.root_page}.get(name.lower())
        if procedure is None:
            return done()
        return procedure(*args)

    @staticmethod
    def where(inquiry):
        return ' WHERE ' + inquiry if inquiry.strip() else ''

    @staticmethod
    def table(name):
        return '[' + name.replace(']', ']]') + ']'

    def root(self, table, inquiry='', sort=''):
        order = ' ORDER BY ' + sort if sort.strip() else ''
        return self.query('SELECT * FROM ' + self.table(table) + self.where(inquiry) + order)

    def root_work(self, table, a, b, kind):
        if kind == '1':
            return self.query('INSERT INTO %s (%s) VALUES (%s)' % (self.table(table), a, b))
        if kind == '2':
            return self.query('UPDATE %s SET %s WHERE %s' % (self.table(table), a, b))
        if kind == '3':
            return self.query('DELETE FROM %s WHERE %s' % (self.table(table), a))
        return done()

    def root_page(self, table, rows, start, idfield, inquiry, mode):
        if mode == '0':
            return self.query('SELECT COUNT(*) FROM ' + self.table(table) + self.where(inquiry))
        return self.query('SELECT * FROM %s%s ORDER BY %s LIMIT ? OFFSET ?' % (self.table(table), self.where(inquiry), self.table(idfield)),
                          (int(rows), int(start)))


def rpc(data):
    """The statement and the @parameters of an sp_executesql RPC request (after ALL_HEADERS)."""
    pos = 4 if data[:2] == b'\xff\xff' else 2 + 2 * struct.unpack('<H', data[:2])[0]
    pos += 2  # option flags
    values = []
    while pos < len(data):
        size = data[pos]
        name = data[pos + 1:pos + 1 + 2 * size].decode('utf-16-le')
        pos += 1 + 2 * size + 1  # name, status flags
        kind = data[pos]
        if kind == 0x26:  # INTN
            size = data[pos + 2]
            value = int.from_bytes(data[pos + 3:pos + 3 + size], 'little', signed=True) if size else None
            pos += 3 + size
        elif kind == 0xe7:  # NVARCHAR: max length, collation, then the value (PLP chunks for max)
            plp = struct.unpack('<H', data[pos + 1:pos + 3])[0] == 0xffff
            pos += 8
            if plp:
                total, pos, raw = struct.unpack('<Q', data[pos:pos + 8])[0], pos + 8, bytearray()
                while total != 0xffffffffffffffff:
                    size = struct.unpack('<I', data[pos:pos + 4])[0]
                    raw += data[pos + 4:pos + 4 + size]
                    pos += 4 + size
                    if size == 0:
                        break
                value = None if total == 0xffffffffffffffff else raw.decode('utf-16-le')
            else:
                size = struct.unpack('<H', data[pos:pos + 2])[0]
                value = None if size == 0xffff else data[pos + 2:pos + 2 + size].decode('utf-16-le')
                pos += 2 + (0 if size == 0xffff else size)
        else:
            raise SqlError(50000, 'The stand-in does not take parameters of TDS type 0x%02x.' % kind)
        values.append((name, value))
    return values[0][1], dict(values[2:])


def prelogin():
    options = [(0x00, bytes([14, 0, 0, 0, 0, 0])), (0x01, b'\x02'), (0x02, b'\x00'), (0x03, b''), (0x04, b'\x00')]
    offset = len(options) * 5 + 1
    head, data = bytearray(), bytearray()
    for token, value in options:
        head += struct.pack('>BHH', token, offset + len(data), len(value))
        data += value
    return bytes(head) + b'\xff' + bytes(data)


def login_ack():
    env = b'\xe3' + struct.pack('<H', 2 + 2 * len('master') + 1) + b'\x01' + b_varchar('master') + b'\x00'
    collation = b'\xe3' + struct.pack('<H', 8) + b'\x07\x05\x09\x04\xd0\x00\x34\x00'
    body = b'\x01' + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar('stand-in') + bytes([14, 0, 0, 0])
    return env + collation + b'\xad' + struct.pack('<H', len(body)) + body + done()


class Handler(socketserver.BaseRequestHandler):
    def read_message(self):
        kind, data = None, bytearray()
        while True:
            header = self.read(8)
            if header is None:
                return None, None
            kind, status, length = header[0], header[1], struct.unpack('>H', header[2:4])[0]
            data += self.read(length - 8) or b''
            if status & 0x01:
                return kind, bytes(data)

    def read(self, n):
        data = bytearray()
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                return None
            data += chunk
        return bytes(data)

    def send(self, payload):
        size = PACKET - 8
        parts = [payload[i:i + size] for i in range(0, len(payload), size)] or [b'']
        for i, part in enumerate(parts):
            status = 0x01 if i == len(parts) - 1 else 0x00
            self.request.sendall(struct.pack('>BBHHBB', 0x04, status, len(part) + 8, 0, i % 256, 0) + part)

    def handle(self):
        database = self.server.database
        while True:
            kind, data = self.read_message()
            if kind is None:
                return
            if kind == 0x12:
                self.send(prelogin())
            elif kind == 0x10:
                self.send(login_ack())
            elif kind == 0x01:
                skip = struct.unpack('<I', data[:4])[0]  # ALL_HEADERS
                self.send(database.run(data[skip:].decode('utf-16-le')))
            elif kind == 0x03:
                skip = struct.unpack('<I', data[:4])[0]  # ALL_HEADERS
                try:
                    sql, params = rpc(data[skip:])
                except SqlError as e:
                    self.send(error(e.number, str(e)))
                    continue
                self.send(database.run(sql, params))
            elif kind == 0x06:
                self.send(done(0x20))
            else:
                self.send(error(50000, 'The stand-in does not take TDS message type %d.' % kind))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    server = Server(('127.0.0.1', int(sys.argv[1])), Handler)
    server.database = Database()
    if len(sys.argv) > 2:
        with open(sys.argv[2], encoding='utf-8') as seed:
            server.database.db.executescript(seed.read())
    print('stand-in SQL Server on 127.0.0.1:%s' % sys.argv[1], flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
