using System;
using System.Runtime.InteropServices;

// Lists the instruments that match the VISA expression given as the first argument (?*INSTR when
// none is given), one resource name a line; a failed call prints its status and description.
string expr = args.Length > 0 ? args[0] : "?*INSTR";
IntPtr session = Marshal.AllocHGlobal(4), findList = Marshal.AllocHGlobal(4);
IntPtr retcnt = Marshal.AllocHGlobal(4), desc = Marshal.AllocHGlobal(256);
uint sesn = 0, list = 0;

bool ok = Ok(Module.viOpenDefaultRM(session));
if (ok) {
    sesn = (uint)Marshal.ReadInt32(session);
    ok = Ok(Module.viFindRsrc(sesn, expr, findList, retcnt, desc));
}
if (ok) {
    list = (uint)Marshal.ReadInt32(findList);
    Console.WriteLine(Marshal.PtrToStringAnsi(desc));
    for (int i = 1; ok && i < Marshal.ReadInt32(retcnt); i++) {
        ok = Ok(Module.viFindNext(list, desc));
        if (ok) Console.WriteLine(Marshal.PtrToStringAnsi(desc));
    }
}
if (list != 0) ok &= Ok(Module.viClose(list));
if (sesn != 0) ok &= Ok(Module.viClose(sesn));
foreach (IntPtr buffer in new[] { session, findList, retcnt, desc }) Marshal.FreeHGlobal(buffer);
return ok ? 0 : 1;

bool Ok(int status) {
    if (status >= 0) return true;
    Module.viStatusDesc(sesn, status, desc);
    Console.Error.WriteLine($"VISA status 0x{status:X8}: {Marshal.PtrToStringAnsi(desc)}");
    return false;
}
