"""Stand-in for the download servers downloads.example and downloads-dev.example.

It listens on 127.0.0.1 only and is reached as an HTTP proxy (http_proxy=http://127.0.0.1:PORT):
a proxy-form request such as GET http://downloads.example/GreenPower6.zip is answered with the file
<folder>/downloads.example/GreenPower6.zip, and 404 for a file it hasn't. At its start it builds the
stand-in GreenPower.exe with mcs and packs each host's GreenPower6.zip from it, with channel.txt
telling live from dev.  Usage: python3 stubs/server.py [PORT]  (default 8642)"""
import functools, http.server, os, subprocess, sys, tempfile, urllib.parse, zipfile

HOSTS = {"downloads.example": "live", "downloads-dev.example": "dev"}


def pack(folder):
	exe = os.path.join(folder, "GreenPower.exe")
	subprocess.run(["mcs", "-out:" + exe, os.path.join(os.path.dirname(os.path.abspath(__file__)), "GreenPower.cs")], check=True)
	for host, channel in HOSTS.items():
		os.makedirs(os.path.join(folder, host))
		with zipfile.ZipFile(os.path.join(folder, host, "GreenPower6.zip"), "w", zipfile.ZIP_DEFLATED) as archive:
			archive.write(exe, "GreenPower.exe")
			archive.writestr("channel.txt", channel + "\n")


class Handler(http.server.SimpleHTTPRequestHandler):
	def translate_path(self, path):
		url = urllib.parse.urlsplit(path)
		return super().translate_path("/" + (url.netloc or self.headers.get("Host", "")) + url.path)


if __name__ == "__main__":
	folder = tempfile.mkdtemp(prefix="greenpower-downloads-")
	pack(folder)
	port = int(sys.argv[1]) if len(sys.argv) > 1 else 8642
	server = http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Handler, directory=folder))
	print("serving GreenPower6.zip for", ", ".join(HOSTS), "on 127.0.0.1:%d" % server.server_address[1], flush=True)
	server.serve_forever()
