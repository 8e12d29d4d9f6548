#!/usr/bin/env python3
"""Stand-in for the game's time server.

GET .../phpcontroller.php?action=getservertime answers the current Unix time in whole seconds;
anything else is 404. The game's own URL reaches it as a proxy: http_proxy=http://127.0.0.1:PORT.
Usage: timeserver.py PORT
"""
import sys
import time
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit


class TimeHandler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.path.endswith("/phpcontroller.php") and parse_qs(url.query).get("action") == ["getservertime"]:
            body = str(int(time.time())).encode()
            self.send_response(200)
            self.send_header("Content-Type", "text/plain")
            self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            self.wfile.write(body)
        else:
            self.send_error(404)

    def log_message(self, format, *args):
        pass


HTTPServer(("127.0.0.1", int(sys.argv[1])), TimeHandler).serve_forever()
