using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    /// <summary>
    /// A recognized application in a combo or list box: shows the application's name and carries
    /// its id and information.
    /// </summary>
    public class KnownAppListItem
    {
        private readonly uint appId;
        private readonly AppInfo appInfo;

        public KnownAppListItem(uint appId, AppInfo appInfo)
        {
            this.appId = appId;
            this.appInfo = appInfo;
        }

        public uint AppId
        {
            get { return appId; }
        }

        public AppInfo AppInfo
        {
            get { return appInfo; }
        }

        /// <summary>
        /// The name without the leading '*' that marks applications added on this computer.
        /// </summary>
        public override string ToString()
        {
            string name = appInfo.name;
            if (name == null)
                return "";
            if (name.Length > 0 && name[0] == '*')
                return name.Substring(1);
            return name;
        }
    }
}
