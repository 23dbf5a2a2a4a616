/*
 * Severity levels as single bits, so they combine into a mask; for example, Warning, Error and
 * Critical together give 4 + 8 + 16 = 28.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace Mideto.ProtectorSvc.Interop {
    [Guid("20E61305-C932-443A-94D1-BEBABB971E47")]
    public enum LogEntrySeverity {
        Sev_Trivia = 1,
        Sev_Notification = 2,
        Sev_Warning = 4,
        Sev_Error = 8,
        Sev_Critical = 16,
    }
}
