#!/bin/bash
# Makes this machine's BC plan store share \\<host>\SMEBCFolder (015 SMBCPlanHelper.GetBCShare), which an
# install makes once: under MONO_IOMAP=all that share is the folder /<host>/SMEBCFolder. The BC plan wizard
# saves plans there; the plans view and exec-bc read them. Usage: bash .ci/bcshare.sh   (root)
set -euo pipefail
mkdir -p "/$(hostname)/SMEBCFolder"
