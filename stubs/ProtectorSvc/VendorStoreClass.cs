// Stand-in for the Protector service: the vendors the fingerprint data names and the files each
// signs, by MD5. A file's certificates are the vendors whose signed files include it. All instances
// share the service's state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class VendorStoreClass : ServiceObject
    {
        private _IVendorStoreEvents_EventProvider eventProvider;

        #region IVendorStore

        public virtual partial string[] GetVendorNames()
        {
            return Service.VendorNames();
        }

        /// <summary>
        /// One authenticated certificate per vendor that signs this file; the bits count as
        /// unaltered when a vendor's signed hash matches them.
        /// </summary>
        public virtual partial void GetCertificateInfo(string filename, out CertificateInfo[] certificates, out bool fileBitsUnaltered)
        {
            List<CertificateInfo> result = new List<CertificateInfo>();
            foreach (string vendor in Service.VendorsOfFile(filename))
            {
                CertificateInfo certificate = new CertificateInfo();
                certificate.vendorName = vendor;
                certificate.authenticated = 1;
                result.Add(certificate);
            }
            certificates = result.ToArray();
            fileBitsUnaltered = certificates.Length > 0;
        }

        public virtual partial bool GetVersionInfo(string filename, out VersionInfo verInfo)
        {
            return Service.VersionInfoOf(filename, out verInfo);
        }

        /// <summary>
        /// The MD5s of the files the vendor signs.
        /// </summary>
        public virtual partial string[] GetFilesByVendor(string vendorName)
        {
            lock (Service.Lock)
            {
                Service.Vendor vendor;
                if (vendorName == null || !Service.Vendors.TryGetValue(vendorName, out vendor))
                    return new string[0];
                return vendor.SignedFiles.ToArray();
            }
        }

        #endregion

        #region Events

        private _IVendorStoreEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IVendorStoreEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IVendorStoreEvents_FileByVendorAddedEventHandler FileByVendorAdded
        {
            add { Events.FileByVendorAdded += value; }
            remove { Events.FileByVendorAdded -= value; }
        }

        public virtual partial event _IVendorStoreEvents_VendorAddedEventHandler VendorAdded
        {
            add { Events.VendorAdded += value; }
            remove { Events.VendorAdded -= value; }
        }

        #endregion
    }
}
