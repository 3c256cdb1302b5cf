# Builds the project and brings up the stand-ins from stubs/ for a run here; source it from the
# project's root. The Windows stand-in (winapi.c) is built into build/libwinapi.so and mapped for
# Mono through build/mono.config (Mono's own config with user32, advapi32 and kernel32 added),
# which MONO_CONFIG names; sc.exe comes on PATH; the installer's internet check is pointed at the
# update-server stand-in on this machine.
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
mkdir -p "$root/build"
gcc -shared -fPIC -o "$root/build/libwinapi.so" "$root/stubs/winapi.c"
map=""
for dll in user32.dll advapi32.dll kernel32.dll; do
  map="$map<dllmap dll=\"i:$dll\" target=\"$root/build/libwinapi.so\"/>"
done
sed "s#</configuration>#$map</configuration>#" /etc/mono/config > "$root/build/mono.config"
export MONO_CONFIG="$root/build/mono.config" PATH="$root/stubs/bin:$PATH"
dotnet build "$root" -nologo -v q
sed -i 's#http://www.google.com#http://localhost:8000/#' "$root/IxtelinMiniInstaller/bin/Debug/net48/IxtelinMiniInstaller.exe.config"
