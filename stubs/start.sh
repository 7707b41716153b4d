#!/usr/bin/env bash
# Starts the program as a user starts it: the CRM database, the delivery-service stand-in on
# http://localhost:8765 (the add-in's default service address) and the CRM host stand-in's main window on
# the current DISPLAY.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/services.sh
dotnet build -v q NewsletterAddIn.slnx
mono stubs/AlnedexService/bin/Debug/net48/AlnedexService.exe --port 8765 &
trap 'kill $!' EXIT
MONO_IOMAP=all mono stubs/CobraHost/bin/Debug/net48/CobraHost.exe
