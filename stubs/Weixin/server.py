"""WeChat server stand-in for this project (the real sign-in service can't be reached here).

Answers the two calls the site makes: /cgi-bin/token (an access token for the app id and secret it
was started with) and /cgi-bin/ticket/getticket (a JS-API ticket for a token it issued). Tokens and
tickets are random and expire like WeChat's (7200 s). Errors use WeChat's errcode/errmsg shape.
Usage: python3 server.py PORT APPID SECRET
"""
import json, secrets, sys, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse, parse_qs

PORT, APPID, SECRET = int(sys.argv[1]), sys.argv[2], sys.argv[3]
tokens = {}


class Handler(BaseHTTPRequestHandler):
    def answer(self, obj):
        body = json.dumps(obj).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        u = urlparse(self.path)
        q = {k: v[0] for k, v in parse_qs(u.query).items()}
        if u.path == "/cgi-bin/token":
            if q.get("appid") != APPID or q.get("secret") != SECRET:
                return self.answer({"errcode": 40013, "errmsg": "invalid appid or secret"})
            token = secrets.token_hex(32)
            tokens[token] = time.time() + 7200
            return self.answer({"access_token": token, "expires_in": 7200})
        if u.path == "/cgi-bin/ticket/getticket":
            if tokens.get(q.get("access_token"), 0) < time.time():
                return self.answer({"errcode": 40001, "errmsg": "invalid credential, access_token is invalid or not latest"})
            return self.answer({"errcode": 0, "errmsg": "ok", "ticket": secrets.token_urlsafe(48), "expires_in": 7200})
        self.answer({"errcode": 404, "errmsg": "unknown api"})

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
