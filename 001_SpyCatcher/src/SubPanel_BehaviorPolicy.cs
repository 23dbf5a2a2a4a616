using System;
using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;

namespace SpyCatcher
{
    public partial class SubPanel_BehaviorPolicy
    {
        /// <summary>
        /// The page's engine objects, its policy worker, the monitored behaviors with their
        /// policies, and the policy menu. The menu holds the words GetUiInfoForPolicy gives for
        /// Allow (index 0) and Ask, so setting its Text from a row's policy selects that policy.
        /// </summary>
        private void CreateProtectorElements()
        {
            behaviorsListView.SmallImageList = GuiUtilities.PolicyIconList;
            InitChangePolicyThread();

            string policyText;
            int imgIdx;
            GuiUtilities.GetUiInfoForPolicy(PrivilegeType.Allow, out policyText, out imgIdx);
            behaviorPolicyMenu.Items.Add(policyText);
            GuiUtilities.GetUiInfoForPolicy(PrivilegeType.PermissiveAsk, out policyText, out imgIdx);
            behaviorPolicyMenu.Items.Add(policyText);

            // A failing engine object is logged, so the page still builds with an empty list.
            try
            {
                typeDescriptor = new TypeDescriptorClass();
                behaviorMgr = new DefaultBehaviorMgrClass();

                // Rows follow the engine's policy changes.
                behaviorMgr.PrivilegeChanged += new _IDefaultBehaviorMgrEvents_PrivilegeChangedEventHandler(BehaviorMgr_PrivilegeChanged);

                foreach (uint action in typeDescriptor.GetActionTypes(true))
                    AddBehaviorToListView((ActionType)action);
            }
            catch (Exception ex)
            {
                LogEntry entry = new LogEntry(LogEntry.EntryType.Error, "Behavior Policy Panel failure: " + ex.Message);
                Program.LogFile.Write(entry);
            }
        }
    }
}
