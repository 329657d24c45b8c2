#!/usr/bin/env bash
# Makes the stand-in servers' HTTPS certificate (for localhost and 127.0.0.1) and a test CA that issues it,
# in stubs/StandInServers/cert/ (kept out of git), unless they are there already, then makes Mono trust the
# CA: as root machine-wide (added to the system CA list, which update-ca-certificates hands to Mono through
# ca-certificates-mono), otherwise for this user (cert-sync --user, which sets the user's Mono store to this
# CA alone). The servers give Mono's HttpListener server.cer and server.pvk.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p cert
cd cert
if [ ! -f server.pvk ]; then
  # A name of its own, so that CAs made in other checkouts on this machine are not taken for this one.
  openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 3650 -subj "/CN=Stand-in servers test CA $(date +%s)-$RANDOM" \
    -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign"
  openssl req -newkey rsa:2048 -nodes -keyout server.key -out server.csr -subj "/CN=localhost"
  printf 'basicConstraints=CA:FALSE\nsubjectAltName=DNS:localhost,IP:127.0.0.1\nextendedKeyUsage=serverAuth\nkeyUsage=digitalSignature,keyEncipherment\n' > server.ext
  openssl x509 -req -in server.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out server.crt -days 825 -extfile server.ext
  openssl x509 -in server.crt -outform DER -out server.cer
  openssl rsa -in server.key -outform PVK -pvk-none -out server.pvk
fi
if [ "$(id -u)" = 0 ] && [ -x /etc/ca-certificates/update.d/mono-keystore ]; then
  cp ca.crt "/usr/local/share/ca-certificates/stand-in-servers-$(openssl x509 -hash -noout -in ca.crt).crt"
  # one update at a time: another checkout's run, rebuilding the list beside this one, could drop this CA
  flock /tmp/stand-in-servers-ca.lock update-ca-certificates
else
  cert-sync --user ca.crt
fi
