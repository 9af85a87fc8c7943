#!/usr/bin/env bash
# Starts the local servers the runs and tests use, on 127.0.0.1 only (each in the background):
#   8765  update feed and installer (python3 -m http.server over stubs/update)
#   2121  FTP, 9990 implicit FTPS (pyftpdlib), 2222 SFTP (openssh): user vsphp, password vsphp-secret,
#         all three on the FTP root $RUN/ftproot (the local user's home)
#   8766  PHP's built-in web server on the FTP root
# The FTPS certificate is signed by a local CA that the run's Mono trusts (cert-sync --user, with HOME
# set as run/env.sh sets it).
# Usage: bash stubs/servers.sh [run folder]   (default: ./run)
top=$(cd "$(dirname "$0")/.." && pwd)
RUN=$(mkdir -p "${1:-$top/run}" && cd "${1:-$top/run}" && pwd)
mkdir -p "$RUN/logs"

(cd "$top/stubs/update" && exec /usr/bin/python3 -m http.server 8765 --bind 127.0.0.1) > "$RUN/logs/update.log" 2>&1 &
echo $! >> "$RUN/servers.pid"

FTPROOT="$RUN/ftproot"
mkdir -p "$FTPROOT" "$RUN/ssl" "$RUN/ssh"
id vsphp >/dev/null 2>&1 || useradd -M -s /bin/sh vsphp
usermod -d "$FTPROOT" vsphp && echo 'vsphp:vsphp-secret' | chpasswd
chown vsphp "$FTPROOT"

# A local CA and a certificate for 127.0.0.1.
if [ ! -f "$RUN/ssl/server.pem" ]; then
  (cd "$RUN/ssl" &&
   openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Local test CA" -keyout ca.key -out ca.pem &&
   openssl req -newkey rsa:2048 -nodes -subj "/CN=127.0.0.1" -keyout server.key -out server.csr &&
   printf 'subjectAltName=IP:127.0.0.1\nbasicConstraints=CA:FALSE\n' > ext.cnf &&
   openssl x509 -req -in server.csr -CA ca.pem -CAkey ca.key -CAcreateserial -days 3650 -extfile ext.cnf -out server.pem) >/dev/null 2>&1
fi
HOME="${HOME}" cert-sync --user "$RUN/ssl/ca.pem" >/dev/null 2>&1

# The FTP servers run as the local user, so that files are the same user's under every protocol.
chmod 644 "$RUN/ssl/server.key"
setpriv --reuid=vsphp --regid=vsphp --init-groups /usr/bin/python3 "$top/stubs/ftpd.py" "$FTPROOT" vsphp vsphp-secret 2121 9990 "$RUN/ssl/server.pem" "$RUN/ssl/server.key" > "$RUN/logs/ftp.log" 2>&1 &
echo $! >> "$RUN/servers.pid"

[ -f "$RUN/ssh/host_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$RUN/ssh/host_key"
mkdir -p /run/sshd
cat > "$RUN/ssh/sshd_config" <<CONF
Port 2222
ListenAddress 127.0.0.1
HostKey $RUN/ssh/host_key
PidFile $RUN/ssh/sshd.pid
PasswordAuthentication yes
KbdInteractiveAuthentication yes
UsePAM yes
AllowUsers vsphp
Subsystem sftp internal-sftp
CONF
/usr/sbin/sshd -f "$RUN/ssh/sshd_config" -E "$RUN/logs/sshd.log"

php -S 127.0.0.1:8766 -t "$FTPROOT" > "$RUN/logs/php.log" 2>&1 &
echo $! >> "$RUN/servers.pid"

for port in 8765 2121 9990 2222 8766; do
  for i in $(seq 50); do
    (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break
    sleep 0.2
  done
done
# sshd writes its pid once it listens.
cat "$RUN/ssh/sshd.pid" >> "$RUN/servers.pid" 2>/dev/null
