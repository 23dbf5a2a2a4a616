/*
 * Relays the two _IVendorStoreEvents callbacks, FileByVendorAdded and VendorAdded, to their
 * matching delegate fields, ignoring any callback whose field is still null. Until code in this
 * assembly assigns a handler, both notifications have no effect.
 */
namespace Mideto.ProtectorSvc.Interop
{
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class _IVendorStoreEvents_SinkHelper : _IVendorStoreEvents
	{
		
		public _IVendorStoreEvents_FileByVendorAddedEventHandler m_FileByVendorAddedDelegate;
		
		public _IVendorStoreEvents_VendorAddedEventHandler m_VendorAddedDelegate;
		
		public int m_dwCookie;

		/// <summary>
		/// The hash comes before the vendor name, in the same order as the handler's parameters.
		/// </summary>
		public void FileByVendorAdded(string bstrHash, string bstrVendor)
		{
			if ((this.m_FileByVendorAddedDelegate != null))
			{
				this.m_FileByVendorAddedDelegate(bstrHash, bstrVendor);
			}
		}

		public void VendorAdded(string bstrVendor)
		{
			if ((this.m_VendorAddedDelegate != null))
			{
				this.m_VendorAddedDelegate(bstrVendor);
			}
		}

		internal _IVendorStoreEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_FileByVendorAddedDelegate = null;
			this.m_VendorAddedDelegate = null;
		}
	}
}
