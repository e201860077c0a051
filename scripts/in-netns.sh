#!/usr/bin/env bash
# Runs a command inside a fresh network namespace that has only `lo` up,
# with multicast on and 224.0.0.0/4 routed via lo, so that no traffic
# (mDNS included) leaves this machine. The namespace is deleted afterwards.
# Usage: scripts/in-netns.sh COMMAND [ARGS...]
set -u
ns="aes70test$$"
ip netns add "$ns" || exit 1
trap 'ip netns del "$ns" 2>/dev/null' EXIT
ip -n "$ns" link set lo up
ip -n "$ns" link set lo multicast on
ip -n "$ns" route add 224.0.0.0/4 dev lo
ip netns exec "$ns" "$@"
