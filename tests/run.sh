#!/bin/bash
# Builds and runs the tests under Xvfb with a HOME of their own (Mono keeps the registry there),
# then prints "N passed, N failed" from the results.
cd "$(dirname "$0")"
export NUGET_PACKAGES="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
HOME=$(mktemp -d)
export HOME
echo 'pcm.!default { type null }' > "$HOME/.asoundrc"
rm -rf results
xvfb-run -a -s "-screen 0 1280x800x24" dotnet test SureFile.Tests --logger "trx;LogFileName=results.trx" --results-directory results
rc=$?
counters=$(grep -o '<Counters [^>]*>' results/results.trx 2>/dev/null)
passed=$(echo "$counters" | grep -o ' passed="[0-9]*"' | grep -o '[0-9]\+')
failed=$(echo "$counters" | grep -o ' failed="[0-9]*"' | grep -o '[0-9]\+')
echo "${passed:-0} passed, ${failed:-0} failed"
[ -n "$passed" ] && [ "$passed" -gt 0 ] || rc=1
exit $rc
