#!/usr/bin/env python3
"""Stand-in for the error report's mail server: a small SMTP receiver.

Usage: smtp_receiver.py PORT FOLDER CERT KEY
Listens on 127.0.0.1:PORT, offers STARTTLS with the certificate and key (PEM files), takes mail only
after it, accepts every message (no authentication) and saves each one, as received, to
FOLDER/message-<n>.eml. Standard library only.
"""
import os
import socketserver
import ssl
import sys
import threading

counter = 0
counter_lock = threading.Lock()


class SmtpHandler(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode("ascii"))

    def handle(self):
        self.reply("220 localhost SMTP stand-in ready")
        while True:
            line = self.rfile.readline()
            if not line:
                return
            command = line.decode("ascii", "replace").strip()
            verb = command.split(" ", 1)[0].upper()
            if verb == "EHLO":
                self.reply("250-localhost")
                self.reply("250-STARTTLS")
                self.reply("250 8BITMIME")
            elif verb == "STARTTLS":
                self.reply("220 Ready to start TLS")
                self.connection = self.server.tls.wrap_socket(self.connection, server_side=True)
                self.rfile = self.connection.makefile("rb")
                self.wfile = self.connection.makefile("wb", buffering=0)
            elif verb == "MAIL" and not isinstance(self.connection, ssl.SSLSocket):
                self.reply("530 Must issue a STARTTLS command first")
            elif verb in ("HELO", "MAIL", "RCPT", "RSET", "NOOP"):
                self.reply("250 OK")
            elif verb == "DATA":
                self.reply("354 End data with <CR><LF>.<CR><LF>")
                self.save(self.read_data())
                self.reply("250 OK: saved")
            elif verb == "QUIT":
                self.reply("221 Bye")
                return
            else:
                self.reply("502 Command not implemented")

    def read_data(self):
        lines = []
        while True:
            line = self.rfile.readline()
            if not line or line.rstrip(b"\r\n") == b".":
                return b"".join(lines)
            # A leading dot is doubled by the sender (RFC 5321 4.5.2).
            lines.append(line[1:] if line.startswith(b"..") else line)

    def save(self, data):
        global counter
        with counter_lock:
            counter += 1
            name = os.path.join(self.server.folder, "message-%d.eml" % counter)
        with open(name, "wb") as f:
            f.write(data)


class SmtpServer(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    server = SmtpServer(("127.0.0.1", int(sys.argv[1])), SmtpHandler)
    server.folder = sys.argv[2]
    server.tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    server.tls.load_cert_chain(sys.argv[3], sys.argv[4])
    # Mono's SmtpClient asks for TLS 1.0, which OpenSSL allows only at security level 0.
    server.tls.minimum_version = ssl.TLSVersion.MINIMUM_SUPPORTED
    server.tls.set_ciphers("DEFAULT:@SECLEVEL=0")
    os.makedirs(server.folder, exist_ok=True)
    server.serve_forever()
