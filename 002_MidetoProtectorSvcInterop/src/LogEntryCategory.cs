/*
 * Log categories, each a distinct single bit, so several combine by OR into one mask.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace Mideto.ProtectorSvc.Interop {
    [Guid("0398C8F0-0622-40D6-A34F-64CA443CF2B9")]
    public enum LogEntryCategory {
        EngineStartupAndShutdownCat = 1,
        /// <summary>
        /// Takes the value 2 by following 1, the only member without an explicit value; for
        /// example, EngineStartupAndShutdownCat | EngineGeneralCat gives 3.
        /// </summary>
        EngineGeneralCat,
        FingerprintUpdateStateChangeCat = 4,
        FingerprintGeneralCat = 8,
        ComponentStoreCat = 16,
        VendorStoreCat = 32,
        ScanGeneralCat = 64,
        ScanStateChangeCat = 128,
        KnownAppStoreGeneralCat = 256,
        BehaviorPrivilegeChangeCat = 512,
        BehaviorPrivilegeUserResponseCat = 1024,
        BehaviorPrivilegeGeneralCat = 2048,
        ExecutePrivilegeChangeCat = 4096,
        ExecutePrivilegeUserResponseCat = 8192,
        ExecutePrivilegeGeneralCat = 16384,
        SystemExplorerCat = 32768,
        TypeDescriptorCat = 65536,
        InterceptionCat = 131072,
    }
}
