#!/usr/bin/env bash
# Compila todo, deja la base dbPhonebookCompany nueva, inicia el sitio y corre las pruebas contra ambos.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build -v q tests/Phonebook.Tests || exit 1
scripts/db.sh --reset || exit 1
export PHONEBOOK_PORT=${PHONEBOOK_PORT:-8080}
export PHONEBOOK_URL=http://127.0.0.1:$PHONEBOOK_PORT
scripts/start.sh > /tmp/phonebook-site.log 2>&1 &
SITE=$!
for _ in $(seq 60); do curl -sf "$PHONEBOOK_URL/login.aspx" > /dev/null && break; sleep 1; done
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
  tests/Phonebook.Tests/bin/Debug/net48/Phonebook.Tests.dll 2>&1 | tee /tmp/phonebook-tests.log
status=${PIPESTATUS[0]}
kill $SITE; wait $SITE 2>/dev/null
read -r total failed errors skipped < <(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \3 \2 \4/p' /tmp/phonebook-tests.log)
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$status" -eq 0 ] && [ "${total:-0}" -gt 0 ]
