using System.Drawing;
using Mideto.ProtectorSvc.Interop;
using SpyCatcher.Properties;

namespace SpyCatcher {
    public partial class Panel_Scan
    {
        /// <summary>
        /// The button images (plain and hovered) and the progress pictures the panel indexes, and
        /// the handlers of the engine's one scan: the scan object's events while it runs, and
        /// Program's when its state changes and when it ends (Program shows the results).
        /// </summary>
        private void InitScanPanel()
        {
            imgList = new Image[] { Resources.scanbtn, Resources.scanbtn_on, Resources.scancancelbtn, Resources.scancancelbtn_on };
            scanImgList = new Image[] { Resources.scanprogress_memory, Resources.scanprogress_registry, Resources.scanprogress_files };
            scheduleButtonImgList = new Image[] { Resources.scanschedulebtn, Resources.scanschedulebtn_on };
            scanNowButton.Image = imgList[0];
            cancelScanButton.Image = imgList[2];
            scheduleButton.Image = scheduleButtonImgList[0];

            scan.ScanTypeChanged += new _IScanEvents_ScanTypeChangedEventHandler(scan_ScanTypeChanged);
            scan.ScanProgress += new _IScanEvents_ScanProgressEventHandler(scan_ScanProgress);
            scan.KnownAppComponentFoundDuringScan += new _IScanEvents_KnownAppComponentFoundDuringScanEventHandler(scan_NewAppComponentFound);

            if (Program.Inst != null)
            {
                Program.Inst.OnScanStateChanged += new Program.ScanStateChangedEventHandler(OnScanStateChanged);
                Program.Inst.OnScanComplete += new Program.ScanCompleteEventHandler(OnScanComplete);
                Program.Inst.OnScanAborted += new Program.ScanAbortedEventHandler(OnScanAborted);
                Program.Inst.OnScanFailed += new Program.ScanFailedEventHandler(OnScanFailed);
            }
        }

        private void DeInitScanPanel()
        {
            scan.ScanTypeChanged -= new _IScanEvents_ScanTypeChangedEventHandler(scan_ScanTypeChanged);
            scan.ScanProgress -= new _IScanEvents_ScanProgressEventHandler(scan_ScanProgress);
            scan.KnownAppComponentFoundDuringScan -= new _IScanEvents_KnownAppComponentFoundDuringScanEventHandler(scan_NewAppComponentFound);

            if (Program.Inst != null)
            {
                Program.Inst.OnScanStateChanged -= new Program.ScanStateChangedEventHandler(OnScanStateChanged);
                Program.Inst.OnScanComplete -= new Program.ScanCompleteEventHandler(OnScanComplete);
                Program.Inst.OnScanAborted -= new Program.ScanAbortedEventHandler(OnScanAborted);
                Program.Inst.OnScanFailed -= new Program.ScanFailedEventHandler(OnScanFailed);
            }
        }

        /// <summary>
        /// Shows the last scan's summary and the next scheduled scan, or the running scan.
        /// </summary>
        public override void SetupPanel()
        {
            base.SetupPanel();
            SetScanDisplay();
        }
    }
}
