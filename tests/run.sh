#!/usr/bin/env bash
# Builds everything, starts the stand-in services the tests talk to, runs every test, stops the services.
set -euo pipefail
cd "$(dirname "$0")/.."
[ -x stubs/FirmwareBlobSetup/node_modules/.bin/azurite-blob ] || npm install --no-save --prefix stubs/FirmwareBlobSetup azurite@3.37.0
dotnet build AlvaNex.sln -v q -nologo
dotnet stubs/WebServer/bin/Debug/net10.0/AlvaNex.WebServer.dll --urls http://127.0.0.1:5080 > /tmp/alvanex-webserver.log 2>&1 &
web=$!
blobs=$(mktemp -d)
stubs/FirmwareBlobSetup/node_modules/.bin/azurite-blob --blobHost 127.0.0.1 --blobPort 10000 --location "$blobs" --skipApiVersionCheck --disableTelemetry --silent > /tmp/alvanex-azurite.log 2>&1 &
blob=$!
trap 'kill $web $blob 2>/dev/null || true; rm -rf "$blobs"' EXIT
for _ in $(seq 1 50); do
  curl -sf http://127.0.0.1:5080/uploads/tx_pumpexchange/1.0/sortiment.json > /dev/null && break
  sleep 0.2
done
for _ in $(seq 1 150); do
  curl -s -o /dev/null http://127.0.0.1:10000/ && break
  sleep 0.2
done
dotnet stubs/FirmwareBlobSetup/bin/Debug/net10.0/AlvaNex.FirmwareBlobSetup.dll > /dev/null
log=$(mktemp)
status=0
dotnet test tests/AlvaNex.Tests.csproj --no-build -v q -nologo --blame-hang-timeout 5m --blame-hang-dump-type none --logger "console;verbosity=normal" | tee "$log" || status=$?
passed=$(grep -oE '^ +Passed: +[0-9]+' "$log" | grep -oE '[0-9]+' | tail -1 || true)
failed=$(grep -oE '^ +Failed: +[0-9]+' "$log" | grep -oE '[0-9]+' | tail -1 || true)
echo "${passed:-0} passed, ${failed:-0} failed"
rm -f "$log"
exit $status
