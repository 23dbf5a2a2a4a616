// Stand-in for the Protector service: the fingerprint database. Applications (with their classes
// and the fingerprints of their component files: name, size and MD5), vendors (with the MD5s of the
// files they sign) and the version of the data; updates come from files in the stand-in's own
// format. All instances share the service's state.
//
// Update file format (UTF-8 text; a line starting with '#' is a comment; fields are separated by
// tabs, and a backslash, tab or line break inside a field is written \\, \t, \n or \r):
//   ProtectorSvc-Fingerprints<TAB>full|upd<TAB>version[<TAB>date yyyy-MM-dd]   the first line
//   app<TAB>id<TAB>name<TAB>classes "42;47"<TAB>productCode<TAB>author<TAB>distributionMethod
//      <TAB>natureOfAdvertising<TAB>securityIssues<TAB>stabilityIssues<TAB>performanceIssues
//      <TAB>privacyIssues<TAB>privacyPolicyURL<TAB>descriptionURL         (trailing fields optional)
//   file<TAB>appID<TAB>fileName<TAB>size in bytes<TAB>MD5 (32 hex digits)
//   vendor<TAB>name<TAB>iconFile
//   signed<TAB>vendorName<TAB>MD5 of a file the vendor signs
// A "full" file replaces the fingerprint data (the applications the user added stay); an "upd"
// file adds to it: an app line replaces that application, a file line of an application it does
// not list adds a fingerprint to it. The database's version becomes the file's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class FingerprintDatabaseClass : ServiceObject
    {
        private const int E_FAIL = unchecked((int) 0x80004005);
        // The IDs of applications the user adds start here.
        private const uint FirstUserAppID = 0xff000000;

        private static bool updating;
        private _IFingerprintDatabaseEvents_EventProvider eventProvider;

        #region IFingerprintDatabase

        public virtual partial AppInfo GetAppInfo(uint appID)
        {
            return KnownAppStoreClass.InfoOf(appID);
        }

        public virtual partial AppClass get_AppClassification(uint appClassID)
        {
            AppClass appClass;
            if (!Service.AppClasses.TryGetValue(appClassID, out appClass))
                throw new ArgumentException("Unknown application class " + appClassID + ".", "appClassID");
            return appClass;
        }

        public virtual partial uint[] AppClassificationIDs
        {
            get
            {
                List<uint> ids = new List<uint>(Service.AppClasses.Keys);
                ids.Sort();
                return ids.ToArray();
            }
        }

        public virtual partial bool GetVendorInformation(string vendorName, out string iconFile, out PrivilegeType effectivePrivilege, out bool hasOverride)
        {
            lock (Service.Lock)
            {
                Service.Vendor vendor;
                iconFile = null;
                effectivePrivilege = PrivilegeType.Base;
                hasOverride = false;
                if (vendorName == null || !Service.Vendors.TryGetValue(vendorName, out vendor))
                    return false;
                iconFile = vendor.IconFile ?? "";
                effectivePrivilege = Service.VendorPrivilege(vendorName);
                hasOverride = Service.VendorExecutePolicies.ContainsKey(vendorName);
                return true;
            }
        }

        /// <summary>
        /// A file: the applications with a fingerprint of its size and MD5. Another component: the
        /// applications it was found for.
        /// </summary>
        public virtual partial uint[] GetAppIDs(ref Component comp)
        {
            if (comp.type == ComponentType.FileComponent)
                return Service.MatchFile(comp.name);
            List<uint> result = new List<uint>();
            lock (Service.Lock)
            {
                foreach (Service.TrackedComponent tracked in Service.Components)
                {
                    if (tracked.Type == comp.type && string.Equals(tracked.Name, comp.name, StringComparison.OrdinalIgnoreCase) && !result.Contains(tracked.AppId))
                        result.Add(tracked.AppId);
                }
            }
            return result.ToArray();
        }

        public virtual partial uint AddApplication(string name, uint[] appClassIDs, string productCode, string author)
        {
            Service.App app = new Service.App();
            app.Name = name ?? "";
            app.Classes = new List<uint>(appClassIDs ?? new uint[0]);
            app.ProductCode = productCode ?? "";
            app.Author = author ?? "";
            app.UserAdded = true;
            lock (Service.Lock)
            {
                app.Id = FirstUserAppID;
                foreach (uint id in Service.Apps.Keys)
                {
                    if (id >= app.Id)
                        app.Id = id + 1;
                }
                Service.Apps.Add(app.Id, app);
                Service.Save();
            }
            Service.Log(LogEntryCategory.KnownAppStoreGeneralCat, LogEntrySeverity.Sev_Notification, "Application " + app.Id + " (" + app.Name + ") added.");
            Service.Fire<_IKnownAppStoreEvents>(sink => sink.KnownAppAdded(app.Id));
            return app.Id;
        }

        public virtual partial void EditApplication(uint appID, string name, uint[] appClassIDs, string productCode, string author, string distributionMethod, string natureOfAdvertising, string securityIssues, string stabilityIssues, string performanceIssues, string privacyIssues, string privacyPolicyURL)
        {
            lock (Service.Lock)
            {
                Service.App app;
                if (!Service.Apps.TryGetValue(appID, out app))
                    throw new ArgumentException("Unknown application " + appID + ".", "appID");
                app.Name = name ?? "";
                app.Classes = new List<uint>(appClassIDs ?? new uint[0]);
                app.ProductCode = productCode ?? "";
                app.Author = author ?? "";
                app.DistributionMethod = distributionMethod ?? "";
                app.NatureOfAdvertising = natureOfAdvertising ?? "";
                app.SecurityIssues = securityIssues ?? "";
                app.StabilityIssues = stabilityIssues ?? "";
                app.PerformanceIssues = performanceIssues ?? "";
                app.PrivacyIssues = privacyIssues ?? "";
                app.PrivacyPolicyURL = privacyPolicyURL ?? "";
                Service.Save();
            }
            Service.Log(LogEntryCategory.KnownAppStoreGeneralCat, LogEntrySeverity.Sev_Notification, "Application " + appID + " edited.");
        }

        /// <summary>
        /// Adds the component to the application as found here; a file also gives the application
        /// a fingerprint (its name, size and MD5), so copies of it are recognised anywhere.
        /// </summary>
        public virtual partial void AddComponentFingerprint(uint appID, ref Component comp, bool flag)
        {
            Service.Fingerprint print = null;
            if (comp.type == ComponentType.FileComponent)
            {
                print = new Service.Fingerprint();
                print.FileName = Path.GetFileName(comp.name);
                print.Size = new FileInfo(comp.name).Length;
                print.Md5 = Service.Md5OfFile(comp.name);
            }
            lock (Service.Lock)
            {
                Service.App app;
                if (!Service.Apps.TryGetValue(appID, out app))
                    throw new ArgumentException("Unknown application " + appID + ".", "appID");
                if (print != null)
                {
                    bool known = false;
                    foreach (Service.Fingerprint other in app.Fingerprints)
                        known |= other.Size == print.Size && other.Md5 == print.Md5 && string.Equals(other.FileName, print.FileName, StringComparison.OrdinalIgnoreCase);
                    if (!known)
                        app.Fingerprints.Add(print);
                }
                Service.TrackComponent(appID, comp.type, comp.name);
                Service.Save();
            }
            ComponentType type = comp.type;
            string name = comp.name;
            Service.Log(LogEntryCategory.KnownAppStoreGeneralCat, LogEntrySeverity.Sev_Notification, "Component " + name + " added to application " + appID + ".");
            Service.Fire<_IKnownAppStoreEvents>(sink => sink.KnownAppComponentAdded(appID, type, name));
        }

        public virtual partial FingerprintState StateOfUpdate
        {
            get
            {
                lock (Service.Lock)
                {
                    return updating ? FingerprintState.Updating : FingerprintState.NotUpdating;
                }
            }
        }

        public virtual partial void GetVersionInfo(out DateTime date, out uint version)
        {
            lock (Service.Lock)
            {
                date = Service.FingerprintDate;
                version = Service.FingerprintVersion;
            }
        }

        /// <summary>
        /// Applies the update files in order on a worker thread. Every file is read first; one not
        /// in the format raises EncounteredInvalidUpdateFile and UpdateFailed and changes nothing.
        /// </summary>
        public virtual partial void UpdateFingerprintsFromFiles(string[] files, TaskPriority priority, uint throttle)
        {
            lock (Service.Lock)
            {
                if (updating)
                    throw new COMException("A fingerprint update is already running.", E_FAIL);
                updating = true;
            }
            Thread worker = new Thread(delegate() { Update((string[]) files.Clone()); });
            worker.IsBackground = true;
            worker.Priority = priority == TaskPriority.VeryLow ? ThreadPriority.Lowest : priority == TaskPriority.Low ? ThreadPriority.BelowNormal
                : priority == TaskPriority.High ? ThreadPriority.AboveNormal : ThreadPriority.Normal;
            worker.Start();
        }

        #endregion

        #region Update

        private static void Update(string[] files)
        {
            Service.Log(LogEntryCategory.FingerprintUpdateStateChangeCat, LogEntrySeverity.Sev_Notification, "Fingerprint update started.");
            Service.Fire<_IFingerprintDatabaseEvents>(sink => sink.UpdateStateChanged(FingerprintState.Updating));
            string failure = null;
            try
            {
                List<Service.FingerprintData> updates = new List<Service.FingerprintData>();
                foreach (string file in files)
                {
                    try
                    {
                        updates.Add(Service.ReadFingerprintData(file));
                    }
                    catch (Exception e)
                    {
                        if (!(e is FormatException))
                            throw;
                        string description = "Invalid update file " + e.Message;
                        Service.Log(LogEntryCategory.FingerprintGeneralCat, LogEntrySeverity.Sev_Error, description);
                        Service.Fire<_IFingerprintDatabaseEvents>(sink => sink.EncounteredInvalidUpdateFile(description));
                        throw;
                    }
                }
                for (int i = 0; i < updates.Count; i++)
                    Apply(updates[i], (uint) i + 1, (uint) updates.Count);
                Service.Save();
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            lock (Service.Lock)
            {
                updating = false;
            }
            Service.Fire<_IFingerprintDatabaseEvents>(sink => sink.UpdateStateChanged(FingerprintState.NotUpdating));
            if (failure == null)
            {
                Service.Log(LogEntryCategory.FingerprintUpdateStateChangeCat, LogEntrySeverity.Sev_Notification, "Fingerprint update succeeded, version " + Service.FingerprintVersion + ".");
                Service.Fire<_IFingerprintDatabaseEvents>(sink => sink.UpdateSucceeded());
            }
            else
            {
                Service.Log(LogEntryCategory.FingerprintUpdateStateChangeCat, LogEntrySeverity.Sev_Error, "Fingerprint update failed: " + failure);
                Service.Fire<_IFingerprintDatabaseEvents>(sink => sink.UpdateFailed(E_FAIL, failure));
            }
        }

        /// <summary>
        /// Applies one file, reporting its phases, and tells of the applications and vendors it
        /// adds or removes.
        /// </summary>
        private static void Apply(Service.FingerprintData data, uint current, uint total)
        {
            Dictionary<uint, bool> appsBefore = new Dictionary<uint, bool>();
            Dictionary<string, List<string>> vendorsBefore = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            uint userApps = 0;
            lock (Service.Lock)
            {
                foreach (Service.App app in Service.Apps.Values)
                {
                    appsBefore.Add(app.Id, true);
                    if (app.UserAdded)
                        userApps++;
                }
                foreach (Service.Vendor vendor in Service.Vendors.Values)
                    vendorsBefore.Add(vendor.Name, new List<string>(vendor.SignedFiles));
            }
            if (data.Full)
            {
                Service.Fire<_IFingerprintDatabaseEvents>(sink => sink.UpdateProgress(FingerprintUpdatePhase.Erase, 1, 1));
                Service.Fire<_IFingerprintDatabaseEvents>(sink => sink.UpdateProgress(FingerprintUpdatePhase.CopyUserAddedApps, userApps, userApps));
            }
            Service.ApplyFingerprintData(data);
            Service.Fire<_IFingerprintDatabaseEvents>(sink => sink.UpdateProgress(FingerprintUpdatePhase.Compile, current, total));

            List<uint> added = new List<uint>();
            List<uint> removed = new List<uint>();
            List<string> newVendors = new List<string>();
            List<KeyValuePair<string, string>> newFiles = new List<KeyValuePair<string, string>>();
            lock (Service.Lock)
            {
                foreach (uint id in Service.Apps.Keys)
                {
                    if (!appsBefore.Remove(id))
                        added.Add(id);
                }
                removed.AddRange(appsBefore.Keys);
                foreach (Service.Vendor vendor in Service.Vendors.Values)
                {
                    List<string> before;
                    if (!vendorsBefore.TryGetValue(vendor.Name, out before))
                    {
                        newVendors.Add(vendor.Name);
                        before = new List<string>();
                    }
                    foreach (string md5 in vendor.SignedFiles)
                    {
                        if (!before.Contains(md5))
                            newFiles.Add(new KeyValuePair<string, string>(md5, vendor.Name));
                    }
                }
            }
            foreach (uint id in removed)
                Service.Fire<_IKnownAppStoreEvents>(sink => sink.KnownAppRemoved(id));
            foreach (uint id in added)
                Service.Fire<_IKnownAppStoreEvents>(sink => sink.KnownAppAdded(id));
            foreach (string vendor in newVendors)
                Service.Fire<_IVendorStoreEvents>(sink => sink.VendorAdded(vendor));
            foreach (KeyValuePair<string, string> file in newFiles)
                Service.Fire<_IVendorStoreEvents>(sink => sink.FileByVendorAdded(file.Key, file.Value));
        }

        #endregion

        #region Events

        private _IFingerprintDatabaseEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IFingerprintDatabaseEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IFingerprintDatabaseEvents_UpdateSucceededEventHandler UpdateSucceeded
        {
            add { Events.UpdateSucceeded += value; }
            remove { Events.UpdateSucceeded -= value; }
        }

        public virtual partial event _IFingerprintDatabaseEvents_UpdateFailedEventHandler UpdateFailed
        {
            add { Events.UpdateFailed += value; }
            remove { Events.UpdateFailed -= value; }
        }

        public virtual partial event _IFingerprintDatabaseEvents_UpdateAbortedEventHandler UpdateAborted
        {
            add { Events.UpdateAborted += value; }
            remove { Events.UpdateAborted -= value; }
        }

        public virtual partial event _IFingerprintDatabaseEvents_UpdateStateChangedEventHandler UpdateStateChanged
        {
            add { Events.UpdateStateChanged += value; }
            remove { Events.UpdateStateChanged -= value; }
        }

        public virtual partial event _IFingerprintDatabaseEvents_UpdateProgressEventHandler UpdateProgress
        {
            add { Events.UpdateProgress += value; }
            remove { Events.UpdateProgress -= value; }
        }

        public virtual partial event _IFingerprintDatabaseEvents_EncounteredInvalidUpdateFileEventHandler EncounteredInvalidUpdateFile
        {
            add { Events.EncounteredInvalidUpdateFile += value; }
            remove { Events.EncounteredInvalidUpdateFile -= value; }
        }

        #endregion
    }
}
