#!/usr/bin/env bash
# Starts RabbitMQ, the stand-in program (sign-in service and bus services, http://localhost:5090) and the API (http://localhost:5080).
set -euo pipefail
cd "$(dirname "$0")"
bash .ci/rabbitmq
dotnet build Ixdalin.DialogManager.slnx
(cd stubs/Ixdalin.StandIn && exec dotnet run --no-build) &
trap 'kill $!' EXIT
until curl -sf http://localhost:5090/.well-known/openid-configuration >/dev/null; do sleep 1; done
cd src/Ixdalin.DialogManager.Api && dotnet run --no-build
