/*
 * Four sealed sink classes each implement one event interface and pass every incoming callback,
 * with its arguments unchanged, to a matching public delegate field. Code in this assembly creates
 * a sink and assigns its delegate fields. After that, callbacks reach those delegates. A callback
 * that arrives while its field is null is dropped without error. Each sink also carries an integer
 * cookie field that starts at zero and is not otherwise read or written here.
 */
namespace Mideto.ProtectorSvc.Interop {
  /// <summary>
  /// ClassInterfaceType.None means COM sees only the event interface the class implements, not an
  /// automatic class interface over its public fields.
  /// </summary>
  [System.Runtime.InteropServices.ClassInterfaceAttribute(
      System.Runtime.InteropServices.ClassInterfaceType.None)]
  public sealed class _IEngineEvents_SinkHelper : _IEngineEvents {

    public _IEngineEvents_OnErrorEventHandler m_OnErrorDelegate = null;

    public int m_dwCookie = 0;

    /// <summary>
    /// If no delegate is assigned, the error code and description are discarded.
    /// </summary>
    public void OnError(int code, string description) {
      if (m_OnErrorDelegate != null) {
        m_OnErrorDelegate(code, description);
      }
    }
    /// <summary>
    /// The constructor is internal, so only this assembly can create sinks. It sets the same
    /// defaults the field initialisers already give.
    /// </summary>
    internal _IEngineEvents_SinkHelper() {
      m_dwCookie = 0;
      m_OnErrorDelegate = null;
    }
  }

  [System.Runtime.InteropServices.ClassInterfaceAttribute(
      System.Runtime.InteropServices.ClassInterfaceType.None)]
  public sealed class _IDefaultBehaviorMgrEvents_SinkHelper : 
      _IDefaultBehaviorMgrEvents {

    public _IDefaultBehaviorMgrEvents_PrivilegeChangedEventHandler 
      m_PrivilegeChangedDelegate = null;
 
    public _IDefaultBehaviorMgrEvents_ActionBlockedEventHandler 
      m_ActionBlockedDelegate = null;

    public int m_dwCookie = 0;

    public void PrivilegeChanged(ActionType action, PrivilegeType privilege) {
      if (m_PrivilegeChangedDelegate != null) {
        m_PrivilegeChangedDelegate(action, privilege);
      }
    }

    /// <summary>
    /// Like every handler here, it checks only its own field, so assigning one delegate does not
    /// enable the other event.
    /// </summary>
    public void ActionBlocked(ActionType action) {
      if (m_ActionBlockedDelegate != null) {
        m_ActionBlockedDelegate(action);
      }
    }
    internal _IDefaultBehaviorMgrEvents_SinkHelper() {
      m_dwCookie = 0;
      m_PrivilegeChangedDelegate = null;
      m_ActionBlockedDelegate = null;
    }
  }

  [System.Runtime.InteropServices.ClassInterfaceAttribute(
      System.Runtime.InteropServices.ClassInterfaceType.None)]
  public sealed class _IVendorBehaviorMgrEvents_SinkHelper : 
      _IVendorBehaviorMgrEvents {

    public _IVendorBehaviorMgrEvents_PrivilegeChangedEventHandler 
      m_PrivilegeChangedDelegate = null;
 
    public _IVendorBehaviorMgrEvents_ActionBlockedEventHandler 
      m_ActionBlockedDelegate = null;

    public int m_dwCookie = 0;

    /// <summary>
    /// The vendor string goes to the delegate exactly as received, null included.
    /// </summary>
    public void PrivilegeChanged(string vendor, ActionType action, PrivilegeType privilege) {
      if (m_PrivilegeChangedDelegate != null) {
        m_PrivilegeChangedDelegate(vendor, action, privilege);
      }
    }

    public void ActionBlocked(string vendor, string target, ActionType action) {
      if (m_ActionBlockedDelegate != null) {
        m_ActionBlockedDelegate(vendor, target, action);
      }
    }
    internal _IVendorBehaviorMgrEvents_SinkHelper() {
      m_dwCookie = 0;
      m_PrivilegeChangedDelegate = null;
      m_ActionBlockedDelegate = null;
    }
  }

  [System.Runtime.InteropServices.ClassInterfaceAttribute(
      System.Runtime.InteropServices.ClassInterfaceType.None)]
  public sealed class _IKnownAppBehaviorMgrEvents_SinkHelper : 
      _IKnownAppBehaviorMgrEvents {

    public _IKnownAppBehaviorMgrEvents_PrivilegeChangedEventHandler 
      m_PrivilegeChangedDelegate = null;
 
    public _IKnownAppBehaviorMgrEvents_ActionBlockedEventHandler 
      m_ActionBlockedDelegate = null;

    public int m_dwCookie = 0;

    /// <summary>
    /// appId is unsigned, so values above int.MaxValue reach the delegate unchanged.
    /// </summary>
    public void PrivilegeChanged(uint appId, ActionType action, 
      PrivilegeType privilege) {
      if (m_PrivilegeChangedDelegate != null) {
        m_PrivilegeChangedDelegate(appId, action, privilege);
      }
    }

    public void ActionBlocked(uint appId, ActionType action) {
      if (m_ActionBlockedDelegate != null) {
        m_ActionBlockedDelegate(appId, action);
      }
    }
    internal _IKnownAppBehaviorMgrEvents_SinkHelper() {
      m_dwCookie = 0;
      m_PrivilegeChangedDelegate = null;
      m_ActionBlockedDelegate = null;
    }
  }
}
