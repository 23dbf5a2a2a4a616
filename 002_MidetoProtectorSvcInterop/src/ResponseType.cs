/*
 * Answer to a permission query: Permit is 0 and Block is 1, so a zeroed value means Permit.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace Mideto.ProtectorSvc.Interop {
    [Guid("EDEECDA2-D6C4-432C-AA19-075C106DA3C7")]
    public enum ResponseType {
        Permit = 0,
        Block,
    }
}
