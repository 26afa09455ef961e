#!/usr/bin/env bash
# Prepares the SSH server that the tests log in to: a local user with a password, and Debian's
# sshd on 127.0.0.1 port 22 with password login and a host key made at run time.
set -eu
user=${FQUL_TEST_USER:-fqultest}
password=${FQUL_TEST_PASSWORD:-fqul-Test-2026}

if ! id "$user" >/dev/null 2>&1; then
  useradd -m -s /bin/bash "$user"
fi
echo "$user:$password" | chpasswd

if (exec 3<>/dev/tcp/127.0.0.1/22) 2>/dev/null; then
  echo "prepare-ssh: something already listens on 127.0.0.1:22"
  exit 0
fi

dir=$(mktemp -d /tmp/fqul-sshd.XXXXXX)
ssh-keygen -q -t ed25519 -N '' -f "$dir/host_key"
cat > "$dir/sshd_config" <<CONF
ListenAddress 127.0.0.1
Port 22
HostKey $dir/host_key
PidFile $dir/sshd.pid
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM no
PermitRootLogin no
Subsystem sftp internal-sftp
CONF
mkdir -p /run/sshd
/usr/sbin/sshd -f "$dir/sshd_config"
for _ in $(seq 50); do
  (exec 3<>/dev/tcp/127.0.0.1/22) 2>/dev/null && { echo "prepare-ssh: sshd listens on 127.0.0.1:22 ($dir)"; exit 0; }
  sleep 0.1
done
echo "prepare-ssh: sshd did not start" >&2
exit 1
