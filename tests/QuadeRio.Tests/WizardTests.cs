/*
 * Tests that drive the Wizard window the way a user would, without a real mouse. Each test builds
 * its inputs with Samples.Folder and calls Ui.Answering before opening the window, so the
 * box-answering timer runs on the test's thread. It then opens the window through Runs.Browse and
 * reaches the private controls by their field names. Clicks are made by invoking the private
 * handlers directly. Because the window reads mailboxes on background threads, tests use
 * Ui.WaitFor, which pumps messages until a node count, grid row count or thread state is reached.
 * The assembly turns off test parallelization, so the shared answer and box list are never used by
 * two tests at once.
 */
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
                // Ui.WaitFor pumps this thread's messages until the window reports Visible, and
                // fails after 60 seconds.
                Ui.WaitFor(() => frmWizard.Visible);

                // Ui.Get reads a field by this name first and falls back to a property, whether
                // public or private.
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
            // "notes.txt" is not an mbox, so Samples.Folder first writes vCard text into it; the
            // next line replaces that with plain text, so the file holds neither mail nor
            // contacts.
            string strFolder = Samples.Folder(Path.Combine("sub", "Sent.mbox"), "notes.txt");
            File.WriteAllText(Path.Combine(strFolder, "notes.txt"), "no mailbox here");
            Ui.Answering("Yes");
            using (Wizard frmWizard = Runs.Browse(strFolder))
            {
                TreeView tvwTree = Ui.Get<TreeView>(frmWizard, "cb6c0979f1221d17573b7f9f4eec42fa3");
                Assert.Single(tvwTree.Nodes);
                TreeNode nodeRoot = tvwTree.Nodes[0];
                // The root node's text is the folder path with every '/' turned into '\'.
                Assert.Equal(strFolder.Replace('/', '\\'), nodeRoot.Text);
                // An ordinal sort puts capitals first: "Inbox.mbox", "Single.eml", then
                // "contacts.csv", "sub". The expected list has no "notes.txt", so this also checks
                // that the text file is left out.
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
            // Both flags start opposite to their expected values, so the assertions below fail if
            // the callback never ran.
            bool blDemo = false, blProfessional = true;
            Runs.InConversionWindow(strFolder, frmControl =>
            {
                lstFiles = frmControl.srcMboxFiles;
                blDemo = frmControl.blDemo;
                blProfessional = frmControl.blProfessionalEd;
            });
            string strRoot = strFolder.Replace('/', '\\');
            // Each expected path is the root, a backslash and the relative name, e.g. root +
            // "\sub\Sent.mbox". Both sides are sorted, so the order of the window's list does not
            // matter.
            Assert.Equal(new[] { "Inbox.mbox", "Single.eml", "contacts.csv", "sub\\Sent.mbox" }.Select(n => strRoot + "\\" + n).OrderBy(n => n),
                lstFiles.Cast<string>().OrderBy(n => n));
            Assert.True(blDemo);
            Assert.False(blProfessional);
        }

        [Fact]
        public void ConvertWithNothingTickedWarnsAndOpensNothing()
        {
            // "OK" answers the warning box the empty selection raises.
            Ui.Answering("OK");
            using (Wizard frmWizard = Runs.Browse(Samples.Folder()))
            {
                // The handler is invoked directly with a null sender, so nothing is ticked in the
                // tree.
                Ui.Call(frmWizard, "btnMigrate_Click", null, EventArgs.Empty);
                // Exactly one box was raised, and its text is "452".
                Assert.Equal(new[] { "452" }, Ui.Boxes);
                Assert.Empty(Application.OpenForms.OfType<frmMainControl>());
                // Answering goes back to "Yes" before closing, so any box raised on close gets
                // that answer.
                Ui.Answering("Yes");
                frmWizard.Close();
            }
        }
    

        /// <summary>
        /// The wizard is returned open, and the caller disposes it.
        /// </summary>
        static Wizard BrowseAndClick(string strFolder, string strNode)
        {
            Wizard frmWizard = Runs.Browse(strFolder);
            Click(frmWizard, Ui.Get<TreeView>(frmWizard, "cb6c0979f1221d17573b7f9f4eec42fa3").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == strNode));
            return frmWizard;
        }

        static void Click(Wizard frmWizard, TreeNode node)
        {
            // This runs the private handler with the tree as sender and a single left click at (0,
            // 0).
            Ui.Call(frmWizard, "treeView_NodeMouseClick", node.TreeView, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
        }

        /// <summary>The first click on the labelled mailbox finds its labels, the next lists its messages.</summary>
        static Wizard ListInbox(string strFolder)
        {
            Wizard frmWizard = BrowseAndClick(strFolder, "Inbox.mbox");
            TreeNode nodeMailbox = Ui.Get<TreeView>(frmWizard, "cb6c0979f1221d17573b7f9f4eec42fa3").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Inbox.mbox");
            // In the sample, the first message's X-EntityID header "Work,Family" gives two label
            // nodes. The wait also requires the search thread to have ended before the second
            // click.
            Ui.WaitFor(() => nodeMailbox.Nodes.Count == 2 && !Ui.Get<System.Threading.Thread>(frmWizard, "SearchingThread").IsAlive);
            Click(frmWizard, nodeMailbox);
            DataGridView dgvGrid = Ui.Get<DataGridView>(frmWizard, "c83c17540ddb1b95956466b935e93fffb");
            // The grid is ready once it has a Subject column with three rows and the reading
            // thread has ended, so a later row click is not refused.
            Ui.WaitFor(() => dgvGrid.Columns.Contains("Subject") && Column(dgvGrid, "Subject").Length == 3 && !Reading(frmWizard));
            return frmWizard;
        }

        /// <summary>A row clicked while the mailbox is still being read is refused with a box.</summary>
        static bool Reading(Wizard frmWizard)
        {
            return Ui.Get<System.Threading.Thread>(frmWizard, "m_ConvertThread").IsAlive;
        }

        static string[] Column(DataGridView dgvGrid, string strColumn)
        {
            // The grid's new-row placeholder is skipped, and Convert.ToString turns a null cell
            // into "".
            return dgvGrid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[strColumn].Value)).ToArray();
        }

        [Fact]
        public void ClickingAMailboxFindsItsLabelsThenListsItsMessages()
        {
            Ui.Answering("Yes");
            using (Wizard frmWizard = ListInbox(Samples.Folder()))
            {
                TreeNode nodeMailbox = Ui.Get<TreeView>(frmWizard, "cb6c0979f1221d17573b7f9f4eec42fa3").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Inbox.mbox");
                Assert.Equal(new[] { "Work", "Family" }, nodeMailbox.Nodes.Cast<TreeNode>().Select(n => n.Text));
                DataGridView dgvGrid = Ui.Get<DataGridView>(frmWizard, "c83c17540ddb1b95956466b935e93fffb");
                Assert.Equal(new[] { "Labelled message", "Report with attachment", "Third plain message" }, Column(dgvGrid, "Subject"));
                // Rows follow file order, and only Carol's multipart message, with its attachment
                // part, is marked "YES ATT".
                Assert.Equal(new[] { "NO ATT", "YES ATT", "NO ATT" }, Column(dgvGrid, "Attachment"));
                frmWizard.Close();
            }
        }

        /// <summary>A contact whose name is not ASCII.</summary>
        const string AccentedVCard = "BEGIN:VCARD\r\nVERSION:3.0\r\nN:\u00d8deg\u00e5rd;Zo\u00eb\r\nFN:Zo\u00eb \u00d8deg\u00e5rd\r\n" +
            "EMAIL;TYPE=INTERNET:zoe@example.com\r\nEND:VCARD\r\n";

        [Fact]
        public void ClickingTheMailboxAgainDuringItsLabelSearchRestartsItAndFindsLabelsPastLongMessages()
        {
            // A first message longer than 1000 bytes, then so many labelled messages that the
            // search is still running at the third click.
            string strMbox = Samples.Mbox.Substring(0, Samples.Mbox.IndexOf("First body")) + new string('x', 1500) + "\n\n"
                + string.Concat(Enumerable.Repeat("From erin@example.com Wed Jan  8 12:00:00 2020\nFrom: Erin <erin@example.com>\n"
                + "Subject: Home\nX-EntityID: Home \"value\"\n\nBody\n\n", 20000));
            // The "sub" folder gives a second node to click between the two clicks on the mailbox.
            string strFolder = Samples.Folder(Path.Combine("sub", "Sent.mbox"));
            // This overwrites the standard Inbox.mbox that Samples.Folder wrote.
            File.WriteAllText(Path.Combine(strFolder, "Inbox.mbox"), strMbox);
            Ui.Answering("Yes");
            using (Wizard frmWizard = BrowseAndClick(strFolder, "Inbox.mbox"))
            {
                TreeNode nodeRoot = Ui.Get<TreeView>(frmWizard, "cb6c0979f1221d17573b7f9f4eec42fa3").Nodes[0];
                TreeNode nodeMailbox = nodeRoot.Nodes.Cast<TreeNode>().Single(n => n.Text == "Inbox.mbox");
                // This is the search thread started by the first click, kept so the test can check
                // later that it stopped.
                System.Threading.Thread thFirst = Ui.Get<System.Threading.Thread>(frmWizard, "SearchingThread");
                // "Home" only appears in the 20000 messages after the 1500-byte body, so reaching
                // three nodes shows the search read past that long message.
                Ui.WaitFor(() => nodeMailbox.Nodes.Count == 3);
                Assert.Equal(new[] { "Work", "Family", "Home" }, nodeMailbox.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Click(frmWizard, nodeRoot.Nodes.Cast<TreeNode>().Single(n => n.Text == "sub"));
                // This is the third click: on the mailbox again while its search is still running.
                Click(frmWizard, nodeMailbox);
                // The first search is stopped, not left running beside the new one.
                Ui.WaitFor(() => !thFirst.IsAlive, 3);
                Ui.Call(frmWizard, "btnConfirm_Click", null, EventArgs.Empty);
                // The window is closed only after the thread that SearchingThread now holds has
                // ended.
                Ui.WaitFor(() => !Ui.Get<System.Threading.Thread>(frmWizard, "SearchingThread").IsAlive);
                frmWizard.Close();
            }
        }

        [Fact]
        public void ClickingAVCardFileOrItsFolderListsItsContacts()
        {
            // Neither extra name ends in ".mbox", so both get the two sample vCards; the appended
            // accented card makes three contacts in each file.
            string strFolder = Samples.Folder("contacts.vcf", Path.Combine("sub", "more.vcf"));
            File.AppendAllText(Path.Combine(strFolder, "contacts.vcf"), AccentedVCard);
            File.AppendAllText(Path.Combine(strFolder, "sub", "more.vcf"), AccentedVCard);
            // The same three contacts are expected whether the file or the folder holding only
            // more.vcf is clicked. Each case gets a new window and a fresh Ui.Answering.
            foreach (string strNode in new[] { "contacts.vcf", "sub" })
            {
                Ui.Answering("Yes");
                using (Wizard frmWizard = BrowseAndClick(strFolder, strNode))
                {
                    DataGridView dgvGrid = Ui.Get<DataGridView>(frmWizard, "c83c17540ddb1b95956466b935e93fffb");
                    Ui.WaitFor(() => dgvGrid.Columns.Contains("DisplayName") && Column(dgvGrid, "DisplayName").Length == 3);
                    // Rows follow card order in the file, and the accented display name must come
                    // through unchanged.
                    Assert.Equal(new[] { "Grace Green", "Henry Hill", "Zo\u00eb \u00d8deg\u00e5rd" }, Column(dgvGrid, "DisplayName"));
                    Assert.Equal(new[] { "grace@example.com", "henry@example.com", "zoe@example.com" }, Column(dgvGrid, "Email"));
                    frmWizard.Close();
                }
            }
        }

        [Fact]
        public void ClickingAMessageRowShowsItsPreview()
        {
            Ui.Answering("Yes");
            using (Wizard frmWizard = ListInbox(Samples.Folder()))
            {
                DataGridView dgvGrid = Ui.Get<DataGridView>(frmWizard, "c83c17540ddb1b95956466b935e93fffb");
                // Column 0, row 1 is the second row, Carol's message with the report attachment.
                Ui.Call(frmWizard, "OnRowClicked", dgvGrid, new DataGridViewCellEventArgs(0, 1));
                TextBox txtSubject = Ui.Get<TextBox>(frmWizard, "cd1612d889e2178260f89e019a63df3c2");
                Ui.WaitFor(() => txtSubject.Text == "Report with attachment");
                // The sample's From, To and Cc values must appear in three other preview text
                // boxes.
                Assert.Contains("carol@example.com", Ui.Get<TextBox>(frmWizard, "c549212082254d0e2261356444aa38e42").Text);
                Assert.Contains("Bob", Ui.Get<TextBox>(frmWizard, "cdedee57cbd23f0c01ad54335a949ff02").Text);
                Assert.Contains("Dave", Ui.Get<TextBox>(frmWizard, "cc4928ea68b30d62fb2a61838b1f101c4").Text);
                // Only the attachment part's file name is listed, not the text body part.
                Assert.Equal(new[] { "report.txt" }, Ui.Get<ListBox>(frmWizard, "c20b34f98de37282e4baa642fe6dbf835").Items.Cast<object>().Select(o => o.ToString()));
                frmWizard.Close();
            }
        }

        [Fact]
        public void ThePreviewKeepsNonAsciiText()
        {
            string strFolder = Samples.Folder();
            // File.WriteAllText writes UTF-8, so the subject's bytes are UTF-8 although the
            // message claims windows-1251; the preview must still show the subject as written.
            File.WriteAllText(Path.Combine(strFolder, "Inbox.mbox"), "From zoe@example.com Mon Jan  6 10:00:00 2020\n" +
                "From: Zoe <zoe@example.com>\nTo: Bob <bob@example.com>\nSubject: Gr\u00fc\u00dfe aus \u00c5rhus\nMIME-Version: 1.0\n" +
                "Content-Type: text/plain; charset=windows-1251\n\nBody\n\n");
            Ui.Answering("Yes");
            using (Wizard frmWizard = BrowseAndClick(strFolder, "Inbox.mbox"))
            {
                DataGridView dgvGrid = Ui.Get<DataGridView>(frmWizard, "c83c17540ddb1b95956466b935e93fffb");
                // The wait requires the reading thread to have ended, because a row clicked while
                // the mailbox is still read is refused with a box.
                Ui.WaitFor(() => dgvGrid.Columns.Contains("Subject") && Column(dgvGrid, "Subject").Length == 1 && !Reading(frmWizard));
                Ui.Call(frmWizard, "OnRowClicked", dgvGrid, new DataGridViewCellEventArgs(0, 0));
                TextBox txtSubject = Ui.Get<TextBox>(frmWizard, "cd1612d889e2178260f89e019a63df3c2");
                // The wait matches only the ASCII prefix "Gr", so it ends whatever the rest
                // decodes to, and the next line checks the non-ASCII text exactly.
                Ui.WaitFor(() => txtSubject.Text.StartsWith("Gr"));
                Assert.Equal("Gr\u00fc\u00dfe aus \u00c5rhus", txtSubject.Text);
                frmWizard.Close();
            }
        }

        [Fact]
        public void ClickingAPstShowsItsFoldersWithCounts()
        {
            string strFolder = Samples.Folder();
            // The using block disposes the storage, so the .pst file is written and closed before
            // the wizard opens it.
            using (Aspose.Email.Storage.Pst.PersonalStorage pst = Aspose.Email.Storage.Pst.PersonalStorage.Create(Path.Combine(strFolder, "Archive.pst"), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode))
            {
                Aspose.Email.Storage.Pst.FolderInfo fldInbox = pst.CreatePredefinedFolder("Inbox", Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                // The message comes from the Single.eml sample, so Inbox holds exactly one item.
                fldInbox.AddMessage(Aspose.Email.Mapi.MapiMessage.FromMailMessage(Aspose.Email.MailMessage.Load(Path.Combine(strFolder, "Single.eml"))));
                fldInbox.AddSubFolder("Old");
                // A folder with no name is shown under its parent's name.
                fldInbox.AddSubFolder("");
            }
            Ui.Answering("Yes");
            using (Wizard frmWizard = BrowseAndClick(strFolder, "Archive.pst"))
            {
                TreeNode nodePst = Ui.Get<TreeView>(frmWizard, "cb6c0979f1221d17573b7f9f4eec42fa3").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Archive.pst");
                // Folders are filled in after the click, so the test waits for any child node
                // before checking.
                Ui.WaitFor(() => nodePst.Nodes.Count > 0);
                // Each folder is shown as its name followed by its message count in parentheses.
                Assert.Equal(new[] { "Inbox (1)" }, nodePst.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Old (0)", "Inbox (0)" }, nodePst.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                frmWizard.Close();
            }
        }
    }
}
