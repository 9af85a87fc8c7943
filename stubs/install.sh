#!/usr/bin/env bash
# Stand-in for the product's installer: lays out an install folder from the built outputs and
# writes the registry values the code reads, in a Mono registry folder of the run's own.
# Usage: bash stubs/install.sh [run folder]   (default: ./run). Then: . run/env.sh
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
RUN=$(mkdir -p "${1:-$top/run}" && cd "${1:-$top/run}" && pwd)
INSTALL="$RUN/install/"
REG="$RUN/registry"
mkdir -p "$INSTALL" "$REG" "$RUN/home"

# regval HIVE 'Key\Path' name type value   (Mono keeps one values.xml a key, folders in lower case)
regval() {
  local dir="$REG/$1/$(printf '%s' "$2" | tr '\\' '/' | tr 'A-Z' 'a-z')"
  mkdir -p "$dir"
  local f="$dir/values.xml"
  [ -f "$f" ] || echo '<values>' > "$f"
  sed -i -e "/<value name=\"$3\"/d" -e '/<\/values>/d' "$f"
  printf '<value name="%s" type="%s">%s</value>\n</values>\n' "$3" "$4" \
    "$(printf '%s' "$5" | sed -e 's/&/\&amp;/g' -e 's/</\&lt;/g')" >> "$f"
}

# IIS stand-in: the run's own copy of its windows folder; runs set windir to it.
[ -d "$RUN/windows" ] || cp -r "$top/stubs/iis/windows" "$RUN/windows"

for d in "$top"/stubs/VisualStudio/VsHost/bin/Debug/net48 "$top"/Lorronex.Vs.Php.*/bin/Debug/net48; do cp -r "$d"/. "$INSTALL"; done
cp -r "$top/Lorronex.Vs.Php.Wizards/ProjectTemplates" "$INSTALL"
cp "$top"/Lorronex.Vs.Php.Wizards/elevated/bin/Debug/net48/vsphp-elevated.exe* "$INSTALL"
# The bundled PHP's configuration files (the IIS wizards point projects at them).
for v in "PHP 5.2" "PHP 5.3"; do mkdir -p "$INSTALL$v"; touch "$INSTALL$v/php.ini"; done

regval LocalMachine 'Software\Lorronex.Software\VS.Php\V2.4\2008' InstallDir string "$INSTALL"
regval LocalMachine 'SOFTWARE\Microsoft\VisualStudio\9.0\Setup\VS' EnvironmentPath string "${INSTALL}VsHost.exe"
# IIS 7 is installed (the IIS project wizard checks this).
regval LocalMachine 'SOFTWARE\Microsoft\InetStp' MajorVersion int 7
# Updater: feed address, installed version, check preference and the last check (Updater.RegPath).
SE='Software\Lorronex.Software\VS.Php\V2.4\SE'
regval LocalMachine "$SE" CheckUrl string "http://127.0.0.1:8765/feed.xml"
regval LocalMachine "$SE" Version string "2.4.0"
regval LocalMachine "$SE" CheckNewVersion string "1"
regval LocalMachine "$SE" LastTimeCheck string "2000-01-01"

cat > "$RUN/env.sh" <<ENV
export MONO_IOMAP=all MONO_REGISTRY_PATH="$REG" HOME="$RUN/home" INSTALL="$INSTALL" windir="$RUN/windows"
export PATH="$top/stubs/desktop:\$PATH" XDG_OPEN_LOG="$RUN/opened.log"
ENV
echo "installed into $INSTALL; registry in $REG; . $RUN/env.sh"
