/*
 * Keeps at most one block-notification dialog alive, reusing it when a new notice arrives and
 * letting callers suppress notices entirely. Show builds a dialog only when none is live,
 * refreshes its fields and calls Show only on creation. CloseAndPrevent closes it and blocks
 * further notices until Allow is called.
 */
using System;

namespace SpyCatcher
{
    class NotifyGoAwayMgr
    {
        bool _disposed = false;
        /// <summary>
        /// Gates Show; it is cleared by CloseAndPrevent and set again only by Allow.
        /// </summary>
        bool _allow = true;
        NotifyGoaway notifyDlg;

        public NotifyGoAwayMgr()
        {
        }

        ~NotifyGoAwayMgr()
        {
            Dispose(false);
        }

        /// <summary>
        /// Cleanup on application termination
        /// </summary>
        public void Dispose()
        {
            // Make certain dispose isn't called again
            GC.SuppressFinalize(this);

            // Perform the actual dispose
            Dispose(true);
        }

        /// <summary>
        /// Perform the actual resource deallocation.
        /// </summary>
        /// <param name="disposing">True if the dispose is an actual call, false if it's the Garbage Collector</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The dialog is closed only on an explicit Dispose, not from the finalizer,
                // because other managed objects may already be finalized by then.
                if (disposing)
                {
                    if (notifyDlg != null && !notifyDlg.IsDisposed && !notifyDlg.Disposing)
                    {
                        notifyDlg.Close();
                    }
                }
                _disposed = true;
            }
        }

        public void Show( NotifyGoaway.BlockNotificationType type, string entityName, string textMsg, uint page, uint subPage )
        {
            if (_allow)
            {
                // A form that is disposed or disposing can't be reused, so a new one is built in
                // those cases.
                bool bNewDlg = notifyDlg == null || notifyDlg.IsDisposed || notifyDlg.Disposing;
                if (bNewDlg)
                {
                    notifyDlg = new NotifyGoaway(type);
                }

                notifyDlg.SetType(type);
                notifyDlg.EntityName = entityName;
                notifyDlg.TextMsg = textMsg;
                notifyDlg.NavToPage = page;
                notifyDlg.NavToSubpage = subPage;

                // A reused dialog is already showing, so it only gets its fields updated.
                if (bNewDlg)
                {
                    notifyDlg.Show();
                }
            }
        }

        public void CloseAndPrevent()
        {
            _allow = false;
            if (notifyDlg != null && !notifyDlg.IsDisposed && !notifyDlg.Disposing)
            {
                notifyDlg.Close();
            }
            // Dropping the reference makes the first Show after Allow build a new dialog.
            notifyDlg = null;
        }

        public void Allow()
        {
            _allow = true;
        }
    }
}
