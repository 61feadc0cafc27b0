#!/usr/bin/env bash
# Starts the built program under Mono as a user would; run from the project root under X.
set -u
exe=src/bin/Release/net48/PerennisMQ.exe
passed=0 failed=0
check() { if [ "$2" = 0 ]; then echo "PASS $1"; passed=$((passed + 1)); else echo "FAIL $1"; failed=$((failed + 1)); fi; }

# Edge found under LocalApplicationData: the stand-in is started in app mode and the program ends by itself.
out=$(XDG_DATA_HOME=$PWD/stubs timeout 60 mono "$exe"); rc=$?
[ "$out" = "msedge.exe --app=https://perennismq-business-workbench.example" ] && [ $rc = 0 ]
check "Edge launch in app mode" $?

# An msedge.exe that cannot start, then Mono's failing shell execution, leave the fallback window.
data=$(mktemp -d)
mkdir -p "$data/Microsoft/Edge/Application" && : > "$data/Microsoft/Edge/Application/msedge.exe"
XDG_DATA_HOME=$data mono "$exe" & pid=$!
# The title's dash is held in another encoding by X, so the match leaves it out.
timeout 60 xdotool search --sync --name 'could not open workspace' > /dev/null
check "fallback window" $?
kill $pid; rm -rf "$data"

echo "$passed passed, $failed failed"
[ $failed = 0 ]
