#!/usr/bin/env bash
# Installs what the 32-bit build and runs need (shared/NOTES.md): Debian's Mono class libraries,
# the i386 libraries (libc, zlib, GSSAPI, OSMesa), gcc-multilib, and Mono's i386 runtime unpacked
# into $M32 (default /opt/mono32) with a config whose $mono_libdir points there. Does nothing when all is there.
set -eu
M32=${M32:-/opt/mono32}
need_pkgs=""
[ -f /usr/lib/mono/4.5/mscorlib.dll ] || need_pkgs="$need_pkgs mono-devel"
dpkg --print-foreign-architectures | grep -qx i386 || { dpkg --add-architecture i386; }
for p in libc6:i386 zlib1g:i386 libgssapi-krb5-2:i386 libosmesa6:i386 gcc-multilib; do
	dpkg -s "$p" >/dev/null 2>&1 || need_pkgs="$need_pkgs $p"
done
if [ -n "$need_pkgs" ]; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $need_pkgs
fi
if [ ! -x "$M32/usr/bin/mono-sgen" ] || [ ! -f "$M32/config" ]; then
	[ -n "$need_pkgs" ] || apt-get update
	tmp=$(mktemp -d)
	(cd "$tmp" && apt-get download mono-runtime-sgen:i386 mono-runtime-common:i386)
	mkdir -p "$M32"
	for d in "$tmp"/*.deb; do dpkg -x "$d" "$M32"; done
	sed "s|\$mono_libdir|$M32/usr/lib|g" "$M32/etc/mono/config" > "$M32/config"
	rm -rf "$tmp"
fi
