/*
 * Runs an extraction pass over the files in srcMboxFiles, in three methods that match step for
 * step except for the mode number (1, 2 or 5) each hands to the readers it calls. A file whose
 * name ends in .csv goes to ReadFolderStructureCsv. Any other file is probed with Aspose.Email's
 * MboxrdStorageReader: if a first message is read it goes to ReadFolderStructure, and if not it
 * goes to ReadMaildirFolderStructure. Before that hand-off, the file's path below
 * strSourceDirectory is rebuilt as folders under the output root, which is the Text of
 * ce871f348bf70fed79fdcae045246e7ae. Form fields carry the shared state: blStop ends the loop,
 * blDemo with DemoTotalMailExported caps CSV work, lstNotConverted collects per-file failures, and
 * c99dc12afc6cc512496aa14ef5dae8036 holds the current file's name.
 */
using Aspose.Email;
using Aspose.Email.Storage.Mbox;
using NReco.PdfGenerator;
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Windows.Forms;

namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        // The stop flag, the demo count and the after-run steps under the names these jobs use.
        bool c8bd5b4eb8e61c4214f03cad99e5a2d34 { get { return blStop; } set { blStop = value; } }
        int cf19f7aa3797345e7d4fdedd1c604fbad { get { return DemoTotalMailExported; } set { DemoTotalMailExported = value; } }
        // The name of the file being converted.
        string c99dc12afc6cc512496aa14ef5dae8036 = string.Empty;

        /// <summary>
        /// Called once per run, after the file loop and before the summary box. Its only step is
        /// DeleteMmapAndSwapFiles.
        /// </summary>
        private void SaveIntoLogFile()
        {
            DeleteMmapAndSwapFiles();
        }

        /// <summary>
        /// Returns whatever LookoutAppPath gives for the path. Each run passes it the trimmed
        /// output root and starts the result with Process.Start, ignoring any failure.
        /// </summary>
        private string TakeFilePath(string strOutputPath)
        {
            return LookoutAppPath(strOutputPath);
        }

        /// <summary>
        /// Mode 2 pass. Walks srcMboxFiles in order and passes 2 as the mode to whichever reader it
        /// picks. Nothing is returned: results appear as folders under the output root, as entries
        /// in lstNotConverted and in the closing dialogs.
        /// </summary>
        private void ExtractEmailsMode2() //extract emails
        {
            try
            {
                // Each file path must start with strSourceDirectory plus one separator, because
                // Substring(inSubLen + 1) cuts that prefix off. A path shorter than that throws,
                // and the per-file catch records it.
                int inSubLen = strSourceDirectory.Length;

                for (Int32 i = 0; i < srcMboxFiles.Count; i++)
                {
                    // A failure on one file is caught and the loop moves on. One bad file does
                    // not end the run, and the summary names it.
                    try
                    {
                        string srcFile = srcMboxFiles[i].ToString();
                        // A file whose name ends in ".csv", in any case, takes this branch.
                        if (srcFile.ToLower().EndsWith(".csv"))
                        {
                            // Checked before each CSV file. The break leaves the whole for loop,
                            // so no later file of any kind is handled and the summary opens with
                            // Cancel.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34)
                                break;
                            // In a demo run, the loop ends at a CSV entry once the shared count is
                            // 5 or more. The count is only read in this method.
                            if (blDemo && cf19f7aa3797345e7d4fdedd1c604fbad >= 5)
                                break;

                            string strToFolder;

                            int index;

                            strToFolder = string.Empty;
                            // The text after the last backslash, extension included, becomes the
                            // shown file name. A path with no backslash leaves the name field as
                            // it was.
                            index = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                strToFolder = srcMboxFiles[i].ToString().Substring(index + 1);
                                c99dc12afc6cc512496aa14ef5dae8036 = strToFolder;
                                index = strToFolder.ToString().LastIndexOf('.');
                                if (index != -1)
                                    strToFolder = strToFolder.ToString().Substring(0, index);
                            }
                            string strSourceName = string.Empty;
                            // The output folder is the output root plus the last segment of
                            // strSourceDirectory. For example, source C:\In\Box with root D:\Out
                            // gives D:\Out\Box. A source with no backslash sends output straight
                            // into the root.
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                strSourceName = strSourceDirectory.ToString().Substring(index + 1);
                                strToFolder = strSourceName;
                                // A failure to create this first folder is swallowed, and the run
                                // goes on with the path as built.
                                try
                                {
                                    strToFolder = ce871f348bf70fed79fdcae045246e7ae.Text + "\\" + strToFolder;
                                    if (!Directory.Exists(strToFolder))
                                    {
                                        var dir = Directory.CreateDirectory(strToFolder);
                                    }
                                }
                                catch { }
                            }
                            else
                                strToFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            // Path below the source root. For source C:\In\Box and file
                            // C:\In\Box\Work\Q1\data.csv this is Work\Q1\data.csv.
                            string strToDir = srcMboxFiles[i].ToString().Substring(inSubLen + 1);
                            // Serves only as the loop's entry test: if strSourceDirectory has no
                            // backslash, no subfolders are mirrored.
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            
                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    // Each pass peels one leading folder off strToDir and appends
                                    // it. The loop ends when no backslash is left, so the file
                                    // name never becomes a folder. Traced: Work\Q1\data.csv adds
                                    // Work, then Q1, then stops at data.csv.
                                    index = strToDir.IndexOf('\\');
                                    if (index == -1)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        string strTempDir = strToDir.Substring(0, index);
                                        // Both arms append the same segment, and CreateDirectory
                                        // runs only when the folder is missing. An error here is
                                        // not swallowed, so the file lands in lstNotConverted.
                                        if (!Directory.Exists(strToFolder + "\\" + strTempDir))
                                        {
                                            strToFolder = strToFolder + "\\" + strTempDir;
                                            var dir = Directory.CreateDirectory(strToFolder);
                                        }
                                        else
                                            strToFolder = strToFolder + "\\" + strTempDir;

                                        strToDir = strToDir.Remove(0, index + 1);
                                    }
                                }
                            }

                            // The CSV reader gets the file index, mode 2, the mirrored parent
                            // folder and the full source path.
                            ReadFolderStructureCsv(i, 2, null, strToFolder, srcMboxFiles[i].ToString(), String.Empty);
                        }
                        else
                        {
                            // Starts true, so a probe that throws leaves the file on the mbox
                            // path.
                            bool blIsMBox = true;
                            FileStream fsProbe = null;
                            try
                            {
                                // The probe opens the file read-only and tries to read one
                                // message. Only a null first message marks the file as not mbox.
                                fsProbe = new FileStream(srcMboxFiles[i].ToString(), FileMode.Open, FileAccess.Read);
                                MboxrdStorageReader reader = new MboxrdStorageReader(fsProbe, false);
                                Aspose.Email.MailMessage firstMessage = reader.ReadNextMessage();
                                if (firstMessage == null)
                                    blIsMBox = false;
                                reader.Dispose();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // The probe's stream is closed whether or not the read worked,
                                // before the file is opened again for the real pass.
                                if (fsProbe != null) fsProbe.Close();
                            }

                            // For non-CSV files the stop flag is tested after the probe, before
                            // any folder is made.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34)
                                break;

                            string strFileName;
                            string strDisplayName;
                            string strOutFolder;

                            int index;

                            strFileName = string.Empty;
                            index = srcMboxFiles[i].ToString().LastIndexOf('\\');

                            if (index != -1)
                            {
                                strFileName = srcMboxFiles[i].ToString().Substring(index + 1);
                                strDisplayName = strFileName;
                                // Names over 40 characters keep their last 40, with ... in front.
                                // For example, a 52-character name loses its first 12 and shows as
                                // 43 characters.
                                if (strDisplayName.Length > 40)
                                {
                                    strDisplayName = strDisplayName.Remove(0, strDisplayName.Length - 40);
                                    strDisplayName = "..." + strDisplayName;
                                }
                                c99dc12afc6cc512496aa14ef5dae8036 = strDisplayName;
                                index = strFileName.ToString().LastIndexOf('.');
                                if (index != -1)
                                    strFileName = strFileName.ToString().Substring(0, index);
                            }
                            strOutFolder = string.Empty;
                            string strSourceName = string.Empty;
                            // The output folder comes from the last segment of the source root,
                            // with .fcs text stripped. For example, source C:\In\Arch.fcs with
                            // root D:\Out gives D:\Out\Arch.
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                strSourceName = strSourceDirectory.ToString().Substring(index + 1);
                                if (strSourceName.Length > 4)
                                {
                                    string strExtension = strSourceName.Substring(strSourceName.Length - 4, 4);
                                    if (strExtension == ".fcs")
                                        strSourceName = strSourceName.Replace(".fcs", "");
                                }
                                strOutFolder = strSourceName;
                                try
                                {
                                    strOutFolder = ce871f348bf70fed79fdcae045246e7ae.Text + "\\" + strOutFolder;
                                    if (!Directory.Exists(strOutFolder))
                                        Directory.CreateDirectory(strOutFolder);
                                }
                                catch
                                {
                                }
                            }
                            else
                                strOutFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            // Relative path of the file, with .fcs stripped by the same
                            // four-character test.
                            string strToDir = srcMboxFiles[i].ToString().Substring(inSubLen + 1);
                            if (strToDir.Length > 4)
                            {
                                string strExtension = strToDir.Substring(strToDir.Length - 4, 4);
                                if (strExtension == ".fcs")
                                    strToDir = strToDir.Replace(".fcs", "");
                            }

                            // Entry test for the folder loop. If the source root has no backslash,
                            // the file path's own backslash is used instead, so nesting can still
                            // be mirrored.
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index == -1)
                                index = srcMboxFiles[i].ToString().LastIndexOf('\\');

                            // Forward slashes become backslashes, so both kinds of separator split
                            // folders.
                            strToDir = strToDir.Replace(@"/", @"\");

                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    // Trace for Work\Inbox.mbox under D:\Out\Box: the first pass
                                    // adds Work. The second pass finds no backslash and goes to
                                    // the last-segment branch.
                                    index = strToDir.IndexOf('\\');
                                    if (index != -1)
                                    {
                                        string strTempDir = strToDir.Substring(0, index);
                                        if (!Directory.Exists(strOutFolder + "\\" + strTempDir))
                                        {
                                            strOutFolder = strOutFolder + "\\" + strTempDir;
                                            Directory.CreateDirectory(strOutFolder);
                                        }
                                        else
                                            strOutFolder = strOutFolder + "\\" + strTempDir;

                                        strToDir = strToDir.Remove(0, index + 1);
                                    }
                                    else
                                    {
                                        // The last segment is the file name with its extension
                                        // kept. For mbox it becomes its own folder, for example
                                        // D:\Out\Box\Work\Inbox.mbox, created if missing. For
                                        // other files the loop stops and output goes to the parent
                                        // folder.
                                        string strTempDir = strToDir;
                                        if (blIsMBox)
                                        {
                                            if (!Directory.Exists(strOutFolder + "\\" + strTempDir))
                                            {
                                                strOutFolder = strOutFolder + "\\" + strTempDir;
                                                var dir = Directory.CreateDirectory(strOutFolder);
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                        strOutFolder = strOutFolder + "\\" + strTempDir;
                                        break;
                                    }
                                }
                            }

                            if (!blIsMBox)
                            {
                                // The Maildir-style reader gets the file index, mode 2, the folder
                                // built above and the source path.
                                ReadMaildirFolderStructure(i, 2, null, strOutFolder, srcMboxFiles[i].ToString(), String.Empty);
                            }
                            else
                            {
                                FileStream fs = new FileStream(srcMboxFiles[i].ToString(), FileMode.Open, FileAccess.Read);
                                BinaryReader reader = new BinaryReader(fs);
                                // The FileStream, the BinaryReader and msgReader share one stream
                                // and so one read position. The stream is closed once
                                // ReadFolderStructure returns or throws.
                                MboxrdStorageReader msgReader = new MboxrdStorageReader(fs, false);
                                try
                                {
                                    // The message reader, the raw stream and its BinaryReader are
                                    // all handed over. The stream is opened once for each mbox
                                    // file.
                                    ReadFolderStructure(2,msgReader, null, strOutFolder, srcMboxFiles[i].ToString(), String.Empty, fs, reader);
                                }
                                finally
                                {
                                    fs.Close();
                                    msgReader.Dispose();
                                }
                            }
                        }
                    }
                    catch (Exception ex) { lstNotConverted.Add(srcMboxFiles[i] + " : " + ex.Message); }
                }

                string strMsg;

                // Cancel is reported whenever blStop is set, whether it cut the loop short or was
                // set while the last file was being read.
                if (c8bd5b4eb8e61c4214f03cad99e5a2d34)
                    strMsg = "Cancel";
                else
                    strMsg = "Process completed.";

                strMsg = strMsg + "\n\nOutput Directory: " + ce871f348bf70fed79fdcae045246e7ae.Text.Trim();
                // Adds the text that NotConvertedText builds with the two separators given.
                strMsg = strMsg + NotConvertedText("\n\n", "\n");

                // The untrimmed root is kept for the Explorer step. The message and TakeFilePath
                // use the trimmed text.
                string OutPutPath = ce871f348bf70fed79fdcae045246e7ae.Text;

                // Runs before any dialog, so it completes even while the summary box stays open.
                SaveIntoLogFile();

                // Modal: the steps below wait until it is closed. Its result is not read.
                DialogResult result = TopMostMessageBox.Show(strMsg, strMessageBoxCaption);

                // Demo runs show a second box after the summary. Its result is not read either.
                if (blDemo)
                {
                    strMsg = "Do not want to extract email?";
                    DialogResult result1 = TopMostMessageBox.Show(strMsg, strMessageBoxCaption);
                }
                // Explorer starts only if the output root exists. This call sits outside the inner
                // try, so a failure here jumps to the outer catch and skips the last step.
                if (Directory.Exists(OutPutPath))
                {
                    
                    Process.Start("explorer.exe", OutPutPath);
                }

                try
                {
                    // Any failure to start this path is ignored.
                    Process.Start(TakeFilePath(ce871f348bf70fed79fdcae045246e7ae.Text.Trim())); 
                }
                catch { }
            }
            catch (Exception ex)
            {
                // Errors outside the per-file catch, such as those from the dialogs or from
                // Explorer, end in a plain message box.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Mode 1 pass: the same routing, folder mirroring and closing steps as ExtractEmailsMode2,
        /// with 1 handed to each reader.
        /// </summary>
        private void ExtractEmailsMode1() //extract emails
        {

            try
            {
                // Computed once for the whole list. Every file is expected to lie under
                // strSourceDirectory.
                int inSubLen = strSourceDirectory.Length;
                
                for (Int32 i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        string srcFile = srcMboxFiles[i].ToString();
                        if (srcFile.ToLower().EndsWith(".csv"))
                        {
                            // Stop check for CSV entries, made before any folder work for the
                            // file.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34)
                                break;
                            // Demo cap: a count of 5 or more ends the whole loop when a CSV entry
                            // is reached.
                            if (blDemo && cf19f7aa3797345e7d4fdedd1c604fbad >= 5)
                                break;

                            string strToFolder;

                            int index;

                            strToFolder = string.Empty;
                            index = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                strToFolder = srcMboxFiles[i].ToString().Substring(index + 1);
                                // For CSV entries the name field holds the bare file name. No
                                // 40-character cut is applied on this branch.
                                c99dc12afc6cc512496aa14ef5dae8036 = strToFolder;
                                index = strToFolder.ToString().LastIndexOf('.');
                                if (index != -1)
                                    strToFolder = strToFolder.ToString().Substring(0, index);
                            }
                            string strSourceName = string.Empty;
                            // A source root without a backslash sends CSV output into the output
                            // root, with no source-named folder.
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                strSourceName = strSourceDirectory.ToString().Substring(index + 1);
                                strToFolder = strSourceName;
                                try
                                {

                                    strToFolder = ce871f348bf70fed79fdcae045246e7ae.Text + "\\" + strToFolder;
                                    if (!Directory.Exists(strToFolder))
                                    {
                                        var dir = Directory.CreateDirectory(strToFolder);
                                    }
                                }
                                catch { }
                            }
                            else
                                strToFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            // Example: source C:\In\Box, file C:\In\Box\a\b.csv and root D:\Out
                            // give D:\Out\Box\a as the CSV output folder.
                            string strToDir = srcMboxFiles[i].ToString().Substring(inSubLen + 1);
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    index = strToDir.IndexOf('\\');
                                    if (index == -1)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        string strTempDir = strToDir.Substring(0, index);
                                        if (!Directory.Exists(strToFolder + "\\" + strTempDir))
                                        {
                                            strToFolder = strToFolder + "\\" + strTempDir;
                                            var dir = Directory.CreateDirectory(strToFolder);
                                        }
                                        else
                                            strToFolder = strToFolder + "\\" + strTempDir;

                                        strToDir = strToDir.Remove(0, index + 1);
                                    }
                                }
                            }
                            
                            // Mode 1 for the CSV reader.
                            ReadFolderStructureCsv(i, 1, null, strToFolder, srcMboxFiles[i].ToString(), String.Empty);
                        }
                        else
                        {
                            // Detection is by content, not by extension: any non-CSV file whose
                            // first message reads is treated as mbox.
                            bool blIsMBox = true;
                            FileStream fsProbe = null;
                            try
                            {
                                fsProbe = new FileStream(srcMboxFiles[i].ToString(), FileMode.Open, FileAccess.Read);
                                MboxrdStorageReader reader = new MboxrdStorageReader(fsProbe, false);
                                Aspose.Email.MailMessage firstMessage = reader.ReadNextMessage();
                                if (firstMessage == null)
                                    blIsMBox = false;
                                reader.Dispose();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                if (fsProbe != null) fsProbe.Close();
                            }

                            // A stop requested during the probe takes effect here.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34)
                                break;

                            string strFileName;
                            string strDisplayName;
                            string strOutFolder;

                            int index;

                            strFileName = string.Empty;
                            index = srcMboxFiles[i].ToString().LastIndexOf('\\');

                            if (index != -1)
                            {
                                strFileName = srcMboxFiles[i].ToString().Substring(index + 1);
                                strDisplayName = strFileName;
                                // Example: a 45-character name shows as ... followed by its last
                                // 40 characters.
                                if (strDisplayName.Length > 40)
                                {
                                    strDisplayName = strDisplayName.Remove(0, strDisplayName.Length - 40);
                                    strDisplayName = "..." + strDisplayName;
                                }
                                c99dc12afc6cc512496aa14ef5dae8036 = strDisplayName;
                                index = strFileName.ToString().LastIndexOf('.');
                                if (index != -1)
                                    strFileName = strFileName.ToString().Substring(0, index);
                            }
                            strOutFolder = string.Empty;
                            string strSourceName = string.Empty;
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                strSourceName = strSourceDirectory.ToString().Substring(index + 1);
                                // The .fcs test is case-sensitive and needs more than four
                                // characters, so a name that is only .fcs is kept as it is.
                                if (strSourceName.Length > 4)
                                {
                                    string strExtension = strSourceName.Substring(strSourceName.Length - 4, 4);
                                    if (strExtension == ".fcs")
                                        strSourceName = strSourceName.Replace(".fcs", "");
                                }
                                strOutFolder = strSourceName;
                                try
                                {
                                    strOutFolder = ce871f348bf70fed79fdcae045246e7ae.Text + "\\" + strOutFolder;
                                    if (!Directory.Exists(strOutFolder))
                                        Directory.CreateDirectory(strOutFolder);
                                }
                                catch
                                {
                                }
                            }
                            else
                                strOutFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            // The part after the source root and its separator. A file directly in
                            // the root yields just its name, so the loop below adds at most that
                            // one segment.
                            string strToDir = srcMboxFiles[i].ToString().Substring(inSubLen + 1);
                            if (strToDir.Length > 4)
                            {
                                string strExtension = strToDir.Substring(strToDir.Length - 4, 4);
                                if (strExtension == ".fcs")
                                    strToDir = strToDir.Replace(".fcs", "");
                            }

                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index == -1)
                                index = srcMboxFiles[i].ToString().LastIndexOf('\\');

                            // Without this step, a forward-slash path would reach the last-segment
                            // branch as one single name.
                            strToDir = strToDir.Replace(@"/", @"\");

                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    // An intermediate folder that already exists is reused, not
                                    // created again.
                                    index = strToDir.IndexOf('\\');
                                    if (index != -1)
                                    {
                                        string strTempDir = strToDir.Substring(0, index);
                                        if (!Directory.Exists(strOutFolder + "\\" + strTempDir))
                                        {
                                            strOutFolder = strOutFolder + "\\" + strTempDir;
                                            Directory.CreateDirectory(strOutFolder);
                                        }
                                        else
                                            strOutFolder = strOutFolder + "\\" + strTempDir;

                                        strToDir = strToDir.Remove(0, index + 1);
                                    }
                                    else
                                    {
                                        string strTempDir = strToDir;
                                        // An mbox file whose folder already exists falls through
                                        // to the append after this block, so both cases end inside
                                        // that folder.
                                        if (blIsMBox)
                                        {
                                            if (!Directory.Exists(strOutFolder + "\\" + strTempDir))
                                            {
                                                strOutFolder = strOutFolder + "\\" + strTempDir;
                                                var dir = Directory.CreateDirectory(strOutFolder);
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                        strOutFolder = strOutFolder + "\\" + strTempDir;
                                        break;
                                    }
                                }
                            }

                            // Mode 1 for the Maildir-style reader. It receives the parent folder,
                            // because the last segment was not appended for non-mbox files.
                            if (!blIsMBox)
                            {
                                ReadMaildirFolderStructure(i, 1, null, strOutFolder, srcMboxFiles[i].ToString(), String.Empty);
                            }
                            else
                            {
                                // One stream serves both readers, and it is closed once
                                // ReadFolderStructure returns or throws.
                                FileStream fs = new FileStream(srcMboxFiles[i].ToString(), FileMode.Open, FileAccess.Read);
                                BinaryReader reader = new BinaryReader(fs);
                                MboxrdStorageReader msgReader = new MboxrdStorageReader(fs, false);
                                try
                                {
                                    // Mode 1 for the mbox reader. fs.Close and msgReader.Dispose
                                    // run even if it throws, and the exception then reaches the
                                    // per-file catch.
                                    ReadFolderStructure(1, msgReader, null, strOutFolder, srcMboxFiles[i].ToString(), String.Empty, fs, reader);
                                }
                                finally
                                {
                                    fs.Close();
                                    msgReader.Dispose();
                                }
                            }
                        }
                    }
                    catch (Exception ex) { lstNotConverted.Add(srcMboxFiles[i] + " : " + ex.Message); }
                }

                string strMsg;

                // The flag is read once more after the loop to choose the summary wording.
                if (c8bd5b4eb8e61c4214f03cad99e5a2d34)
                    strMsg = "Cancel";
                else
                    strMsg = "Process completed.";

                strMsg = strMsg + "\n\nOutput Directory: " + ce871f348bf70fed79fdcae045246e7ae.Text.Trim();
                // Failed files, if any, follow the output directory line.
                strMsg = strMsg + NotConvertedText("\n\n", "\n");

                string OutPutPath = ce871f348bf70fed79fdcae045246e7ae.Text;

                // The cleanup step runs before the dialogs for every run, completed or cancelled.
                SaveIntoLogFile();

                DialogResult result = TopMostMessageBox.Show(strMsg, strMessageBoxCaption);

                // The second box appears only in demo mode, after the summary is closed.
                if (blDemo)
                {
                    strMsg = "Do not want to extract email?";
                    DialogResult result1 = TopMostMessageBox.Show(strMsg, strMessageBoxCaption);
                }
                if (Directory.Exists(OutPutPath))
                {
                    // Explorer gets the untrimmed root, the same text the Directory.Exists check
                    // just tested.
                    Process.Start("explorer.exe", OutPutPath);
                }

                try
                {
                    // Swallowed failure: the run ends quietly if this start does not work.
                    Process.Start(TakeFilePath(ce871f348bf70fed79fdcae045246e7ae.Text.Trim()));
                }
                catch { }
            }
            catch (Exception ex)
            {
                // Errors outside the per-file catch end here, after some closing steps may already
                // have run.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Mode 5 pass, matching ExtractEmailsMode1 step for step except for the 5 handed to each
        /// reader.
        /// </summary>
        private void ExtractEmailsMode5() //extract emails
        {
            try
            {
                // The prefix length used to cut every file path down to its part below the source
                // root.
                int inSubLen = strSourceDirectory.Length;
                
                for (Int32 i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        string srcFile = srcMboxFiles[i].ToString();
                        if (srcFile.ToLower().EndsWith(".csv"))
                        {
                            // Stop check for CSV entries. Breaking here skips every remaining file
                            // and goes to the summary.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34)
                                break;
                            // Demo cap on CSV entries: the loop ends once the shared count reaches
                            // 5.
                            if (blDemo && cf19f7aa3797345e7d4fdedd1c604fbad >= 5)
                                break;

                            string strToFolder;

                            int index;

                            strToFolder = string.Empty;
                            index = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                strToFolder = srcMboxFiles[i].ToString().Substring(index + 1);
                                // The name field takes the full file name with its extension for
                                // CSV entries.
                                c99dc12afc6cc512496aa14ef5dae8036 = strToFolder;
                                index = strToFolder.ToString().LastIndexOf('.');
                                if (index != -1)
                                    strToFolder = strToFolder.ToString().Substring(0, index);
                            }
                            string strSourceName = string.Empty;
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                // The root folder is named after the last segment of the source
                                // root, with no .fcs stripping on this branch.
                                strSourceName = strSourceDirectory.ToString().Substring(index + 1);
                                strToFolder = strSourceName;
                                try
                                {

                                    strToFolder = ce871f348bf70fed79fdcae045246e7ae.Text + "\\" + strToFolder;
                                    if (!Directory.Exists(strToFolder))
                                    {
                                        var dir = Directory.CreateDirectory(strToFolder);
                                    }
                                }
                                catch { }
                            }
                            else
                                strToFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            string strToDir = srcMboxFiles[i].ToString().Substring(inSubLen + 1);
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    // Example: Work\Q1\data.csv mirrors Work and then Q1, and
                                    // stops at data.csv.
                                    index = strToDir.IndexOf('\\');
                                    if (index == -1)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        string strTempDir = strToDir.Substring(0, index);
                                        if (!Directory.Exists(strToFolder + "\\" + strTempDir))
                                        {
                                            strToFolder = strToFolder + "\\" + strTempDir;
                                            var dir = Directory.CreateDirectory(strToFolder);
                                        }
                                        else
                                            strToFolder = strToFolder + "\\" + strTempDir;

                                        strToDir = strToDir.Remove(0, index + 1);
                                    }
                                }
                            }

                            // Mode 5 for the CSV reader, with the mirrored parent folder as the
                            // target.
                            ReadFolderStructureCsv(i, 5, null, strToFolder, srcMboxFiles[i].ToString(), String.Empty);
                        }
                        else
                        {
                            bool blIsMBox = true;
                            FileStream fsProbe = null;
                            try
                            {
                                // A null first message sends the file to the Maildir-style reader.
                                // A throw leaves it on the mbox path.
                                fsProbe = new FileStream(srcMboxFiles[i].ToString(), FileMode.Open, FileAccess.Read);
                                MboxrdStorageReader reader = new MboxrdStorageReader(fsProbe, false);
                                Aspose.Email.MailMessage firstMessage = reader.ReadNextMessage();
                                if (firstMessage == null)
                                    blIsMBox = false;
                                reader.Dispose();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                if (fsProbe != null) fsProbe.Close();
                            }

                            // Checked after the probe, so a stop during the probe skips this
                            // file's folder work and the rest of the list.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34)
                                break;

                            string strFileName;
                            string strDisplayName;
                            string strOutFolder;

                            int index;

                            strFileName = string.Empty;
                            index = srcMboxFiles[i].ToString().LastIndexOf('\\');

                            if (index != -1)
                            {
                                strFileName = srcMboxFiles[i].ToString().Substring(index + 1);
                                strDisplayName = strFileName;
                                if (strDisplayName.Length > 40)
                                {
                                    strDisplayName = strDisplayName.Remove(0, strDisplayName.Length - 40);
                                    strDisplayName = "..." + strDisplayName;
                                }
                                // Names longer than 40 characters are cut to their last 40, with
                                // ... in front.
                                c99dc12afc6cc512496aa14ef5dae8036 = strDisplayName;
                                index = strFileName.ToString().LastIndexOf('.');
                                if (index != -1)
                                    strFileName = strFileName.ToString().Substring(0, index);
                            }
                            strOutFolder = string.Empty;
                            string strSourceName = string.Empty;
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index != -1)
                            {
                                // For example, source D:\Src\Mail.fcs gives the folder Mail under
                                // the output root. A source named Mail.FCS keeps its full name.
                                strSourceName = strSourceDirectory.ToString().Substring(index + 1);
                                if (strSourceName.Length > 4)
                                {
                                    string strExtension = strSourceName.Substring(strSourceName.Length - 4, 4);
                                    if (strExtension == ".fcs")
                                        strSourceName = strSourceName.Replace(".fcs", "");
                                }
                                strOutFolder = strSourceName;
                                try
                                {
                                    strOutFolder = ce871f348bf70fed79fdcae045246e7ae.Text + "\\" + strOutFolder;
                                    if (!Directory.Exists(strOutFolder))
                                        Directory.CreateDirectory(strOutFolder);
                                }
                                catch
                                {
                                }
                            }
                            else
                                strOutFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            string strToDir = srcMboxFiles[i].ToString().Substring(inSubLen + 1);
                            if (strToDir.Length > 4)
                            {
                                string strExtension = strToDir.Substring(strToDir.Length - 4, 4);
                                if (strExtension == ".fcs")
                                    strToDir = strToDir.Replace(".fcs", "");
                            }

                            // When the source root has no backslash, the file path's backslash is
                            // the fallback entry test.
                            index = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (index == -1)
                                index = srcMboxFiles[i].ToString().LastIndexOf('\\');

                            strToDir = strToDir.Replace(@"/", @"\");

                            if (index != -1)
                            {
                                while (index != -1)
                                {
                                    // Each pass appends the segment before the first backslash and
                                    // removes it, together with the backslash, from strToDir.
                                    index = strToDir.IndexOf('\\');
                                    if (index != -1)
                                    {
                                        string strTempDir = strToDir.Substring(0, index);
                                        if (!Directory.Exists(strOutFolder + "\\" + strTempDir))
                                        {
                                            strOutFolder = strOutFolder + "\\" + strTempDir;
                                            Directory.CreateDirectory(strOutFolder);
                                        }
                                        else
                                            strOutFolder = strOutFolder + "\\" + strTempDir;

                                        strToDir = strToDir.Remove(0, index + 1);
                                    }
                                    else
                                    {
                                        // For an mbox file the file name, extension kept, becomes
                                        // the final folder. A non-mbox file stops at its parent.
                                        string strTempDir = strToDir;
                                        if (blIsMBox)
                                        {
                                            if (!Directory.Exists(strOutFolder + "\\" + strTempDir))
                                            {
                                                strOutFolder = strOutFolder + "\\" + strTempDir;
                                                var dir = Directory.CreateDirectory(strOutFolder);
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                        strOutFolder = strOutFolder + "\\" + strTempDir;
                                        break;
                                    }
                                }
                            }

                            if (!blIsMBox)
                            {
                                // Mode 5 for the Maildir-style reader.
                                ReadMaildirFolderStructure(i, 5, null, strOutFolder, srcMboxFiles[i].ToString(), String.Empty);
                            }
                            else
                            {
                                // One stream serves both readers, and it is closed once
                                // ReadFolderStructure returns or throws.
                                FileStream fs = new FileStream(srcMboxFiles[i].ToString(), FileMode.Open, FileAccess.Read);
                                BinaryReader reader = new BinaryReader(fs);
                                MboxrdStorageReader msgReader = new MboxrdStorageReader(fs, false);
                                try
                                {
                                    // Mode 5 for the mbox reader. The stream and the message
                                    // reader are released in the finally block either way.
                                    ReadFolderStructure(5, msgReader, null, strOutFolder, srcMboxFiles[i].ToString(), String.Empty, fs, reader);
                                }
                                finally
                                {
                                    fs.Close();
                                    msgReader.Dispose();
                                }
                            }
                        }
                    }
                    catch (Exception ex) { lstNotConverted.Add(srcMboxFiles[i] + " : " + ex.Message); }
                }

                string strMsg;

                // Cancel when blStop is set, otherwise Process completed.
                if (c8bd5b4eb8e61c4214f03cad99e5a2d34)
                    strMsg = "Cancel";
                else
                    strMsg = "Process completed.";

                strMsg = strMsg + "\n\nOutput Directory: " + ce871f348bf70fed79fdcae045246e7ae.Text.Trim();
                strMsg = strMsg + NotConvertedText("\n\n", "\n");

                string OutPutPath = ce871f348bf70fed79fdcae045246e7ae.Text;

                // Cleanup runs before the summary box appears.
                SaveIntoLogFile();

                DialogResult result = TopMostMessageBox.Show(strMsg, strMessageBoxCaption);

                if (blDemo)
                {
                    strMsg = "Do not want to extract email?";
                    DialogResult result1 = TopMostMessageBox.Show(strMsg, strMessageBoxCaption);
                }
                // Explorer starts only for an existing output root. A failure here goes to the
                // outer catch.
                if (Directory.Exists(OutPutPath))
                {
                    Process.Start("explorer.exe", OutPutPath);
                }

                try
                {
                    // The path from TakeFilePath is started last. Any failure is ignored.
                    Process.Start(TakeFilePath(ce871f348bf70fed79fdcae045246e7ae.Text.Trim()));
                }
                catch { }
              
            }
            catch (Exception ex)
            {
                // The message box result is stored but not read.
                DialogResult result11 = MessageBox.Show(ex.Message);  
            }
        }
    }
}
