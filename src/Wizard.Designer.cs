using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuadeRio
{
    public partial class Wizard : Form
    {
        public Wizard()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.pnlTop = new System.Windows.Forms.Panel();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnMigrate = new System.Windows.Forms.Button();
            this.cbb7eac695cd70b49b473650ebd03c781 = new System.Windows.Forms.Button();
            this.btnExportToXml = new System.Windows.Forms.Button();
            this.linkWebsite = new System.Windows.Forms.LinkLabel();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.cc0363fec5030c1d336b923222e4c3efa = new System.Windows.Forms.Label();
            this.spcMain = new System.Windows.Forms.SplitContainer();
            this.cb6c0979f1221d17573b7f9f4eec42fa3 = new System.Windows.Forms.TreeView();
            this.cacad5e983dc8f5ef8a3c7c937c78ee53 = new System.Windows.Forms.PictureBox();
            this.m_TabControl = new System.Windows.Forms.TabControl();
            this.m_TabLocation = new System.Windows.Forms.TabPage();
            this.m_ColTabmainPanel = new System.Windows.Forms.Panel();
            this.spcRight = new System.Windows.Forms.SplitContainer();
            this.c83c17540ddb1b95956466b935e93fffb = new System.Windows.Forms.DataGridView();
            this.c20a4d892bc78894b2d2179c46576e4b3 = new System.Windows.Forms.WebBrowser();
            this.c4c0663968a168117817b3eda805dfafd = new System.Windows.Forms.Label();
            this.pnlAttachments = new System.Windows.Forms.Panel();
            this.c20b34f98de37282e4baa642fe6dbf835 = new System.Windows.Forms.ListBox();
            this.cf16798650fc313d7f8ea397b51233408 = new System.Windows.Forms.Label();
            this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.lblSubject = new System.Windows.Forms.Label();
            this.cd1612d889e2178260f89e019a63df3c2 = new System.Windows.Forms.TextBox();
            this.lblFrom = new System.Windows.Forms.Label();
            this.c549212082254d0e2261356444aa38e42 = new System.Windows.Forms.TextBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.cdedee57cbd23f0c01ad54335a949ff02 = new System.Windows.Forms.TextBox();
            this.lblCc = new System.Windows.Forms.Label();
            this.cc4928ea68b30d62fb2a61838b1f101c4 = new System.Windows.Forms.TextBox();
            this.c142824f808cc1c27c1bbb45ec4312c3b = new System.Windows.Forms.FolderBrowserDialog();
            this.pnlTop.SuspendLayout();
            this.spcMain.Panel1.SuspendLayout();
            this.spcMain.Panel2.SuspendLayout();
            this.spcMain.SuspendLayout();
            this.m_TabControl.SuspendLayout();
            this.m_TabLocation.SuspendLayout();
            this.m_ColTabmainPanel.SuspendLayout();
            this.spcRight.Panel1.SuspendLayout();
            this.spcRight.Panel2.SuspendLayout();
            this.spcRight.SuspendLayout();
            this.pnlAttachments.SuspendLayout();
            this.tlpHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.btnBrowse);
            this.pnlTop.Controls.Add(this.btnMigrate);
            this.pnlTop.Controls.Add(this.cbb7eac695cd70b49b473650ebd03c781);
            this.pnlTop.Controls.Add(this.btnExportToXml);
            this.pnlTop.Controls.Add(this.linkWebsite);
            this.pnlTop.Controls.Add(this.pbProgress);
            this.pnlTop.Controls.Add(this.cc0363fec5030c1d336b923222e4c3efa);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1000, 44);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(8, 8);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(100, 28);
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnMigrate
            // 
            this.btnMigrate.Location = new System.Drawing.Point(114, 8);
            this.btnMigrate.Name = "btnMigrate";
            this.btnMigrate.Size = new System.Drawing.Size(100, 28);
            this.btnMigrate.Text = "Convert";
            this.btnMigrate.Click += new System.EventHandler(this.btnMigrate_Click);
            // 
            // cbb7eac695cd70b49b473650ebd03c781 (stop button)
            // 
            this.cbb7eac695cd70b49b473650ebd03c781.Location = new System.Drawing.Point(220, 8);
            this.cbb7eac695cd70b49b473650ebd03c781.Name = "btnConfirm";
            this.cbb7eac695cd70b49b473650ebd03c781.Size = new System.Drawing.Size(100, 28);
            this.cbb7eac695cd70b49b473650ebd03c781.Text = "Stop";
            this.cbb7eac695cd70b49b473650ebd03c781.Visible = false;
            this.cbb7eac695cd70b49b473650ebd03c781.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnExportToXml
            // 
            this.btnExportToXml.Location = new System.Drawing.Point(326, 8);
            this.btnExportToXml.Name = "btnExportToXml";
            this.btnExportToXml.Size = new System.Drawing.Size(100, 28);
            this.btnExportToXml.Text = "Reports";
            this.btnExportToXml.Click += new System.EventHandler(this.btnExportToXml_Click);
            // 
            // linkWebsite
            // 
            this.linkWebsite.AutoSize = true;
            this.linkWebsite.Location = new System.Drawing.Point(436, 15);
            this.linkWebsite.Name = "linkWebsite";
            this.linkWebsite.Text = "Website";
            this.linkWebsite.Click += new System.EventHandler(this.linkWebsite_Click);
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(520, 12);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(160, 20);
            this.pbProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbProgress.Visible = false;
            // 
            // cc0363fec5030c1d336b923222e4c3efa (scan label)
            // 
            this.cc0363fec5030c1d336b923222e4c3efa.AutoSize = true;
            this.cc0363fec5030c1d336b923222e4c3efa.Location = new System.Drawing.Point(690, 15);
            this.cc0363fec5030c1d336b923222e4c3efa.Name = "lblScanned";
            // 
            // spcMain
            // 
            this.spcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spcMain.Name = "spcMain";
            this.spcMain.Panel1.Controls.Add(this.cb6c0979f1221d17573b7f9f4eec42fa3);
            this.spcMain.Panel1.Controls.Add(this.cacad5e983dc8f5ef8a3c7c937c78ee53);
            this.spcMain.Panel2.Controls.Add(this.m_TabControl);
            this.spcMain.Size = new System.Drawing.Size(1000, 636);
            this.spcMain.SplitterDistance = 280;
            // 
            // cb6c0979f1221d17573b7f9f4eec42fa3 (folder tree)
            // 
            this.cb6c0979f1221d17573b7f9f4eec42fa3.CheckBoxes = true;
            this.cb6c0979f1221d17573b7f9f4eec42fa3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb6c0979f1221d17573b7f9f4eec42fa3.HideSelection = false;
            this.cb6c0979f1221d17573b7f9f4eec42fa3.Name = "treeView";
            this.cb6c0979f1221d17573b7f9f4eec42fa3.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            // 
            // cacad5e983dc8f5ef8a3c7c937c78ee53 (placeholder until a folder is chosen)
            // 
            this.cacad5e983dc8f5ef8a3c7c937c78ee53.BackColor = System.Drawing.SystemColors.Window;
            this.cacad5e983dc8f5ef8a3c7c937c78ee53.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cacad5e983dc8f5ef8a3c7c937c78ee53.Name = "picOpenFolder";
            this.cacad5e983dc8f5ef8a3c7c937c78ee53.Paint += new System.Windows.Forms.PaintEventHandler(this.picOpenFolder_Paint);
            // 
            // m_TabControl
            // 
            this.m_TabControl.Controls.Add(this.m_TabLocation);
            this.m_TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabControl.Name = "m_TabControl";
            // 
            // m_TabLocation
            // 
            this.m_TabLocation.Controls.Add(this.m_ColTabmainPanel);
            this.m_TabLocation.Name = "m_TabLocation";
            this.m_TabLocation.Text = "Mails";
            // 
            // m_ColTabmainPanel
            // 
            this.m_ColTabmainPanel.Controls.Add(this.spcRight);
            this.m_ColTabmainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ColTabmainPanel.Name = "m_ColTabmainPanel";
            // 
            // spcRight
            // 
            this.spcRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spcRight.Name = "spcRight";
            this.spcRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spcRight.Panel1.Controls.Add(this.c83c17540ddb1b95956466b935e93fffb);
            this.spcRight.Panel2.Controls.Add(this.c20a4d892bc78894b2d2179c46576e4b3);
            this.spcRight.Panel2.Controls.Add(this.c4c0663968a168117817b3eda805dfafd);
            this.spcRight.Panel2.Controls.Add(this.pnlAttachments);
            this.spcRight.Panel2.Controls.Add(this.tlpHeader);
            this.spcRight.Size = new System.Drawing.Size(700, 580);
            this.spcRight.SplitterDistance = 260;
            // 
            // c83c17540ddb1b95956466b935e93fffb (mail grid)
            // 
            this.c83c17540ddb1b95956466b935e93fffb.AllowUserToAddRows = false;
            this.c83c17540ddb1b95956466b935e93fffb.AllowUserToDeleteRows = false;
            this.c83c17540ddb1b95956466b935e93fffb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c83c17540ddb1b95956466b935e93fffb.MultiSelect = false;
            this.c83c17540ddb1b95956466b935e93fffb.Name = "dataGridView";
            this.c83c17540ddb1b95956466b935e93fffb.ReadOnly = true;
            this.c83c17540ddb1b95956466b935e93fffb.RowHeadersVisible = false;
            this.c83c17540ddb1b95956466b935e93fffb.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.c83c17540ddb1b95956466b935e93fffb.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnRowClicked);
            // 
            // c20a4d892bc78894b2d2179c46576e4b3 (mail body)
            // 
            this.c20a4d892bc78894b2d2179c46576e4b3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c20a4d892bc78894b2d2179c46576e4b3.Name = "webBrowser";
            // 
            // c4c0663968a168117817b3eda805dfafd (shown when the mail has no HTML body)
            // 
            this.c4c0663968a168117817b3eda805dfafd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c4c0663968a168117817b3eda805dfafd.Name = "lblNoBody";
            this.c4c0663968a168117817b3eda805dfafd.Visible = false;
            // 
            // pnlAttachments
            // 
            this.pnlAttachments.Controls.Add(this.c20b34f98de37282e4baa642fe6dbf835);
            this.pnlAttachments.Controls.Add(this.cf16798650fc313d7f8ea397b51233408);
            this.pnlAttachments.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlAttachments.Name = "pnlAttachments";
            this.pnlAttachments.Size = new System.Drawing.Size(200, 200);
            // 
            // c20b34f98de37282e4baa642fe6dbf835 (attachment names)
            // 
            this.c20b34f98de37282e4baa642fe6dbf835.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c20b34f98de37282e4baa642fe6dbf835.Name = "lstAttachments";
            // 
            // cf16798650fc313d7f8ea397b51233408 (shown when the mail has no attachment)
            // 
            this.cf16798650fc313d7f8ea397b51233408.Dock = System.Windows.Forms.DockStyle.Top;
            this.cf16798650fc313d7f8ea397b51233408.Name = "lblNoAttachments";
            this.cf16798650fc313d7f8ea397b51233408.Text = "No attachments";
            this.cf16798650fc313d7f8ea397b51233408.Visible = false;
            // 
            // tlpHeader
            // 
            this.tlpHeader.ColumnCount = 2;
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpHeader.Controls.Add(this.lblSubject, 0, 0);
            this.tlpHeader.Controls.Add(this.cd1612d889e2178260f89e019a63df3c2, 1, 0);
            this.tlpHeader.Controls.Add(this.lblFrom, 0, 1);
            this.tlpHeader.Controls.Add(this.c549212082254d0e2261356444aa38e42, 1, 1);
            this.tlpHeader.Controls.Add(this.lblTo, 0, 2);
            this.tlpHeader.Controls.Add(this.cdedee57cbd23f0c01ad54335a949ff02, 1, 2);
            this.tlpHeader.Controls.Add(this.lblCc, 0, 3);
            this.tlpHeader.Controls.Add(this.cc4928ea68b30d62fb2a61838b1f101c4, 1, 3);
            this.tlpHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpHeader.Name = "tlpHeader";
            this.tlpHeader.RowCount = 4;
            this.tlpHeader.Size = new System.Drawing.Size(700, 108);
            this.lblSubject.Text = "Subject:";
            this.lblSubject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFrom.Text = "From:";
            this.lblFrom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTo.Text = "To:";
            this.lblTo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCc.Text = "Cc:";
            this.lblCc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cd1612d889e2178260f89e019a63df3c2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cd1612d889e2178260f89e019a63df3c2.Name = "txtSubject";
            this.cd1612d889e2178260f89e019a63df3c2.ReadOnly = true;
            this.c549212082254d0e2261356444aa38e42.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c549212082254d0e2261356444aa38e42.Name = "txtFrom";
            this.c549212082254d0e2261356444aa38e42.ReadOnly = true;
            this.cdedee57cbd23f0c01ad54335a949ff02.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cdedee57cbd23f0c01ad54335a949ff02.Name = "txtTo";
            this.cdedee57cbd23f0c01ad54335a949ff02.ReadOnly = true;
            this.cc4928ea68b30d62fb2a61838b1f101c4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cc4928ea68b30d62fb2a61838b1f101c4.Name = "txtCc";
            this.cc4928ea68b30d62fb2a61838b1f101c4.ReadOnly = true;
            // 
            // Wizard
            // 
            this.ClientSize = new System.Drawing.Size(1000, 680);
            this.Controls.Add(this.spcMain);
            this.Controls.Add(this.pnlTop);
            this.Name = "Wizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuadeRio";
            this.Load += new System.EventHandler(this.Wizard_Load);
            this.Resize += new System.EventHandler(this.OnSize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Wizard_FormClosing);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.spcMain.Panel1.ResumeLayout(false);
            this.spcMain.Panel2.ResumeLayout(false);
            this.spcMain.ResumeLayout(false);
            this.m_TabControl.ResumeLayout(false);
            this.m_TabLocation.ResumeLayout(false);
            this.m_ColTabmainPanel.ResumeLayout(false);
            this.spcRight.Panel1.ResumeLayout(false);
            this.spcRight.Panel2.ResumeLayout(false);
            this.spcRight.ResumeLayout(false);
            this.pnlAttachments.ResumeLayout(false);
            this.tlpHeader.ResumeLayout(false);
            this.tlpHeader.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnMigrate;
        private System.Windows.Forms.Button cbb7eac695cd70b49b473650ebd03c781;
        private System.Windows.Forms.Button btnExportToXml;
        private System.Windows.Forms.LinkLabel linkWebsite;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.Label cc0363fec5030c1d336b923222e4c3efa;
        private System.Windows.Forms.SplitContainer spcMain;
        private System.Windows.Forms.TreeView cb6c0979f1221d17573b7f9f4eec42fa3;
        private System.Windows.Forms.PictureBox cacad5e983dc8f5ef8a3c7c937c78ee53;
        private System.Windows.Forms.TabControl m_TabControl;
        private System.Windows.Forms.TabPage m_TabLocation;
        private System.Windows.Forms.Panel m_ColTabmainPanel;
        private System.Windows.Forms.SplitContainer spcRight;
        private System.Windows.Forms.DataGridView c83c17540ddb1b95956466b935e93fffb;
        private System.Windows.Forms.WebBrowser c20a4d892bc78894b2d2179c46576e4b3;
        private System.Windows.Forms.Label c4c0663968a168117817b3eda805dfafd;
        private System.Windows.Forms.Panel pnlAttachments;
        private System.Windows.Forms.ListBox c20b34f98de37282e4baa642fe6dbf835;
        private System.Windows.Forms.Label cf16798650fc313d7f8ea397b51233408;
        private System.Windows.Forms.TableLayoutPanel tlpHeader;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.TextBox cd1612d889e2178260f89e019a63df3c2;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.TextBox c549212082254d0e2261356444aa38e42;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.TextBox cdedee57cbd23f0c01ad54335a949ff02;
        private System.Windows.Forms.Label lblCc;
        private System.Windows.Forms.TextBox cc4928ea68b30d62fb2a61838b1f101c4;
        private System.Windows.Forms.FolderBrowserDialog c142824f808cc1c27c1bbb45ec4312c3b;
    }
}
