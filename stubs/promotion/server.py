#!/usr/bin/env python3
# Stands in for the maker's promotion server. It runs as the HTTP proxy the game is pointed at
# (http_proxy), so the game's own addresses stay as they are: a GET for a .php page answers the
# promotion config (CONFIG, its ImageUrl made absolute against the request's address), a GET for a
# .png answers a blank PNG, anything else 404. Usage: server.py PORT (0: any free port); it prints
# the port it listens on, on 127.0.0.1 only.
import json, struct, sys, zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urljoin, urlsplit

CONFIG = {"LinkUrl": "market://details?id=com.example.OtherGame", "ImageUrl": "promotion.png",
          "bundleId": "com.example.OtherGame"}


def blank_png(width, height):
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    rows = b"\0" * (1 + 4 * width) * height
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 6, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b""))


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        path = urlsplit(self.path).path
        if path.endswith(".php"):
            config = dict(CONFIG, ImageUrl=urljoin(self.path, CONFIG["ImageUrl"]))
            self.answer("application/json", json.dumps(config).encode())
        elif path.endswith(".png"):
            self.answer("image/png", blank_png(800, 1100))
        else:
            self.send_error(404)

    def answer(self, kind, body):
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        sys.stderr.write("[promotion] " + format % args + "\n")


server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
