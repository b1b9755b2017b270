/*
 * Handles the wizard form's closing, two link clicks and the visibility of one control paired with
 * a stop flag. On closing, the user confirms with Yes or No. Yes ends every running process whose
 * lowercased name contains a looked-up string, and No cancels the close. HideStopButton and
 * ShowStopButton move themselves onto the form's thread when needed, then set the control's
 * visibility and clear the stop flag.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
namespace QuadeRio
{
	public partial class Wizard : Form
	{
	    /// <summary>
	    /// Delegate types that let HideStopButton and ShowStopButton be re-invoked on the form's
	    /// thread.
	    /// </summary>
	    delegate void c9de88c7b6ad0b2fb08aa8d7ccad5279b();
	    delegate void c7b6ba7acfca3cc223a5d33dc894ef672();

	    // The stop flag, set by the stop button and read by the reading loops.
	    private bool ca56fff1b0d253988fec0f3168e1574a8 = false;
	    /// <summary>
	    /// Reads and writes the same field that the show and hide methods clear directly.
	    /// </summary>
	    private bool optStop { get { return ca56fff1b0d253988fec0f3168e1574a8; } set { ca56fff1b0d253988fec0f3168e1574a8 = value; } }

	    // The message box caption and the application title, as CheckWindowsVersion sets them.
	    private string cdda492368cc7598108a7615a075b1650 { get { return m_wndow_caption; } }
	    private string ce6e8d3c0e4cff88f1d220431a2281a25 { get { return m_wndow_Caption_Ajax; } }

	    private void Wizard_FormClosing(object c, FormClosingEventArgs ed)
	    {
	        // The prompt text and the process-name fragment are fetched from the lookup in A by
	        // numeric key.
	        string message = A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(14586);
	        MessageBoxButtons buttons = MessageBoxButtons.YesNo;
	        DialogResult result = MessageBox.Show(message, cdda492368cc7598108a7615a075b1650, buttons, MessageBoxIcon.Question);
	        if (result == DialogResult.Yes)
	        {
	            // Any process whose name contains the fragment is killed, not just one.
	            foreach (Process process in Process.GetProcesses())
	            {
	                // A process that has ended meanwhile, or is not ours, is left as it is.
	                try
	                {
	                string processName = process.ProcessName.ToLower();
	                if (processName.Contains(
	                    A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(14627)))
	                    process.Kill();
	                }
	                catch { }
	            }
	        }
	        else
	        {
	            // Cancelling keeps the form open, so No leaves everything running.
	            ed.Cancel = true;
	        }
	    }

        private void linkWebsite_Click(object c, EventArgs e)
	    {
	        // The shell opens whatever the lookup returns, and the handler below opens the same
	        // key.
	        Process.Start(A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(14656));
	    }
	    private void linkEnvelopePricing_LinkClicked(object sender, EventArgs e) => Process.Start(A.c2d380f1e8563c3df441ae73455bc91f6.c19edea372b3fb8b09fa0645010dd2c1b(14656));

        private void linkPrices_LinkClicked(object sender, EventArgs e)
        {
        }

        private void HideStopButton()
        {
            try
            {
                // If no marshalling is needed, the change is made here; otherwise the method
                // invokes itself through the delegate and lands in this branch.
                if (!c83c17540ddb1b95956466b935e93fffb.InvokeRequired)
                {
                    cbb7eac695cd70b49b473650ebd03c781.Visible = false;
                    // Hiding also clears any pending stop request.
                    ca56fff1b0d253988fec0f3168e1574a8 = false;
                    return;
                }
                c9de88c7b6ad0b2fb08aa8d7ccad5279b dl = new c9de88c7b6ad0b2fb08aa8d7ccad5279b(HideStopButton);
                // Invoke waits until the call finishes, and the empty catch below swallows any
                // exception from the check or from Invoke.
                object result = Invoke(dl, new object[0]);
            }
            catch
            {
            }
        }

        private void ShowStopButton()
        {
            try
            {
                if (!c83c17540ddb1b95956466b935e93fffb.InvokeRequired)
                {
                    cbb7eac695cd70b49b473650ebd03c781.Visible = true;
                    // Showing starts with the stop flag cleared, so an earlier stop does not carry
                    // over.
                    ca56fff1b0d253988fec0f3168e1574a8 = false;
                    return;
                }
                c7b6ba7acfca3cc223a5d33dc894ef672 dl = new c7b6ba7acfca3cc223a5d33dc894ef672(ShowStopButton);
                object result = Invoke(dl, new object[0]);
            }
            catch
            {
            }
        }
    }
}
