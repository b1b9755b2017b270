using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuadeRio
{
    /// <summary>
    /// The About box of the conversion window: program name, version and an OK button.
    /// </summary>
    public class About : Form
    {
        private Label lblProductName;
        private Label lblVersion;
        private Button btnOK;

        #region Constructor
        public About()
        {
            lblProductName = new Label();
            lblVersion = new Label();
            btnOK = new Button();

            lblProductName.Location = new Point(16, 16);
            lblProductName.Size = new Size(280, 20);
            lblProductName.Text = Application.ProductName;

            lblVersion.Location = new Point(16, 42);
            lblVersion.Size = new Size(280, 20);
            lblVersion.Text = "Version " + Application.ProductVersion;

            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(221, 76);
            btnOK.Size = new Size(75, 26);
            btnOK.Text = "OK";

            this.AcceptButton = btnOK;
            this.CancelButton = btnOK;
            this.ClientSize = new Size(312, 114);
            this.Controls.Add(lblProductName);
            this.Controls.Add(lblVersion);
            this.Controls.Add(btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About " + Application.ProductName;
        }
        #endregion
    }
}
