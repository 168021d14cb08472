#!/usr/bin/env python3
"""Stand-in for the update server: serves the files of a folder over HTTPS.

Usage: https_server.py PORT FOLDER CERT KEY
Listens on 127.0.0.1:PORT with the certificate and key (PEM files) and answers GET with the file
named by the path (the query string is ignored). Standard library only.
"""
import functools
import http.server
import ssl
import sys

if __name__ == "__main__":
    handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=sys.argv[2])
    server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), handler)
    tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    tls.load_cert_chain(sys.argv[3], sys.argv[4])
    server.socket = tls.wrap_socket(server.socket, server_side=True)
    server.serve_forever()
