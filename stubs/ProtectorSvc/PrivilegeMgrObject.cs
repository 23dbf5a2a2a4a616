// Stand-in for the Protector service: the IPrivilegeMgr settings every policy manager keeps, in
// the service's settings under the manager's name (e.g. "KnownAppExecuteMgr.BadVerdictTranslation").
namespace Mideto.ProtectorSvc.Interop
{
    public abstract class PrivilegeMgrObject : ServiceObject
    {
        private string Key(string setting)
        {
            string name = GetType().Name;
            return name.Substring(0, name.Length - "Class".Length) + "." + setting;
        }

        protected bool AutoHideQuarantinedFiles
        {
            get { return Service.GetSetting(Key("AutoHideQuarantinedFiles"), false); }
            set { Service.SetSetting(Key("AutoHideQuarantinedFiles"), value); }
        }

        protected bool AutoHideQuarantinedRegistryEntries
        {
            get { return Service.GetSetting(Key("AutoHideQuarantinedRegistryEntries"), false); }
            set { Service.SetSetting(Key("AutoHideQuarantinedRegistryEntries"), value); }
        }

        protected PrivilegeType SuspectVerdictTranslation
        {
            get { return Service.GetSetting(Key("SuspectVerdictTranslation"), PrivilegeType.PermissiveAsk); }
            set { Service.SetSetting(Key("SuspectVerdictTranslation"), value); }
        }

        protected PrivilegeType BadVerdictTranslation
        {
            get { return Service.GetSetting(Key("BadVerdictTranslation"), PrivilegeType.Deny); }
            set { Service.SetSetting(Key("BadVerdictTranslation"), value); }
        }
    }
}
