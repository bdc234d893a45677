/*
 * Tests Module's VISA calls through unmanaged buffers that each test instance allocates as fields
 * and Dispose frees. One test writes a resource list to a temp file, names it in VISA_RESOURCES,
 * and expects viFindRsrc and then viFindNext to yield the GPIB instruments in file order. The
 * other expects a failed find to get a status description that differs from the one for success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// Finding instruments and describing a status through Module, with out buffers allocated, read
/// and freed as its doc comments say.
/// </summary>
public class ModuleTests : IDisposable {
    [DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    /// <summary>
    /// The three four-byte buffers receive a session, a find list and a count, and desc takes up to
    /// 256 ANSI bytes.
    /// </summary>
    readonly IntPtr session = Marshal.AllocHGlobal(4), findList = Marshal.AllocHGlobal(4);
    readonly IntPtr retcnt = Marshal.AllocHGlobal(4), desc = Marshal.AllocHGlobal(256);

    public void Dispose() {
        foreach (IntPtr buffer in new[] { session, findList, retcnt, desc }) Marshal.FreeHGlobal(buffer);
    }

    uint OpenDefaultRM() {
        Assert.Equal(0, Module.viOpenDefaultRM(session));
        return (uint)Marshal.ReadInt32(session);
    }

    [Fact]
    public void FindsMatchingInstrumentsInFileOrder() {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, new[] { "GPIB0::18::INSTR", "TCPIP0::gpib-gateway::inst0::INSTR", "",
            "gpib1::13::instr", "GPIB0::INTFC", "USB0::0x0957::0x2C18::MY1::INSTR", "GPIB0::7::INSTR" });
        setenv("VISA_RESOURCES", file, 1);
        uint sesn = OpenDefaultRM();
        Assert.Equal(0, Module.viFindRsrc(sesn, "GPIB?*INSTR", findList, retcnt, desc));
        var names = new List<string> { Marshal.PtrToStringAnsi(desc) };
        uint list = (uint)Marshal.ReadInt32(findList);
        // The loop starts at 1 because viFindRsrc already wrote the first name, so a count of 3
        // means two viFindNext calls.
        for (int i = 1; i < Marshal.ReadInt32(retcnt); i++) {
            Assert.Equal(0, Module.viFindNext(list, desc));
            names.Add(Marshal.PtrToStringAnsi(desc));
        }
        // The expected list keeps lower-case gpib1 but drops the blank line, INTFC and the other
        // interfaces.
        Assert.Equal(new[] { "GPIB0::18::INSTR", "gpib1::13::instr", "GPIB0::7::INSTR" }, names);
        Assert.Equal(0, Module.viClose(list));
        Assert.Equal(0, Module.viClose(sesn));
        File.Delete(file);
    }

    [Fact]
    public void DescribesFailedFind() {
        uint sesn = OpenDefaultRM();
        int status = Module.viFindRsrc(sesn, "NONE?*INSTR", findList, retcnt, desc);
        Assert.True(status < 0);
        Assert.Equal(0, Module.viStatusDesc(sesn, status, desc));
        // The text is copied here because the next viStatusDesc call overwrites desc.
        string text = Marshal.PtrToStringAnsi(desc);
        Assert.Equal(0, Module.viStatusDesc(sesn, 0, desc));
        Assert.NotEmpty(text);
        Assert.NotEqual(Marshal.PtrToStringAnsi(desc), text);
        Module.viClose(sesn);
    }
}
