#!/usr/bin/env bash
# The test command: prepares the SSH server, starts the update service stand-in with a newest
# version and an update package, runs the tests under Mono, then stops the stand-in.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
top=$(dirname "$here")

bash "$here/prepare-ssh.sh"

work=$(mktemp -d /tmp/fqul-update.XXXXXX)
echo "update package of the stand-in" > "$work/File_Query_Unix_Launcher.exe"
# The program opens the package with System.IO.Packaging, which needs [Content_Types].xml.
echo '<?xml version="1.0" encoding="utf-8"?><Types xmlns="http://schemas.openxmlformats.org/package/2006/content-types"><Default Extension="exe" ContentType="application/octet-stream" /></Types>' > "$work/[Content_Types].xml"
(cd "$work" && zip -q FQUL_Update.zip File_Query_Unix_Launcher.exe '[Content_Types].xml')
export FQUL_UPDATE_VERSION=2.0.0
export FQUL_UPDATE_PACKAGE="$work/FQUL_Update.zip"

dotnet build "$top/stubs/UpdateService" -nologo -v q
dotnet "$top/stubs/UpdateService/bin/Debug/net10.0/UpdateService.dll" "$FQUL_UPDATE_VERSION" "$FQUL_UPDATE_PACKAGE" &
stand_in=$!
trap 'kill $stand_in 2>/dev/null || true; rm -rf "$work"' EXIT
for _ in $(seq 50); do
  (exec 3<>/dev/tcp/127.0.0.1/8731) 2>/dev/null && break
  sleep 0.2
done

dotnet test "$here/File_Query_Unix_Launcher.Tests"
