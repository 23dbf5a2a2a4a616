// Stand-in for the Protector service: the service's own log, the entries the stand-in writes
// (Service.Log), kept in log.txt of its data folder.
using System;
using System.Collections.Generic;

namespace Mideto.ProtectorSvc.Interop
{
    public partial class LogClass
    {
        /// <summary>
        /// The entries from..to whose category and severity bits are in the masks.
        /// </summary>
        public virtual partial LogEntry[] GetEntries(DateTime from, DateTime to, uint categoryMask, uint severityMask)
        {
            List<LogEntry> result = new List<LogEntry>();
            lock (Service.Lock)
            {
                foreach (LogEntry entry in Service.LogEntries)
                {
                    if (entry.time >= from && entry.time <= to && (entry.type & categoryMask) != 0 && ((uint) entry.severity & severityMask) != 0)
                        result.Add(entry);
                }
            }
            return result.ToArray();
        }
    }
}
