/*
 * Each interface joins a vendor object's method interface with, for most of them, its .NET event
 * interface, so one reference can both call methods and subscribe to events. Being ComImport, none
 * has a managed body, and every call goes through COM. Casting a COM object to one of these types
 * makes the runtime ask QueryInterface for the interface's Guid.
 */
using System.Runtime.InteropServices;
namespace Mideto.ProtectorSvc.Interop {
    /// <summary>
    /// The coclass interfaces: each carries its default interface's IID, and CoClass lets callers
    /// write new X() for the class XClass.
    /// </summary>
    [ComImport]
    [Guid("5542F08E-096F-4443-BD0C-8EA3CC8D6E1F")]
    [CoClass(typeof(AppClassBehaviorMgrClass))]
    public interface AppClassBehaviorMgr : IAppClassBehaviorMgr, _IAppClassBehaviorMgrEvents_Event {
    }

    /// <summary>
    /// This manager's events use the handler types named _IAppClassExecuteMgrEvents_…, which report
    /// a file name or a URL together with a numeric app class ID.
    /// </summary>
    [ComImport]
    [Guid("B19B7C29-EC86-4984-82B6-5ABE37C700AA")]
    [CoClass(typeof(AppClassExecuteMgrClass))]
    public interface AppClassExecuteMgr : IAppClassExecuteMgr, _IAppClassExecuteMgrEvents_Event {
    }

    /// <summary>
    /// Its handler types named _IComponentStoreEvents_… report an uninstall's product code with
    /// either an exit code, or an HRESULT and a reason.
    /// </summary>
    [ComImport]
    [Guid("55F3A32C-1146-4ED8-924F-A8DC9FD43209")]
    [CoClass(typeof(ComponentStoreClass))]
    public interface ComponentStore : IComponentStore, _IComponentStoreEvents_Event {
    }

    [ComImport]
    [Guid("0400281D-6614-4242-80A5-921535930C36")]
    [CoClass(typeof(DefaultBehaviorMgrClass))]
    public interface DefaultBehaviorMgr : IDefaultBehaviorMgr, _IDefaultBehaviorMgrEvents_Event {
    }

    [ComImport]
    [Guid("D545B699-B9EF-4611-BFB1-39AB90F982AC")]
    [CoClass(typeof(EngineClass))]
    public interface Engine : IEngine, _IEngineEvents_Event {
    }

    [ComImport]
    [Guid("6679836E-BDB9-4B84-A963-F20C047D9788")]
    [CoClass(typeof(KnownAppBehaviorMgrClass))]
    public interface KnownAppBehaviorMgr : IKnownAppBehaviorMgr, _IKnownAppBehaviorMgrEvents_Event {
    }

    [ComImport]
    [Guid("7AA3E49F-C799-4CF5-A2BA-AAF38F79BF97")]
    [CoClass(typeof(KnownAppExecuteMgrClass))]
    public interface KnownAppExecuteMgr : IKnownAppExecuteMgr, _IKnownAppExecuteMgrEvents_Event {
    }

    [ComImport]
    [Guid("C64305A4-D76C-4C7F-BC94-DA0758143AAB")]
    [CoClass(typeof(KnownAppStoreClass))]
    public interface KnownAppStore : IKnownAppStore, _IKnownAppStoreEvents_Event {
    }

    /// <summary>
    /// Unlike most types here, Log inherits no event interface, so only ILog calls can be reached
    /// through it; SystemExplorer and TypeDescriptor below are the same.
    /// </summary>
    [ComImport]
    [Guid("A0404522-0009-4B78-91E2-52DD3CF6672F")]
    [CoClass(typeof(LogClass))]
    public interface Log : ILog {
    }

    /// <summary>
    /// Scan events carry progress counters, vendors found and per-component errors, through the
    /// _IScanEvents_… handler types.
    /// </summary>
    [ComImport]
    [Guid("C3B6AB50-2C13-4446-A20F-D6287443F641")]
    [CoClass(typeof(ScanClass))]
    public interface Scan : IScan, _IScanEvents_Event {
    }

    [ComImport]
    [Guid("827536C4-B4DA-407F-A1D6-4ED94A3B762D")]
    [CoClass(typeof(SystemExplorerClass))]
    public interface SystemExplorer : ISystemExplorer {
    }

    [ComImport]
    [Guid("1B41AC64-B366-4E18-8069-6A97818A6334")]
    [CoClass(typeof(TypeDescriptorClass))]
    public interface TypeDescriptor : ITypeDescriptor {
    }

    [ComImport]
    [Guid("1DD9D8BF-0310-444D-A2C8-26D07074C6AF")]
    [CoClass(typeof(VendorBehaviorMgrClass))]
    public interface VendorBehaviorMgr : IVendorBehaviorMgr, _IVendorBehaviorMgrEvents_Event {
    }

    [ComImport]
    [Guid("5503FE37-9E53-4CBA-AB44-54F266E644B6")]
    [CoClass(typeof(VendorExecuteMgrClass))]
    public interface VendorExecuteMgr : IVendorExecuteMgr, _IVendorExecuteMgrEvents_Event {
    }

    [ComImport]
    [Guid("5C966EC0-BF48-440C-A180-248483B6DA34")]
    [CoClass(typeof(VendorStoreClass))]
    public interface VendorStore : IVendorStore, _IVendorStoreEvents_Event {
    }

    /// <summary>
    /// Its events use the single-string handler
    /// _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler.
    /// </summary>
    [ComImport]
    [Guid("1D265781-671A-42CB-87C9-92FDE1B2D79E")]
    [CoClass(typeof(FingerprintDatabaseClass))]
    public interface FingerprintDatabase : IFingerprintDatabase, _IFingerprintDatabaseEvents_Event {
    }

}
