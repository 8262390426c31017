#!/bin/sh
# Installs the PDF reader stand-in (« Foxit Reader.exe » beside this script) where 011 PrepasImpression looks for it
# (DetectFoxitReader), in Mono's registry, which keeps each key as a folder of its name in lower case and its values in
# values.xml: LocalMachine under $MONO_REGISTRY_PATH (/etc/mono/registry by default, root's to write), CurrentUser under
# ~/.mono/registry of the user who runs the program.
#   HKLM\SOFTWARE\Foxit Software\Foxit Update\Foxit Reader\ShellExtensions « SetupPath »: this folder
#   HKCU\SOFTWARE\Foxit Software\Foxit Reader 5.0: where the program writes the reader's print settings (« printer »)
#   sh stubs/LecteurPdf/installe.sh
set -e
dossier=$(cd "$(dirname "$0")" && pwd)
cle="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/foxit software/foxit update/foxit reader/shellextensions"
mkdir -p "$cle" "$HOME/.mono/registry/CurrentUser/software/foxit software/foxit reader 5.0"
printf '<values>\n<value name="SetupPath"\ntype="string">%s</value>\n</values>\n' "$dossier" > "$cle/values.xml"
