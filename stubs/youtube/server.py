#!/usr/bin/env python3
"""Stand-in for the servers that the upload and video detail jobs call: Google's sign-in, YouTube's
upload page, script, upload session and upload address, the upload statistics endpoint and the gdata
video feed. There is no internet here, so the project's code reaches this server as its HTTP proxy
(http_proxy=http://127.0.0.1:PORT) and keeps its own URLs; https hosts are answered through CONNECT
with TLS under a throwaway self-signed certificate made at start. The accounts that can sign in are
listed in accounts.csv beside this file (username,password a line). All state is kept in memory.

    python3 stubs/youtube/server.py --port 8642     (0 picks a free port; the first line names it)
"""
import argparse
import html
import json
import os
import random
import secrets
import ssl
import string
import subprocess
import tempfile
import threading
from datetime import datetime, timezone
from http.cookies import SimpleCookie
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, quote, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
CLIENT_VERSION = str(random.randint(10 ** 7, 10 ** 8 - 1))
UPLOAD_HEADER = "X-GUploader-No-308"
SCRIPT_URL = "//s.ytimg.com/yts/jsbin/www-upload.js"
UPLOAD_URL = "http://upload.youtube.com/upload/rupio?upload_id={}&file_id=000"

with open(os.path.join(HERE, "accounts.csv")) as f:
    ACCOUNTS = dict(line.strip().split(",", 1) for line in f if line.strip())

lock = threading.Lock()
sign_in_tokens = set()   # hidden GALX values of the forms handed out
auth_tokens = {}         # token given after a good password -> username
sessions = {}            # YouTube session cookie -> {"user", "user_token", "page_id"}
uploads = {}             # upload_id -> what the upload session declared
videos = {}              # video id -> the uploaded video


def new_id(length):
    return "".join(random.choice(string.ascii_letters + string.digits + "_-") for _ in range(length))


def sign_in_page(continue_url, error=""):
    token = secrets.token_urlsafe(12)
    with lock:
        sign_in_tokens.add(token)
    message = f'<span class="error-msg" id="errormsg_0_Passwd">{error}</span>' if error else ""
    return f"""<html><body>
<form id="gaia_loginform" action="https://accounts.google.com/ServiceLoginAuth" method="post">
<input type="hidden" name="GALX" value="{token}">
<input type="hidden" name="continue" value="{html.escape(continue_url)}">
<input type="hidden" name="service" value="youtube">
<input type="email" name="Email"> <input type="password" name="Passwd"> {message}
<input type="submit" name="signIn" value="Sign in">
</form></body></html>"""


def rupio_status(upload_id, state, transfer, extra=None):
    status = {"state": state, "upload_id": upload_id, "externalFieldTransfers": [transfer]}
    status.update(extra or {})
    return {"sessionStatus": status}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, *args):
        pass

    def do_CONNECT(self):
        self.send_response(200, "Connection established")
        self.end_headers()
        self.close_connection = True
        tunnel = self.server.tls.wrap_socket(self.connection, server_side=True)
        try:
            Handler(tunnel, self.client_address, self.server)
        finally:
            tunnel.close()

    def do_GET(self):
        self.route("GET")

    def do_POST(self):
        self.route("POST")

    def do_OPTIONS(self):
        self.route("OPTIONS")

    def route(self, method):
        url = urlsplit(self.path)
        host = url.hostname or self.headers.get("Host", "").split(":")[0]
        self.query = {k: v[0] for k, v in parse_qs(url.query).items()}
        length = int(self.headers.get("Content-Length") or 0)
        self.body = self.rfile.read(length) if length else b""
        cookie = SimpleCookie(self.headers.get("Cookie", ""))
        with lock:
            self.session = sessions.get(cookie["SID"].value) if "SID" in cookie else None
        handler = {
            ("GET", "accounts.google.com", "/ServiceLogin"): self.sign_in_form,
            ("POST", "accounts.google.com", "/ServiceLoginAuth"): self.sign_in,
            ("GET", "www.youtube.com", "/signin"): self.youtube_sign_in,
            ("GET", "www.youtube.com", "/"): self.home,
            ("GET", "www.youtube.com", "/upload"): self.upload_page,
            ("GET", "s.ytimg.com", "/yts/jsbin/www-upload.js"): self.upload_script,
            ("POST", "www.youtube.com", "/upload/rupio"): self.upload_session,
            ("POST", "clients2.google.com", "/uploadstats"): self.upload_stats,
            ("OPTIONS", "upload.youtube.com", "/upload/rupio"): self.preflight,
            ("POST", "upload.youtube.com", "/upload/rupio"): self.upload_file,
        }.get((method, host, url.path))
        if handler:
            handler()
        elif method == "GET" and host == "gdata.youtube.com" and url.path.startswith("/feeds/api/videos/"):
            self.video_entry(url.path.rsplit("/", 1)[1])
        else:
            self.reply(404, "Not found: " + host + url.path)

    def reply(self, code, text, content_type="text/html", headers=()):
        data = text.encode() if isinstance(text, str) else text
        self.send_response(code)
        for key, value in headers:
            self.send_header(key, value)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def redirect(self, location, headers=()):
        self.reply(302, "", headers=[("Location", location), *headers])

    def json_reply(self, code, value):
        self.reply(code, json.dumps(value), "application/json")

    # Google sign-in
    def sign_in_form(self):
        self.reply(200, sign_in_page(self.query.get("continue", "http://www.youtube.com/")))

    def sign_in(self):
        form = {k: v[0] for k, v in parse_qs(self.body.decode()).items()}
        continue_url = form.get("continue", "http://www.youtube.com/")
        with lock:
            fresh = form.get("GALX") in sign_in_tokens
            sign_in_tokens.discard(form.get("GALX"))
        if not fresh:
            return self.reply(200, sign_in_page(continue_url, "Your session expired. Please sign in again."))
        user = form.get("Email", "")
        if user not in ACCOUNTS or ACCOUNTS[user] != form.get("Passwd"):
            return self.reply(200, sign_in_page(continue_url, "The email or password you entered is incorrect."))
        token = secrets.token_urlsafe(16)
        with lock:
            auth_tokens[token] = user
        self.redirect(continue_url + ("&" if "?" in continue_url else "?") + "auth=" + token)

    # YouTube pages
    def youtube_sign_in(self):
        with lock:
            user = auth_tokens.pop(self.query.get("auth"), None)
        if user is None:
            return self.reply(403, "Sign-in failed")
        sid = secrets.token_urlsafe(16)
        with lock:
            sessions[sid] = {"user": user}
        self.redirect("http://www.youtube.com/", [("Set-Cookie", f"SID={sid}; Domain=.youtube.com; Path=/")])

    def home(self):
        who = self.session["user"] if self.session else "nobody"
        self.reply(200, f"<html><body>YouTube, signed in as {who}</body></html>")

    def upload_page(self):
        if not self.session:
            return self.redirect("https://accounts.google.com/ServiceLogin?service=youtube&continue=" + quote("http://www.youtube.com/upload", safe=""))
        with lock:
            self.session["user_token"] = secrets.token_urlsafe(16)
            self.session["page_id"] = secrets.token_hex(8)
        params = json.dumps({"userToken": self.session["user_token"], "sessionId": self.session["page_id"]})
        self.reply(200, f"""<html><head><script class="upload" src="{SCRIPT_URL}"></script></head>
<body><div id="upload-prompt-box">Select files to upload</div>
<script>yt.www.upload.Uploader({params});</script></body></html>""")

    def upload_script(self):
        self.reply(200, f'var yt=yt||{{}};yt.upload={{}};yt.upload.clientversion="{CLIENT_VERSION}";\n'
                        f'yt.upload.headers=["{UPLOAD_HEADER}","yes"];\n', "text/javascript")

    # The upload session, statistics and the file itself
    def upload_session(self):
        info = self.headers.get("X-GUploader-Client-Info", "")
        if not self.session or "clientVersion=" + CLIENT_VERSION not in info:
            return self.json_reply(400, {"errorMessage": "Unknown client or no session"})
        try:
            fields = json.loads(self.body)["createSessionRequest"]["fields"]
        except (ValueError, KeyError):
            return self.json_reply(400, {"errorMessage": "Bad session request"})
        inlined = {f["inlined"]["name"]: f["inlined"]["content"] for f in fields if "inlined" in f}
        external = next((f["external"] for f in fields if "external" in f), None)
        if inlined.get("user_token") != self.session.get("user_token") or external is None:
            return self.json_reply(400, {"errorMessage": "Invalid user token"})
        upload_id = new_id(24)
        with lock:
            uploads[upload_id] = {"user": self.session["user"], "filename": external["filename"],
                                  "size": int(external["size"]), "title": inlined.get("field_myvideo_title", ""),
                                  "description": inlined.get("field_myvideo_descr", ""),
                                  "category": inlined.get("field_myvideo_categories", ""), "events": []}
        url = UPLOAD_URL.format(upload_id)
        self.json_reply(200, rupio_status(upload_id, "OPEN", {
            "name": "file", "status": "IN_PROGRESS", "bytesTransferred": 0, "bytesTotal": int(external["size"]),
            "putInfo": {"url": url, "cross_domain_url": url}, "content_type": "application/octet-stream"}))

    def upload_stats(self):
        try:
            batches = json.loads(self.body)["upload_events"]
        except (ValueError, KeyError):
            return self.json_reply(400, {"errorMessage": "Bad events"})
        with lock:
            for batch in batches:
                if batch.get("upload_id") in uploads:
                    uploads[batch["upload_id"]]["events"] += [e["type"] for e in batch.get("events", [])]
        self.json_reply(200, {})

    def preflight(self):
        self.reply(200, "", headers=[("Access-Control-Allow-Origin", "http://www.youtube.com"),
                                     ("Access-Control-Allow-Methods", "POST, PUT"),
                                     ("Access-Control-Allow-Headers", self.headers.get("Access-Control-Request-Headers", ""))])

    def upload_file(self):
        upload_id = self.query.get("upload_id")
        with lock:
            upload = uploads.get(upload_id)
        if upload is None or upload["events"] != ["select", "start"]:
            return self.json_reply(404, {"errorMessage": "Unknown upload session, or its select and start events missing"})
        if len(self.body) != upload["size"]:
            return self.json_reply(400, rupio_status(upload_id, "OPEN", {"name": "file", "status": "FAILED"},
                                                     {"errorMessage": f"Got {len(self.body)} bytes of {upload['size']}"}))
        video_id = new_id(11)
        with lock:
            videos[video_id] = dict(upload, published=datetime.now(timezone.utc).strftime("%Y-%m-%dT%H:%M:%S.000Z"))
            del uploads[upload_id]
        self.json_reply(200, rupio_status(upload_id, "FINALIZED", {"name": "file", "status": "COMPLETED"}, {
            "additionalInfo": {"uploader_service.GoogleRupioAdditionalInfo": {"completionInfo": {
                "status": "SUCCESS", "customerSpecificInfo": {"video_id": video_id}}}}}))

    # gdata
    def video_entry(self, video_id):
        with lock:
            video = videos.get(video_id)
        if video is None:
            return self.reply(404, "Video not found", "text/plain")
        user = video["user"]
        self.json_reply(200, {"version": "1.0", "encoding": "UTF-8", "entry": {
            "id": {"$t": "tag:youtube.com,2008:video:" + video_id},
            "published": {"$t": video["published"]},
            "title": {"$t": video["title"]},
            "link": [{"rel": "alternate", "type": "text/html",
                      "href": f"http://www.youtube.com/watch?v={video_id}&feature=youtube_gdata"}],
            "author": [{"name": {"$t": user}, "uri": {"$t": "http://gdata.youtube.com/feeds/api/users/" + quote(user)}}],
            "media$group": {"media$description": {"$t": video["description"], "type": "plain"},
                            "media$category": [{"$t": video["category"]}],
                            "yt$videoid": {"$t": video_id}},
            "yt$statistics": {"favoriteCount": "0", "viewCount": "0"}}})


def main():
    parser = argparse.ArgumentParser(description=__doc__.split("\n")[0])
    parser.add_argument("--port", type=int, default=8642)
    port = parser.parse_args().port
    folder = tempfile.mkdtemp()
    cert, key = os.path.join(folder, "cert.pem"), os.path.join(folder, "key.pem")
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-keyout", key, "-out", cert,
                    "-days", "2", "-subj", "/CN=stand-in"], check=True, capture_output=True)
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    server.daemon_threads = True
    server.tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    server.tls.load_cert_chain(cert, key)
    print(f"listening on http://127.0.0.1:{server.server_address[1]}", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
