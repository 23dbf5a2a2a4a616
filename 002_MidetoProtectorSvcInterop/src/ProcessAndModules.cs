/*
 * Holds a process's info inline, followed by all its loaded module file names in one BSTR string
 * rather than an array.
 */
using System;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [Guid("CA20C71D-09BB-478C-BC8E-44BDA16B5652")]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ProcessAndModules {
        public ProcessInfo pi;
        [MarshalAs(UnmanagedType.BStr)]
        public string loadedModuleFilenames;
    }
}
