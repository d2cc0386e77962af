#!/bin/bash
# Starts the stand-in payment service on 127.0.0.1, runs the example against it, then stops it.
set -e
cd "$(dirname "$0")/.."
dotnet build example/Example.csproj -v q -nologo
dotnet build stubs/PaymentServiceStandIn -v q -nologo
PORT="${PORT:-5080}"
dotnet stubs/PaymentServiceStandIn/bin/Debug/net10.0/PaymentServiceStandIn.dll --urls "http://127.0.0.1:$PORT" &
SERVER=$!
trap 'kill $SERVER' EXIT
for i in $(seq 50); do (echo > "/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break; sleep 0.2; done
PAYMENT_SERVICE_URL="http://127.0.0.1:$PORT" dotnet example/bin/Debug/net10.0/Example.dll "$@"
