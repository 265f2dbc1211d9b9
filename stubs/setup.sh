#!/usr/bin/env bash
# Sets up the stand-ins for the Windows parts that the ROC_ETIP CSV import and export use:
# - builds stubs/kernel32 (GetShortPathName) as libkernel32.so into /usr/local/lib, where Mono
#   finds it for DllImport("kernel32");
# - builds stubs/odbc as libtextodbc.so and registers it in unixODBC's odbcinst.ini under the
#   driver name the code uses, "Microsoft Text Driver (*.txt; *.csv)";
# - writes RegisteredOwner and RegisteredOrganization under
#   HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion into Mono's registry (/etc/mono/registry);
#   the values come from REGISTERED_OWNER / REGISTERED_ORGANIZATION, else the user name and "".
# Run as root after: apt-get install gcc libc6-dev unixodbc unixodbc-dev odbcinst mono-csharp-shell
set -euo pipefail
cd "$(dirname "$0")"
LIB=/usr/local/lib
CFLAGS="-shared -fPIC -O2 -Wall -Wno-format-truncation"
gcc $CFLAGS -o "$LIB/libkernel32.so" kernel32/kernel32.c
gcc $CFLAGS -o "$LIB/libtextodbc.so" odbc/textodbc.c
ldconfig
odbcinst -i -d -r >/dev/null <<EOF
[Microsoft Text Driver (*.txt; *.csv)]
Description = Text files as tables (stand-in, stubs/odbc)
Driver = $LIB/libtextodbc.so
EOF
REGISTERED_OWNER=${REGISTERED_OWNER-$(id -un)} REGISTERED_ORGANIZATION=${REGISTERED_ORGANIZATION-} \
csharp -e 'var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
k.SetValue("RegisteredOwner", Environment.GetEnvironmentVariable("REGISTERED_OWNER"));
k.SetValue("RegisteredOrganization", Environment.GetEnvironmentVariable("REGISTERED_ORGANIZATION") ?? "");
k.Close();'
