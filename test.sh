#!/usr/bin/env bash
# Builds and starts the site on a fresh database (run/test.db), runs the tests against it, then stops what it started.
set -e
cd "$(dirname "$0")"
mkdir -p run
rm -f run/test.db
trap 'kill $(cat run/sqlserver.pid run/mono.pid run/nginx.pid) 2>/dev/null || true' EXIT
DB=run/test.db ./start.sh
TEST_DB=$PWD/run/test.db dotnet test tests
