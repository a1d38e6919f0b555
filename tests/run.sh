#!/usr/bin/env bash
# Installs the Debian packages the tests need, builds everything and runs the tests under Xvfb, in a
# network namespace of their own (loopback only) and with a scratch HOME, so that neither the
# network nor the user's settings are touched.
set -euo pipefail
cd "$(dirname "$0")/.."
missing=""
for package in mono-devel libgdiplus xvfb xauth iproute2; do
	dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi
dotnet build tests/Tests.csproj
HOME=$(mktemp -d) unshare -n sh -c 'ip link set lo up && xvfb-run -a -s "-screen 0 1024x768x24 -noreset" dotnet test --no-build tests/Tests.csproj'
