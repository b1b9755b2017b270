/*
 * Runs the conversion window's PST output (index 0) on sample folders and reads the written PST
 * back with Aspose's PersonalStorage. Each test goes through Runs.InConversionWindow, which
 * browses, ticks every node and answers each message box with "Yes". The box texts are then read
 * from Ui.Boxes in the order they were shown. Folders flattens the PST's folder tree, so items can
 * be counted wherever the run put them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Xunit;

namespace QuadeRio.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// Walks depth first, yielding each child before its own descendants; the folder passed in
        /// is never yielded, so the root itself is left out.
        /// </summary>
        static IEnumerable<FolderInfo> Folders(FolderInfo fldParent)
        {
            foreach (FolderInfo fldChild in fldParent.GetSubFolders())
            {
                yield return fldChild;
                foreach (FolderInfo fldGrandChild in Folders(fldChild))
                    yield return fldGrandChild;
            }
        }

        [Fact]
        public void PstOutputHoldsAFolderPerSourceWithEveryMessageAndContact()
        {
            string strFolder = Samples.Folder();
            string strPst = Path.Combine(Samples.Folder(), "Out.pst");
            Runs.InConversionWindow(strFolder, frmControl => Runs.Start(frmControl, 0, strPst));

            Assert.Contains("Operation Completed", Ui.Boxes[0]);
            using (PersonalStorage pst = PersonalStorage.FromFile(strPst))
            {
                // Only folders with items become keys, by display name, so two non-empty folders
                // of one name would make ToDictionary throw; subjects are sorted ordinally to
                // match a fixed array.
                Dictionary<string, string[]> dictSubjects = Folders(pst.RootFolder).Where(f => f.ContentCount > 0)
                    .ToDictionary(f => f.DisplayName, f => f.GetContents().Select(m => m.Subject).OrderBy(s => s, StringComparer.Ordinal).ToArray());
                Assert.Equal(new[] { "Labelled message", "Report with attachment", "Third plain message" }, dictSubjects["Inbox"]);
                string[] strAll = dictSubjects.Values.SelectMany(a => a).ToArray();
                // Three Inbox mails, one single message and two contacts make six, so no item may
                // be lost or duplicated across folders.
                Assert.Equal(3 + 1 + 2, strAll.Length);
                Assert.Contains("Single message", strAll);
            }
        }

        /// <summary>A card whose address cannot be read, then one with accented letters.</summary>
        const string VCardsBadAndAccented =
            "BEGIN:VCARD\r\nVERSION:2.1\r\nN;CHARSET=windows-1251:Card;Bad\r\nFN:Bad Card\r\nEMAIL;INTERNET:bad@card@example.com\r\nEND:VCARD\r\n" +
            "BEGIN:VCARD\r\nVERSION:2.1\r\nN:\u00d6ster;Zo\u00eb\r\nFN:Zo\u00eb \u00d6ster\r\nEMAIL;INTERNET:zoe@example.com\r\nEND:VCARD\r\n";

        [Fact]
        public void PstRunKeepsGoingPastWhatFailsAndNamesIt()
        {
            string strFolder = Samples.Folder("Gone.mbox");
            // The first card's address cannot be read, so the run must get past that card and
            // still store the accented second one.
            File.WriteAllText(Path.Combine(strFolder, "more.csv"), VCardsBadAndAccented);
            string strPst = Path.Combine(Samples.Folder(), "Out.pst");
            Runs.InConversionWindow(strFolder, frmControl =>
            {
                // The mailbox goes after it was chosen, before the run starts.
                File.Delete(Path.Combine(strFolder, "Gone.mbox"));
                Runs.Start(frmControl, 0, strPst);
            });

            // The summary box must name both the mailbox deleted before Start and the file whose
            // card failed.
            Assert.Contains("Gone.mbox", Ui.Boxes[0]);
            Assert.Contains("more.csv", Ui.Boxes[0]);
            using (PersonalStorage pst = PersonalStorage.FromFile(strPst))
                Assert.Contains("Zo\u00eb \u00d6ster", Folders(pst.RootFolder).SelectMany(f => f.GetContents()).Select(m => m.Subject));
        }

        [Fact]
        public void StartWithoutOutputWarnsAndWritesNothing()
        {
            Runs.InConversionWindow(Samples.Folder(), frmControl =>
            {
                // With index 2 and an empty target, the warning must be the only box and the
                // converter thread field must stay null, so no run began.
                Ui.Get<ComboBox>(frmControl, "cmbConversionType").SelectedIndex = 2;
                Ui.Get<TextBox>(frmControl, "txtTargetFolder").Text = "";
                Ui.Call(frmControl, "startBtn_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Please select the output folder!" }, Ui.Boxes);
                Assert.Null(Ui.Get<System.Threading.Thread>(frmControl, "converter"));
            });
        }

        [Fact]
        public void CancelAsksAndStopsTheRun()
        {
            string[] strMailboxes = Enumerable.Range(1, 30).Select(i => "Box" + i + ".mbox").ToArray();
            string strFolder = Samples.Folder(strMailboxes);
            string strPst = Path.Combine(Samples.Folder(), "Out.pst");
            Runs.InConversionWindow(strFolder, frmControl =>
            {
                Ui.Get<ComboBox>(frmControl, "cmbConversionType").SelectedIndex = 0;
                Ui.Get<TextBox>(frmControl, "txtTargetFolder").Text = strPst;
                Ui.Call(frmControl, "startBtn_Click", null, EventArgs.Empty);
                // Cancel is pressed right after Start; its question is answered "Yes", so the run
                // stops early and the summary comes second.
                Ui.Call(frmControl, "cancelBtn_Click", null, EventArgs.Empty);
                Runs.WaitForEnd(frmControl);
            });

            Assert.Equal("Do you want to cancel the current conversion?", Ui.Boxes[0]);
            Assert.Contains("Operation Cancelled", Ui.Boxes[1]);
            using (PersonalStorage pst = PersonalStorage.FromFile(strPst))
                Assert.True(Folders(pst.RootFolder).Sum(f => f.ContentCount) < 33 * 3 + 3);
        }
    }
}
