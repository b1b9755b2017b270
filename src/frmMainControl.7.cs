/*
 * Exports a list of mail store files into a folder tree under the output path held in
 * ce871f348bf70fed79fdcae045246e7ae, in three passes: CSV, tar.gz and Word document. The passes
 * differ in the number they hand to the shared readers and in their setup and wrap-up. Each pass
 * walks srcMboxFiles in order and rebuilds each file's path relative to strSourceDirectory as
 * nested folders. It probes the file with an Aspose MboxrdStorageReader and sends it to
 * ReadFolderStructure or ReadMaildirFolderStructure, or, in the CSV and Word passes, to
 * ReadFolderStructureCsv for "mdthreads" paths. A failing file is recorded in lstNotConverted, and
 * c8bd5b4eb8e61c4214f03cad99e5a2d34 being true ends the loop early. After the loop each pass calls
 * fnc__50_f1_WriteFiles, shows a summary, opens a folder in Explorer and starts whatever path
 * processAnalyse returns.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics;
using System.Security.Cryptography;
using Aspose;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage;
using Aspose.Email.Mime;

namespace QuadeRio
{
    public partial class frmMainControl : Form
    {
        /// <summary>
        /// Wraps the useOffice field under this name; the Word pass assigns a new converter through
        /// it and later calls InitWord and CloseWord on that same instance.
        /// </summary>
        SautinSoft.UseOffice c685cdd70e4a54198451d3327869dd425 { get { return useOffice; } set { useOffice = value; } }
        /// <summary>
        /// The tar pass sets this back to 0 just before WriteTarGz; no other method here reads or
        /// writes it.
        /// </summary>
        int c4c1b4d561a6ba282ae32044f23afaa70 = 0;

        /// <summary>
        /// Wrap-up step shared by all three passes: it only calls DeleteMmapAndSwapFiles, and each
        /// pass runs it after its file loop and before the summary box.
        /// </summary>
        private void fnc__50_f1_WriteFiles()
        {
            DeleteMmapAndSwapFiles();
        }

        /// <summary>
        /// Passes the output path straight to LookoutAppPath; each pass hands the returned string
        /// to Process.Start and ignores any failure to start it.
        /// </summary>
        private string processAnalyse(string strOutputPath)
        {
            return LookoutAppPath(strOutputPath);
        }

        /// <summary>
        /// CSV pass. Entries whose path contains "mdthreads" go to ReadFolderStructureCsv. Every
        /// other entry is probed as mbox and then sent to ReadFolderStructure or
        /// ReadMaildirFolderStructure. Every reader call passes the number 6.
        /// </summary>
        private void fnc__41_f1_СreateFileSystemMbox2Csv()
        {
            try
            {
                // Used to cut each file path down to the part after the root and its separating
                // backslash, which assumes every entry starts with strSourceDirectory; an entry
                // not longer than the root makes Substring throw, and the per-file catch records
                // it.
                int source_string_length = strSourceDirectory.Length;

                // Each iteration has its own try/catch, so one unreadable file is listed in
                // lstNotConverted and the loop moves on to the next index.
                for (int counter = 0; counter < srcMboxFiles.Count; counter++)
                {
                    try
                    {
                        String strChannel = srcMboxFiles[counter].ToString();

                        // The test is case-insensitive over the whole path, so a folder named
                        // "MDThreads" anywhere above the file also selects this branch.
                        if (strChannel.ToLower().Contains("mdthreads"))
                        {
                            // Checked before any work on the entry; breaking still falls through
                            // to the summary, which then reports the run as stopped.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true) break;
                            // Demo limit: once cf19f7aa3797345e7d4fdedd1c604fbad reaches 5, the
                            // remaining entries are skipped. Only this branch checks it.
                            if (blDemo == true && cf19f7aa3797345e7d4fdedd1c604fbad >= 5) break;

                            String strChildChannel = String.Empty;
                            // Takes the last path segment. For example,
                            // "C:\Mail\Local\Inbox.mdthreads" gives "Inbox.mdthreads", which is
                            // stored in c99dc12afc6cc512496aa14ef5dae8036, and cutting at the last
                            // dot then leaves "Inbox".
                            Int32 stringPosition = srcMboxFiles[counter].ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strChildChannel = srcMboxFiles[counter].ToString().Substring(stringPosition + 1);

                                c99dc12afc6cc512496aa14ef5dae8036 = strChildChannel;

                                stringPosition = strChildChannel.ToString().LastIndexOf('.');
                                if (stringPosition != -1)
                                    strChildChannel = strChildChannel.ToString().Substring(0, stringPosition);
                            }

                            String strExportFolder = String.Empty;
                            String strDirectoryName = String.Empty;
                            // Export root for this source is the source folder's last segment
                            // under the output path; source "C:\Mail\Local" with output "D:\Out"
                            // gives "D:\Out\Local". This branch removes no ".gtk" suffix, and
                            // creation errors are swallowed.
                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strDirectoryName = strSourceDirectory.ToString().Substring(stringPosition + 1);
                                strExportFolder = strDirectoryName;

                                try
                                {
                                    strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text + '\\' + strExportFolder;
                                    if (!Directory.Exists(strExportFolder))
                                    {
                                        DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                    }
                                }
                                catch { }
                            }
                            else strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            // Relative path below the source root;
                            // "C:\Mail\Local\Work\Inbox.mdthreads" gives "Work\Inbox.mdthreads".
                            String strdfName = srcMboxFiles[counter].ToString().Substring(source_string_length + 1);
                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                // Recreates each directory segment of the relative path under the
                                // export folder, consuming strdfName from the left.
                                // "Work\Inbox.mdthreads" adds "Work" and stops when only the file
                                // name is left, so strExportFolder ends as "D:\Out\Local\Work".
                                // The loop test only rereads stringPosition, so the inner break is
                                // the real exit.
                                while (stringPosition != -1)
                                {
                                    stringPosition = strdfName.IndexOf('\\');
                                    if (stringPosition == -1) break;

                                    String strFolderChildName = strdfName.Substring(0, stringPosition);
                                    if (!Directory.Exists(strExportFolder + '\\' + strFolderChildName))
                                    {
                                        strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                        DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                    }
                                    else strExportFolder = strExportFolder + '\\' + strFolderChildName;

                                    strdfName = strdfName.Remove(0, stringPosition + 1);
                                }
                            }

                            // Passes the entry's index, the number 6, the prepared folder and the
                            // source path to the CSV reader; the null and empty arguments are
                            // passed as they stand.
                            ReadFolderStructureCsv(counter, 6, null, strExportFolder, srcMboxFiles[counter].ToString(), "");
                        }
                        else
                        {
                            // Probe: bl stays true unless the reader opens the file and returns no
                            // first message. Any exception while opening or reading is swallowed
                            // and leaves bl true, so such a file is still sent to
                            // ReadFolderStructure below.
                            bool bl = true;
                            FileStream fs = null;
                            try
                            {

                                fs = new FileStream(srcMboxFiles[counter].ToString(), FileMode.Open, FileAccess.Read);
                                Aspose.Email.Storage.Mbox.MboxrdStorageReader reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(fs, false);
                                Aspose.Email.MailMessage message = reader.ReadNextMessage();
                                if (message == null) { bl = false; }
                                reader.Dispose();

                            }
                            catch { }
                            finally
                            {
                                // The probe stream is closed in every case before the same file is
                                // opened again further down.
                                if (fs != null) fs.Close();
                            }

                            // In this branch the stop flag is tested only after the probe, and no
                            // demo count is tested.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true) break;

                            String strChannel1 = String.Empty;
                            Int32 stringPosition = srcMboxFiles[counter].ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strChannel1 = srcMboxFiles[counter].ToString().Substring(stringPosition + 1);

                                String strtemp = strChannel1;
                                // Long names keep their end: a 50-character name loses its first
                                // 10 characters and gains "...", giving 43 characters for
                                // c99dc12afc6cc512496aa14ef5dae8036.
                                if (strtemp.Length > 40)
                                {
                                    strtemp = strtemp.Remove(0, strtemp.Length - 40);
                                    strtemp = "..." + strtemp;
                                }
                                c99dc12afc6cc512496aa14ef5dae8036 = strtemp;

                                // strChannel1 ends as the file name with its last extension cut
                                // off.
                                stringPosition = strChannel1.ToString().LastIndexOf('.');
                                if (stringPosition != -1)
                                    strChannel1 = strChannel1.ToString().Substring(0, stringPosition);
                            }
                            
                            String strExportFolder = String.Empty;
                            String strDirectoryName = String.Empty;
                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strDirectoryName = strSourceDirectory.ToString().Substring(stringPosition + 1);
                                // A source folder whose name ends in ".gtk" loses that suffix in
                                // the export path, so "Profile.gtk" gives "Profile"; the "> 4"
                                // test keeps a name that is exactly ".gtk".
                                if (strDirectoryName.Length > 4)
                                {
                                    String strtemp = strDirectoryName.Substring(strDirectoryName.Length - 4, 4);
                                    if (strtemp == ".gtk") strDirectoryName = strDirectoryName.Replace(".gtk", "");
                                }

                                strExportFolder = strDirectoryName;

                                try
                                {
                                    strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text + '\\' + strExportFolder;
                                    if (!Directory.Exists(strExportFolder))
                                    {
                                        DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                    }
                                }
                                catch { }
                            }
                            else strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            // Relative path as in the other branch, but a trailing ".gtk" is
                            // dropped and every ".mbox" then becomes a backslash, so an mbox file
                            // name turns into one more folder level.
                            String strdfName = srcMboxFiles[counter].ToString().Substring(source_string_length + 1);

                            if (strdfName.Length > 4)
                            {
                                String strtDirectoryName = strdfName.Substring(strdfName.Length - 4, 4);
                                if (strtDirectoryName == ".gtk") strdfName = strdfName.Replace(".gtk", "");
                            }

                            // If the source root has no backslash, the file path's own backslash
                            // decides whether the folder loop runs at all.
                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition == -1)
                                stringPosition = srcMboxFiles[counter].ToString().LastIndexOf('\\');

                            // For example, "Work\Projects.mbox" becomes "Work\Projects\", so the
                            // loop below creates "Work" and then "Projects", and ends on an empty
                            // last segment.
                            strdfName = strdfName.Replace(".mbox", "\\");

                            if (stringPosition != -1)
                            {
                                // Builds the folder chain and also handles the last segment.
                                // Source "C:\Mail\Local" and file "C:\Mail\Local\Work\Inbox" give
                                // "Work\Inbox". The first pass creates "D:\Out\Local\Work". The
                                // second finds no backslash: if bl is true it creates and enters
                                // "D:\Out\Local\Work\Inbox". If bl is false it stops at
                                // "D:\Out\Local\Work", so the Maildir reader gets the parent
                                // folder.
                                while (stringPosition != -1)
                                {
                                    stringPosition = strdfName.IndexOf('\\');
                                
                                    if (stringPosition != -1)
                                    {
                                        String strFolderChildName = strdfName.Substring(0, stringPosition);
                                        if (!Directory.Exists(strExportFolder + '\\' + strFolderChildName))
                                        {
                                            strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                            Directory.CreateDirectory(strExportFolder);
                                        }
                                        else strExportFolder = strExportFolder + '\\' + strFolderChildName;

                                        strdfName = strdfName.Remove(0, stringPosition + 1);
                                    }
                                    else
                                    {
                                        String strFolderChildName = strdfName;
                                        // For a file that yielded a message, the last segment
                                        // always joins strExportFolder, either through this
                                        // create-and-break or through the plain append below when
                                        // the folder already exists.
                                        if (bl == true)
                                        {
                                            if (!Directory.Exists(strExportFolder + '\\' + strFolderChildName))
                                            {
                                                strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                                DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                                break;
                                            }
                                        }

                                        if (bl == false) break;

                                        strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                        break;
                                    }
                                }
                            }

                            // A file whose first read returned no message goes to the Maildir
                            // reader with its own path. Every other file is read as mbox through a
                            // fresh stream.
                            if (bl == false)
                                ReadMaildirFolderStructure(counter, 6, null, strExportFolder, srcMboxFiles[counter].ToString(), "");
                            else
                            {
                                // One FileStream backs both the BinaryReader and the Aspose
                                // reader, and ReadFolderStructure gets all three, so they share a
                                // single read position in the file.
                                FileStream iStream = new FileStream(srcMboxFiles[counter].ToString(), FileMode.Open, FileAccess.Read);
                                BinaryReader rd = new BinaryReader(iStream);

                                Aspose.Email.Storage.Mbox.MboxrdStorageReader reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(iStream, false);
                                try
                                {
                                    // The number 6 is the same value this pass gives
                                    // ReadFolderStructureCsv and ReadMaildirFolderStructure.
                                    ReadFolderStructure(6, reader, null, strExportFolder, srcMboxFiles[counter].ToString(), "", iStream, rd);
                                }
                                finally
                                {
                                    // The stream is closed before the reader is disposed, also when
                                    // ReadFolderStructure throws and the per-file catch takes over.
                                    iStream.Close();
                                    reader.Dispose();
                                }
                            }
                        }
                    }
                    catch (Exception ex) { lstNotConverted.Add(srcMboxFiles[counter] + " : " + ex.Message); }
                }

                // The first summary line depends only on the stop flag. The output path follows,
                // then whatever NotConvertedText returns for the given separators.
                String strMessaage = String.Empty;
                if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true)
                    strMessaage = "Conversion has been Stopped!" + Environment.NewLine;
                else
                    strMessaage = "Conversion has been Completed!" + Environment.NewLine;
                strMessaage = strMessaage + " Converted File Path: " + ce871f348bf70fed79fdcae045246e7ae.Text.Trim();
                strMessaage = strMessaage + NotConvertedText(Environment.NewLine + " ", Environment.NewLine + " ");
                // Taken from the untrimmed Text, so Explorer is opened only if that exact string
                // names an existing folder.
                String strcstPath = ce871f348bf70fed79fdcae045246e7ae.Text;
                
                // Runs before the summary box is shown.
                fnc__50_f1_WriteFiles();
                TopMostMessageBox.Show(strMessaage, strMessageBoxCaption);

                // The demo notice follows the summary on every demo run, whether or not the
                // 5-message limit was hit.
                if (blDemo == true)
                {
                    String strBoxMessage = "Demo version only exports 5 messages.\r\nPurchase the full version from http://www.vendor.example";
                    var result1 = TopMostMessageBox.Show(strBoxMessage, strMessageBoxCaption);
                }

                // Quoting keeps a path with spaces as one argument to Explorer.
                if (Directory.Exists(strcstPath))
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + strcstPath + "\"");

                try
                {
                    // Whatever processAnalyse returns is started as a process; a bad or empty path
                    // just lands in the empty catch.
                    Process process_5 = Process.Start(processAnalyse(ce871f348bf70fed79fdcae045246e7ae.Text.Trim()));
                }
                catch { }                
            }
            catch (Exception ex)
            {
                // The outer catch covers the whole method; an exception outside the per-file
                // handling shows a plain message box and skips the remaining wrap-up steps.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Tar pass. It does the same folder export as the CSV pass, with the number 9, but skips
        /// entries whose path contains "mdthreads". After the loop, Chilkat packs the whole output
        /// folder into a tar.gz archive in its parent folder.
        /// </summary>
        private void fnc__35_f1_СreateFileSystemMbox2Tar()
        {
            try
            {
                int source_string_length = strSourceDirectory.Length;
                // Only an output folder that held nothing before the run is replaced by its
                // archive; one that already holds other files, or a drive root, is kept.
                bool blOutputWasEmpty = !Directory.Exists(ce871f348bf70fed79fdcae045246e7ae.Text) || Directory.GetFileSystemEntries(ce871f348bf70fed79fdcae045246e7ae.Text).Length == 0;

                int counter = 0;

                // counter is advanced after the try/catch, so a failing file is still followed by
                // the next one.
                while (counter < srcMboxFiles.Count)
                {
                    try
                    {
                        String strChannel = srcMboxFiles[counter].ToString();                        

                        // Entries containing "mdthreads" do nothing here: they reach counter++
                        // without being exported or added to lstNotConverted.
                        if (!strChannel.ToLower().Contains("mdthreads"))
                        {
                            bool bl = true;
                            FileStream fs = null;
                            try
                            {
                                fs = new FileStream(srcMboxFiles[counter].ToString(), FileMode.Open, FileAccess.Read);
                                Aspose.Email.Storage.Mbox.MboxrdStorageReader reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(fs, false);
                                Aspose.Email.MailMessage message = reader.ReadNextMessage();
                                if (message == null) { bl = false; }
                                reader.Dispose();

                            }
                            catch { }
                            finally
                            {
                                if (fs != null) fs.Close();
                            }

                            // As in the CSV pass, the stop flag is tested only after the probe has
                            // run.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true)
                                break;

                            String strChannel1 = String.Empty;
                            Int32 stringPosition = srcMboxFiles[counter].ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strChannel1 = srcMboxFiles[counter].ToString().Substring(stringPosition + 1);

                                String strtemp = strChannel1;
                                if (strtemp.Length > 40)
                                {
                                    strtemp = strtemp.Remove(0, strtemp.Length - 40);
                                    strtemp = "..." + strtemp;
                                }
                                c99dc12afc6cc512496aa14ef5dae8036 = strtemp;

                                stringPosition = strChannel1.ToString().LastIndexOf('.');
                                if (stringPosition != -1)
                                    strChannel1 = strChannel1.ToString().Substring(0, stringPosition);
                            }

                            String strExportFolder = String.Empty;
                            String strDirectoryName = String.Empty;
                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strDirectoryName = strSourceDirectory.ToString().Substring(stringPosition + 1);
                                if (strDirectoryName.Length > 4)
                                {
                                    String strtemp = strDirectoryName.Substring(strDirectoryName.Length - 4, 4);
                                    if (strtemp == ".gtk") strDirectoryName = strDirectoryName.Replace(".gtk", "");
                                }

                                strExportFolder = strDirectoryName;

                                try
                                {
                                    strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text + '\\' + strExportFolder;
                                    if (!Directory.Exists(strExportFolder))
                                    {
                                        DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                    }
                                }
                                catch { }
                            }
                            else strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            // Same relative-path rule as the CSV pass: a trailing ".gtk" is
                            // dropped and ".mbox" turns into a folder boundary on the next line.
                            String strdfName = srcMboxFiles[counter].ToString().Substring(source_string_length + 1);

                            if (strdfName.Length > 4)
                            {
                                String strtDirectoryName = strdfName.Substring(strdfName.Length - 4, 4);
                                if (strtDirectoryName == ".gtk") strdfName = strdfName.Replace(".gtk", "");
                            }

                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition == -1)
                                stringPosition = srcMboxFiles[counter].ToString().LastIndexOf('\\');

                            strdfName = strdfName.Replace(".mbox", "\\");

                            if (stringPosition != -1)
                            {
                                // Same folder-chain walk as the CSV mbox branch; the last segment
                                // is entered only when bl is true.
                                while (stringPosition != -1)
                                {
                                    stringPosition = strdfName.IndexOf('\\');
                                    if (stringPosition != -1)
                                    {
                                        String strFolderChildName = strdfName.Substring(0, stringPosition);
                                        if (!Directory.Exists(strExportFolder + '\\' + strFolderChildName))
                                        {
                                            strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                            Directory.CreateDirectory(strExportFolder);
                                        }
                                        else strExportFolder = strExportFolder + '\\' + strFolderChildName;

                                        strdfName = strdfName.Remove(0, stringPosition + 1);
                                    }
                                    else
                                    {
                                        String strFolderChildName = strdfName;
                                        if (bl == true)
                                        {
                                            if (!Directory.Exists(strExportFolder + '\\' + strFolderChildName))
                                            {
                                                strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                                DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                                break;
                                            }
                                        }

                                        if (bl == false) break;
                                        strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                        break;
                                    }
                                }
                            }

                            // The number 9 is passed to both readers in this pass.
                            if (bl == false)
                                ReadMaildirFolderStructure(counter, 9, null, strExportFolder, srcMboxFiles[counter].ToString(), "");
                            else
                            {
                                // Same shared-stream setup as the CSV pass; the finally closes the
                                // stream and disposes the reader even when reading fails.
                                FileStream iStream = new FileStream(srcMboxFiles[counter].ToString(), FileMode.Open, FileAccess.Read);
                                BinaryReader rd = new BinaryReader(iStream);

                                Aspose.Email.Storage.Mbox.MboxrdStorageReader reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(iStream, false);
                                try
                                {
                                    ReadFolderStructure(9, reader, null, strExportFolder, srcMboxFiles[counter].ToString(), "", iStream, rd);
                                }
                                finally
                                {
                                    iStream.Close();
                                    reader.Dispose();
                                }
                            }
                        }
                    }
                    catch (Exception ex) { lstNotConverted.Add(srcMboxFiles[counter] + " : " + ex.Message); }

                    counter++;
                }

                String strcstPath = ce871f348bf70fed79fdcae045246e7ae.Text;
                // Set once the archive is written; the summary says so when it is not.
                bool blTarWritten = false;
                
                try
                {
                    // For example, output "D:\Export\Mail.v2" gives strNewpath "D:\Export" and
                    // strDirName "Mail.v2", and the dot handling below makes the archive
                    // "D:\Export\Mail.tar.gz".
                    String path = ce871f348bf70fed79fdcae045246e7ae.Text;

                    String strNewpath = ce871f348bf70fed79fdcae045246e7ae.Text;
                    String strDirName = String.Empty;
                    Int32 stringPosition = path.LastIndexOf('\\');
                    if (stringPosition != -1)
                    {
                        strNewpath = strNewpath.Substring(0, stringPosition);
                        strDirName = path.Substring(stringPosition + 1);

                        // Explorer later opens the parent folder, because the output root itself
                        // is deleted after a successful archive when it held nothing before.
                        strcstPath = strNewpath;
                    }


                    // SetLabel gets -1 before archiving starts and -2 only after a successful
                    // write.
                    SetLabel(-1);

                    //create object of Chilkat Tar component
                    Chilkat.Tar objTar = new Chilkat.Tar();

                    // Each Chilkat step returns a bool, and a false at any step skips all later
                    // steps, leaving blTarWritten false.
                    bool success1 = objTar.UnlockComponent("CHILKAT_UNLOCK_CODE");
                
                    if (success1 == true)
                    {
                        //create the tar file with the entire directory tree...
                        //set the target format for the tar file
                        objTar.WriteFormat = "tar.gz";

                        // AddDirRoot gets the output root itself, so the archive holds the whole
                        // exported tree.
                        success1 = objTar.AddDirRoot(path);

                        if (success1 == true)
                        {
                            // Cuts from the last dot to the end: "Mail.v2" becomes "Mail", and a
                            // name without a dot is kept whole.
                            Int32 intDot = strDirName.LastIndexOf('.');
                            if (intDot != -1)
                                strDirName = strDirName.Remove(intDot, strDirName.Length - intDot);

                            c4c1b4d561a6ba282ae32044f23afaa70 = 0;
                            
                            //business end
                            String sFileToCreate = strNewpath + '\\' + strDirName + ".tar.gz";

                            // The archive is written beside the output folder in its parent, not
                            // inside the folder being archived.
                            success1 = objTar.WriteTarGz(sFileToCreate);

                            if (success1 == true)
                            {
                                SetLabel(-2);
                                blTarWritten = true;
                                // The output tree is deleted only after WriteTarGz reports
                                // success, and only if the folder was empty before the run. A
                                // failed unlock, add or write leaves the uncompressed folders in
                                // place.
                                if (blOutputWasEmpty) Directory.Delete(path, true);
                            }
                        }
                    }
                }
                catch { }


                // Built as in the CSV pass; the tar note is appended only when blTarWritten stayed
                // false, including when an exception hit the empty catch above.
                String strMessaage = String.Empty;
                if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true)
                    strMessaage = "Conversion has been Stopped!" + Environment.NewLine;
                else
                    strMessaage = "Conversion has been Completed!" + Environment.NewLine;
                strMessaage = strMessaage + " Converted File Path: " + ce871f348bf70fed79fdcae045246e7ae.Text.Trim();
                strMessaage = strMessaage + NotConvertedText(Environment.NewLine + " ", Environment.NewLine + " ");
                if (!blTarWritten)
                    strMessaage = strMessaage + Environment.NewLine + " The tar.gz archive could not be created; the files stay in the folder.";
                
                // Runs after archiving and any folder deletion, before the summary box.
                fnc__50_f1_WriteFiles();

                var result1 = TopMostMessageBox.Show(strMessaage, strMessageBoxCaption);


                if (blDemo == true)
                {
                    String strBoxMessage = "Demo version only exports 5 messages.\r\nPurchase the full version from http://www.vendor.example";
                    var result2 = TopMostMessageBox.Show(strBoxMessage, strMessageBoxCaption);
                }

                // strcstPath is the parent folder whenever the output path contains a backslash,
                // so Explorer shows the archive's location.
                if (Directory.Exists(strcstPath))
                {
                    System.Diagnostics.Process process_5 = Process.Start("explorer.exe", "\"" + strcstPath + "\"");
                }

                try
                {
                    // The untrimmed-versus-trimmed difference matters here too: processAnalyse
                    // gets the trimmed output path, while the Explorer check above used
                    // strcstPath.
                    Process process_6 = Process.Start(processAnalyse(ce871f348bf70fed79fdcae045246e7ae.Text.Trim()));
                }
                catch { }


                

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Word pass. It works like the CSV pass with the number 7, but first creates a
        /// SautinSoft.UseOffice converter and initialises Word through it. It closes Word after the
        /// loop.
        /// </summary>
        private void fnc__44_f1_СreateFileSystemMbox2Doc()
        {
            try
            {
                                       
                try
                {
                    // Errors from creating the converter or setting its serial are swallowed, and
                    // InitWord below then runs on whatever the property holds.
                    c685cdd70e4a54198451d3327869dd425 = new SautinSoft.UseOffice();
                    c685cdd70e4a54198451d3327869dd425.Serial = "USEOFFICE_SERIAL";
                }
                catch { }

                try
                {
                    // A return code of 4 ends the method at once, before any file is read, so no
                    // summary, cleanup or CloseWord runs. Other codes and any exception let the
                    // export go on.
                    int ret_code_word = c685cdd70e4a54198451d3327869dd425.InitWord();
                    if (ret_code_word == 4)
                    {
                        String strBoxMessage = "MS Word is not installed on this PC.";
                        var result1 = TopMostMessageBox.Show(strBoxMessage, strMessageBoxCaption);
                        return;
                    }                    
                }
                catch { }
                

                // Used exactly as in the CSV pass to cut each file path down to its part below the
                // source root.
                int source_string_length = strSourceDirectory.Length;                

                int counter = 0;

                while (counter < srcMboxFiles.Count)
                {
                    try
                    {
                        String strChannel = srcMboxFiles[counter].ToString();                        

                        // Same case-insensitive "mdthreads" test as the CSV pass; matching entries
                        // go to ReadFolderStructureCsv with the number 7.
                        if (strChannel.ToLower().Contains("mdthreads"))
                        {
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true)
                                break;

                            // Demo limit, tested only in this branch, as in the CSV pass.
                            if (blDemo == true && cf19f7aa3797345e7d4fdedd1c604fbad >= 5)
                                break;

                            String strChildChannel = String.Empty;
                            Int32 stringPosition = srcMboxFiles[counter].ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strChildChannel = srcMboxFiles[counter].ToString().Substring(stringPosition + 1);

                                c99dc12afc6cc512496aa14ef5dae8036 = strChildChannel;

                                stringPosition = strChildChannel.ToString().LastIndexOf('.');
                                if (stringPosition != -1)
                                    strChildChannel = strChildChannel.ToString().Substring(0, stringPosition);
                            }

                            String strExportFolder = String.Empty;
                            String strDirectoryName = String.Empty;
                            // Export root is the source folder's last segment under the output
                            // path, with no ".gtk" handling in this branch.
                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strDirectoryName = strSourceDirectory.ToString().Substring(stringPosition + 1);
                                strExportFolder = strDirectoryName;

                                try
                                {
                                    strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text + '\\' + strExportFolder;
                                    if (!Directory.Exists(strExportFolder))
                                    {
                                        DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                    }
                                }
                                catch { }
                            }
                            else strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            String strdfName = srcMboxFiles[counter].ToString().Substring(source_string_length + 1);
                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                // Walks the relative path's directory segments and leaves the file
                                // name itself out, as in the CSV pass's "mdthreads" branch.
                                while (stringPosition != -1)
                                {
                                    stringPosition = strdfName.IndexOf('\\');
                                    if (stringPosition == -1) break;

                                    String strFolderChildName = strdfName.Substring(0, stringPosition);
                                    if (!Directory.Exists(strExportFolder + '\\' + strFolderChildName))
                                    {
                                        strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                        DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                    }
                                    else strExportFolder = strExportFolder + '\\' + strFolderChildName;

                                    strdfName = strdfName.Remove(0, stringPosition + 1);
                                }
                            }

                            ReadFolderStructureCsv(counter, 7, null, strExportFolder, srcMboxFiles[counter].ToString(), "");
                        }
                        else
                        {
                            // Same probe as the other passes: only a successful open that returns
                            // no first message sets bl to false.
                            bool bl = true;
                            FileStream fs = null;
                            try
                            {

                                fs = new FileStream(srcMboxFiles[counter].ToString(), FileMode.Open, FileAccess.Read);
                                Aspose.Email.Storage.Mbox.MboxrdStorageReader reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(fs, false);
                                Aspose.Email.MailMessage message = reader.ReadNextMessage();
                                if (message == null) { bl = false; }
                                reader.Dispose();

                            }
                            catch { }
                            finally
                            {
                                if (fs != null) fs.Close();
                            }

                            // Stop flag tested after the probe; no demo count in this branch.
                            if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true)
                                break;

                            String strChannel1 = String.Empty;
                            Int32 stringPosition = srcMboxFiles[counter].ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strChannel1 = srcMboxFiles[counter].ToString().Substring(stringPosition + 1);

                                String strtemp = strChannel1;
                                if (strtemp.Length > 40)
                                {
                                    strtemp = strtemp.Remove(0, strtemp.Length - 40);
                                    strtemp = "..." + strtemp;
                                }
                                c99dc12afc6cc512496aa14ef5dae8036 = strtemp;

                                stringPosition = strChannel1.ToString().LastIndexOf('.');
                                if (stringPosition != -1)
                                    strChannel1 = strChannel1.ToString().Substring(0, stringPosition);
                            }
                            
                            String strExportFolder = String.Empty;
                            String strDirectoryName = String.Empty;
                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition != -1)
                            {
                                strDirectoryName = strSourceDirectory.ToString().Substring(stringPosition + 1);
                                if (strDirectoryName.Length > 4)
                                {
                                    String strtemp = strDirectoryName.Substring(strDirectoryName.Length - 4, 4);
                                    if (strtemp == ".gtk") strDirectoryName = strDirectoryName.Replace(".gtk", "");
                                }

                                strExportFolder = strDirectoryName;

                                try
                                {
                                    strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text + '\\' + strExportFolder;
                                    if (!Directory.Exists(strExportFolder))
                                    {
                                        DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                    }
                                }
                                catch { }
                            }
                            else strExportFolder = ce871f348bf70fed79fdcae045246e7ae.Text;

                            String strdfName = srcMboxFiles[counter].ToString().Substring(source_string_length + 1);

                            if (strdfName.Length > 4)
                            {
                                String strtDirectoryName = strdfName.Substring(strdfName.Length - 4, 4);
                                if (strtDirectoryName == ".gtk") strdfName = strdfName.Replace(".gtk", "");
                            }

                            stringPosition = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (stringPosition == -1)
                                stringPosition = srcMboxFiles[counter].ToString().LastIndexOf('\\');

                            // ".mbox" becomes a folder boundary, so "Work\Projects.mbox" yields
                            // the folders "Work" and "Projects".
                            strdfName = strdfName.Replace(".mbox", "\\");

                            if (stringPosition != -1)
                            {
                                while (stringPosition != -1)
                                {
                                    stringPosition = strdfName.IndexOf('\\');
                                
                                    if (stringPosition != -1)
                                    {
                                        String strFolderChildName = strdfName.Substring(0, stringPosition);
                                        if (!Directory.Exists(strExportFolder + '\\' + strFolderChildName))
                                        {
                                            strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                            Directory.CreateDirectory(strExportFolder);
                                        }
                                        else strExportFolder = strExportFolder + '\\' + strFolderChildName;

                                        strdfName = strdfName.Remove(0, stringPosition + 1);
                                    }
                                    else
                                    {
                                        String strFolderChildName = strdfName;
                                        if (bl == true)
                                        {
                                            if (!Directory.Exists(strExportFolder + '\\' + strFolderChildName))
                                            {
                                                strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                                DirectoryInfo di = Directory.CreateDirectory(strExportFolder);
                                                break;
                                            }
                                        }

                                        if (bl == false) break;

                                        strExportFolder = strExportFolder + '\\' + strFolderChildName;
                                        break;
                                    }
                                }
                            }

                            // Files without a first message go to the Maildir reader; the rest go
                            // to ReadFolderStructure. Both calls pass the number 7.
                            if (bl == false)
                                ReadMaildirFolderStructure(counter, 7, null, strExportFolder, srcMboxFiles[counter].ToString(), "");
                            else
                            {
                                // Same shared-stream setup as in the other passes: one FileStream
                                // behind both readers, released in the finally.
                                FileStream iStream = new FileStream(srcMboxFiles[counter].ToString(), FileMode.Open, FileAccess.Read);
                                BinaryReader rd = new BinaryReader(iStream);

                                Aspose.Email.Storage.Mbox.MboxrdStorageReader reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(iStream, false);
                                try
                                {
                                    ReadFolderStructure(7, reader, null, strExportFolder, srcMboxFiles[counter].ToString(), "", iStream, rd);
                                }
                                finally
                                {
                                    iStream.Close();
                                    reader.Dispose();
                                }
                            }
                        }
                    }

                    catch (Exception ex) { lstNotConverted.Add(srcMboxFiles[counter] + " : " + ex.Message); }

                    counter++;
                }

                try
                {
                    // Runs after the loop whether it finished or broke on the stop flag; any error
                    // from closing is ignored.
                    c685cdd70e4a54198451d3327869dd425.CloseWord();
                }
                catch { }

                // Same summary layout as the CSV pass.
                String strMessaage = String.Empty;
                if (c8bd5b4eb8e61c4214f03cad99e5a2d34 == true)
                    strMessaage = "Conversion has been Stopped!" + Environment.NewLine;
                else
                    strMessaage = "Conversion has been Completed!" + Environment.NewLine;
                strMessaage = strMessaage + " Converted File Path: " + ce871f348bf70fed79fdcae045246e7ae.Text.Trim();
                strMessaage = strMessaage + NotConvertedText(Environment.NewLine + " ", Environment.NewLine + " ");
                String strcstPath = ce871f348bf70fed79fdcae045246e7ae.Text;

                // Runs after Word has been closed and before the summary box.
                fnc__50_f1_WriteFiles();
                TopMostMessageBox.Show(strMessaage, strMessageBoxCaption);

                if (blDemo == true)
                {
                    String strBoxMessage = "Demo version only exports 5 messages.\r\nPurchase the full version from http://www.vendor.example";
                    var result1 = TopMostMessageBox.Show(strBoxMessage, strMessageBoxCaption);
                }

                // Here strcstPath is the output root itself, as in the CSV pass.
                if (Directory.Exists(strcstPath))
                {
                    System.Diagnostics.Process process_3 = Process.Start("explorer.exe", "\"" + strcstPath + "\"");
                }

                try
                {
                    // Failure to start the returned path is ignored.
                    Process process_7 = Process.Start(processAnalyse(ce871f348bf70fed79fdcae045246e7ae.Text.Trim()));
                }
                catch { }



            }
            catch (Exception ex)
            {
                // Only exceptions that escape the inner handlers reach this box, and the remaining
                // wrap-up steps are skipped.
                var result1 = MessageBox.Show(ex.Message);
            }
        }
    }
}
