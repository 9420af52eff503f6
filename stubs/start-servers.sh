#!/usr/bin/env bash
# Starts the stand-in servers on this machine, for the staff scanner's contact form (MailServer, as
# pro.turbo-smtp.com:587) and the eID app's back end (BackEnd, https://localhost:5443): makes a local
# certificate authority, has this machine trust it, signs both servers' certificates with it, points
# pro.turbo-smtp.com at 127.0.0.1 in /etc/hosts, then builds and starts the servers unless their ports
# already answer, and waits until they do. The CA's revocation list is served on
# http://127.0.0.1:5480/ca.crl, since MailKit checks it (the CA's name is new each time, so no cached list
# of an earlier CA is used). Run files go to stubs/.run/. Safe to run twice. Which checkout's servers run, and
# their process ids, is kept in /tmp/qrscanner-stand-in-servers; servers of another checkout are stopped first.
set -e
cd "$(dirname "$0")"
certs=.run/certs
mkdir -p $certs .run/mail
sudo=; [ "$(id -u)" = 0 ] || sudo=sudo

if [ ! -f $certs/ca.crt ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=QrScanner stand-in CA $(date +%s)" \
    -keyout $certs/ca.key -out $certs/ca.crt 2>/dev/null
  rm -f $certs/*.pfx
  : > $certs/index.txt
  printf '[ca]\ndefault_ca=local\n[local]\ndatabase=index.txt\ncrlnumber=crlnumber\ndefault_md=sha256\ndefault_crl_days=3650\n' > $certs/ca.cnf
  echo 01 > $certs/crlnumber
  (cd $certs && openssl ca -gencrl -config ca.cnf -keyfile ca.key -cert ca.crt 2>/dev/null | openssl crl -outform DER -out ca.crl)
fi
if ! cmp -s $certs/ca.crt /usr/local/share/ca-certificates/qrscanner-stand-in-ca.crt; then
  $sudo cp $certs/ca.crt /usr/local/share/ca-certificates/qrscanner-stand-in-ca.crt
  $sudo update-ca-certificates >/dev/null 2>&1
fi
for host in pro.turbo-smtp.com localhost; do
  [ -f $certs/$host.pfx ] && continue
  san="DNS:$host"; [ $host = localhost ] && san="$san,IP:127.0.0.1"
  openssl req -newkey rsa:2048 -nodes -subj "/CN=$host" -keyout $certs/$host.key -out $certs/$host.csr 2>/dev/null
  openssl x509 -req -in $certs/$host.csr -CA $certs/ca.crt -CAkey $certs/ca.key -CAcreateserial -days 825 \
    -extfile <(printf "subjectAltName=$san\nextendedKeyUsage=serverAuth\ncrlDistributionPoints=URI:http://127.0.0.1:5480/ca.crl\n") -out $certs/$host.crt 2>/dev/null
  openssl pkcs12 -export -passout pass: -inkey $certs/$host.key -in $certs/$host.crt -out $certs/$host.pfx
done
grep -qE "^127\.0\.0\.1[[:space:]]+pro\.turbo-smtp\.com" /etc/hosts ||
  echo "127.0.0.1 pro.turbo-smtp.com" | $sudo tee -a /etc/hosts >/dev/null

answers() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }
wait_for() {
  for i in $(seq 120); do answers $1 && return 0; sleep 0.5; done
  echo "$2 did not start on port $1:" >&2; tail -n 20 .run/$2.log >&2; return 1
}
servers=/tmp/qrscanner-stand-in-servers
if [ -f $servers ] && [ "$(head -n 1 $servers)" != "$PWD" ]; then
  tail -n +2 $servers | xargs -r kill 2>/dev/null || true
  for port in 5480 587 5443; do for i in $(seq 60); do answers $port || break; sleep 0.5; done; done
  rm -f $servers
fi
alive=$(for pid in $(tail -n +2 $servers 2>/dev/null); do kill -0 $pid 2>/dev/null && echo $pid; done; true)
printf '%s\n' "$PWD" $alive > $servers

if ! answers 5480; then
  nohup python3 -m http.server 5480 --bind 127.0.0.1 --directory $certs > .run/crl.log 2>&1 &
  echo $! >> $servers
fi
if ! answers 587; then
  dotnet build MailServer/MailServer.csproj -nologo -v q > .run/mailserver.log || { cat .run/mailserver.log; exit 1; }
  nohup dotnet MailServer/bin/Debug/net10.0/MailServer.dll MailServer/mailserver.json >> .run/mailserver.log 2>&1 &
  echo $! >> $servers
fi
if [ -f BackEnd/BackEnd.csproj ] && ! answers 5443; then
  dotnet build BackEnd/BackEnd.csproj -nologo -v q > .run/backend.log || { cat .run/backend.log; exit 1; }
  (cd BackEnd && ASPNETCORE_URLS=https://localhost:5443 \
    ASPNETCORE_Kestrel__Certificates__Default__Path=../.run/certs/localhost.pfx \
    ASPNETCORE_Kestrel__Certificates__Default__Password= \
    exec nohup dotnet bin/Debug/net10.0/BackEnd.dll >> ../.run/backend.log 2>&1) &
  echo $! >> $servers
fi
wait_for 5480 crl
wait_for 587 mailserver
[ ! -f BackEnd/BackEnd.csproj ] || wait_for 5443 backend
