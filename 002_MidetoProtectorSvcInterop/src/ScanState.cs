/*
 * Active is 0 and Idle is 1, so an unset ScanState reads as Active.
 */
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    [Guid("F8D9D020-C68E-433F-821E-EA660EC52F5C")]
    public enum ScanState {
        Active,
        Idle,
    }
}
