// Stand-in for the Protector service: the component store. Its tracking database is the service's
// list of tracked components (Service.Components, kept in DataFolder/components.txt): the files of
// known applications seen by scans and by fingerprints. A file's relatives are the files of its
// folder. There is no installer database on this machine, so no file has a product code, no
// product has install data and nothing can be uninstalled; no file carries version resources
// except a Windows program file, and a file is "signed" only by a vendor that lists it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class ComponentStoreClass : ServiceObject
    {
        private const int E_ABORT = unchecked((int) 0x80004004);
        private const int E_FAIL = unchecked((int) 0x80004005);

        private _IComponentStoreEvents_EventProvider eventProvider;

        public ComponentStoreClass()
        {
            Service.StartMonitors();
        }

        #region Components and files

        /// <summary>
        /// The applications the component belongs to: those it is tracked for, and, for a file,
        /// those whose fingerprints it matches (it is then tracked for them).
        /// </summary>
        public virtual partial uint[] GetAppIDs(ref Component Component)
        {
            List<uint> appIds = new List<uint>();
            if (Component.type == ComponentType.FileComponent && File.Exists(Component.name))
            {
                appIds.AddRange(Service.MatchFile(Component.name));
                foreach (uint appId in appIds)
                    Service.TrackComponent(appId, Component.type, Component.name);
                if (appIds.Count > 0)
                    Service.Save();
            }
            lock (Service.Lock)
            {
                foreach (Service.TrackedComponent tracked in Service.Components)
                {
                    if (tracked.Type == Component.type && tracked.Name == Component.name && !appIds.Contains(tracked.AppId))
                        appIds.Add(tracked.AppId);
                }
            }
            return appIds.ToArray();
        }

        public virtual partial Component[] GetComponents(string productCode, IProgressCallback progressCallback)
        {
            return new Component[0];
        }

        public virtual partial string[] GetDependencies(string executableFileName)
        {
            return new string[0];
        }

        /// <summary>
        /// The files of the file's folder (the file among them), reported to progressCallback as
        /// they are listed; cancelling there ends the call with E_ABORT.
        /// </summary>
        public virtual partial void GetRelatives(string filename, bool queryMSIDatabase, IProgressCallback progressCallback, out string productCode, out Component[] components)
        {
            productCode = "";
            string[] files = Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(filename)));
            Array.Sort(files, StringComparer.Ordinal);
            List<Component> relatives = new List<Component>();
            for (int i = 0; i < files.Length; i++)
            {
                if (progressCallback != null)
                {
                    bool cancel;
                    progressCallback.OnProgress(files[i], (uint) i + 1, (uint) files.Length, out cancel);
                    if (cancel)
                        throw new COMException("Cancelled.", E_ABORT);
                }
                Component relative = new Component();
                relative.type = ComponentType.FileComponent;
                relative.name = files[i];
                relatives.Add(relative);
            }
            components = relatives.ToArray();
        }

        public virtual partial string[] GetDependents(string libraryFileName)
        {
            return new string[0];
        }

        /// <summary>
        /// The vendors that list the file as one they sign; the bits are unaltered when one does,
        /// since the vendor lists the file by its MD5.
        /// </summary>
        public virtual partial void GetCertificateInfo(string filename, out CertificateInfo[] certificates, out bool fileBitsUnaltered)
        {
            List<CertificateInfo> found = new List<CertificateInfo>();
            foreach (string vendor in Service.VendorsOfFile(filename))
            {
                CertificateInfo certificate = new CertificateInfo();
                certificate.vendorName = vendor;
                certificate.authenticated = 1;
                found.Add(certificate);
            }
            certificates = found.ToArray();
            fileBitsUnaltered = found.Count > 0;
        }

        public virtual partial bool CanUninstallProduct(string productCode)
        {
            return false;
        }

        /// <summary>
        /// There is no installer here: raises UninstallFailed with the reason.
        /// </summary>
        public virtual partial void UninstallProduct(string productCode, bool quiet)
        {
            string reason = "There is no installer on this computer that knows the product " + productCode + ".";
            Service.Log(LogEntryCategory.ComponentStoreCat, LogEntrySeverity.Sev_Warning, "Uninstall failed: " + reason);
            Service.Fire<_IComponentStoreEvents>(sink => sink.UninstallFailed(productCode, E_FAIL, reason));
        }

        public virtual partial bool GetFileProductCode(string filename, bool queryMSIDatabase, IProgressCallback progressCallback, out string productCode)
        {
            productCode = "";
            return false;
        }

        public virtual partial bool GetComponentProductCode(ref Component comp, bool queryMSIDatabase, IProgressCallback progressCallback, out string productCode)
        {
            productCode = "";
            return false;
        }

        public virtual partial bool GetInstallInfo(string productCode, out InstallInfo info)
        {
            info = new InstallInfo();
            info.productName = "";
            info.publisher = "";
            info.installDate = "";
            return false;
        }

        /// <summary>
        /// The version resources of a Windows program file; false for any other file.
        /// </summary>
        public virtual partial bool GetVersionInfo(string filename, out VersionInfo verInfo)
        {
            return Service.VersionInfoOf(filename, out verInfo);
        }

        public virtual partial void GetSizeOfFile(string filename, out uint sizeLow, out uint sizeHigh)
        {
            ulong size = (ulong) new FileInfo(filename).Length;
            sizeLow = (uint) (size & 0xFFFFFFFF);
            sizeHigh = (uint) (size >> 32);
        }

        /// <summary>
        /// Deletes a file (or an empty folder) and stops tracking it. Nothing here needs a restart.
        /// </summary>
        public virtual partial void RemoveComponent(ref Component comp, out bool mustReboot)
        {
            mustReboot = false;
            if (comp.type == ComponentType.FileComponent && File.Exists(comp.name))
                File.Delete(comp.name);
            else if (comp.type == ComponentType.FolderComponent && Directory.Exists(comp.name))
                Directory.Delete(comp.name, false);
            Service.Log(LogEntryCategory.ComponentStoreCat, LogEntrySeverity.Sev_Notification, "Removed " + comp.name + ".");
            lock (Service.Lock)
            {
                ComponentType type = comp.type;
                string name = comp.name;
                Service.Components.RemoveAll(tracked => tracked.Type == type && tracked.Name == name);
                Service.Save();
            }
        }

        public virtual partial bool ComponentExists(ref Component comp)
        {
            return Service.ComponentExists(comp.type, comp.name);
        }

        /// <summary>
        /// A file is shared when it lies in a folder the system's programs share, or more than one
        /// application tracks it.
        /// </summary>
        public virtual partial bool IsFileShared(string filename)
        {
            if (Service.IsProtectedFile(filename))
                return true;
            List<uint> appIds = new List<uint>();
            lock (Service.Lock)
            {
                foreach (Service.TrackedComponent tracked in Service.Components)
                {
                    if (tracked.Type == ComponentType.FileComponent && tracked.Name == filename && !appIds.Contains(tracked.AppId))
                        appIds.Add(tracked.AppId);
                }
            }
            return appIds.Count > 1;
        }

        #endregion

        #region Packing and validating the tracking database

        public virtual partial void PackComponentTrackingDatabase(uint throttle)
        {
            Service.StartStoreTask(true, throttle);
        }

        public virtual partial void AbortComponentTrackingDatabasePacking()
        {
            Service.AbortStoreTask(true);
        }

        public virtual partial void ValidateComponentTrackingDatabase(TaskPriority priority, uint throttle)
        {
            Service.StartStoreTask(false, throttle);
        }

        public virtual partial void AbortComponentTrackingDatabaseValidation()
        {
            Service.AbortStoreTask(false);
        }

        public virtual partial bool PackingComponentTrackingDatabase
        {
            get { return Service.PackingComponents; }
        }

        /// <summary>
        /// The size in bytes of the tracking database's file.
        /// </summary>
        public virtual partial uint ComponentStoreSize
        {
            get { return Service.ComponentStoreSize; }
        }

        #endregion

        #region Events

        private _IComponentStoreEvents_Event Events
        {
            get
            {
                lock (this)
                {
                    if (eventProvider == null)
                        eventProvider = new _IComponentStoreEvents_EventProvider(this);
                    return eventProvider;
                }
            }
        }

        public virtual partial event _IComponentStoreEvents_UninstallCompleteEventHandler UninstallComplete
        {
            add { Events.UninstallComplete += value; }
            remove { Events.UninstallComplete -= value; }
        }

        public virtual partial event _IComponentStoreEvents_UninstallFailedEventHandler UninstallFailed
        {
            add { Events.UninstallFailed += value; }
            remove { Events.UninstallFailed -= value; }
        }

        public virtual partial event _IComponentStoreEvents_ComponentTrackingDatabasePackingStateChangedEventHandler ComponentTrackingDatabasePackingStateChanged
        {
            add { Events.ComponentTrackingDatabasePackingStateChanged += value; }
            remove { Events.ComponentTrackingDatabasePackingStateChanged -= value; }
        }

        public virtual partial event _IComponentStoreEvents_ComponentTrackingDatabasePackSucceededEventHandler ComponentTrackingDatabasePackSucceeded
        {
            add { Events.ComponentTrackingDatabasePackSucceeded += value; }
            remove { Events.ComponentTrackingDatabasePackSucceeded -= value; }
        }

        public virtual partial event _IComponentStoreEvents_ComponentTrackingDatabasePackFailedEventHandler ComponentTrackingDatabasePackFailed
        {
            add { Events.ComponentTrackingDatabasePackFailed += value; }
            remove { Events.ComponentTrackingDatabasePackFailed -= value; }
        }

        public virtual partial event _IComponentStoreEvents_ComponentTrackingDatabasePackAbortedEventHandler ComponentTrackingDatabasePackAborted
        {
            add { Events.ComponentTrackingDatabasePackAborted += value; }
            remove { Events.ComponentTrackingDatabasePackAborted -= value; }
        }

        public virtual partial event _IComponentStoreEvents_DatabaseValidatingStateChangedEventHandler DatabaseValidatingStateChanged
        {
            add { Events.DatabaseValidatingStateChanged += value; }
            remove { Events.DatabaseValidatingStateChanged -= value; }
        }

        public virtual partial event _IComponentStoreEvents_DatabaseValidationSucceededEventHandler DatabaseValidationSucceeded
        {
            add { Events.DatabaseValidationSucceeded += value; }
            remove { Events.DatabaseValidationSucceeded -= value; }
        }

        public virtual partial event _IComponentStoreEvents_DatabaseValidationFailedEventHandler DatabaseValidationFailed
        {
            add { Events.DatabaseValidationFailed += value; }
            remove { Events.DatabaseValidationFailed -= value; }
        }

        public virtual partial event _IComponentStoreEvents_DatabaseValidationAbortedEventHandler DatabaseValidationAborted
        {
            add { Events.DatabaseValidationAborted += value; }
            remove { Events.DatabaseValidationAborted -= value; }
        }

        public virtual partial event _IComponentStoreEvents_DatabaseValidationProgressEventHandler DatabaseValidationProgress
        {
            add { Events.DatabaseValidationProgress += value; }
            remove { Events.DatabaseValidationProgress -= value; }
        }

        #endregion
    }

    internal static partial class Service
    {
        internal static bool ComponentExists(ComponentType type, string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            if (type == ComponentType.FileComponent)
                return File.Exists(name);
            if (type == ComponentType.FolderComponent)
                return Directory.Exists(name);
            return false;
        }

        #region Packing and validating the tracking database

        private static Thread storeTask;
        private static bool storeTaskPacks;
        private static volatile bool storeTaskAborted;

        internal static bool PackingComponents
        {
            get
            {
                lock (Lock)
                {
                    return storeTask != null && storeTaskPacks;
                }
            }
        }

        internal static uint ComponentStoreSize
        {
            get
            {
                FileInfo file = new FileInfo(Path.Combine(DataFolder, ComponentsFile));
                return file.Exists ? (uint) Math.Min(file.Length, uint.MaxValue) : 0u;
            }
        }

        /// <summary>
        /// Starts packing (or validating) the tracking database on a worker thread; COMException
        /// when either runs already.
        /// </summary>
        internal static void StartStoreTask(bool pack, uint throttle)
        {
            lock (Lock)
            {
                if (storeTask != null)
                    throw new COMException(storeTaskPacks ? "The component tracking database is being packed." : "The component tracking database is being validated.", unchecked((int) 0x80004005));
                storeTaskPacks = pack;
                storeTaskAborted = false;
                storeTask = new Thread(delegate() { RunStoreTask(pack, Math.Min(throttle, 100u)); });
                storeTask.Name = pack ? "Protector service pack" : "Protector service validation";
                storeTask.IsBackground = true;
                storeTask.Start();
            }
        }

        internal static void AbortStoreTask(bool pack)
        {
            lock (Lock)
            {
                if (storeTask != null && storeTaskPacks == pack)
                    storeTaskAborted = true;
            }
        }

        /// <summary>
        /// Checks every tracked component: packing then rewrites the database's file without those
        /// that are gone from disk or whose application is gone from the fingerprint database;
        /// validating only counts them.
        /// </summary>
        private static void RunStoreTask(bool pack, uint throttle)
        {
            if (pack)
                Fire<_IComponentStoreEvents>(sink => sink.ComponentTrackingDatabasePackingStateChanged(true));
            else
                Fire<_IComponentStoreEvents>(sink => sink.DatabaseValidatingStateChanged(true));
            Exception failure = null;
            bool aborted = false;
            int stale = 0;
            try
            {
                List<TrackedComponent> components;
                lock (Lock)
                {
                    components = new List<TrackedComponent>(Components);
                }
                List<TrackedComponent> gone = new List<TrackedComponent>();
                uint pause = 0;
                for (int i = 0; i < components.Count; i++)
                {
                    if (storeTaskAborted)
                    {
                        aborted = true;
                        break;
                    }
                    pause += throttle;
                    if (pause >= 1000)
                    {
                        pause -= 1000;
                        Thread.Sleep(10);
                    }
                    TrackedComponent component = components[i];
                    bool known;
                    lock (Lock)
                    {
                        known = Apps.ContainsKey(component.AppId);
                    }
                    if (!known || !ComponentExists(component.Type, component.Name))
                        gone.Add(component);
                    if (!pack)
                    {
                        uint current = (uint) i + 1, total = (uint) components.Count;
                        Fire<_IComponentStoreEvents>(sink => sink.DatabaseValidationProgress(current, total));
                    }
                }
                stale = gone.Count;
                if (pack && !aborted)
                {
                    lock (Lock)
                    {
                        Components.RemoveAll(component => gone.Contains(component));
                        WriteFile(ComponentsFile, WriteComponents);
                    }
                }
            }
            catch (Exception e)
            {
                failure = e;
            }

            lock (Lock)
            {
                storeTask = null;
            }
            string what = pack ? "Packing" : "Validating";
            if (failure != null)
            {
                int errorCode = Marshal.GetHRForException(failure);
                Log(LogEntryCategory.ComponentStoreCat, LogEntrySeverity.Sev_Error, what + " the component tracking database failed: " + failure.Message);
                if (pack)
                    Fire<_IComponentStoreEvents>(sink => sink.ComponentTrackingDatabasePackFailed(errorCode, failure.Message));
                else
                    Fire<_IComponentStoreEvents>(sink => sink.DatabaseValidationFailed(errorCode, failure.Message));
            }
            else if (aborted)
            {
                Log(LogEntryCategory.ComponentStoreCat, LogEntrySeverity.Sev_Notification, what + " the component tracking database was aborted.");
                if (pack)
                    Fire<_IComponentStoreEvents>(sink => sink.ComponentTrackingDatabasePackAborted());
                else
                    Fire<_IComponentStoreEvents>(sink => sink.DatabaseValidationAborted());
            }
            else
            {
                Log(LogEntryCategory.ComponentStoreCat, LogEntrySeverity.Sev_Notification, what + " the component tracking database: " + stale + " stale record(s)" + (pack ? " removed." : " found."));
                if (pack)
                    Fire<_IComponentStoreEvents>(sink => sink.ComponentTrackingDatabasePackSucceeded());
                else
                    Fire<_IComponentStoreEvents>(sink => sink.DatabaseValidationSucceeded());
            }
            if (pack)
                Fire<_IComponentStoreEvents>(sink => sink.ComponentTrackingDatabasePackingStateChanged(false));
            else
                Fire<_IComponentStoreEvents>(sink => sink.DatabaseValidatingStateChanged(false));
        }

        #endregion
    }
}
