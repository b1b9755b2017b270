using System;
using System.Collections;
using System.IO;
using System.Linq;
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
    

        [Fact]
        public void BrowseListsTheFolderAndItsMailboxesByName()
        {
            string strFolder = Samples.Folder(Path.Combine("sub", "Sent.mbox"), "notes.txt");
            File.WriteAllText(Path.Combine(strFolder, "notes.txt"), "no mailbox here");
            Ui.Answering("Yes");
            using (Wizard frmWizard = Runs.Browse(strFolder))
            {
                TreeView tvwTree = Ui.Get<TreeView>(frmWizard, "cb6c0979f1221d17573b7f9f4eec42fa3");
                Assert.Single(tvwTree.Nodes);
                TreeNode nodeRoot = tvwTree.Nodes[0];
                Assert.Equal(strFolder.Replace('/', '\\'), nodeRoot.Text);
                string[] strNames = nodeRoot.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n, StringComparer.Ordinal).ToArray();
                Assert.Equal(new[] { "Inbox.mbox", "Single.eml", "contacts.csv", "sub" }, strNames);
                Assert.Equal("Sent.mbox", nodeRoot.Nodes.Cast<TreeNode>().Single(n => n.Text == "sub").Nodes[0].Text);
                frmWizard.Close();
            }
        }

        [Fact]
        public void ConvertOpensTheConversionWindowWithTheTickedFilesAsTheDemo()
        {
            string strFolder = Samples.Folder(Path.Combine("sub", "Sent.mbox"));
            ArrayList lstFiles = null;
            bool blDemo = false, blProfessional = true;
            Runs.InConversionWindow(strFolder, frmControl =>
            {
                lstFiles = frmControl.srcMboxFiles;
                blDemo = frmControl.blDemo;
                blProfessional = frmControl.blProfessionalEd;
            });
            string strRoot = strFolder.Replace('/', '\\');
            Assert.Equal(new[] { "Inbox.mbox", "Single.eml", "contacts.csv", "sub\\Sent.mbox" }.Select(n => strRoot + "\\" + n).OrderBy(n => n),
                lstFiles.Cast<string>().OrderBy(n => n));
            Assert.True(blDemo);
            Assert.False(blProfessional);
        }

        [Fact]
        public void ConvertWithNothingTickedWarnsAndOpensNothing()
        {
            Ui.Answering("OK");
            using (Wizard frmWizard = Runs.Browse(Samples.Folder()))
            {
                Ui.Call(frmWizard, "btnMigrate_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "452" }, Ui.Boxes);
                Assert.Empty(Application.OpenForms.OfType<frmMainControl>());
                Ui.Answering("Yes");
                frmWizard.Close();
            }
        }
    }
}
