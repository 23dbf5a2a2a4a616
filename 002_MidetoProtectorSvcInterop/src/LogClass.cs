/*
 * Exposes a COM class, bound by its GUID, with one method that returns log entries between two
 * times, filtered by uint category and severity masks.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [TypeLibType(2)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("31293933-4956-4AA7-9524-B134AA18617E")]
    public partial class LogClass : ILog, Log {
        [DispId(1)]
        public virtual partial LogEntry[] GetEntries([In] DateTime from, [In] DateTime to, [In] uint categoryMask, [In] uint severityMask);
    }
}
