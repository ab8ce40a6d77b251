# Starts ElraTor and serves it until Ctrl-C.
source "$(dirname "$0")/start.sh"
echo "ElraTor: http://127.0.0.1:8080/Index.aspx (Ctrl-C stops)"
wait
