/*
 * Converts each path in srcMboxFiles in turn by first rebuilding folders under the output folder
 * typed in ce871f348bf70fed79fdcae045246e7ae, then calling ReadFolderStructureCsv,
 * ReadMaildirFolderStructure or ReadFolderStructure with a fixed number: 8, 4 or 3, one per run
 * method. An entry ending in .csv goes to the CSV reader. Any other entry is probed with an
 * MboxrdStorageReader and is treated as maildir when no first message comes back. The three runs
 * share the cancel flag c8bd5b4eb8e61c4214f03cad99e5a2d34, the demo counter
 * cf19f7aa3797345e7d4fdedd1c604fbad, lstNotConverted for failed entries, and
 * c99dc12afc6cc512496aa14ef5dae8036, which each entry sets to its file name. After the loop a run
 * calls DeleteMmapAndSwapFiles, shows a summary, opens the output folder in Explorer and starts
 * the path LookoutAppPath returns. Only cdddfb3... starts and closes Word through UseOffice, and
 * only ccdb3aa... disposes the shared writer.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Storage.Mbox;

namespace QuadeRio
{
    public partial class frmMainControl : Form
    {
        /// <summary>
        /// Reads and writes the form's writer field, so every caller sees one shared
        /// MboxrdStorageWriter; ccdb3aa6c9fdce8f7e9623ba1d5c8c624 disposes it through this property
        /// and sets it back to null when its loop ends.
        /// </summary>
        MboxrdStorageWriter c3c7bedf21ab7cd5f71b85ba0891331a9 { get { return writer; } set { writer = value; } }

        /// <summary>
        /// Each run calls this once after its loop and before the summary box, so the files are
        /// deleted whether the run finished, was cancelled or had failed entries; it is skipped
        /// only when an exception reaches a run's outer catch, or when Word start-up returns 4 in
        /// cdddfb341893d1a20d289b12a054efc7c.
        /// </summary>
        void c11a7366068d1f92dd0b34889d1de00ea()
        {
            DeleteMmapAndSwapFiles();
        }

        /// <summary>
        /// Each run hands the returned path to Process.Start inside a try that ignores failure, so
        /// a path that can't be started does not affect the run's result.
        /// </summary>
        string c1cd433bbc679d1f0fc52c158c10d5705(string strOutputPath)
        {
            return LookoutAppPath(strOutputPath);
        }

        /// <summary>
        /// Runs the conversion with 8 passed to every reader and builds a folder tree that mirrors
        /// the source: the source's last folder name, then each subfolder with .sbd dropped, then
        /// one folder per mbox. It is the only run that starts Word through SautinSoft.UseOffice
        /// before the loop and closes it after.
        /// </summary>
        void cdddfb341893d1a20d289b12a054efc7c()
        {
            // Anything thrown outside the per-entry try, such as a failure while building the
            // summary or starting Explorer, lands in the outer catch at the end, which skips every
            // step after the failing one.
            try
            {
                try
                {
                    // If the UseOffice object can't be made, the failure is swallowed and the
                    // field keeps whatever it held before; the InitWord call below may then throw,
                    // and that is swallowed too, so the run still goes on.
                    c685cdd70e4a54198451d3327869dd425 = new SautinSoft.UseOffice();
                    c685cdd70e4a54198451d3327869dd425.Serial = "YOUR-USEOFFICE-SERIAL";
                }
                catch
                {
                }

                try
                {
                    // The result is compared to 4 only: that value alone ends the run at once
                    // after a message, with no entry converted, no file cleanup and no summary.
                    // Any other value, or an exception from InitWord, lets the loop start.
                    int iInitResult = c685cdd70e4a54198451d3327869dd425.InitWord();
                    if (iInitResult == 4)
                    {
                        string strInitMessage = "Unable to start Microsoft Word on this system.";
                        DialogResult initResult = TopMostMessageBox.Show(strInitMessage, strMessageBoxCaption);
                        return;
                    }
                }
                catch
                {
                }

                // The count is read once, so entries added to srcMboxFiles during the loop are not
                // visited. i moves forward by one at the end of every pass, whether the entry
                // succeeded or failed.
                int srcMboxFile_Count = srcMboxFiles.Count;
                int i = 0;
                string srcMboxFile;
                int ipos;
                string strCsvFileName;
                string strDstFile;
                FileStream mboxInFile;
                MboxrdStorageReader reader;
                string csvPath;

                while (i < srcMboxFile_Count)
                {
                    // A failure in one entry is caught below, which notes the entry for the
                    // summary, and the loop moves on. Only a break ends the run early.
                    try
                    {
                        srcMboxFile = srcMboxFiles[i].ToString();
                        // This is a case-insensitive test of how the entry ends, so only a ".csv"
                        // file comes here, whatever its folders are named. Every other entry goes
                        // to the mbox/maildir branch.
                        if (srcMboxFile.ToLower().EndsWith(".csv"))
                        {
                            // Breaking ends the loop, so the remaining entries are neither
                            // converted nor listed as failed, and the summary reports a cancel.
                            // For CSV entries the flag is tested before any folder is made.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true)
                            {
                                break;
                            }

                            // The demo limit is tested only in the CSV branch: once the counter
                            // reaches 5 while blDemo is set, the loop stops at the next CSV entry.
                            // This file never changes the counter, and mbox and maildir entries
                            // are not limited here.
                            if (blDemo && cf19f7aa3797345e7d4fdedd1c604fbad >= 5)
                            {
                                break;
                            }

                            // strCsvFileName ends up as the file name without its last extension,
                            // so list.csv gives list, while c99dc12afc6cc512496aa14ef5dae8036
                            // keeps the full name. With no backslash in the path, the field keeps
                            // its old value.
                            strCsvFileName = string.Empty;
                            ipos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strCsvFileName = srcMboxFiles[i].ToString().Substring(ipos + 1);
                                c99dc12afc6cc512496aa14ef5dae8036 = strCsvFileName;
                                ipos = strCsvFileName.LastIndexOf('.');
                                if (ipos != -1) strCsvFileName = strCsvFileName.Substring(0, ipos);
                            }

                            // The output base for CSV entries is the last folder name of
                            // strSourceDirectory under the output folder, e.g. source C:\Exports
                            // with output D:\Out gives D:\Out\Exports. When strSourceDirectory has
                            // no backslash, the output folder itself is used and no folder is
                            // created.
                            string strMessagesListDir = string.Empty;
                            string strMessagesListDir_Only = string.Empty;
                            ipos = strSourceDirectory.LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strMessagesListDir_Only = strSourceDirectory.Substring(ipos + 1);
                                strMessagesListDir = strMessagesListDir_Only;
                                // A failed CreateDirectory is swallowed, but strMessagesListDir
                                // already holds the joined path, so the entry goes on with that
                                // path.
                                try
                                {
                                    strMessagesListDir = string.Concat(ce871f348bf70fed79fdcae045246e7ae.Text, '\\', strMessagesListDir);

                                    if (!Directory.Exists(strMessagesListDir))
                                    {
                                        System.IO.DirectoryInfo di = Directory.CreateDirectory(strMessagesListDir);
                                    }
                                }//try
                                catch
                                {
                                }
                            }
                            else
                            {
                                strMessagesListDir = ce871f348bf70fed79fdcae045246e7ae.Text;
                            }

                            // Cuts the source directory and the separator after it off the entry,
                            // leaving the path relative to the source, e.g.
                            // C:\Exports\A\B\list.csv gives A\B\list.csv. An entry shorter than
                            // strSourceDirectory plus one character throws here, and the per-entry
                            // catch lists it.
                            strDstFile = srcMboxFiles[i].ToString().Substring(strSourceDirectory.Length + 1);
                            ipos = strSourceDirectory.LastIndexOf('\\');
                            // The walk runs only when strSourceDirectory has a backslash. Each
                            // pass takes the text up to the next backslash as one folder, appends
                            // it and removes it from strDstFile. The pass that finds no backslash
                            // leaves only the file name and stops, so A\B\list.csv grows
                            // D:\Out\Exports to D:\Out\Exports\A, then D:\Out\Exports\A\B.
                            if (ipos != -1) while (ipos != -1)
                                {
                                    ipos = strDstFile.IndexOf('\\');
                                    if (ipos == -1)
                                    {
                                        break;
                                    }

                                    string strTempDstDirName = strDstFile.Substring(0, ipos);
                                    // Both branches append the same name and differ only in
                                    // whether the folder is created first. Unlike the base folder
                                    // above, a failure here is not swallowed, so it fails the
                                    // whole entry.
                                    if (!Directory.Exists(strMessagesListDir + '\\' + strTempDstDirName))
                                    {
                                        strMessagesListDir = string.Concat(strMessagesListDir, '\\', strTempDstDirName);
                                        System.IO.DirectoryInfo di = Directory.CreateDirectory(strMessagesListDir);
                                    }
                                    else
                                        strMessagesListDir = string.Concat(strMessagesListDir, '\\', strTempDstDirName);
                                    strDstFile = strDstFile.Remove(0, ipos + 1);
                                }

                            // The CSV reader gets the entry's index, 8, the deepest folder built
                            // above and the full path of the CSV file.
                            ReadFolderStructureCsv(i, 8, null, strMessagesListDir, srcMboxFiles[i].ToString(), "");
                        }
                        else
                        {
                            // The entry counts as mbox unless an MboxrdStorageReader opens it and
                            // reads no first message. If opening or reading throws, the empty
                            // catch leaves blMbox true, so a file that can't be read is still sent
                            // down the mbox path below.
                            bool blMbox = true;
                            FileStream mboxInFile1 = null;
                            try
                            {
                                mboxInFile1 = new System.IO.FileStream(srcMboxFiles[i].ToString(), FileMode.Open, FileAccess.Read);
                                MboxrdStorageReader reader1 = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(mboxInFile1, false);
                                MailMessage message;
                                message = reader1.ReadNextMessage();
                                if (message == null) blMbox = false;

                                reader1.Dispose();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // The finally closes the probe stream whether or not the probe
                                // threw, so the file is released before the mbox branch opens it
                                // again.
                                if (mboxInFile1 != null) mboxInFile1.Close();
                            }

                            // Cancel is checked only after the probe, so a cancelled run still
                            // opens this entry and reads one message from it before the loop ends.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true) break;


                            string strSubDirectoryName = string.Empty;

                            ipos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strSubDirectoryName = srcMboxFiles[i].ToString().Substring(ipos + 1);

                                // A name over 40 characters keeps only its last 40, behind a fixed
                                // prefix; a 50-character name loses its first 10 characters.
                                // Without a backslash in the entry path, the field is not set.
                                string strDir = strSubDirectoryName;
                                if (strDir.Length > 40)
                                {
                                    strDir = strDir.Remove(0, (strDir.Length - 40));
                                    strDir = "khoschikata" + strDir;
                                }

                                c99dc12afc6cc512496aa14ef5dae8036 = strDir;

                                ipos = strSubDirectoryName.LastIndexOf('.');
                                if (ipos != -1)
                                {
                                    strSubDirectoryName = strSubDirectoryName.Substring(0, ipos);
                                }
                            }

                            string strTmpPath = string.Empty;
                            string strntityPath = string.Empty;

                            // The output base for mbox and maildir entries is the source
                            // directory's last name with .sbd removed, under the output folder,
                            // e.g. C:\Mail\Profile.sbd with D:\Out gives D:\Out\Profile. Only the
                            // last four characters are tested, but Replace then removes every .sbd
                            // in that name.
                            ipos = strSourceDirectory.LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strntityPath = strSourceDirectory.Substring(ipos + 1);
                                if (strntityPath.Length > 4)
                                {
                                    string strEntityEnding = strntityPath.Substring(strntityPath.Length - 4, 4);
                                    if (strEntityEnding == ".sbd") strntityPath = strntityPath.Replace(".sbd", "");
                                }
                                strTmpPath = strntityPath;
                                try
                                {
                                    strTmpPath = string.Concat(ce871f348bf70fed79fdcae045246e7ae.Text, '\\', strTmpPath);
                                    if (!Directory.Exists(strTmpPath))
                                    {
                                        System.IO.DirectoryInfo di = Directory.CreateDirectory(strTmpPath);
                                    }
                                }//try
                                catch
                                {
                                }
                            }
                            else
                            {
                                strTmpPath = ce871f348bf70fed79fdcae045246e7ae.Text;
                            }

                            // The path relative to the source: if it ends in .sbd, every .sbd in
                            // it is removed, and then each .sbd just before a backslash becomes a
                            // plain separator, so Work.sbd\Inbox gives Work\Inbox.
                            csvPath = srcMboxFiles[i].ToString().Substring(strSourceDirectory.Length + 1);
                            if (csvPath.Length > 4)
                            {
                                string strPathEnding = csvPath.Substring(csvPath.Length - 4, 4);
                                if (strPathEnding == ".sbd") csvPath = csvPath.Replace(".sbd", "");
                            }

                            ipos = strSourceDirectory.LastIndexOf('\\');
                            // The walk needs a backslash in strSourceDirectory or, failing that,
                            // in the entry path; with neither, strTmpPath stays at the base.
                            if (ipos == -1) ipos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            csvPath = csvPath.Replace(".sbd\\", "\\");
                            // Each part before a backslash is appended, created if missing, and
                            // cut from csvPath. Tracing Work\Inbox from D:\Out\Profile, the first
                            // pass gives D:\Out\Profile\Work, and the second pass meets the last
                            // part, Inbox.
                            if (ipos != -1) while (ipos != -1)
                                {
                                    ipos = csvPath.IndexOf('\\');
                                    if (ipos != -1)
                                    {
                                        string strTempDirName = csvPath.Substring(0, ipos);
                                        if (!Directory.Exists(strTmpPath + '\\' + strTempDirName))
                                        {
                                            strTmpPath = string.Concat(strTmpPath, '\\', strTempDirName);
                                            System.IO.DirectoryInfo di = Directory.CreateDirectory(strTmpPath);
                                        }
                                        else strTmpPath = string.Concat(strTmpPath, '\\', strTempDirName);
                                        csvPath = csvPath.Remove(0, ipos + 1);
                                    }
                                    else
                                    {
                                        // The last part is the mailbox's own name. An mbox always
                                        // ends with it appended, created or already there, e.g.
                                        // D:\Out\Profile\Work\Inbox; a maildir stops at the
                                        // parent, D:\Out\Profile\Work.
                                        string strLastDirName = csvPath;
                                        if (blMbox && !Directory.Exists(strTmpPath + '\\' + strLastDirName))
                                        {
                                            strTmpPath = string.Concat(strTmpPath, '\\', strLastDirName);
                                            Directory.CreateDirectory(strTmpPath);
                                            break;
                                        }

                                        if (blMbox == false)
                                        {
                                            break;
                                        }

                                        strTmpPath = string.Concat(strTmpPath, '\\', strLastDirName);
                                        break;
                                    }
                                }

                            if (blMbox == false)
                            {
                                // The maildir reader starts from the entry path itself and writes
                                // under the parent folder built above.
                                ReadMaildirFolderStructure(i, 8,
                                    null,
                                    strTmpPath, srcMboxFiles[i].ToString(), "");
                            }
                            else
                            {
                                string strSrcMBoxPath = srcMboxFiles[i].ToString();
                                // The stream is opened outside the try, so a failure to open it
                                // goes straight to the per-entry catch. The BinaryReader and the
                                // MboxrdStorageReader both sit on this one stream, and
                                // ReadFolderStructure gets all three, so a read through either
                                // reader moves the same position.
                                mboxInFile = new System.IO.FileStream(strSrcMBoxPath, FileMode.Open, FileAccess.Read);

                                BinaryReader binReader = new BinaryReader(mboxInFile);

                                reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(mboxInFile, false);

                                try
                                {
                                    ReadFolderStructure(8, reader, null, strTmpPath, srcMboxFiles[i].ToString(), "", mboxInFile, binReader);
                                }
                                finally
                                {
                                    // The stream is closed whether ReadFolderStructure returns or
                                    // throws, so the file is released before the next entry; an
                                    // exception still reaches the per-entry catch.
                                    mboxInFile.Close();
                                    reader.Dispose();
                                }
                            }
                        }//else
                    }
                    catch (Exception ex)
                    {
                        // The entry's path and the exception's message are recorded; then i++
                        // runs, so the next entry is still tried.
                        lstNotConverted.Add(srcMboxFiles[i] + " : " + ex.Message);
                    }

                    i++;
                }//while

                try
                {
                    // CloseWord runs after the loop whether it ended normally, by cancel or by the
                    // demo limit; a failure is swallowed so the summary is still shown.
                    c685cdd70e4a54198451d3327869dd425.CloseWord();
                }
                catch
                {
                }

                string strMessage;
                // Entries skipped by the demo limit still produce the "Completed" text; those a
                // failure skipped are listed after it.
                if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true) strMessage = "Portable Email Files Format Creation has been Cancelled Successfully.";
                else strMessage = "Portable Email Files Format Creation has been Completed Successfully.";

                // The path shown in the box is trimmed, but strFolderDestination keeps the raw
                // text, and that raw text is what Explorer is opened on.
                strMessage = strMessage + "\n" + "Please check the created directory in " + ce871f348bf70fed79fdcae045246e7ae.Text.Trim();
                strMessage = strMessage + NotConvertedText("\n\n", "\n");
                string strFolderDestination = ce871f348bf70fed79fdcae045246e7ae.Text;
                // The deletion happens before the summary box opens, so it is finished before the
                // user sees the result.
                c11a7366068d1f92dd0b34889d1de00ea();

                DialogResult result = TopMostMessageBox.Show(strMessage, strMessageBoxCaption);

                // In demo runs a second box always follows the summary, whether or not any entry
                // had attachments.
                if (blDemo)
                {
                    strMessage = "Attachments(If any) have been deleted due to Demo Version";
                    result = TopMostMessageBox.Show(strMessage, strMessageBoxCaption);
                }

                // Explorer is started only when the output folder exists; a missing folder is
                // skipped without a message.
                if (Directory.Exists(strFolderDestination))
                {
                    Process.Start("explorer", strFolderDestination);
                }

                try
                {
                    // A failure to start this path is swallowed, so it cannot reach the outer
                    // catch after the summary has been shown.
                    Process.Start(c1cd433bbc679d1f0fc52c158c10d5705(ce871f348bf70fed79fdcae045246e7ae.Text.Trim()));
                }
                catch
                {
                }

            }
            catch (Exception ex)
            {

                // The outer catch shows only the exception's message in a plain MessageBox rather
                // than TopMostMessageBox.
                DialogResult result = System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the conversion with 4 passed to every reader. CSV entries still get the nested
        /// folders of cdddfb341893d1a20d289b12a054efc7c, but every mbox and maildir entry writes
        /// straight into the output folder. It starts no Word, and it disposes the shared writer
        /// after the loop.
        /// </summary>
        void ccdb3aa6c9fdce8f7e9623ba1d5c8c624()
        {
            try
            {
                int srcMboxFile_Count = srcMboxFiles.Count;
                int i = 0;
                string srcMboxFile;
                int ipos;
                string strCsvFileName;
                string strDstFile;
                FileStream mboxInFile;
                MboxrdStorageReader reader;

                // The per-entry rules match the other runs: a failure is listed and skipped, and a
                // cancel, or the demo limit on a CSV entry, ends the loop.
                while (i < srcMboxFile_Count)
                {
                    try
                    {
                        srcMboxFile = srcMboxFiles[i].ToString();
                        if (srcMboxFile.ToLower().EndsWith(".csv"))
                        {                            
                            // Cancel is tested before a CSV entry creates any folder; a break here
                            // leaves every later entry unconverted and unlisted.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true)
                            {
                                break;
                            }

                            // As in the other runs, the demo limit stops only CSV entries, once
                            // the counter reaches 5 while blDemo is set.
                            if (blDemo && cf19f7aa3797345e7d4fdedd1c604fbad >= 5)
                            {
                                break;
                            }

                            strCsvFileName = string.Empty;
                            ipos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strCsvFileName = srcMboxFiles[i].ToString().Substring(ipos + 1);
                                c99dc12afc6cc512496aa14ef5dae8036 = strCsvFileName;
                                ipos = strCsvFileName.LastIndexOf('.');
                                if (ipos != -1) strCsvFileName = strCsvFileName.Substring(0, ipos);
                            }

                            string strMessagesListDir = string.Empty;
                            string strMessagesListDir_Only = string.Empty;
                            // CSV output goes under the source directory's last name, e.g.
                            // C:\Exports with D:\Out gives D:\Out\Exports, or straight into the
                            // output folder when the source path has no backslash.
                            ipos = strSourceDirectory.LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strMessagesListDir_Only = strSourceDirectory.Substring(ipos + 1);
                                strMessagesListDir = strMessagesListDir_Only;
                                try
                                {
                                    strMessagesListDir = string.Concat(ce871f348bf70fed79fdcae045246e7ae.Text, '\\', strMessagesListDir);

                                    if (!Directory.Exists(strMessagesListDir))
                                    {
                                        System.IO.DirectoryInfo di = Directory.CreateDirectory(strMessagesListDir);
                                    }
                                }//try
                                catch
                                {
                                }
                            }
                            else
                            {
                                strMessagesListDir = ce871f348bf70fed79fdcae045246e7ae.Text;
                            }

                            // This throws for an entry not longer than strSourceDirectory plus
                            // one, and the per-entry catch then lists it.
                            strDstFile = srcMboxFiles[i].ToString().Substring(strSourceDirectory.Length + 1);
                            ipos = strSourceDirectory.LastIndexOf('\\');
                            // Entry C:\Exports\A\list.csv makes D:\Out\Exports\A; the last part,
                            // the file name, is never made into a folder.
                            if (ipos != -1) while (ipos != -1)
                                {
                                    ipos = strDstFile.IndexOf('\\');
                                    if (ipos == -1)
                                    {
                                        break;
                                    }

                                    string strTempDstDirName = strDstFile.Substring(0, ipos);
                                    if (!Directory.Exists(strMessagesListDir + '\\' + strTempDstDirName))
                                    {
                                        strMessagesListDir = string.Concat(strMessagesListDir, '\\', strTempDstDirName);
                                        System.IO.DirectoryInfo di = Directory.CreateDirectory(strMessagesListDir);
                                    }
                                    else
                                        strMessagesListDir = string.Concat(strMessagesListDir, '\\', strTempDstDirName);
                                    strDstFile = strDstFile.Remove(0, ipos + 1);
                                }

                            // CSV entries get 4 here, the same number this run passes for mbox and
                            // maildir entries.
                            ReadFolderStructureCsv(i, 4, null, strMessagesListDir, srcMboxFiles[i].ToString(), "");
                        }
                        else
                        {
                            // No first message from the probe reader means maildir; an exception
                            // during the probe leaves the entry treated as mbox.
                            bool blMbox = true;
                            FileStream mboxInFile1 = null;
                            try
                            {
                                mboxInFile1 = new System.IO.FileStream(srcMboxFiles[i].ToString(), FileMode.Open, FileAccess.Read);
                                MboxrdStorageReader reader1 = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(mboxInFile1, false);
                                MailMessage message;
                                message = reader1.ReadNextMessage();
                                if (message == null) blMbox = false;

                                reader1.Dispose();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                if (mboxInFile1 != null) mboxInFile1.Close();
                            }

                            // Cancel is checked after the probe and before the output folder is
                            // created.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true) break;


                            string strSubDirectoryName = string.Empty;

                            ipos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strSubDirectoryName = srcMboxFiles[i].ToString().Substring(ipos + 1);

                                string strDir = strSubDirectoryName;
                                // Names longer than 40 characters are cut to their last 40 behind
                                // the same fixed prefix as in the other runs before being stored
                                // in the shared field.
                                if (strDir.Length > 40)
                                {
                                    strDir = strDir.Remove(0, (strDir.Length - 40));
                                    strDir = "khoschikata" + strDir;
                                }

                                c99dc12afc6cc512496aa14ef5dae8036 = strDir;

                                ipos = strSubDirectoryName.LastIndexOf('.');
                                if (ipos != -1)
                                {
                                    strSubDirectoryName = strSubDirectoryName.Substring(0, ipos);
                                }
                            }

                            // No folder is made for the source directory or for the mailbox
                            // itself, so every mbox and maildir in the list writes into this same
                            // folder, which is made here when it is not there yet.
                            string strTmpPath = ce871f348bf70fed79fdcae045246e7ae.Text;
                            // This CreateDirectory has no try of its own, so if it throws, the
                            // entry fails and is listed, and the next entry tries again.
                            Directory.CreateDirectory(strTmpPath);

                            if (blMbox == false)
                            {
                                // Both readers get the bare output folder as their target here,
                                // with 4.
                                ReadMaildirFolderStructure(i, 4,
                                    null,
                                    strTmpPath, srcMboxFiles[i].ToString(), "");
                            }
                            else
                            {
                                string strSrcMBoxPath = srcMboxFiles[i].ToString();
                                // As in the other runs, one stream backs both the BinaryReader and
                                // the MboxrdStorageReader, and all three go to
                                // ReadFolderStructure.
                                mboxInFile = new System.IO.FileStream(strSrcMBoxPath, FileMode.Open, FileAccess.Read);

                                BinaryReader binReader = new BinaryReader(mboxInFile);

                                reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(mboxInFile, false);

                                try
                                {
                                    ReadFolderStructure(4, reader, null, strTmpPath, srcMboxFiles[i].ToString(), "", mboxInFile, binReader);
                                }
                                finally
                                {
                                    // The stream is released on both outcomes, before the
                                    // per-entry catch sees any exception.
                                    mboxInFile.Close();
                                    reader.Dispose();
                                }
                            }
                        }//else
                    }
                    catch (Exception ex)
                    {
                        lstNotConverted.Add(srcMboxFiles[i] + " : " + ex.Message);
                    }

                    i++;
                }//while

                // The writer is disposed once, after all entries rather than after each one, and
                // setting the field to null means this test finds no writer on the next call.
                if (c3c7bedf21ab7cd5f71b85ba0891331a9 != null)
                {
                    c3c7bedf21ab7cd5f71b85ba0891331a9.Dispose();
                    c3c7bedf21ab7cd5f71b85ba0891331a9 = null;
                }


                string strMessage;
                // Cancel takes precedence: if the flag is set, the summary says Cancelled even
                // when some entries finished.
                if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true) strMessage = "Portable Email Files Format Creation has been Cancelled Successfully.";
                else strMessage = "Portable Email Files Format Creation has been Completed Successfully.";

                strMessage = strMessage + "\n" + "Please check the created directory in " + ce871f348bf70fed79fdcae045246e7ae.Text.Trim();
                strMessage = strMessage + NotConvertedText("\n\n", "\n");
                string strFolderDestination = ce871f348bf70fed79fdcae045246e7ae.Text;
                // Temporary files are deleted after the writer is disposed and before the summary
                // box is shown.
                c11a7366068d1f92dd0b34889d1de00ea();

                DialogResult result = TopMostMessageBox.Show(strMessage, strMessageBoxCaption);

                if (blDemo)
                {
                    strMessage = "Attachments(If any) have been deleted due to Demo Version";
                    result = TopMostMessageBox.Show(strMessage, strMessageBoxCaption);
                }

                // Explorer opens the untrimmed output text, and only if that folder exists.
                if (Directory.Exists(strFolderDestination))
                {
                    Process.Start("explorer", strFolderDestination);
                }

                try
                {
                    // A failure to start the path from LookoutAppPath is ignored, so the run still
                    // ends normally.
                    Process.Start(c1cd433bbc679d1f0fc52c158c10d5705(ce871f348bf70fed79fdcae045246e7ae.Text.Trim()));
                }
                catch
                {
                }

            }
            catch (Exception ex)
            {

                // Only exceptions outside the per-entry try reach here, and they skip every later
                // step, including the writer disposal when they come before it.
                DialogResult result = System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the conversion with 3 passed to every reader. It builds the same mirrored folders
        /// as cdddfb341893d1a20d289b12a054efc7c, with .sbd names mapped to plain folders and one
        /// folder per mbox, but starts no Word and never touches the shared writer.
        /// </summary>
        void c802b5d4d9c4bf333f70ee1faa8626479()
        {
            try
            {
                int srcMboxFile_Count = srcMboxFiles.Count;
                int i = 0;
                string srcMboxFile;
                int ipos;
                string strCsvFileName;
                string strDstFile;
                FileStream mboxInFile;
                MboxrdStorageReader reader;
                string csvPath;

                // Each pass handles one entry; an exception inside it is caught and listed, so
                // only a break ends the loop early.
                while (i < srcMboxFile_Count)
                {
                    try
                    {
                        srcMboxFile = srcMboxFiles[i].ToString();
                        // The case-insensitive suffix test sends only .csv entries to the CSV
                        // branch; everything else is probed as mbox or maildir.
                        if (srcMboxFile.ToLower().EndsWith(".csv"))
                        {
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true)
                            {
                                break;
                            }

                            // Once the demo counter reaches 5 in a demo run, the loop ends at the
                            // next CSV entry; mbox and maildir entries are not limited here.
                            if (blDemo && cf19f7aa3797345e7d4fdedd1c604fbad >= 5)
                            {
                                break;
                            }

                            strCsvFileName = string.Empty;
                            ipos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strCsvFileName = srcMboxFiles[i].ToString().Substring(ipos + 1);
                                c99dc12afc6cc512496aa14ef5dae8036 = strCsvFileName;
                                ipos = strCsvFileName.LastIndexOf('.');
                                if (ipos != -1) strCsvFileName = strCsvFileName.Substring(0, ipos);
                            }

                            string strMessagesListDir = string.Empty;
                            string strMessagesListDir_Only = string.Empty;
                            // When strSourceDirectory has no backslash, CSV output goes straight
                            // into the output folder and the folder walk below is skipped.
                            ipos = strSourceDirectory.LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strMessagesListDir_Only = strSourceDirectory.Substring(ipos + 1);
                                strMessagesListDir = strMessagesListDir_Only;
                                try
                                {
                                    strMessagesListDir = string.Concat(ce871f348bf70fed79fdcae045246e7ae.Text, '\\', strMessagesListDir);

                                    if (!Directory.Exists(strMessagesListDir))
                                    {
                                        System.IO.DirectoryInfo di = Directory.CreateDirectory(strMessagesListDir);
                                    }
                                }//try
                                catch
                                {
                                }
                            }
                            else
                            {
                                strMessagesListDir = ce871f348bf70fed79fdcae045246e7ae.Text;
                            }

                            // With source C:\Exports, entry C:\Exports\A\B\list.csv leaves
                            // A\B\list.csv here; the walk then makes A and A\B under the base.
                            strDstFile = srcMboxFiles[i].ToString().Substring(strSourceDirectory.Length + 1);
                            ipos = strSourceDirectory.LastIndexOf('\\');
                            if (ipos != -1) while (ipos != -1)
                                {
                                    ipos = strDstFile.IndexOf('\\');
                                    if (ipos == -1)
                                    {
                                        break;
                                    }

                                    string strTempDstDirName = strDstFile.Substring(0, ipos);
                                    // Appending happens in both branches; creation only when the
                                    // folder is missing, and a creation failure fails the entry.
                                    if (!Directory.Exists(strMessagesListDir + '\\' + strTempDstDirName))
                                    {
                                        strMessagesListDir = string.Concat(strMessagesListDir, '\\', strTempDstDirName);
                                        System.IO.DirectoryInfo di = Directory.CreateDirectory(strMessagesListDir);
                                    }
                                    else
                                        strMessagesListDir = string.Concat(strMessagesListDir, '\\', strTempDstDirName);
                                    strDstFile = strDstFile.Remove(0, ipos + 1);
                                }

                            // The CSV reader gets 3, the index of the entry, and the deepest
                            // folder built for it.
                            ReadFolderStructureCsv(i, 3, null, strMessagesListDir, srcMboxFiles[i].ToString(), "");
                        }
                        else
                        {
                            // A probe that reads no first message marks the entry as maildir; any
                            // exception during the probe is swallowed and leaves it as mbox.
                            bool blMbox = true;
                            FileStream mboxInFile1 = null;
                            try
                            {
                                mboxInFile1 = new System.IO.FileStream(srcMboxFiles[i].ToString(), FileMode.Open, FileAccess.Read);
                                MboxrdStorageReader reader1 = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(mboxInFile1, false);
                                MailMessage message;
                                message = reader1.ReadNextMessage();
                                if (message == null) blMbox = false;

                                reader1.Dispose();
                            }
                            catch
                            {
                            }
                            finally
                            {
                                if (mboxInFile1 != null) mboxInFile1.Close();
                            }

                            // A cancel seen here stops the loop after the probe and before any
                            // output folder is made for this entry.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true) break;


                            string strSubDirectoryName = string.Empty;

                            ipos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strSubDirectoryName = srcMboxFiles[i].ToString().Substring(ipos + 1);

                                string strDir = strSubDirectoryName;
                                // The stored name is capped at the last 40 characters behind a
                                // fixed prefix, so a 45-character name drops its first 5.
                                if (strDir.Length > 40)
                                {
                                    strDir = strDir.Remove(0, (strDir.Length - 40));
                                    strDir = "khoschikata" + strDir;
                                }

                                c99dc12afc6cc512496aa14ef5dae8036 = strDir;

                                ipos = strSubDirectoryName.LastIndexOf('.');
                                if (ipos != -1)
                                {
                                    strSubDirectoryName = strSubDirectoryName.Substring(0, ipos);
                                }
                            }

                            string strTmpPath = string.Empty;
                            string strntityPath = string.Empty;

                            // A source name ending in .sbd loses every .sbd in it, e.g.
                            // Profile.sbd gives Profile, before it is joined to the output folder.
                            ipos = strSourceDirectory.LastIndexOf('\\');
                            if (ipos != -1)
                            {
                                strntityPath = strSourceDirectory.Substring(ipos + 1);
                                if (strntityPath.Length > 4)
                                {
                                    string strEntityEnding = strntityPath.Substring(strntityPath.Length - 4, 4);
                                    if (strEntityEnding == ".sbd") strntityPath = strntityPath.Replace(".sbd", "");
                                }
                                strTmpPath = strntityPath;
                                try
                                {
                                    strTmpPath = string.Concat(ce871f348bf70fed79fdcae045246e7ae.Text, '\\', strTmpPath);
                                    if (!Directory.Exists(strTmpPath))
                                    {
                                        System.IO.DirectoryInfo di = Directory.CreateDirectory(strTmpPath);
                                    }
                                }//try
                                catch
                                {
                                }
                            }
                            else
                            {
                                strTmpPath = ce871f348bf70fed79fdcae045246e7ae.Text;
                            }

                            // If the relative path ends in .sbd, every .sbd in it is removed;
                            // otherwise only the .sbd directly before each backslash is dropped
                            // just below.
                            csvPath = srcMboxFiles[i].ToString().Substring(strSourceDirectory.Length + 1);
                            if (csvPath.Length > 4)
                            {
                                string strPathEnding = csvPath.Substring(csvPath.Length - 4, 4);
                                if (strPathEnding == ".sbd") csvPath = csvPath.Replace(".sbd", "");
                            }

                            ipos = strSourceDirectory.LastIndexOf('\\');
                            if (ipos == -1) ipos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                            csvPath = csvPath.Replace(".sbd\\", "\\");
                            // Starting from D:\Out\Profile, Work.sbd\Inbox first appends Work; the
                            // part with no backslash, Inbox, is then handled as the mailbox's own
                            // name.
                            if (ipos != -1) while (ipos != -1)
                                {
                                    ipos = csvPath.IndexOf('\\');
                                    if (ipos != -1)
                                    {
                                        string strTempDirName = csvPath.Substring(0, ipos);
                                        if (!Directory.Exists(strTmpPath + '\\' + strTempDirName))
                                        {
                                            strTmpPath = string.Concat(strTmpPath, '\\', strTempDirName);
                                            System.IO.DirectoryInfo di = Directory.CreateDirectory(strTmpPath);
                                        }
                                        else strTmpPath = string.Concat(strTmpPath, '\\', strTempDirName);
                                        csvPath = csvPath.Remove(0, ipos + 1);
                                    }
                                    else
                                    {
                                        // An mbox ends with its own name appended, e.g.
                                        // D:\Out\Profile\Work\Inbox; a maildir keeps its parent
                                        // folder as the target.
                                        string strLastDirName = csvPath;
                                        if (blMbox && !Directory.Exists(strTmpPath + '\\' + strLastDirName))
                                        {
                                            strTmpPath = string.Concat(strTmpPath, '\\', strLastDirName);
                                            System.IO.DirectoryInfo di = Directory.CreateDirectory(strTmpPath);
                                            break;
                                        }

                                        if (blMbox == false)
                                        {
                                            break;
                                        }

                                        strTmpPath = string.Concat(strTmpPath, '\\', strLastDirName);
                                        break;
                                    }
                                }

                            // A maildir goes to ReadMaildirFolderStructure, and an mbox to
                            // ReadFolderStructure, both with 3 and the folder built above.
                            if (blMbox == false)
                            {
                                ReadMaildirFolderStructure(i, 3,
                                    null,
                                    strTmpPath, srcMboxFiles[i].ToString(), "");
                            }
                            else
                            {
                                string strSrcMBoxPath = srcMboxFiles[i].ToString();
                                // The stream opens outside the try, so a failure to open it fails
                                // the entry without reaching the finally.
                                mboxInFile = new System.IO.FileStream(strSrcMBoxPath, FileMode.Open, FileAccess.Read);

                                BinaryReader binReader = new BinaryReader(mboxInFile);

                                reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(mboxInFile, false);

                                try
                                {
                                    ReadFolderStructure(3, reader, null, strTmpPath, srcMboxFiles[i].ToString(), "", mboxInFile, binReader);
                                }
                                finally
                                {
                                    // The stream is closed and the reader disposed even when
                                    // ReadFolderStructure throws, and the next entry then runs.
                                    mboxInFile.Close();
                                    reader.Dispose();
                                }
                            }
                        }//else
                    }
                    catch (Exception ex)
                    {
                        // The failed entry is recorded with the exception's message, and the loop
                        // goes on to the next index.
                        lstNotConverted.Add(srcMboxFiles[i] + " : " + ex.Message);
                    }

                    i++;
                }//while

                // The cancel flag alone picks between the two texts; failed entries are added
                // after the output path.
                string strMessage;
                if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true) strMessage = "Portable Email Files Format Creation has been Cancelled Successfully.";
                else strMessage = "Portable Email Files Format Creation has been Completed Successfully.";

                strMessage = strMessage + "\n" + "Please check the created directory in " + ce871f348bf70fed79fdcae045246e7ae.Text.Trim();
                strMessage = strMessage + NotConvertedText("\n\n", "\n");
                string strFolderDestination = ce871f348bf70fed79fdcae045246e7ae.Text;
                // The deletion runs before the summary is shown, whether the run was cancelled or
                // completed.
                c11a7366068d1f92dd0b34889d1de00ea();

                DialogResult result = TopMostMessageBox.Show(strMessage, strMessageBoxCaption);

                // The demo notice always appears as a second box in demo runs.
                if (blDemo)
                {
                    strMessage = "Attachments(If any) have been deleted due to Demo Version";
                    result = TopMostMessageBox.Show(strMessage, strMessageBoxCaption);
                }

                // Explorer is opened on the untrimmed output text, and only when that folder
                // exists.
                if (Directory.Exists(strFolderDestination))
                {
                    Process.Start("explorer", strFolderDestination);
                }

                try
                {
                    // This call is wrapped in its own try so that a failure to start the path
                    // doesn't reach the outer catch.
                    Process.Start(c1cd433bbc679d1f0fc52c158c10d5705(ce871f348bf70fed79fdcae045246e7ae.Text.Trim()));
                }
                catch
                {
                }

            }
            catch (Exception ex)
            {

                // The outer catch shows only the exception's message; any summary steps after the
                // failing one are skipped.
                DialogResult result = System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
