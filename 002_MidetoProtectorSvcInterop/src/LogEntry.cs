/*
 * One log record, marshalled in field order with 8-byte packing; the DateTime field travels as an
 * OLE Automation date.
 */
using System;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("CAF5FD2E-0E1C-445F-B0DD-08D1272265C2")]
    public struct LogEntry {
        public DateTime time;
        public uint type;
        public LogEntrySeverity severity;
        [MarshalAs(UnmanagedType.BStr)]
        public string text;
    }
}
