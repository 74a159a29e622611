#!/usr/bin/env python3
"""Stand-in for the house-ad server: serves this folder on 127.0.0.1, so that with
http_proxy=http://127.0.0.1:PORT the game's own URLs (http://adserver.example/ad/24.json, ...) reach it.
Usage: serve.py [PORT]   (default 8765)"""
import functools, http.server, os, sys, urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def do_GET(self):
        # A proxy request names the whole URL (absolute form); serve its path from this folder.
        self.path = urllib.parse.urlsplit(self.path).path or "/"
        super().do_GET()

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
    handler = functools.partial(Handler, directory=os.path.dirname(os.path.abspath(__file__)))
    http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
