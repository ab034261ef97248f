#!/usr/bin/env python3
"""Local stand-in for the hosts FullRead talks to, run as an HTTP proxy.

It answers, without forwarding anywhere, for:
  www.bing.com (translator page with an app id), api.microsofttranslator.com,
  translate.google.cn, tts.youdao.com, www.linguatec.net (speech made with
  espeak-ng + lame; Google also gives a marked "translation"),
  www.reader-vendor.example (version info, notes, feedback),
  www.reader-updates.example (upgrade.exe from --upgrade-dir),
  www.zdic.net, dict.cn, www.aihuaci.com, zentevio.gouwuke.com,
  www.reader-home.example (lookup / ad pages naming the query).
Any other host gets 404.  Use: http_proxy=http://127.0.0.1:8118
"""
import argparse, html, json, os, shutil, subprocess, sys, uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit
from xml.sax.saxutils import escape as xml_escape

APPID = uuid.uuid4().hex          # issued by the bing translator page
UPGRADE_DIR = os.path.join(os.path.dirname(os.path.abspath(__file__)), "upgrade")

# One table for every speech service's language codes -> espeak-ng voice.
VOICES = {
    "zh-chs": "cmn", "zh-cn": "cmn", "zh": "cmn",
    "en": "en-gb", "eng": "en-gb", "en-gb": "en-gb", "en-us": "en-us",
    "ja": "ja", "jap": "ja", "de": "de", "fr": "fr-fr", "ru": "ru",
    "ko": "ko", "es": "es", "it": "it", "pt": "pt", "ar": "ar",
}


def page(title, *lines):
    body = "".join("<p>%s</p>\n" % l for l in lines)
    return ('<!DOCTYPE html>\n<html><head><meta charset="utf-8"><title>%s</title>'
            '</head>\n<body>\n<h1>%s</h1>\n%s</body></html>\n') % (title, title, body)


def speak(text, lang):
    """Return (status, content_type, bytes) with mp3 speech of text."""
    voice = VOICES.get((lang or "").lower())
    if not text.strip() or not voice:
        return 400, "text/plain", "bad text or unknown language %r\n" % lang
    missing = [t for t in ("espeak-ng", "lame") if not shutil.which(t)]
    if missing:
        return 500, "text/plain", "missing tool(s): %s\n" % ", ".join(missing)
    try:
        wav = subprocess.run(["espeak-ng", "-b", "1", "-v", voice, "--stdout", "--stdin"],
                             input=text.encode("utf-8"), capture_output=True,
                             check=True, timeout=60).stdout
        mp3 = subprocess.run(["lame", "--quiet", "-", "-"], input=wav,
                             capture_output=True, check=True, timeout=60).stdout
    except (subprocess.SubprocessError, OSError) as e:
        return 500, "text/plain", "speech failed: %s\n" % e
    return 200, "audio/mpeg", mp3


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_GET(self):
        url = urlsplit(self.path)
        host = (url.hostname or self.headers.get("Host", "").split(":")[0]).lower()
        path = url.path or "/"
        q = {k: v[0] for k, v in parse_qs(url.query, keep_blank_values=True,
                                          encoding="utf-8", errors="replace").items()}
        sys.stderr.write("%s %s %s %s\n" % (self.command, host, unquote(path),
                         unquote(url.query.replace("+", " "))))
        sys.stderr.flush()
        self.send(*self.answer(host, path, q))

    def answer(self, host, path, q):
        H = "text/html; charset=utf-8"
        if host == "www.bing.com" and path.rstrip("/") == "/translator":
            return 200, H, page("Translator", "<script>T2S.Init('%s');</script>" % APPID)
        if host == "api.microsofttranslator.com" and path.lower() == "/v2/http.svc/speak":
            if q.get("appId") != APPID:
                return 400, "text/plain", "invalid appId\n"
            return speak(q.get("text", ""), q.get("language"))
        if host == "translate.google.cn" and path == "/translate_tts":
            return speak(q.get("q", ""), q.get("tl"))
        if host == "translate.google.cn" and path == "/translate_a/single":
            text, tl = q.get("q", ""), q.get("tl", "")
            data = [[["[%s] %s" % (tl, text), text, None, None, 1]], None, "auto"]
            return 200, "application/json; charset=utf-8", json.dumps(data, ensure_ascii=False)
        if host == "tts.youdao.com" and path == "/fanyivoice":
            return speak(q.get("word", ""), q.get("le"))
        if host == "www.linguatec.net" and path == "/onlineservices/vrs15_getmp3":
            return speak(q.get("text", ""), q.get("lang"))
        if host == "www.reader-vendor.example":
            return self.vendor(path, q)
        if host == "www.reader-updates.example" and path == "/upgrade/upgrade.exe":
            f = os.path.join(UPGRADE_DIR, "upgrade.exe")
            if os.path.isfile(f):
                with open(f, "rb") as fh:
                    return 200, "application/octet-stream", fh.read()
            return 404, "text/plain", "no upgrade.exe in %s\n" % UPGRADE_DIR
        if host == "www.zdic.net" and path.startswith("/search"):
            return 200, H, page("汉典查询", "查询：" + html.escape(q.get("q", "")))
        if host == "dict.cn" and path == "/hc2/dict.php":
            return 200, H, page("词典", "单词：" + html.escape(q.get("q", "")))
        if host == "www.aihuaci.com" and path.startswith("/sousuo/"):
            return 200, H, page("搜索", "搜索：" + html.escape(q.get("key", "")))
        if host == "zentevio.gouwuke.com":
            name = unquote(path.rsplit("/", 1)[-1])
            if name.startswith("search-") and name.endswith(".html"):
                return 200, H, page("购物搜索", "商品搜索：" + html.escape(name[7:-5]))
            return 200, H, page("商城首页", "欢迎光临商城：" + html.escape(unquote(path)))
        if host == "www.reader-home.example" and path == "/app/spread/taobao.htm":
            return 200, H, page("推荐", "广告栏：" + html.escape(path))
        return 404, "text/plain", "no stand-in for %s%s\n" % (host, path)

    def vendor(self, path, q):
        v = q.get("version", "")
        if path.lower() == "/fullread/getinfo.aspx":
            desc = ("您当前使用的是版本 %s，这已是最新版本。欢迎使用朗读软件！"
                    "它可以把文本朗读出来，也可以查词和翻译。祝您使用愉快。") % v
            xml = ('<?xml version="1.0" encoding="utf-8"?>\n<info><version>%s</version>'
                   '<description>%s</description></info>\n') % (xml_escape(v), xml_escape(desc))
            return 200, "text/xml; charset=utf-8", xml
        H = "text/html; charset=utf-8"
        if path.lower() == "/fullread/note.aspx":
            links = ['<a href="/fullread/note/%d.aspx" target="_blank">%s</a>' % (i, t)
                     for i, t in enumerate(["使用技巧", "常见问题", "版本 %s 更新说明"
                                            % html.escape(v)], 1)]
            return 200, H, page("公告", *links)
        if path.lower() == "/feedback/edit.aspx":
            return 200, H, page("意见反馈", "请在此填写您的意见和建议。",
                                '<form method="post"><textarea name="text"></textarea>'
                                '<input type="submit" value="提交"></form>')
        return 200, H, page("页面", "路径：" + html.escape(unquote(path)))

    def send(self, status, ctype, body):
        if isinstance(body, str):
            body = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.send_header("Connection", "close")
        # Mono keeps a proxy's connection open unless this header says otherwise.
        self.send_header("Proxy-Connection", "close")
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)
        self.close_connection = True

    do_HEAD = do_GET

    def do_POST(self):
        n = int(self.headers.get("Content-Length") or 0)
        if n:
            self.rfile.read(n)
        self.do_GET()

    def log_message(self, fmt, *args):
        pass  # do_GET logs one readable line per request


def main():
    global UPGRADE_DIR
    ap = argparse.ArgumentParser(description="FullRead stand-in proxy")
    ap.add_argument("--port", type=int, default=8118)
    ap.add_argument("--upgrade-dir", default=UPGRADE_DIR)
    a = ap.parse_args()
    UPGRADE_DIR = a.upgrade_dir
    srv = ThreadingHTTPServer(("127.0.0.1", a.port), Handler)
    sys.stderr.write("stand-in proxy on 127.0.0.1:%d, appid %s\n" % (a.port, APPID))
    srv.serve_forever()


if __name__ == "__main__":
    main()
