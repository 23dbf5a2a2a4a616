/*
 * Privilege levels numbered 0 to 5 in declared order, so Deny is 4 and Base is 5; they are not bit
 * flags and do not combine.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace Mideto.ProtectorSvc.Interop {
    [Guid("A18C01C8-7D20-415F-A6F6-A3DB7FB08A47")]
    public enum PrivilegeType {
        Allow = 0,
        AllowAndLog,
        PermissiveAsk,
        RestrictiveAsk,
        Deny,
        Base,
    }
}
