#!/usr/bin/env python3
"""Stand-in for the AI service and the bug report address of DeskMonix (not the real service).

A plain HTTP server on 127.0.0.1. POST /ask with a question as the body (UTF-8 text) answers
from that question: it works out arithmetic in it, tells the time when asked, and otherwise
says what it got. POST /report appends the report to a file and answers OK.

    python3 service.py [port] [report file]     # defaults: 9080, deskmonix-reports.txt in /tmp
"""
import ast
import datetime
import operator
import os
import re
import sys
import tempfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 9080
REPORTS = sys.argv[2] if len(sys.argv) > 2 else os.path.join(tempfile.gettempdir(), "deskmonix-reports.txt")
OPS = {ast.Add: operator.add, ast.Sub: operator.sub, ast.Mult: operator.mul, ast.Div: operator.truediv}


def calc(node):
    if isinstance(node, ast.Constant) and isinstance(node.value, (int, float)):
        return node.value
    if isinstance(node, ast.BinOp) and type(node.op) in OPS:
        return OPS[type(node.op)](calc(node.left), calc(node.right))
    if isinstance(node, ast.UnaryOp) and isinstance(node.op, ast.USub):
        return -calc(node.operand)
    raise ValueError


def answer(question):
    text = question.replace("×", "*").replace("÷", "/").replace("＋", "+").replace("－", "-")
    for expr in re.findall(r"[\d.\s()+\-*/]*\d[\d.\s()+\-*/]*", text):
        if re.search(r"\d\s*[+\-*/]\s*[\d(]", expr):
            try:
                value = calc(ast.parse(expr.strip(), mode="eval").body)
                return f"{expr.strip()} = {value:g}"
            except (SyntaxError, ValueError, ZeroDivisionError):
                return f"{expr.strip()} 算不出来"
    if re.search(r"几点|时间|日期|今天|time|date", question, re.I):
        return "现在是 " + datetime.datetime.now().strftime("%Y-%m-%d %H:%M:%S")
    return f"你的问题“{question}”共 {len(question)} 个字。我只是本地替身，只会算术和报时。"


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        if self.path == "/ask":
            reply = answer(body)
        elif self.path == "/report":
            with open(REPORTS, "a", encoding="utf-8") as f:
                f.write(f"--- {datetime.datetime.now():%Y-%m-%d %H:%M:%S} from {self.client_address[0]}\n{body}\n")
            reply = "OK"
        else:
            self.send_error(404)
            return
        data = reply.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
