// Stand-in for the Protector service: the store of known applications, the applications of the
// fingerprint database with the components of each found on this machine. All instances share the
// service's state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class KnownAppStoreClass : ServiceObject
    {
        private _IKnownAppStoreEvents_EventProvider eventProvider;

        #region IKnownAppStore

        /// <summary>
        /// The components of the application found on this machine (by AddComponentFingerprint or
        /// a scan), whether or not they are still there.
        /// </summary>
        public virtual partial Component[] GetAppComponents(uint appID)
        {
            List<Component> result = new List<Component>();
            lock (Service.Lock)
            {
                foreach (Service.TrackedComponent tracked in Service.Components)
                {
                    if (tracked.AppId != appID)
                        continue;
                    Component component = new Component();
                    component.type = tracked.Type;
                    component.name = tracked.Name;
                    result.Add(component);
                }
            }
            return result.ToArray();
        }

        public virtual partial void GetApplicationIdentifiers(out uint[] appIDs)
        {
            lock (Service.Lock)
            {
                List<uint> ids = new List<uint>(Service.Apps.Keys);
                ids.Sort();
                appIDs = ids.ToArray();
            }
        }

        public virtual partial AppInfo GetAppInfo(uint appID)
        {
            return InfoOf(appID);
        }

        /// <summary>
        /// Deletes the files (and empty folders) of the application found on this machine; without
        /// deleteSharedModules, those another application also has are kept. Nothing here needs a
        /// restart to go: a file in use is deleted all the same.
        /// </summary>
        public virtual partial void DeleteAppComponents(uint appID, bool deleteSharedModules, out bool rebootRequired)
        {
            rebootRequired = false;
            List<Service.TrackedComponent> toDelete = new List<Service.TrackedComponent>();
            lock (Service.Lock)
            {
                foreach (Service.TrackedComponent tracked in Service.Components)
                {
                    if (tracked.AppId != appID)
                        continue;
                    bool shared = false;
                    foreach (Service.TrackedComponent other in Service.Components)
                        shared |= other.AppId != appID && other.Type == tracked.Type && string.Equals(other.Name, tracked.Name, StringComparison.OrdinalIgnoreCase);
                    if (deleteSharedModules || !shared)
                        toDelete.Add(tracked);
                }
            }
            List<string> failures = new List<string>();
            foreach (Service.TrackedComponent tracked in toDelete)
            {
                try
                {
                    if (tracked.Type == ComponentType.FileComponent && File.Exists(tracked.Name))
                        File.Delete(tracked.Name);
                    else if (tracked.Type == ComponentType.FolderComponent && Directory.Exists(tracked.Name) && Directory.GetFileSystemEntries(tracked.Name).Length == 0)
                        Directory.Delete(tracked.Name);
                    Service.Log(LogEntryCategory.KnownAppStoreGeneralCat, LogEntrySeverity.Sev_Notification, "Deleted " + tracked.Name + " of application " + appID + ".");
                }
                catch (Exception e)
                {
                    failures.Add(tracked.Name + ": " + e.Message);
                }
            }
            if (failures.Count > 0)
            {
                string description = "Could not delete " + string.Join("; ", failures.ToArray());
                Service.Log(LogEntryCategory.KnownAppStoreGeneralCat, LogEntrySeverity.Sev_Error, description);
                throw new IOException(description);
            }
        }

        #endregion

        /// <summary>
        /// The AppInfo of a known application (its classes as "c1;c2"); ArgumentException for an
        /// unknown ID.
        /// </summary>
        internal static AppInfo InfoOf(uint appID)
        {
            lock (Service.Lock)
            {
                Service.App app;
                if (!Service.Apps.TryGetValue(appID, out app))
                    throw new ArgumentException("Unknown application " + appID + ".", "appID");
                AppInfo info = new AppInfo();
                info.name = app.Name ?? "";
                info.appClassIDs = Service.JoinIds(app.Classes);
                info.productCode = app.ProductCode ?? "";
                info.author = app.Author ?? "";
                info.distributionMethod = app.DistributionMethod ?? "";
                info.natureOfAdvertising = app.NatureOfAdvertising ?? "";
                info.securityIssues = app.SecurityIssues ?? "";
                info.stabilityIssues = app.StabilityIssues ?? "";
                info.performanceIssues = app.PerformanceIssues ?? "";
                info.privacyIssues = app.PrivacyIssues ?? "";
                info.privacyPolicyURL = app.PrivacyPolicyURL ?? "";
                info.descriptionURL = app.DescriptionURL ?? "";
                return info;
            }
        }

        #region Events

        private _IKnownAppStoreEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IKnownAppStoreEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IKnownAppStoreEvents_KnownAppAddedEventHandler KnownAppAdded
        {
            add { Events.KnownAppAdded += value; }
            remove { Events.KnownAppAdded -= value; }
        }

        public virtual partial event _IKnownAppStoreEvents_KnownAppComponentAddedEventHandler KnownAppComponentAdded
        {
            add { Events.KnownAppComponentAdded += value; }
            remove { Events.KnownAppComponentAdded -= value; }
        }

        public virtual partial event _IKnownAppStoreEvents_KnownAppRemovedEventHandler KnownAppRemoved
        {
            add { Events.KnownAppRemoved += value; }
            remove { Events.KnownAppRemoved -= value; }
        }

        public virtual partial event _IKnownAppStoreEvents_KnownAppComponentEncounteredEventHandler KnownAppComponentEncountered
        {
            add { Events.KnownAppComponentEncountered += value; }
            remove { Events.KnownAppComponentEncountered -= value; }
        }

        #endregion
    }
}
