using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace QuadeRio.Tests
{
    /// <summary>The user's way through the windows: browse a folder, tick its mailboxes, convert.</summary>
    internal static class Runs
    {
        /// <summary>Opens the main window on the folder through its Browse button and folder dialog.</summary>
        public static Wizard Browse(string strFolder)
        {
            Wizard frmWizard = new Wizard();
            frmWizard.Show();
            Ui.Get<FolderBrowserDialog>(frmWizard, "c142824f808cc1c27c1bbb45ec4312c3b").SelectedPath = strFolder;
            Ui.Call(frmWizard, "btnBrowse_Click", null, EventArgs.Empty);
            return frmWizard;
        }

        /// <summary>Ticks every node of the main window's tree.</summary>
        public static void TickAll(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = true;
                TickAll(node.Nodes);
            }
        }

        /// <summary>
        /// Browses the folder, ticks all its mailboxes and presses Convert; runs the action while the
        /// conversion window is open, then closes both windows. Boxes are answered with "Yes"/"OK".
        /// </summary>
        public static void InConversionWindow(string strFolder, Action<frmMainControl> action)
        {
            Ui.Answering("Yes");
            using (Wizard frmWizard = Browse(strFolder))
            {
                TickAll(Ui.Get<TreeView>(frmWizard, "cb6c0979f1221d17573b7f9f4eec42fa3").Nodes);
                Exception exFailure = null;
                System.Windows.Forms.Timer tmrOpened = new System.Windows.Forms.Timer { Interval = 200 };
                tmrOpened.Tick += delegate
                {
                    frmMainControl frmControl = Application.OpenForms.OfType<frmMainControl>().FirstOrDefault();
                    if (frmControl == null || !frmControl.Visible)
                        return;
                    tmrOpened.Stop();
                    try
                    {
                        action(frmControl);
                    }
                    catch (Exception ex)
                    {
                        exFailure = ex;
                    }
                    frmControl.Close();
                };
                tmrOpened.Start();
                Ui.Call(frmWizard, "btnMigrate_Click", null, EventArgs.Empty);
                tmrOpened.Dispose();
                // The close question looks at every process; the desktop programs a run starts at
                // its end are let go first.
                Thread.Sleep(1000);
                frmWizard.Close();
                if (exFailure != null)
                    throw exFailure;
            }
        }

        /// <summary>Chooses the conversion type and the output, presses Start and waits for the run to end.</summary>
        public static void Start(frmMainControl frmControl, int iType, string strOutput)
        {
            Ui.Get<ComboBox>(frmControl, "cmbConversionType").SelectedIndex = iType;
            Ui.Get<TextBox>(frmControl, "txtTargetFolder").Text = strOutput;
            Ui.Call(frmControl, "startBtn_Click", null, EventArgs.Empty);
            WaitForEnd(frmControl);
        }

        /// <summary>Pumps until the run's thread has ended and the window is ready again.</summary>
        public static void WaitForEnd(frmMainControl frmControl)
        {
            Ui.WaitFor(() =>
            {
                Thread thConverter = Ui.Get<Thread>(frmControl, "converter");
                return (thConverter == null || !thConverter.IsAlive)
                    && Ui.Get<Button>(frmControl, "btnStartConversion").Text != "Cancel";
            }, 300);
        }
    }
}
