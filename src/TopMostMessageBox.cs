using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuadeRio
{
    /// <summary>
    /// Shows a message box above every other window. The conversion jobs call it from their worker
    /// thread, so the box gets its own hidden top-most owner instead of a form of the UI thread.
    /// </summary>
    public static class TopMostMessageBox
    {
        #region Method :: Show
        public static DialogResult Show(string strMessage, string strCaption)
        {
            Form frmTopMost = new Form();
            frmTopMost.Size = new Size(1, 1);
            frmTopMost.StartPosition = FormStartPosition.Manual;
            Rectangle rectScreen = SystemInformation.VirtualScreen;
            frmTopMost.Location = new Point(rectScreen.Right + 10, rectScreen.Bottom + 10);
            frmTopMost.ShowInTaskbar = false;
            frmTopMost.TopMost = true;
            frmTopMost.Show();
            frmTopMost.Focus();
            frmTopMost.BringToFront();

            DialogResult result = MessageBox.Show(frmTopMost, strMessage, strCaption);
            frmTopMost.Dispose();
            return result;
        }
        #endregion
    }
}
