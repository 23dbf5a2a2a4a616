/*
 * Turns each of the three _IAppClassExecuteMgrEvents callbacks into a call on the matching public
 * delegate field, doing nothing when that field is null. Unlike the vendor sink, PrivilegeChanged
 * here carries a numeric process id rather than a name.
 */
namespace Mideto.ProtectorSvc.Interop
{
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class _IAppClassExecuteMgrEvents_SinkHelper : _IAppClassExecuteMgrEvents
	{
		
		public _IAppClassExecuteMgrEvents_PrivilegeChangedEventHandler m_PrivilegeChangedDelegate;
		
		public _IAppClassExecuteMgrEvents_CookieBlockedEventHandler m_CookieBlockedDelegate;
		
		public _IAppClassExecuteMgrEvents_ExecutionBlockedEventHandler m_ExecutionBlockedDelegate;
		
		/// <summary>
		/// The constructor sets this to zero, and it is not read anywhere in this class.
		/// </summary>
		public int m_dwCookie;

		public void PrivilegeChanged(uint dwProcId, PrivilegeType eType)
		{
			if ((this.m_PrivilegeChangedDelegate != null))
			{
				this.m_PrivilegeChangedDelegate(dwProcId, eType);
			}
		}

		/// <summary>
		/// Both blocking callbacks pass a string together with a uint process id, and both values
		/// are forwarded unchanged.
		/// </summary>
		public void CookieBlocked(string bstrDwCookie, uint dwPid)
		{
			if ((this.m_CookieBlockedDelegate != null))
			{
				this.m_CookieBlockedDelegate(bstrDwCookie, dwPid);
			}
		}

		public void ExecutionBlocked(string bstrExe, uint dwPid)
		{
			if ((this.m_ExecutionBlockedDelegate != null))
			{
				this.m_ExecutionBlockedDelegate(bstrExe, dwPid);
			}
		}

		internal _IAppClassExecuteMgrEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_PrivilegeChangedDelegate = null;
			this.m_CookieBlockedDelegate = null;
			this.m_ExecutionBlockedDelegate = null;
		}
	}
}
