using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher {
    public class KnownAppListView : System.Windows.Forms.ListView {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColumnHeader columnHeader0;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private List<uint> excludeClassIDs;

        private bool showPolicy = true;
        private bool showStatus = true;

        public KnownAppListView() {
            InitializeComponent();

            this.SmallImageList     = GuiUtilities.PolicyIconList;
            this.ListViewItemSorter = new SorterByColumn(0);

            this.excludeClassIDs = new List<uint>();
        }

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            this.columnHeader0 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // columnHeader0
            // 
            this.columnHeader0.Text = "Application";
            this.columnHeader0.Width = 120;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Vendor";
            this.columnHeader1.Width = 120;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Category";
            this.columnHeader2.Width = 70;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Policy";
            // 
            // KnownAppListView
            // 
            this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader0,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.FullRowSelect = true;
            this.HideSelection = false;
            this.MultiSelect = false;
            this.UseCompatibleStateImageBehavior = false;
            this.View = System.Windows.Forms.View.Details;
            this.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.KnownAppListView_ColumnClick);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Fill the list view with the passed applications
        /// </summary>
        /// <param name="appList">A list of AppId's pointing to Known Applications. List items should be uint's</param>
        public void FillWithApps(ArrayList appList)
        {
            // ShowPolicy and ShowStatus take effect only here, so they must be set before filling.
            // Column 3 is the Policy column as built in InitializeComponent; a status column is
            // one the host adds after those four, and a list without one keeps its Category.
            if(!showStatus && Columns.Count > 4) {
                Columns.RemoveAt(4);
            }
            if(!showPolicy) {
                Columns.RemoveAt(3);
            }
            foreach( uint appId in appList ) {
                try {
                    AddAppToListView(appId);
                }
                catch(Exception ex) {ex=null;}
            }
        }

        public void FillWithApps( uint[] appIds )
        {
            // A null array throws here, before any column is removed.
            ArrayList newList = new ArrayList(appIds.Length);
            foreach(uint appid in appIds) {
                newList.Add(appid);
            }
            this.FillWithApps(newList);
        }

        /// <summary>
        /// Check whether current AppId should be excluded from list view as per user's selection
        /// Will check whether user explicitly added to show only certain types only
        /// </summary>
        /// <param name="appId">app Id to check</param>
        /// <returns>true/false where true = app should NOT be added to list; false = should be added</returns>
        public bool IsExcludedAppClassType(uint appId) 
        {
            KnownAppStore ks = new KnownAppStore();
            AppInfo ai;

            ai = ks.GetAppInfo(appId);
            string id = ai.appClassIDs;
            uint AppClassID = uint.Parse( id.Split(';')[0] );

            return this.excludeClassIDs.Contains(AppClassID);
        }

        /// <summary>
        /// Add One Application to the List View
        /// </summary>
        /// <param name="appId">AppId to add</param>
        public void AddAppToListView( uint appId )
        {
            KnownAppStore ks = new KnownAppStore();
            KnownAppExecuteMgr ke = new KnownAppExecuteMgr();
            FingerprintDatabase fd = new FingerprintDatabase();

            AppInfo ai;

            ai = ks.GetAppInfo(appId);
            string id = ai.appClassIDs;
            // Only the first ID in the semicolon-separated class list counts. An empty or
            // non-numeric first part makes uint.Parse throw.
            uint AppClassID = uint.Parse( id.Split(';')[0] );
            if( this.excludeClassIDs.Contains(AppClassID) ) {
                return;
            }

            lock(this.Items)
            {
                // The item key is the decimal appId. UpdatePolicyDisplayForApp,
                // UpdateStatusDisplayForApp and SelectedAppId look items up or parse them by this
                // key.
                ListViewItem item = this.Items.Add( appId.ToString(), ai.name, -1);
                item.SubItems.Add( ai.author );
                
                try {
                    AppClass ac;
                    ac = fd.get_AppClassification(AppClassID);
                    item.SubItems.Add( ac.name );
                }
                catch(Exception) {
                    // An empty cell keeps the later subitems in place. Policy must stay at index 3
                    // and status must stay last.
                    item.SubItems.Add( "" );
                }

                // get effective policy
                PrivilegeType privilege = KnownAppListView.GetEffectivePolicy(appId);

                // display policy
                if(showPolicy) {
                    string privilegeText;
                    int privilegeImageIndex;
                    GuiUtilities.GetUiInfoForPolicy( privilege, out privilegeText, out privilegeImageIndex );
                    item.SubItems.Add( privilegeText );
                    // Without the policy column, ImageIndex stays -1 and no icon is shown.
                    item.ImageIndex = privilegeImageIndex;
                }

                // display status
                if(showStatus) {
	                if( KnownAppListView.AppTracesExist(appId) ) {
	                    item.SubItems.Add( "Yes" );
		            }
		            else {
		                item.SubItems.Add( "No" );
					}
                }
            }
        }

        /// <param name="newPrivilege">Privilege Type that should be used instead of real Known App Privilege. This is used
        /// when privilege is set to DEFAULT: to show default App Class privilege instead, we would need to override</param>
        public void UpdatePolicyDisplayForApp( uint appId, PrivilegeType newPrivilege )
        {
            if(!showPolicy) {
                return;
            }

            // The string indexer returns null for a missing key rather than throwing.
            ListViewItem u = this.Items[appId.ToString()];

            if( u == null )
            {
                string errMsg = string.Format("Error displaying privilege for AppID={0:X}: Application not found in list.",
                    appId);
                throw new Exception(errMsg);
            }

            // PRIVILEGE_DEFAULT is never displayed. The app's class privilege is shown in its
            // place.
            if( newPrivilege == PrivilegeType.Base ) {
                // get effective policy instead
                newPrivilege = KnownAppListView.GetEffectivePolicy(appId);
            }

            // display policy
            string privilegeText;
            int privilegeImageIndex;
            GuiUtilities.GetUiInfoForPolicy( newPrivilege, out privilegeText, out privilegeImageIndex );
            u.ImageIndex      = privilegeImageIndex;
            // Index 3 holds the policy only because showPolicy is true here. Otherwise the status
            // or nothing would sit there.
            u.SubItems[3].Text = privilegeText;
        }
        
        public static bool AppTracesExist(uint appId)
        {
        	KnownAppStore    ks = new KnownAppStore();
        	ComponentStore   cs = new ComponentStore();
        	
        	Component[] components = ks.GetAppComponents(appId);
            bool tracesExist = false;

            foreach(Component c in components)
            {
                Component component=c;
                // The component is copied to a local because it is passed by ref. The loop stops
                // at the first component found, and an app with no components reports false.
                if( cs.ComponentExists(ref component) ) {
                    tracesExist = true;
                    break;
                }
            }
            return( tracesExist );
        }

        public void UpdateStatusDisplayForApp(uint appId)
        {
            if(!showStatus)
                return;

            UpdateStatusDisplayForApp(appId, AppTracesExist(appId) );
        }

        public void UpdateStatusDisplayForApp(uint appId, bool tracesExist)
        {
            if(!showStatus)
                return;

            // Excluded apps were never added, so they return silently here. Without this, the
            // lookup below would throw for them.
            if( IsExcludedAppClassType(appId) ) {
                return;
            }

            ListViewItem u = Items[appId.ToString()];

            if( u == null )
            {
                string errMsg = string.Format("Error displaying status for AppID={0:X}: Application not found in list.",
                    appId);
                throw new Exception(errMsg);
            }

            PrivilegeType privilege = GetEffectivePolicy(appId);

            if( tracesExist )
                u.SubItems[u.SubItems.Count-1].Text = "Yes";
            else
                u.SubItems[u.SubItems.Count-1].Text = "No";
        }

        /// <summary>
        /// Returns effective Privilege for the given application. If privilege set to DEFAULT for the App,
        /// app's Class is retrieved and queried for Default privielge.
        /// </summary>
        /// <param name="appId">AppID to get privilege for</param>
        /// <returns>Privilege as per PrivilegeType COM Enum</returns>
        public static PrivilegeType GetEffectivePolicy(uint appId)
        {
            KnownAppExecuteMgr ke = new KnownAppExecuteMgr();
            PrivilegeType privilege = ke.GetPrivilege(appId);

            // If the class lookup fails, PRIVILEGE_DEFAULT is returned unchanged.
            if( privilege == PrivilegeType.Base )
            {
                // get associated App Class Privilege
                try {
                    KnownAppStore ks = new KnownAppStore();
                    AppInfo ai = ks.GetAppInfo(appId);
                    string appClasses = ai.appClassIDs;

                    // get associated class IDs
                    uint apcID = uint.Parse( appClasses.Split(';')[0] );

                    AppClassExecuteMgr ace = new AppClassExecuteMgr();
                    privilege = ace.GetPrivilege( apcID );
                }
                catch( Exception e ) {
                    e=null;
                }
            }
            return (privilege);
        }

        /// <summary>
        /// Returns true if the application is neither a tracking cookie nor allowed by its effective policy.
        /// </summary>
        /// <param name="appId">AppID to check</param>
        public static bool IsSpywareApp(uint appId)
        {
            if( IsTrackingCookie(appId) ) {
                return false;
            }

            PrivilegeType privilege = GetEffectivePolicy(appId);
            // Any other result counts as spyware, including PRIVILEGE_DEFAULT left over when the
            // class lookup failed.
            if( privilege == PrivilegeType.AllowAndLog || privilege == PrivilegeType.Allow ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true if the first App Class of the application is the tracking cookie class.
        /// </summary>
        /// <param name="appId">AppID to check</param>
        public static bool IsTrackingCookie(uint appId)
        {
            return GuiUtilities.GetFirstAppClassForAppId(appId) == 42u;
        }

        /// <summary>
        /// User clicked on one of the columns in the list view. change sorting.
        /// </summary>            
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnownAppListView_ColumnClick( object sender, System.Windows.Forms.ColumnClickEventArgs e )
        {
            // Assigning a new sorter makes the ListView re-sort at once. Sorting starts on column
            // 0 from the constructor.
            this.ListViewItemSorter = new SorterByColumn( e.Column);
        }
        #region "Properties"

        /// <summary>
        /// Test if given class id is to be excluded from showing in list
        /// </summary>
        /// <param name="id">AppClass ID</param>
        /// <returns>true if excluded</returns>
        public bool IsClassExcluded(uint id)
        {
            return this.excludeClassIDs.Contains(id);
        }

        /// <summary>
        /// Add App Class ID to list of excluded class types. apps with given class type will NOT be shown in the list.
        /// </summary>
        public uint ExcludeClassId {
            set {
                // Duplicates are ignored. The exclusion only affects apps added after it is set;
                // rows already shown stay.
                if( !this.excludeClassIDs.Contains(value) ) {
                    this.excludeClassIDs.Add(value);
                }
            }
        }
        
        /// <summary>
        /// Return AppId of the selected known app in the list
        /// </summary>
        public uint SelectedAppId
        {
            get {
                // With MultiSelect off, there is at most one selected item. 0 means nothing is
                // selected.
                if( this.SelectedItems.Count == 0 )
                    return 0;

                return uint.Parse( SelectedItems[0].Name );
            }
        }

        /// <summary>
        /// Should be set to false if we do not wish to show policy.
        /// </summary>
        public bool ShowPolicy {
            set {
                this.showPolicy = value;
            }
        }
        
        public bool ShowStatus {
            set {
                this.showStatus = value;
            }
        }
		
	#endregion
    }
}
