using System.Windows.Forms;
using Xunit;

namespace QuadeRio.Tests
{
    public class WizardTests
    {
        [Fact]
        public void MainWindowOpensWithTreeGridAndButtons()
        {
            Ui.Answering("Yes");
            using (Wizard frmWizard = new Wizard())
            {
                frmWizard.Show();
                Ui.WaitFor(() => frmWizard.Visible);

                Assert.True(Ui.Get<TreeView>(frmWizard, "cb6c0979f1221d17573b7f9f4eec42fa3").Visible);
                Assert.True(Ui.Get<DataGridView>(frmWizard, "c83c17540ddb1b95956466b935e93fffb").Visible);
                Assert.True(Ui.Get<Button>(frmWizard, "btnBrowse").Visible);
                Assert.True(Ui.Get<Button>(frmWizard, "btnMigrate").Visible);
                frmWizard.Close();
            }
        }
    }
}
