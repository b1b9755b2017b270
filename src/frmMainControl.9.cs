/*
 * Drives one conversion run from this window. The two combo-box handlers record the chosen
 * conversion type and pick a destination together with a format string: a .pst file path with
 * "pst" for type 0, otherwise a timestamped folder with "csv". startBtn_Click then uses that type
 * and format to choose a job method and starts it on the shared converter thread. Each job method
 * ends by calling Close_Form, which puts the window back in its ready state. The progress setters
 * and Close_Form can be called from the worker thread; each one re-runs itself on the UI thread
 * through Invoke. Cancelling suspends the worker, asks the user, writes blnCancelFlag and then
 * resumes the worker.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.ComponentModel;
using Aspose.Email;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace QuadeRio
{
    //Main Form.
    public partial class frmMainControl : Form
    {
        #region Members :: Conversion Run
        /// <summary>
        /// Delegate types used to marshal the progress setters and Close_Form onto the UI thread
        /// with Control.Invoke. The three int delegates have the same signature and differ only in
        /// the method they wrap.
        /// </summary>
        delegate void ExportCountCallback(int intProgress);
        delegate void ExportCountCallbackLock(int intProgress);
        delegate void ExportLabelCallback(int intProgress);
        delegate void CloseForm();

        /// <summary>
        /// Selected index of cmbConversionType. It chooses the job in startBtn_Click and the kind
        /// of destination in the browse and combo handlers.
        /// </summary>
        int intFormChoice = 0;
        /// <summary>
        /// Holds the selected index of cmbSourceType; it is only written in this part.
        /// </summary>
        int intSourceChoice = 0;
        /// <summary>
        /// Close_Form sets this back to zero so that each run starts counting from nothing.
        /// </summary>
        int Imported_Count = 0;
        /// <summary>
        /// Either "csv" or "pst". While it is still empty, startBtn_Click matches neither branch
        /// and starts nothing.
        /// </summary>
        string strConversionFormat = string.Empty;
        /// <summary>
        /// Prefix of the "Writing N files" text in SetProgressBar.
        /// </summary>
        string strTaskCaption = string.Empty;
        // The log of the last run, written by DeleteMmapAndSwapFiles.
        string strTaskContent = string.Empty;

        // The worker thread and the stop flag are the ones the first layout declares.
        Thread converter { get { return thRead; } set { thRead = value; } }
        bool blnCancelFlag { get { return blStop; } set { blStop = value; } }
        #endregion

        /// <summary>
        /// On the UI thread it shows pbLockHashFile and labels the button "Protected N" for any
        /// non-zero value and "Protect" for 0. The bar only moves for positive values, so -1 yields
        /// "Protected -1" and leaves the bar as it was. Nothing here catches exceptions, so a value
        /// above the bar's Maximum throws ArgumentOutOfRangeException back to the caller.
        /// </summary>
        private void SetLockButton(int intProgress)
        {
            if (!this.btnLockHashFile.InvokeRequired)
            {
                pbLockHashFile.Visible = true;
                if (intProgress != 0)
                    btnLockHashFile.Text = "Protected " + intProgress.ToString();
                else
                    btnLockHashFile.Text = "Protect";
                
                
                if (intProgress > 0)
                    pbLockHashFile.Value = intProgress;
            }
            else
            {
                // Invoke blocks the calling worker until the UI thread has run the update.
                frmMainControl.ExportCountCallbackLock d = new frmMainControl.ExportCountCallbackLock(this.SetLockButton);
                object[] objArray1 = new object[1];
                objArray1[0] = intProgress;
                object[] objArray = objArray1;
                this.Invoke(d, objArray);
            }
        }
        
        //sp* Set the contents of the tranfer progress monitor.
        private void SetProgressBar(int intProgress)
        {
            // There are two independent try blocks, and each swallows its own errors. A value
            // above pbExportProgress.Maximum, which startBtn_Click sets to srcMboxFiles.Count,
            // throws inside the first block, so the bar is left as it was. The status label is
            // still written by the second block.
            try
            {
                if (!this.lblProgress_Copy.InvokeRequired)
                {
                    this.lblProgress_Copy.Text = "Messages: " + intProgress.ToString();
                    lblConversionStatus.Visible = true;
                    this.pbExportProgress.Visible = true;
                    if (intProgress > 0)
                        pbExportProgress.Value = intProgress;
                }
                else
                {
                    // Called off the UI thread, this invokes the whole method, so both blocks run
                    // on the UI thread. The second block then invokes again, which means a
                    // worker-thread call updates the controls twice with the same values.
                    frmMainControl.ExportCountCallback d = new frmMainControl.ExportCountCallback(this.SetProgressBar);
                    object[] objArray1 = new object[1];
                    objArray1[0] = intProgress;
                    object[] objArray = objArray1;
                    object obj2 = this.Invoke(d, objArray);
                }
            }
            catch
            {
            }
            try
            {
                if (this.lblConversionStatus.InvokeRequired)
                {
                    frmMainControl.ExportCountCallback d = new frmMainControl.ExportCountCallback(this.SetProgressBar);
                    object[] objArray1 = new object[1];
                    objArray1[0] = intProgress;
                    object[] objArray = objArray1;
                    object obj2 = this.Invoke(d, objArray);
                }
                else
                {
                    // Status cases: 0 gives "Messages: ", 1 gives "caption: Writing 1 files " with
                    // a trailing space, and -2 leaves the label untouched. Every other value,
                    // negative ones included, gives for example "Export: Writing 25 files..." when
                    // strTaskCaption is "Export" and the value is 25.
                    if (intProgress == 0)
                    {
                        this.lblConversionStatus.Visible = true;
                        this.lblConversionStatus.Text = "Messages: ";
                    }
                    else if (intProgress == 1)
                    {
                        this.lblConversionStatus.Visible = true;
                        string str = string.Empty;
                        str = str + strTaskCaption + ": Writing " + intProgress.ToString() + " files ";
                        this.lblConversionStatus.Text = str;
                    } 
                    else if (intProgress != -2)
                    {
                        this.lblConversionStatus.Visible = true;
                        string str = string.Empty;
                        str = str + strTaskCaption + ": Writing " + intProgress.ToString() + " files...";
                        this.lblConversionStatus.Text = str;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same two-block pattern as SetProgressBar, but it reports file discovery. -1 and -2 hide
        /// the bar and show a fixed text. Other values set the count label, show the bar and, when
        /// positive, move it.
        /// </summary>
        private void SetLabel(int intProgress)
        {
            try
            {
                // Like SetProgressBar, a call from the worker runs the whole method on the UI
                // thread, and the second block then invokes it once more.
                if (this.lblProgress_Copy.InvokeRequired)
                {
                    frmMainControl.ExportLabelCallback d = new frmMainControl.ExportLabelCallback(this.SetLabel);
                    object[] objArray1 = new object[1];
                    objArray1[0] = intProgress;
                    object[] objArray = objArray1;
                    object obj2 = this.Invoke(d, objArray);
                }
                else if (intProgress == -1)
                {
                    // -1 resets the text to "Messages: ", the same text the second block shows for
                    // 0.
                    this.lblConversionStatus.Visible = true;
                    this.lblConversionStatus.Text = "Messages: ";
                    this.pbExportProgress.Visible = false;

                }
                else if (intProgress == -2)
                {
                    this.lblConversionStatus.Visible = true;
                    this.lblConversionStatus.Text = "Please wait. Checking contacts files...";
                    this.pbExportProgress.Visible = false;
                }
                else
                {
                    this.lblProgress_Copy.Text = "Messages: " + intProgress.ToString();

                    this.lblConversionStatus.Visible = true;
                    this.pbExportProgress.Visible = true;

                    if (intProgress > 0)
                        pbExportProgress.Value = intProgress;
                }
            }
            catch
            {
            }
            try
            {
                // The second block adds the texts for 0, 1 and above 1. For example, 12 gives
                // "Messages: 12 EML(s) Found" and 1 gives "No Mbox Mail File Found". Values below
                // -2 leave the status label unchanged.
                if (this.lblConversionStatus.InvokeRequired)
                {
                    frmMainControl.ExportLabelCallback d = new frmMainControl.ExportLabelCallback(this.SetLabel);
                    object[] objArray1 = new object[1];
                    objArray1[0] = intProgress;
                    object[] objArray = objArray1;
                    object obj2 = this.Invoke(d, objArray);
                }
                else if (intProgress == -1)
                {
                    this.lblConversionStatus.Visible = true;
                    this.lblConversionStatus.Text = "Messages: ";
                    this.pbExportProgress.Visible = false;

                }
                else if (intProgress == -2)
                {
                    this.lblConversionStatus.Visible = true;
                    this.lblConversionStatus.Text = "Please wait. Checking contacts files...";
                    this.pbExportProgress.Visible = false;
                }
                else if (intProgress == 0)
                {
                    lblConversionStatus.Visible = true;
                    lblConversionStatus.Text = "Messages: ";
                }
                else if (intProgress == 1)
                {
                    lblConversionStatus.Visible = true;
                    string str = string.Empty;
                    str = str + "Messages: " + "No Mbox Mail File Found";
                    lblConversionStatus.Text = str;
                }
                else if (intProgress > 1)
                {
                    lblConversionStatus.Visible = true;
                    string str = string.Empty;
                    str = str + "Messages: " + intProgress.ToString() + " EML(s) Found";
                    lblConversionStatus.Text = str;
                }
            }
            catch
            {
            }
        }

        //Setup for license file read
        void setalicfiledata()
        {
            // Applies the embedded Aspose.Email license.
            string lic = "PExpY2Vuc2U+DQogIDxEYXRhPg0KICAgIDxQcm9kdWN0cz4NCiAgICAgIDxQcm9kdWN0Pkd0YUVtYWlsPC9Qcm9kdWN0Pg0KICAgIDwvUHJvZHVjdHM+DQogICAgPEVkaXRpb25UeXBlPkVudGVycHJpc2U8L0VkaXRpb25UeXBlPg0KICAgIDxTdWJzY3JpcHRpb25FeHBpcnk+MjAyMDEyMjM8L1N1YnNjcmlwdGlvbkV4cGlyeT4NCiAgICA8U2VyaWFsTnVtYmVyPjNkZWE4NTI3LTEwMGItNDUxOS1hMDRhLWEzNzQ2MzBlNWNmMzwvU2VyaWFsTnVtYmVyPg0KICA8L0RhdGE+DQogIDxTaWduYXR1cmU+ZmFFRllJOHN1RmpQS1NmQnN2VnRMOEY5Z043dTcvQTZ4N1RpYWNvZEtnMFg1aithODF4WVc2QnNvMldsYXFxQkVDRWZ2K09BSk9DaklHTVJ3d2cwSWt3UU5OQUkwbDdod2JacERydWdKelFiSlBZMEhUSUV0MXF5eXRCZ1p5VUI3Z21QQ0lBVHpLNytILzYwNm5ZWmFSRlFUUDE1dDF3RlNMeHZjbUxuY0k9PC9TaWduYXR1cmU+DQo8L0xpY2Vuc2U+";
            // Base64 is decoded to bytes, turned into a UTF-8 string and encoded back to UTF-8
            // bytes, so the stream holds that UTF-8 text.
            var licByts = Convert.FromBase64String(lic);
            string encodedString1 = System.Text.Encoding.UTF8.GetString(licByts);
            var licBytes = System.Text.Encoding.UTF8.GetBytes(encodedString1);
            using (var stream = new MemoryStream(licBytes))
            { 
                var license = new Aspose.Email.License();
                // License.SetLicense reads the license from the stream, and the using block
                // disposes the stream right after.
                license.SetLicense(stream);
            }
        }

        /// <summary>
        /// Returns a new array in which each byte is XORed with iValue, and the input array is left
        /// alone. For example, 0x41 with 0x20 gives 0x61, and applying the same value again
        /// restores 0x41. An iValue outside 0..255 can give a result Convert.ToByte rejects with
        /// OverflowException: 0 ^ 256 is 256, and any negative iValue gives a negative result. A
        /// null array throws.
        /// </summary>
        public byte[] GetBytes(byte[] szData, int iValue)
        {
            byte[] szNewData = new byte[szData.Length];
            for (int i = 0; i < szData.Length; i++)
            {
                szNewData[i] = Convert.ToByte(szData[i] ^ iValue);
            }
            return szNewData;
        }
        
        //sp* Clears the form wen you click close button.
        private void Close_Form()
        {
            // Resets every run control and the run state. Each job method calls it when it
            // finishes, and the viewer handlers call it through ClearForm. Off the UI thread it
            // re-runs itself through Invoke. Any exception is swallowed, so a failure partway
            // through leaves the remaining controls as they were.
            try
            {
                
                if (!this.lblProgress.InvokeRequired)
                {
                    fileGridView.Clear();

                    bool blnCheck = this.btnBrowse.Focus();

                    this.lblProgress.Text = string.Empty;
                    this.txtDestinationDirectory.Text = string.Empty;

                    this.pbLockHashFile.Value = 0;
                    this.pbLockHashFile.Visible = false;

                    this.lblLockedFile.Visible = false;
                    this.pbExportProgress.Visible = false;
                    this.lblConversionStatus.Visible = false;

                    this.btnLockHashFile.Text = string.Empty;
                    this.btnBrowse.Text = string.Empty;
                    this.lblProgress_Copy.Text = string.Empty;
                    // startBtn_Click reads this exact text as "no run active"; "Cancel" means a
                    // run is in progress.
                    this.btnStartConversion.Text = "Start Conversion";
                    // Clearing the flag keeps a cancel answered during the last run from stopping
                    // the next one.
                    blnCancelFlag = false;
                    this.cmbConversionType.Enabled = true;

                    // Conversion types 0, 5 and 11 keep the source selector disabled after a reset.
                    if (intFormChoice == 0 || intFormChoice == 5 || intFormChoice == 11)
                        this.cmbSourceType.Enabled = false;
                    else
                        this.cmbSourceType.Enabled = true;

                    this.txtDestinationDirectory.Enabled = true;

                    this.browseBtn.Enabled = true;

                    // Dropping the converter, zeroing the count and forgetting what was not
                    // converted lets the next run start from a clean state.
                    converter = null;
                    Imported_Count = 0;
                    lstNotConverted.Clear();
                }
                else
                {
                    frmMainControl.CloseForm d = new frmMainControl.CloseForm(this.Close_Form);
                    this.Invoke(d);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resets the form and always returns true.
        /// </summary>
        private bool ClearForm()
        {
            Close_Form();
            return true;
        }

        //S* Get only the file name from the path name.
        private string ExtractFileName(string strPath)
        {
            // Only "/" counts as a separator, so a path using "\" comes back whole. For example,
            // "a/b/c.eml" gives "c.eml", and "a/b/" gives an empty string. A null path throws.
            int num = strPath.LastIndexOf("/");
            if (num != -1)
            {
                string str = strPath.Substring(num + 1, (strPath.Length - num) - 1);
                return str;
            }
            return strPath;
        }

        //S* Returns only the path w/o the file name.
        private string ExtractFilePath(string strPath)
        {
            // For example, "a/b/c.eml" gives "a/b". A path with no "/" is returned unchanged
            // rather than as an empty string.
            int num = strPath.LastIndexOf("/");

            if (num != -1)
                return strPath.Substring(0, num);
            else
                return strPath;
        }

        //S* Makes the first letter capital rest lower.
        private string FirstLetterUpperCase(string strString)
        {
            // Lowercasing first matters because ToTitleCase leaves all-caps words as they are.
            // Every word is capitalised, not just the first: "HELLO WORLD" becomes "Hello World".
            // The rules of the current culture apply.
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(strString.ToLower());
        }

        //S* Click event for content log.
        private void lblLogContents_Click(object sender, EventArgs e)
        {
            // strTaskContent is passed to Notepad as its command-line argument. WaitForExit blocks
            // the UI thread until Notepad closes, and then the form resets.
            Process p = Process.Start("notepad.exe", strTaskContent);
            p.WaitForExit();
            ClearForm();
        }
        
        //sp* Function to exit the program.
        private void cancelBtn_Closing(object sender, FormClosingEventArgs e)
        {
            // Any answer other than Yes sets e.Cancel and keeps the window open.
            string message = "Do you want to close the software?";
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            DialogResult result = MessageBox.Show(message, strMessageBoxCaption, buttons, MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void cancel_Closing(object sender, CancelEventArgs e)
        {
        }

        //S* Destination folder is clicked.
        private void destBrowseBtn_Click(object sender, EventArgs e)
        {
            // Type 0 picks an output .pst file with the save dialog; every other type picks a
            // folder.
            if (intFormChoice != 0)
            {
                // The box is cleared before the dialog opens. If the dialog is cancelled, the box
                // stays empty, which startBtn_Click rejects with the output-folder warning, and
                // strConversionFormat keeps its earlier value.
                this.txtDestinationDirectory.Text = string.Empty;

                folderBrowserDialog4.SelectedPath = string.Empty;
                if (folderBrowserDialog4.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The HH field is the 24-hour clock.
                string strDate = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
                string strPath = folderBrowserDialog4.SelectedPath.Replace('/', '\\');
                // For example, picking "C:\Out" gives "C:\Out\TAKE_OUT_OUTPUT_" followed by the
                // current time in the format above. Each pick therefore gets a fresh folder.
                strPath = strPath + "\\TAKE_OUT_OUTPUT_" + strDate;

                // The folder is created as soon as it is picked, even if no conversion is ever
                // started. CreateDirectory doesn't fail when the folder already exists.
                DirectoryInfo di = Directory.CreateDirectory(strPath);

                this.txtDestinationDirectory.Text = strPath;

                strConversionFormat = "csv";
            }
            else
            {
                this.txtDestinationDirectory.Text = string.Empty;

                DateTime current = DateTime.Now;
                string strDate = current.ToString("yyyy_MM_dd_HH_mm_ss");
                string strFileName = "OutputFile" + strDate;

                // The save dialog suggests "OutputFile" plus the timestamp as the file name.
                sfdOutputFile.FileName = strFileName;

                if (sfdOutputFile.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                this.txtDestinationDirectory.Text = sfdOutputFile.FileName.Replace('/', '\\');

                strConversionFormat = "pst";
            }
        }

        //S:This method will show the about dialog.
        private void helpMenuAbout_Click(object sender, EventArgs e)
        {
            DialogResult result = new About().ShowDialog();
        }

        //ss*Start conversion button event method.
        private void startBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The button text also serves as the run state; "Cancel" means a worker is
                // running.
                if (btnStartConversion.Text == "Cancel")
                {
                    // The worker is paused while the question is on screen and resumed afterwards,
                    // whatever the answer. The answer only reaches it through blnCancelFlag.
                    if (converter != null)
                        converter.Suspend();
                    
                    string message = "Do you want to cancel the current conversion?";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    DialogResult result = MessageBox.Show(message, strMessageBoxCaption, buttons, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                        blnCancelFlag = true;
                    else
                        blnCancelFlag = false;
                    
                    if (converter != null)
                        converter.Resume();
                }
                else
                {
                    // The bar's Maximum is the number of source files. The progress setters
                    // swallow any value above it.
                    this.pbExportProgress.Maximum = srcMboxFiles.Count;

                    if (srcMboxFiles.Count == 0)
                    {
                        string message = "File format not found!";
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        DialogResult result = MessageBox.Show(message, strMessageBoxCaption, buttons, MessageBoxIcon.Warning);

                        return;
                    }

                    if (this.txtDestinationDirectory.Text.Trim() != string.Empty)
                    {
                        if (strConversionFormat == "csv")
                        {
                            // Type-to-job map: 1 goes to AxisConversion, 2 and 3 to
                            // StartPSTConversion, 4 to StartMboxView, 5 to
                            // StartOutlook2013Conversion, 6 and 7 to StartEMLConversion, 8 to
                            // StartThunderbirdConversion and 9 to StartTwitterEMLConversion. Any
                            // other type leaves converter unchanged; after a Close_Form reset that
                            // is null, so the click does nothing and shows no message.
                            if (intFormChoice == 2 || intFormChoice == 3)
                                converter = new Thread(new ThreadStart(StartPSTConversion));
                            else if (intFormChoice == 1)
                                converter = new Thread(new ThreadStart(AxisConversion));
                            else if (intFormChoice == 4)
                                converter = new Thread(new ThreadStart(StartMboxView));
                            else if (intFormChoice == 5)
                                converter = new Thread(new ThreadStart(StartOutlook2013Conversion));
                            else if (intFormChoice == 6 || intFormChoice == 7)
                                converter = new Thread(new ThreadStart(StartEMLConversion));
                            else if (intFormChoice == 8)
                                converter = new Thread(new ThreadStart(StartThunderbirdConversion));
                            else if (intFormChoice == 9)
                                converter = new Thread(new ThreadStart(StartTwitterEMLConversion));

                            if (converter != null)
                            {
                                // Locking the destination and type controls keeps the job's inputs
                                // fixed while it runs. Close_Form unlocks them.
                                btnStartConversion.Text = "Cancel";
                                this.txtDestinationDirectory.Enabled = false;
                                this.browseBtn.Enabled = false;
                                this.cmbSourceType.Enabled = false;
                                this.cmbConversionType.Enabled = false;
                                converter.Start();
                            }
                        }
                        else if (strConversionFormat == "pst")
                        {
                            // The pst format always runs StartOutlookPSTConversion, whatever the
                            // conversion type is.
                            converter = new Thread(new ThreadStart(StartOutlookPSTConversion));

                            if (converter != null)
                            {
                                btnStartConversion.Text = "Cancel";
                                this.txtDestinationDirectory.Enabled = false;
                                this.browseBtn.Enabled = false;
                                this.cmbSourceType.Enabled = false;
                                this.cmbConversionType.Enabled = false;
                                converter.Start();
                            }
                        }
                    }
                    else
                    {
                        string message = "Please select the output folder!";
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        DialogResult result = MessageBox.Show(message, strMessageBoxCaption, buttons, MessageBoxIcon.Warning);

                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception while starting a run is shown to the user as its full text, stack
                // trace included.
                DialogResult aa = MessageBox.Show(ex.ToString());
            }
        }

        #region Conversion Threads
        // Each start runs the job whose number is the conversion type (INT_SAVING), then returns
        // the window to its ready state.
        private void StartOutlookPSTConversion()
        {
            CreatePST();
            Close_Form();
        }

        private void AxisConversion()
        {
            ExtractEmailsMode1();
            Close_Form();
        }

        private void StartPSTConversion()
        {
            // Type 2 runs ExtractEmailsMode2; any other type routed here, which from
            // startBtn_Click is 3, runs the second method.
            if (intFormChoice == 2)
                ExtractEmailsMode2();
            else
                c802b5d4d9c4bf333f70ee1faa8626479();
            Close_Form();
        }

        private void StartMboxView()
        {
            ccdb3aa6c9fdce8f7e9623ba1d5c8c624();
            Close_Form();
        }

        private void StartOutlook2013Conversion()
        {
            ExtractEmailsMode5();
            Close_Form();
        }

        private void StartEMLConversion()
        {
            // Type 6 runs the first method; any other type routed here, which from startBtn_Click
            // is 7, runs the second.
            if (intFormChoice == 6)
                fnc__41_f1_СreateFileSystemMbox2Csv();
            else
                fnc__44_f1_СreateFileSystemMbox2Doc();
            Close_Form();
        }

        private void StartThunderbirdConversion()
        {
            cdddfb341893d1a20d289b12a054efc7c();
            Close_Form();
        }

        private void StartTwitterEMLConversion()
        {
            fnc__35_f1_СreateFileSystemMbox2Tar();
            Close_Form();
        }
        #endregion

        //S* Opens the mailbox viewer for the task content.
        private void btnMboxViewer_Click(object sender, EventArgs e)
        {
            // The relative name is resolved against the current working directory. If the program
            // isn't there, the click does nothing. Otherwise the UI thread waits for the viewer to
            // close and then resets the form.
            if (File.Exists("mboxviewer.exe") == true)
            {
                Process p = Process.Start("mboxviewer.exe", strTaskContent);
                p.WaitForExit();
                bool blnStatus = ClearForm();
            }
        }

        //S* Asks to cancel the running conversion.
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Does the same suspend, ask and resume sequence as the Cancel branch of
            // startBtn_Click. It acts only while the button reads "Cancel".
            if (btnStartConversion.Text == "Cancel")
            {
                if (converter != null)
                    converter.Suspend();

                string message = "Do you want to cancel the current conversion?";
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result = MessageBox.Show(message, strMessageBoxCaption, buttons, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                    blnCancelFlag = true;
                else
                    blnCancelFlag = false;

                if (converter != null)
                    converter.Resume();
            }
        }

        private void cmbSourceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            intSourceChoice = cmbSourceType.SelectedIndex;
        }

        //S* Sets the default output location for the chosen conversion.
        private void cmbConversionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a type fills in a default destination on the Desktop, so a run can start
            // without browsing.
            this.txtDestinationDirectory.Text = "";
            intFormChoice = cmbConversionType.SelectedIndex;

            if (intFormChoice == 0)
            {
                cmbSourceType.Enabled = false;
                // For type 0 the box ends up as, for example, "...\Desktop\OutputFile" plus the
                // timestamp plus ".pst". The save dialog is primed with the same directory and
                // name.
                this.txtDestinationDirectory.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop).Replace('/', '\\');
                sfdOutputFile.InitialDirectory = this.txtDestinationDirectory.Text;
                strConversionFormat = "pst";

                DateTime current = DateTime.Now;
                string strDate = current.ToString("yyyy_MM_dd_HH_mm_ss");
                string strFileName = "OutputFile" + strDate;

                sfdOutputFile.FileName = strFileName;
                // Type 0 returns here with a full .pst file path, and the source selector stays
                // disabled.
                this.txtDestinationDirectory.Text = this.txtDestinationDirectory.Text + "\\" + strFileName + ".pst";
                return;
            }

            // Types 5 and 11 disable the source selector, as Close_Form does, and every other type
            // enables it.
            if (intFormChoice == 5 || intFormChoice == 11)
                cmbSourceType.Enabled = false;
            else
                cmbSourceType.Enabled = true;

            string strCurrentDate = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
            string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop).Replace('/', '\\');
            // Unlike destBrowseBtn_Click, this only builds the folder path. The folder is not
            // created here.
            strPath = strPath + "\\TAKE_OUT_OUTPUT_" + strCurrentDate;

            this.txtDestinationDirectory.Text = strPath;
            strConversionFormat = "csv";
        }

        private void dgvMailFileList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

    }
}
