#!/usr/bin/env bash
# Starts the program: the SQL Server replacement (stubs/SqlServer) in the background, then the app in the host
# (stubs/Host), which reads its commands from standard input. The data stay in ./data (settings: see README).
set -e
cd "$(dirname "$0")"
dotnet build stubs/SqlServer -v q -nologo >/dev/null
dotnet build stubs/Host -v q -nologo >/dev/null
mkdir -p data
export KDS_SMTP="${KDS_SMTP:-127.0.0.1:25}"  # the log mail goes to this machine, never to the server named in the code
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll >data/sqlserver.log 2>&1 &
trap 'kill $! 2>/dev/null' EXIT
sleep 1
dotnet stubs/Host/bin/Debug/net10.0/Host.dll
