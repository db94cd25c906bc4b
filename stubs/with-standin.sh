#!/bin/bash
# Builds the solution and the SQL Server stand-in (stubs/SqlServerStandIn), starts the stand-in on
# 127.0.0.1:1433 with the schema and the sample data, runs the command given, then stops the stand-in.
set -e
cd "$(dirname "$0")/.."
dotnet build FiyatGor.slnx
dotnet build stubs/SqlServerStandIn
dotnet stubs/SqlServerStandIn/bin/Debug/net10.0/SqlServerStandIn.dll Supply.FiyatGorHelpers/schema.sql stubs/sample-data.sql &
trap "kill $!" EXIT
until (echo > /dev/tcp/127.0.0.1/1433) 2>/dev/null; do kill -0 $!; sleep 0.5; done
"$@"
