#!/bin/bash
# Starts the directory the server's Exchange-server lookups (SMEService.GetExchangeData*) search:
# Debian's slapd on localhost:389, anonymous read, loaded with directory.ldif (this machine's host
# name put in for @HOSTNAME@) and rootDSE's configurationNamingContext from rootdse.ldif.
# Installs slapd and ldap-utils if missing (without the package's own instance). Idempotent: a
# slapd this script started before (its pid file) is stopped and the directory loaded afresh.
# Mono's System.DirectoryServices sends a serverless path such as LDAP://rootDSE to localhost:389.
# Usage: bash .ci/ldap/setup.sh        (root; state in $SME_LDAP_RUN, default /var/lib/sme-ldap)
#        bash .ci/ldap/setup.sh stop   (stops that slapd only)
set -euo pipefail

DIR="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
RUN="${SME_LDAP_RUN:-/var/lib/sme-ldap}"
URL="ldap://localhost:389/"
SUFFIX="DC=sme,DC=local"

if ! command -v slapd >/dev/null 2>&1 && [ ! -x /usr/sbin/slapd ] || ! command -v ldapsearch >/dev/null 2>&1; then
    export DEBIAN_FRONTEND=noninteractive
    # The package's own instance is not wanted: this script writes and starts its own.
    echo "slapd slapd/no_configuration boolean true" | debconf-set-selections
    apt-get install -y -q slapd ldap-utils >/dev/null || { apt-get update -q >/dev/null && apt-get install -y -q slapd ldap-utils >/dev/null; }
fi
SLAPD="$(command -v slapd || echo /usr/sbin/slapd)"
SLAPADD="$(command -v slapadd || echo /usr/sbin/slapadd)"

# Stop the instance this script started last time (only that one, by its pid).
if [ -f "$RUN/slapd.pid" ]; then
    pid="$(cat "$RUN/slapd.pid")"
    if [ -n "$pid" ] && kill -0 "$pid" 2>/dev/null && grep -q slapd "/proc/$pid/cmdline" 2>/dev/null; then
        kill "$pid"
        for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    fi
    rm -f "$RUN/slapd.pid"
fi
if [ "${1:-}" = "stop" ]; then
    exit 0
fi
if (exec 3<>/dev/tcp/127.0.0.1/389) 2>/dev/null; then
    echo "setup.sh: another process already listens on localhost:389; stop it first" >&2
    exit 1
fi

rm -rf "$RUN/data"
mkdir -p "$RUN/data"
cat > "$RUN/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include $DIR/sme.schema
pidfile $RUN/slapd.pid
argsfile $RUN/slapd.args
modulepath /usr/lib/ldap
moduleload back_mdb
rootDSE $DIR/rootdse.ldif
access to * by * read

database mdb
suffix "$SUFFIX"
directory $RUN/data
maxsize 10485760
CONF

sed "s/@HOSTNAME@/$(hostname)/g" "$DIR/directory.ldif" > "$RUN/directory.ldif"
"$SLAPADD" -q -f "$RUN/slapd.conf" -l "$RUN/directory.ldif"
"$SLAPD" -f "$RUN/slapd.conf" -h "$URL"

for _ in $(seq 50); do
    ldapsearch -x -LLL -H "$URL" -b "" -s base configurationNamingContext >/dev/null 2>&1 && break
    sleep 0.2
done
count="$(ldapsearch -x -LLL -H "$URL" -b "CN=Configuration,$SUFFIX" "(objectCategory=msExchExchangeServer)" cn | grep -c '^cn:' || true)"
echo "slapd on $URL (pid $(cat "$RUN/slapd.pid")): $count msExchExchangeServer entries under CN=Configuration,$SUFFIX"
[ "$count" -ge 1 ]
