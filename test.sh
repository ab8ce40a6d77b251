# Starts ElraTor in the background, runs the tests against it, stops it and exits with the tests' code.
source "$(dirname "$0")/start.sh"
set +e
dotnet test tests
