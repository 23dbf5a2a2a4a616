namespace SpyCatcher.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public Settings() {
        }

        private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e) {
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example/products/ghostsurf/spyware-db/Fingerprints50/")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string dbUpdateUrl {
            get {
                return ((string)(this["dbUpdateUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("dbfiles")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string dbUpdateLocalRelativeDir {
            get {
                return ((string)(this["dbUpdateLocalRelativeDir"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.o" +
            "rg/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
            "\r\n  <string>%appdata%</string>\r\n  <string>%commonappdata%</string>\r\n  <string>%l" +
            "ocalappdata%</string>\r\n  <string>%programfilescommon%</string>\r\n  <string>%sta" +
            "rtprograms%</string>\r\n  <string>%allstartprograms%</string>\r\n  <string>%deskto" +
            "p%</string>\r\n  <string>%commondesktop%</string>\r\n  <string>%recent%</string>\r\n " +
            " <string>%programfiles%</string>\r\n  <string>%system%</string>\r\n  <string>%wind" +
            "ows%</string>\r\n</ArrayOfString>")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection fingerprintExcludeFolders {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["fingerprintExcludeFolders"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.google.com/search?q=\"{0}\"")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string fingerprintWebSearchUrl {
            get {
                return ((string)(this["fingerprintWebSearchUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string aboutMidetoUrl {
            get {
                return ((string)(this["aboutMidetoUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example/support")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string aboutMidetoSupportUrl {
            get {
                return ((string)(this["aboutMidetoSupportUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example/research")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string dbUpdateBadFileUrl {
            get {
                return ((string)(this["dbUpdateBadFileUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Application.log")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string logFileRelativePath {
            get {
                return ((string)(this["logFileRelativePath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public uint dbUpdateDelayMinutes {
            get {
                return ((uint)(this["dbUpdateDelayMinutes"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public uint scanSchedDelayMinutes {
            get {
                return ((uint)(this["scanSchedDelayMinutes"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool engineAutoHideFiles {
            get {
                return ((bool)(this["engineAutoHideFiles"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public uint dbCompactIdleDelayMinutes {
            get {
                return ((uint)(this["dbCompactIdleDelayMinutes"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool scanExcludeSystemRestoreFolder {
            get {
                return ((bool)(this["scanExcludeSystemRestoreFolder"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PermissiveAsk")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Mideto.ProtectorSvc.Interop.PrivilegeType engineBadVerdictTranslation {
            get {
                return ((global::Mideto.ProtectorSvc.Interop.PrivilegeType)(this["engineBadVerdictTranslation"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PermissiveAsk")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Mideto.ProtectorSvc.Interop.PrivilegeType engineSuspectVerdictTranslation {
            get {
                return ((global::Mideto.ProtectorSvc.Interop.PrivilegeType)(this["engineSuspectVerdictTranslation"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool engineEnableComponentTracking {
            get {
                return ((bool)(this["engineEnableComponentTracking"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example/consumer/spyware/spycatcher.php")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string purchaseLicenseUrl {
            get {
                return ((string)(this["purchaseLicenseUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example/store/extend.php")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string purchaseExtensionUrl {
            get {
                return ((string)(this["purchaseExtensionUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example/enterprise/help/consumer51/WebHelp/SpyCatcher_Consumer_rhc" +
            ".htm#context={0},withnavpane=true")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string helpUrl {
            get {
                return ((string)(this["helpUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool scanScanCookies {
            get {
                return ((bool)(this["scanScanCookies"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public uint dbCompactThrottle {
            get {
                return ((uint)(this["dbCompactThrottle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public uint scanThrottle {
            get {
                return ((uint)(this["scanThrottle"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Low")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Mideto.ProtectorSvc.Interop.TaskPriority scanTaskPriority {
            get {
                return ((global::Mideto.ProtectorSvc.Interop.TaskPriority)(this["scanTaskPriority"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public uint upgradeCheckDelayMinutes {
            get {
                return ((uint)(this["upgradeCheckDelayMinutes"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example/trial/spycatcher/188698.php")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string purchaseFromTrialUrl {
            get {
                return ((string)(this["purchaseFromTrialUrl"]));
            }
        }
    }
}
