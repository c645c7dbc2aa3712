#!/bin/sh
# Stand-in for the vendor's web server (update check and announcements): serves the version list
# Wversion.lst and the announcement lists Winformation.lst (JP) and WEinformation.lst (EN) from a
# folder (this one unless given) on 127.0.0.1 with Python's own static file server.
# Usage: stubs/web/serve.sh [port] [folder]    port 8765 unless given
exec python3 -m http.server --bind 127.0.0.1 --directory "${2:-$(dirname "$0")}" "${1:-8765}"
