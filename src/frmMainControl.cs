/*
 * Converts the selected source files into one Unicode PST at the path in txtTargetFolder, then
 * reports and logs the run. On load, SetControlStatus fills in the default output path and
 * choices, and SetDefaultValueAndLists fills in the lists and the title. CreatePST walks
 * srcMboxFiles in order and rebuilds each file's path below strSourceDirectory as nested PST
 * folders. It hands CSV files to ReadFolderStructureCsv, files with no first mbox message to
 * ReadMaildirFolderStructure, and all others to ReadFolderStructure. Files that throw go into
 * lstNotConverted, which both the completion message and the log written by DeleteMmapAndSwapFiles
 * report. The fields blStop, blDemo, DemoTotalMailExported, FilterType and strRecentFileName are
 * state that these steps share.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Aspose.Email;
using Aspose.Email.Common;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Mime;
using SautinSoft;
using System.Runtime.InteropServices;
using System.Threading;

namespace QuadeRio
{
    public partial class frmMainControl : Form
    {
        int NumberOfExportedMails;
        /// <summary>
        /// In demo mode, CreatePST compares this against 5 before each CSV file; once it reaches 5,
        /// the whole file loop ends.
        /// </summary>
        int DemoTotalMailExported;
        // The files and contacts the run could not convert, named in its log and summary.
        List<string> lstNotConverted = new List<string>();

        // The summary's part that names lstNotConverted: the heading after strHead, each entry
        // after strBreak. Empty when everything was converted.
        string NotConvertedText(string strHead, string strBreak)
        {
            // With nothing recorded, the summary gets no heading at all, not an empty list.
            if (lstNotConverted.Count == 0)
                return string.Empty;
            // With strHead two newlines, strBreak one newline and entries "a : x" and "b : y", the
            // result is a blank line, "Not converted:", then "a : x" and "b : y" on their own
            // lines.
            return strHead + "Not converted:" + strBreak + string.Join(strBreak, lstNotConverted.ToArray());
        }
        private MboxrdStorageWriter writer;
        UseOffice useOffice = null;
        
        public List<string> ListSelectedPath;
        /// <summary>
        /// When false, SetControlStatus removes eight entries from the parameter style list.
        /// </summary>
        public bool blProfessionalEd = false;
        public string strApplicationTitle;
        public string strMessageBoxCaption;
        string strFileSizeTooBigMessage;
        /// <summary>
        /// Hides the reset button, caps CSV conversion by DemoTotalMailExported and adds a purchase
        /// notice after the run.
        /// </summary>
        public bool blDemo = false;
        /// <summary>
        /// Read at the start of each file in CreatePST; once set, the loop ends and the summary and
        /// log say "Operation Cancelled".
        /// </summary>
        bool blStop = false;
        Thread thRead = null;
        /// <summary>
        /// Set in CreatePST to the name of the file being converted; long mbox names are cut as
        /// traced there.
        /// </summary>
        string strRecentFileName;//to save the last file name to use with ParaentFolder

        /// <summary>
        /// FilterType picks one of the ten name layouts in GetFileNameFromMail; any value outside 0
        /// to 9 gives an empty name.
        /// </summary>
        int FilterType, FileNameFormat;
        /// <summary>
        /// The root of the source tree: its length is cut from every file path to get the relative
        /// folder path, and its last segment names the top PST folder.
        /// </summary>
        public string strSourceDirectory;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.TextBox txtTargetFolder;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.RadioButton rbSource;
        private System.Windows.Forms.TextBox txtSource;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.Label lblTarget;
        private System.Windows.Forms.Button btnBrowseTarget;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.ProgressBar progressBarFile;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblFileStatus;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.PictureBox btnSave;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Button btnResetDemo;
        private System.Windows.Forms.ComboBox cmbFilterType;
        private System.Windows.Forms.ComboBox cmbParameterStyle;
        private System.Windows.Forms.Label lblFilterType;
        private System.Windows.Forms.Label lblParameterStyle;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Label lblReady;
        private System.Windows.Forms.PictureBox picHeader;
        private System.Windows.Forms.Button btnExit;

        string strSelectedFile = string.Empty;
        string strAppDirectory = string.Empty;
        string strAppDirectoryWorkEnvironment = string.Empty;
        string strTargetDirectory = string.Empty;

        /// <summary>
        /// Full paths of the files to convert. Each path must begin with strSourceDirectory and one
        /// separator, because CreatePST takes Substring(strSourceDirectory.Length + 1).
        /// </summary>
        public ArrayList srcMboxFiles = new ArrayList();

        public string GlobalFolderName = string.Empty;

        ArrayList arrTINameToReplace = new ArrayList();
        ArrayList arrFinalReplacedNames = new ArrayList();

        int CompVal = 1;

        #region Constructor
        public frmMainControl()
        {
            InitializeComponent();

            // The closing handler is attached here, so it runs whenever the form closes, not only
            // from a button.
            this.FormClosing += new FormClosingEventHandler(cancelBtn_Closing);

        }
        #endregion

        #region Method :: Show :: Title With Stars
        /// <summary>
        /// Left-pads the form title with stars until the title starts near the middle of the form.
        /// With a 600-pixel form, a 200-pixel title and a 10-pixel star: midpoint 300, x = 200; the
        /// loop runs for msgStart 0 to 180, adding 19 stars to the first one, so 20 stars take up
        /// 200 pixels.
        /// </summary>
        void ShowTitle_WithBlueStars()
        {
            System.Drawing.Graphics graphicsObj;
            float midPoint;
            System.Drawing.SizeF ss;
            double x;

            System.Drawing.SizeF ch;
            string originalDoller;
            double lenDoller;
            string finalDoller;

            graphicsObj = this.CreateGraphics();

            //mid point
            midPoint = this.Width / 2;

            // total length of title
            ss = graphicsObj.MeasureString(this.Text.Trim(), this.Font);

            // title start point
            x = midPoint - (ss.Width / 2);

            // single star character
            ch = graphicsObj.MeasureString(("★"), this.Font);

            //length of single star
            lenDoller = ch.Width;

            //prepare string of stars
            originalDoller = ("★");

            // A star is added while one more would still end before x, so the stars never run past
            // the title's centred start point.
            for (double msgStart = 0; (msgStart + lenDoller) < x; msgStart = msgStart + lenDoller)
            {
                originalDoller = originalDoller + ("★");
            }

            finalDoller = originalDoller + this.Text.Trim();

            // The stars become part of this.Text, so a second call would measure them too;
            // SetDefaultValueAndLists resets the title first.
            this.Text = finalDoller;
            // The Graphics object from CreateGraphics is released here once measuring is done.
            graphicsObj.Dispose();
        }
        #endregion

        #region Method :: Override :: Dispose
        /// <summary>
        /// Disposes the designer's component container along with the form, only on an explicit
        /// dispose and not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Event Handler :: Form Load
        private void frmMainControl_Load(object sender, EventArgs e)
        {
            // Defaults go first; SetDefaultValueAndLists then sets the title and lists and selects
            // the list items whose handlers act on those defaults.
            SetControlStatus();
            SetDefaultValueAndLists();

        }
        #endregion

        #region Method :: Reset :: Control :: Status
        /// <summary>
        /// Resets the buttons, choice lists and default output path for a new run; it returns true
        /// in every case.
        /// </summary>
        private Boolean SetControlStatus()
        {
            if (blDemo)
                btnResetDemo.Visible = false;
            else
            {
                btnResetDemo.Visible = true;
                btnSave.Enabled = false;
            }

            // FilterType starts at layout 0, and its list is disabled, so GetFileNameFromMail uses
            // the subject-and-date layout unless other code changes it.
            FilterType = 0;
            cmbFilterType.SelectedIndex = 0;
            cmbParameterStyle.SelectedIndex = 0;

            FileNameFormat = 0;
            cmbFilterType.Enabled = false;

            // availble space logic on start
            txtTargetFolder.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop).Replace('/', '\\');
            // The dialog starts in the bare desktop folder, set before the file name is appended
            // to the text box.
            saveFileDialog.InitialDirectory = txtTargetFolder.Text;

            strTargetDirectory = "Result";
            // "HH" is the 24-hour clock hour.
            string strDateTime = System.DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss");
            // The name has the pattern Result_dd_MM_yyyy_HH_mm_ss, so runs made in different
            // seconds get different default files.
            string targetFileName = "Result_" + strDateTime;
            // Kept without an extension; CreatePST later uses this value as the PST store's
            // display name.
            saveFileDialog.FileName = targetFileName;

            // The text box ends up holding the full target file path, desktop folder plus name
            // plus ".pst", which CreatePST creates.
            txtTargetFolder.Text = txtTargetFolder.Text + "\\" + targetFileName + ".pst";

            // Each RemoveAt(4) shifts the later items down, so the eight calls remove the items
            // originally at indexes 4 to 11. The list needs at least twelve items, or RemoveAt
            // throws.
            if (!blProfessionalEd)
            {
                cmbParameterStyle.Items.RemoveAt(4);
                cmbParameterStyle.Items.RemoveAt(4);
                cmbParameterStyle.Items.RemoveAt(4);
                cmbParameterStyle.Items.RemoveAt(4);
                cmbParameterStyle.Items.RemoveAt(4);
                cmbParameterStyle.Items.RemoveAt(4);
                cmbParameterStyle.Items.RemoveAt(4);
                cmbParameterStyle.Items.RemoveAt(4);
            }
            return true;
        }
        #endregion

        #region Method :: Set :: Default Value And Lists
        /// <summary>
        /// Fills the conversion and source type lists and the list of source files, shows the
        /// title, and selects conversion type 0, whose handler sets the default output.
        /// </summary>
        private void SetDefaultValueAndLists()
        {
            // Resetting the title before ShowTitle_WithBlueStars keeps stars from being added on
            // top of stars already there.
            this.Text = strApplicationTitle;
            ShowTitle_WithBlueStars();
            // strTaskCaption becomes the first line of the run log written by
            // DeleteMmapAndSwapFiles.
            strTaskCaption = strApplicationTitle;

            // One grid row is shown per source file, in the same order CreatePST converts them.
            txtSource.Text = strSourceDirectory;
            foreach (object objFile in srcMboxFiles)
                fileGridView.Rows.Add(objFile.ToString());

            // The index of each output is the number the jobs hand to the readers (INT_SAVING).
            cmbConversionType.Items.AddRange(new object[] { "PST", "MSG", "EML", "HTML", "MBOX",
                "PDF (attachments embedded)", "XPS", "DOC", "RTF", "EML (tar.gz)" });
            cmbSourceType.Items.AddRange(new object[] { "MBOX", "Single message", "CSV (vCard)" });

            // The source type is selected before the conversion type, so the conversion handler
            // runs last.
            cmbSourceType.SelectedIndex = 0;
            cmbConversionType.SelectedIndex = 0;
        }
        #endregion

        #region Method :: Get :: File Name From Mail
        /// <summary>
        /// Builds a message's file name from its subject, sender and date in the layout FilterType
        /// picks. Each part is read in its own try, so a part that throws, such as a null subject,
        /// is left empty and the others are still used.
        /// </summary>
        private string GetFileNameFromMail(MailMessage mailMessage, int mailNumber)
        {
            string strFileName = string.Empty;
            string strSubject = string.Empty;
            string strFrom = string.Empty;
            string strDay = string.Empty;
            string strMonth = string.Empty;
            string strYear = string.Empty;
            string strHour = string.Empty;
            string strMinute = string.Empty;
            string strSecond = string.Empty;

            try
            {
                // Subject and sender are cleaned by ReplaceInvalidFileNameChars before they are
                // used in a path.
                if (mailMessage.Subject.ToString().Length > 0)
                    strSubject = ReplaceInvalidFileNameChars(mailMessage.Subject.ToString());
            }
            catch
            {
            }

            try
            {
                if (mailMessage.From.ToString().Length > 0)
                    strFrom = ReplaceInvalidFileNameChars(mailMessage.From.ToString());
            }
            catch
            {
            }

            try
            {
                // Date parts are not zero padded: day 5 of month 3 gives "5" and "3", so layout 0
                // gives the subject, "_5-3-" and the year.
                strDay = mailMessage.Date.Day.ToString();
                strMonth = mailMessage.Date.Month.ToString();
                strYear = mailMessage.Date.Year.ToString();
                strHour = mailMessage.Date.Hour.ToString();
                strMinute = mailMessage.Date.Minute.ToString();
                strSecond = mailMessage.Date.Second.ToString();
            }
            catch
            {
            }

            // A FilterType outside 0 to 9 matches no case and returns an empty string.
            switch (FilterType)
            {
                case 0:
                    strFileName = strSubject + "_" + strDay + "-" + strMonth + "-" + strYear;
                    break;
                case 1:
                    strFileName = strFrom + "_" + strSubject + "_" + strYear + "-" + strMonth + "-" + strDay;
                    break;
                case 2:
                    strFileName = strFrom + "_" + strSubject + "_" + strDay + "-" + strMonth + "-" + strYear;
                    break;
                case 3:
                    strFileName = strDay + "-" + strMonth + "-" + strYear + "_" + strFrom + "_" + strSubject;
                    break;
                case 4:
                    strFileName = strYear + "-" + strMonth + "-" + strDay + "★" + strHour + "_" + strMinute + "_" + strSecond + "_" + strFrom + "_" + strSubject;
                    break;
                case 5:
                    // Hour and minute are joined with no separator and no padding, so 9:05 gives
                    // "95".
                    strFileName = strYear + "-" + strMonth + "-" + strDay + "-" + strHour + strMinute;
                    break;
                case 6:
                    strFileName = strFrom + "_" + strYear + "-" + strMonth + "-" + strDay + "-" + strHour + strMinute;
                    break;
                case 7:
                    strFileName = strMonth + "-" + strDay + "-" + strYear + "_" + strSubject + "_" + strFrom;
                    break;
                case 8:
                    strFileName = strYear + "-" + strMonth + "-" + strDay + "_" + strFrom + "_" + strSubject;
                    break;
                case 9:
                    // Layout 9 ignores the mail's contents and uses only the running message
                    // number given by the caller.
                    strFileName = mailNumber.ToString();
                    break;
            }

            return strFileName;
        }

        /// <summary>
        /// Replaces each of the eleven listed characters with '_'; for example, "Re: a/b" becomes
        /// "Re_ a_b".
        /// </summary>
        private static string ReplaceInvalidFileNameChars(string text)
        {
            foreach (char invalidChar in new char[] { ':', '*', '?', '>', '<', '|', '"', '\\', '/', '\t', '\n' })
                text = text.Replace(invalidChar, '_');

            return text;
        }
        #endregion

        #region Method :: To :: Read And Create Mail::PST with hierarchy=false
        /// <summary>
        /// Creates the PST, converts each source file into folders that mirror its relative path,
        /// then disposes the store, writes the log, shows the result and opens the output folder
        /// and the log. Any exception outside the per-file try, such as a failure to create the
        /// PST, skips the rest of the run and only shows the error and writes the log.
        /// </summary>
        private void CreatePST()
        {
            try
            {
                // The PST is created at the full path in the text box, Unicode format.
                Aspose.Email.Storage.Pst.PersonalStorage pstOutlook = Aspose.Email.Storage.Pst.PersonalStorage.Create(txtTargetFolder.Text.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                
                // The root display name is the dialog's file name as it stands when the run
                // starts.
                pstOutlook.Store.ChangeDisplayName(saveFileDialog.FileName);

                // Adding 1 to this length skips the separator after the root, which gives each
                // file's path relative to strSourceDirectory.
                int HoldingLeadingSourcePath = strSourceDirectory.Length;
                               
                    
                    int itc = 0;
                    // itc is advanced outside the try, so a file that throws is skipped, named in
                    // the log and the summary, and the loop carries on with the next one.
                    while (itc < srcMboxFiles.Count)
                    {
                        try
                        {
                            // Breaking here leaves the loop, so the PST is still disposed and the
                            // summary says the run was cancelled.
                            if (blStop)
                            {
                                // returns to root level
                                break;
                            }
                            else
                            {
                                string fName = srcMboxFiles[itc].ToString();

                                // A path ending in ".csv", in any case, is a contacts file. All
                                // other files go to the mbox/maildir branch.
                                if (fName.ToLower().EndsWith(".csv"))
                                {
                                    // A demo run stops all further files once the cap is reached,
                                    // not just this CSV file.
                                    if (blDemo && (DemoTotalMailExported >= 5))
                                        break;

                                    // The top folder is named after the last segment of
                                    // strSourceDirectory: "Label", in any case, goes under the
                                    // Finder folder, any other name under Inbox.
                                    Aspose.Email.Storage.Pst.FolderInfo CreatingFolder = null;

                                    string strcheckName = string.Empty;
                                    int lastDirctorySep = strSourceDirectory.ToString().LastIndexOf('\\');

                                    if (lastDirctorySep != -1)
                                    {
                                        strcheckName = strSourceDirectory.ToString().Substring(lastDirctorySep + 1);
                                        try
                                        {
                                            if (string.Compare(strcheckName, "Label", true) == 0)
                                                CreatingFolder = pstOutlook.CreatePredefinedFolder(strcheckName, Aspose.Email.Storage.Pst.StandardIpmFolder.Finder);
                                            else
                                                CreatingFolder = pstOutlook.CreatePredefinedFolder(strcheckName, Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                                        }
                                        catch
                                        {
                                            // If creating throws, the store's predefined Finder or
                                            // Inbox folder is used instead of a named one.
                                            if (string.Compare(strcheckName, "Label", true) == 0)
                                                CreatingFolder = pstOutlook.GetPredefinedFolder(Aspose.Email.Storage.Pst.StandardIpmFolder.Finder);
                                            else
                                                CreatingFolder = pstOutlook.GetPredefinedFolder(Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                                        }
                                    }
                                    else
                                    {
                                        // A root with no backslash gets a folder named
                                        // "Root_Folder".
                                        CreatingFolder = pstOutlook.CreatePredefinedFolder("Root_Folder", Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                                    }

                                    // For root C:\src and file C:\src\A\B\c.csv, str becomes
                                    // "A\B\c.csv".
                                    string str = srcMboxFiles[itc].ToString().Substring(HoldingLeadingSourcePath + 1);

                                    lastDirctorySep = (strSourceDirectory.ToString().LastIndexOf('\\'));

                                    if (lastDirctorySep != -1)
                                    {
                                        // strRecentFileName gets the bare file name, "c.csv" in
                                        // the same example.
                                        int forward_slash_index = srcMboxFiles[itc].ToString().LastIndexOf('\\');

                                        if (forward_slash_index != -1)
                                            strRecentFileName = srcMboxFiles[itc].ToString().Substring(forward_slash_index + 1);
                                    }
                                   
                                    // Each leading segment of str becomes a subfolder, reusing one
                                    // of that name if it exists. In the example, A and then B are
                                    // entered; "c.csv" has no backslash left, so the file name
                                    // itself never becomes a folder.
                                    while (lastDirctorySep != -1)
                                    {
                                        lastDirctorySep = str.IndexOf(Convert.ToChar('\\'));
                                        if (lastDirctorySep == -1)
                                            break;

                                        string strbuffer = str.Substring(0, lastDirctorySep);
                                        Aspose.Email.Storage.Pst.FolderInfo temp = CreatingFolder.GetSubFolder(strbuffer);

                                        // A new folder named "Label", in any case, is created with
                                        // the "userdefined" folder class; other names use the
                                        // default.
                                        if (temp == null)
                                            if (string.Compare(strbuffer, "Label", true) == 0)
                                                CreatingFolder = CreatingFolder.AddSubFolder(strbuffer, "userdefined");
                                            else
                                                CreatingFolder = CreatingFolder.AddSubFolder(strbuffer);
                                        else
                                           CreatingFolder = temp;

                                        str = str.Remove(0, lastDirctorySep + 1);
                                    }

                                    // The contacts are written into the deepest folder found or
                                    // created above.
                                    ReadFolderStructureCsv(itc, 0, CreatingFolder, string.Empty, srcMboxFiles[itc].ToString(), string.Empty);
                                }
                                else
                                {
                                    // bl stays true unless a first message can be read and is
                                    // null. If opening or reading throws, the empty catch leaves
                                    // bl true and the file goes to the mbox branch.
                                    bool bl = true;
                                    FileStream fs = null;
                                    try
                                    {
                                        fs = new FileStream(srcMboxFiles[itc].ToString(), FileMode.Open, FileAccess.Read);
                                        MboxrdStorageReader reader = new MboxrdStorageReader(fs, false);
                                        //Reads the next message from the current position of the mbox storage.
                                        MailMessage msg = reader.ReadNextMessage();
                                        //Dispose the reader to free resources
                                        reader.Dispose();

                                        if (msg == null)
                                            bl = false;
                                    }
                                    catch
                                    {
                                    }
                                    finally
                                    {
                                        // The probe stream is closed in every case, before the
                                        // file is opened again below.
                                        if (fs != null)
                                            fs.Close();
                                    }

                                    Aspose.Email.Storage.Pst.FolderInfo fInfo = null;
                                    string strcheckName = string.Empty;
                                    int lastDirctorySep = strSourceDirectory.ToString().LastIndexOf('\\');
                                    if (lastDirctorySep != -1)
                                    {
                                        strcheckName = strSourceDirectory.ToString().Substring(lastDirctorySep + 1);

                                        // The length check keeps Substring(Length - 5, 5) in
                                        // range; for example, "Inbox.mbox" becomes "Inbox".
                                        // Replace removes every ".mbox" in the name, not only the
                                        // last one.
                                        if (strcheckName.Length > 4)
                                        {
                                            string strcheckIfMbox = strcheckName.Substring(strcheckName.Length - 5, 5);
                                            if (strcheckIfMbox == ".mbox")
                                                strcheckName = strcheckName.Replace(".mbox", "");
                                        }

                                        // As in the CSV branch, if creating the top folder throws,
                                        // the predefined Inbox is used.
                                        try
                                        {
                                            fInfo = pstOutlook.CreatePredefinedFolder(strcheckName, Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                                        }
                                        catch
                                        {
                                            fInfo = pstOutlook.GetPredefinedFolder(Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            fInfo = pstOutlook.CreatePredefinedFolder("Root_Folder", Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                                        }
                                        catch
                                        {
                                            fInfo = pstOutlook.GetPredefinedFolder(Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                                        }
                                    }

                                    // The relative path loses ".mbox" the same way, so the file's
                                    // last segment can serve as a folder name.
                                    string str = srcMboxFiles[itc].ToString().Substring(HoldingLeadingSourcePath + 1);

                                    if (str.Length > 4)
                                    {
                                        string strcheckIfMbox = str.Substring(str.Length - 5, 5);
                                        if (strcheckIfMbox == ".mbox")
                                            str = str.Replace(".mbox", "");
                                    }

                                    // If the root has no backslash, the file path's own backslash
                                    // decides whether the folder path is built at all.
                                    lastDirctorySep = (strSourceDirectory.ToString().LastIndexOf('\\'));
                                    if (lastDirctorySep == -1)
                                        lastDirctorySep = (srcMboxFiles[itc].ToString().LastIndexOf('\\'));

                                    if (lastDirctorySep != -1)
                                    {
                                        int forward_slash_index = srcMboxFiles[itc].ToString().LastIndexOf('\\');
                                        if (forward_slash_index != -1)
                                        {
                                            string strFolderName = srcMboxFiles[itc].ToString().Substring(forward_slash_index + 1); ;
                                            // A name over 40 characters keeps only its last 40 and
                                            // gets "05. " in front; a 50-character name loses its
                                            // first 10 and ends up 44 characters long.
                                            if (strFolderName.Length > 40)
                                            {

                                                strFolderName = strFolderName.Remove(0, strFolderName.Length - 40);

                                                strFolderName = "05. " + strFolderName;

                                            }
                                            strRecentFileName = strFolderName;
                                        }
                                        // Forward slashes become backslashes, so both kinds of
                                        // separator split the path below.
                                        str = str.Replace("/", "\\");

                                        // Leading segments are entered or created as in the CSV
                                        // branch. For an mbox file (bl true), the last segment,
                                        // for example "Inbox" from "Work/Inbox.mbox", is also
                                        // added as a subfolder under "Work". For a maildir (bl
                                        // false), the loop stops at the parent.
                                        while (lastDirctorySep != -1)
                                        {
                                            lastDirctorySep = str.IndexOf(Convert.ToChar('\\'));
                                            if (lastDirctorySep != -1)
                                            {
                                                string strbuffer = str.Substring(0, lastDirctorySep);
                                                Aspose.Email.Storage.Pst.FolderInfo temp = fInfo.GetSubFolder(strbuffer);
                                                if (temp == null)
                                                    fInfo = fInfo.AddSubFolder(strbuffer);
                                                else
                                                    fInfo = temp;

                                                str = str.Remove(0, lastDirctorySep + 1);
                                            }
                                            else
                                            {
                                                if (!bl)
                                                    break;
                                                fInfo = fInfo.AddSubFolder(str);
                                                break;
                                            }
                                        }
                                    }

                                    // A maildir source is read from its path alone; an mbox source
                                    // gets an open stream and readers.
                                    if (!bl)//maildir structure...
                                        ReadMaildirFolderStructure(itc, 0, fInfo, string.Empty, srcMboxFiles[itc].ToString(), string.Empty);
                                    else
                                    {
                                        // The same stream backs both the binary reader and the
                                        // mbox reader. It is closed after ReadFolderStructure,
                                        // also when that throws.
                                        FileStream mboxrdFile = new FileStream(srcMboxFiles[itc].ToString(), FileMode.Open, FileAccess.Read);

                                        // The binary reader and the mbox reader share this
                                        // stream's position; both are handed to
                                        // ReadFolderStructure.
                                        System.IO.BinaryReader brMboxrd = new BinaryReader(mboxrdFile);
                                        MboxrdStorageReader mboxrdStorageReader = new MboxrdStorageReader(mboxrdFile, false);

                                        try
                                        {
                                            ReadFolderStructure(0, mboxrdStorageReader, fInfo, string.Empty, srcMboxFiles[itc].ToString()
                                              , string.Empty, mboxrdFile, brMboxrd);
                                        }
                                        finally
                                        {
                                            mboxrdFile.Close();
                                            mboxrdStorageReader.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Each entry reads as the full path, " : ", and the exception message,
                            // which both the summary and the log show.
                            lstNotConverted.Add(srcMboxFiles[itc].ToString() + " : " + ex.Message);
                        }

                        // The index advances even after an exception, so one bad file never stops
                        // the loop.
                        itc++;
                    }

                    // The store is disposed before the summary, the log and the opening of the
                    // output, so the PST file is finished by then.
                    pstOutlook.Dispose();

                    string msg1;
                    if(blStop)
                        msg1 = "Operation Cancelled"+Environment.NewLine;
                    else
                        msg1 = "Operation Completed"+Environment.NewLine;

                    msg1 = msg1 + Environment.NewLine
                        + "File saved as : " + txtTargetFolder.Text.Trim();

                    // Two newlines go before the heading and one between entries; nothing is added
                    // when every file converted.
                    msg1 = msg1 + NotConvertedText(Environment.NewLine + Environment.NewLine, Environment.NewLine);

                    string strWorking_EnvironmentFolder = string.Empty;
                    int last_backslash = txtTargetFolder.Text.LastIndexOf('\\');
                    if (last_backslash != -1)
                    {
                        // The folder part is kept through the last backslash: "D:\Out\Result.pst"
                        // gives "D:\Out\".
                        strWorking_EnvironmentFolder = txtTargetFolder.Text.Substring(0);
                        strWorking_EnvironmentFolder = strWorking_EnvironmentFolder.Remove(last_backslash + 1);
                    }

                    // delete mmaping files and empty folder...
                    DeleteMmapAndSwapFiles();

                    
                    // The summary box is shown before the demo notice, the folder view and the
                    // log.
                    DialogResult dlgResult = TopMostMessageBox.Show(msg1, strMessageBoxCaption);

                    if (blDemo)
                    {
                        msg1 = "Please buy registered version for unlimited PST size.";
                        DialogResult dlgResult2 = TopMostMessageBox.Show(msg1, strMessageBoxCaption);
                    }

                    // The trailing backslash is trimmed and the path quoted, so folders with
                    // spaces open as one argument.
                    if (Directory.Exists(strWorking_EnvironmentFolder))
                        System.Diagnostics.Process.Start("EXPLORER.EXE", "\"" + strWorking_EnvironmentFolder.TrimEnd('\\') + "\"");

                    try
                    {
                        // LookoutAppPath returns the log path set by DeleteMmapAndSwapFiles above,
                        // so the log opens in its associated program; any failure to start it is
                        // ignored.
                        System.Diagnostics.Process.Start(LookoutAppPath(txtTargetFolder.Text.Trim()));
                    }
                    catch{}
                  
            }
            catch (Exception ex)
            {
                // Even after a failure, the log is still written and temporary files removed,
                // which then record lstNotConverted as it stood.
                DialogResult Result1 = System.Windows.Forms.MessageBox.Show(ex.Message);
                DeleteMmapAndSwapFiles();
            }
        }
        #endregion

        #region Method :: After Run :: Log And Temporary Files
        /// <summary>
        /// Writes the run log that strTaskContent names (the result, what was not converted, the
        /// source files and the output), then deletes the readers' temporary files and the empty
        /// folders below the output.
        /// </summary>
        private void DeleteMmapAndSwapFiles()
        {
            // Every step shares one try with an empty catch, so the first failure silently skips
            // the steps after it.
            try
            {
                // The log path is only handed to other programs, so it keeps the form the
                // framework gives.
                string strTempPath = Path.GetTempPath();
                // For the PST run this is the .pst file path. Directory.Exists is false for a
                // file, so the empty-folder cleanup below then does nothing.
                string strOutput = txtTargetFolder.Text.Trim();

                // This sets the path that LookoutAppPath returns, so it must run before the log is
                // opened.
                strTaskContent = Path.Combine(strTempPath, "ConversionLog.txt");
                List<string> lstLog = new List<string>();
                lstLog.Add(strTaskCaption + "  " + DateTime.Now.ToString());
                lstLog.Add(blStop ? "Operation Cancelled" : "Operation Completed");
                foreach (string strNotConverted in lstNotConverted)
                    lstLog.Add("Not converted: " + strNotConverted);
                lstLog.Add("Source: " + strSourceDirectory);
                foreach (object objFile in srcMboxFiles)
                    lstLog.Add("  " + objFile.ToString());
                lstLog.Add("Output: " + strOutput);
                // WriteAllLines replaces any earlier log, so only the last run is kept.
                File.WriteAllLines(strTaskContent, lstLog.ToArray());

                // The temporary files the readers write in the temp folder.
                foreach (string strSwapFile in new string[] { "_VCard.vcf", "item.msg", "Outlook_To_Extractor_Tmp.HTML", "Outlook_To_Extractor_Tmp.PDF" })
                    if (File.Exists(strTempPath + strSwapFile))
                        File.Delete(strTempPath + strSwapFile);

                // The jobs leave a folder for every source folder, also where nothing was written.
                if (Directory.Exists(strOutput))
                {
                    // All levels are listed at once; the sort puts each parent before its
                    // children, such as Out\A before Out\A\B.
                    string[] arrFolders = Directory.GetDirectories(strOutput, "*", SearchOption.AllDirectories);
                    Array.Sort(arrFolders);
                    // Walking the sorted list backwards removes children first: an empty Out\A\B
                    // goes, which leaves Out\A empty, so it goes next.
                    for (int i = arrFolders.Length - 1; i >= 0; i--)
                        if (Directory.GetFileSystemEntries(arrFolders[i]).Length == 0)
                            Directory.Delete(arrFolders[i]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns what is opened after a run to look at its result: the log of the run.
        /// </summary>
        private string LookoutAppPath(string strOutputPath)
        {
            // The argument is not used; the result is whatever DeleteMmapAndSwapFiles last stored,
            // so that method has to run first.
            return strTaskContent;
        }
        #endregion
    }
}
