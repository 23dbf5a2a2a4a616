using System.Windows.Forms;
using Mideto.ProtectorSvc.Interop;
using Xunit;

namespace SpyCatcher.Tests
{
    public class StartTests
    {
        [Fact]
        public void BehindTheLicenceCheckTheEngineAndTheMainWindowAreJoined()
        {
            Assert.NotNull(Behind.GetField("engine"));
            Assert.NotNull(Behind.GetField("scan"));
            Assert.NotNull(Program.LogFile);
            MainForm form = Behind.MainForm;
            Assert.True(Behind.OnUi(() => form.Visible));
            Behind.OnUi(() => form.GotoPage_Protect());
            Behind.OnUi(() => form.GotoPage_ApplicationPolicy());
            Assert.Equal(ScanState.Idle, ((IScan)Behind.GetField("scan")).StateOfScan);
        }
    }
}
