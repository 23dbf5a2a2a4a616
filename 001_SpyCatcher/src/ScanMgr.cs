/*
 * Builds arrays of ScanFolder entries for scans. A custom scan uses the configured folders that
 * still exist, or falls back to the deep scan list when none is configured. A deep scan
 * recursively covers every fixed drive root.
 */
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace SpyCatcher
{
    class ScanMgr
    {
        public enum UIScanType { Quick, Deep, Custom };

        public static Mideto.ProtectorSvc.Interop.ScanFolder[] GetCustomScanFolders()
        {
            // Only a null list falls back to the deep scan; an empty list yields an empty array.
            if (Program.MySettings.ScanCustomFolders == null)
            {
                return GetDeepScanFolders();
            }

            ArrayList validFolders = new ArrayList();
            // Holding the list's lock means code locking the same list can't change it
            // mid-enumeration.
            lock (Program.MySettings.ScanCustomFolders)
            {
                foreach (Mideto.ProtectorSvc.Interop.ScanFolder folder in Program.MySettings.ScanCustomFolders)
                {
                    // Folders deleted since being configured are silently dropped.
                    if (Directory.Exists(folder.path))
                    {
                        validFolders.Add(folder);
                    }
                }
            }

            int i=0;
            // Sized after filtering, so three configured folders with one missing give a length of
            // two.
            Mideto.ProtectorSvc.Interop.ScanFolder[] folders = new Mideto.ProtectorSvc.Interop.ScanFolder[validFolders.Count];               
            foreach (Mideto.ProtectorSvc.Interop.ScanFolder folder in validFolders)
            {
                // Each custom folder keeps the user's choice of scanning its subfolders.
                folders[i++] = folder;
            }
            
            return folders;            
        }

        public static Mideto.ProtectorSvc.Interop.ScanFolder[] GetDeepScanFolders()
        {
            Mideto.ProtectorSvc.Interop.ScanFolder[] folders = null;
            ArrayList driveNames = new ArrayList();

           
            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                // Removable, network and optical drives are excluded.
                if (drive.DriveType == DriveType.Fixed)
                {
                    driveNames.Add(drive.Name);
                }
            }            

            int i = 0;
            folders = new Mideto.ProtectorSvc.Interop.ScanFolder[driveNames.Count];
            foreach (string path in driveNames)
            {
                folders[i].path = path;
                // Each root, such as "C:\", is marked recursive so the whole drive is scanned.
                folders[i++].recursive = 1;
            }

            return folders;
        }
    }
}
