/*
 * Scan kinds as single bits that combine by OR; Memory, Registry and Folders together give 1 + 2 +
 * 4 = 7.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace Mideto.ProtectorSvc.Interop {
    [Guid("6D4BBB9A-50C7-426F-8DA6-D696A6D7EA6B")]
    public enum ScanType {
        Memory = 1,
        Registry = 2,
        Folders = 4,
        Cookies = 8,
        SecondPass = 16,
    }
}
