/*
 * Lets the user pick a folder, shows the .pst and .ost files and other qualifying files and
 * folders beneath it as a tree, and hands the ticked entries to a modal frmMainControl dialog.
 * btnBrowse_Click resets state and calls getTreeViewNodes, which recurses through subfolders and
 * uses fileContaintWindowsSpecificEncoding to test files that lack a matching extension.
 * btnMigrate_Click gathers the ticked node paths with returnSelectedFilePaths and trims each one
 * back to an existing file. It then removes duplicates and passes the files to the dialog along
 * with the edition flags. Those flags are set on load by LicenseControl, which must run before a
 * conversion is started. Errors while building the tree are swallowed, so the tree may be partly
 * filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Sql;



using iTextSharp.text;
using iTextSharp.text.pdf;



using NReco.PdfGenerator;




namespace QuadeRio
{
	public partial class Wizard : Form
	{
        #region Main window state
        private string c0efbf2f885be5645535a7f54ec6cbf97 = string.Empty;   // source folder
        private System.Threading.Thread c6183613ee0605fc12301cbe81bfefc02;    // worker thread
        private List<TreeNode> cebafbfdc072bbbbffcbbb3ff3bbf244c = new List<TreeNode>();
        /// <summary>
        /// Cleared at the start of every click on the browse button, even when the folder dialog is
        /// then cancelled.
        /// </summary>
        private List<string> c52c67ec132509b14621b874fb5577128 = new List<string>();
        /// <summary>
        /// Reset to false each time a new folder is accepted in btnBrowse_Click.
        /// </summary>
        private bool c7bb9314eed5f3f95f4a900956aadb39c = false;
        /// <summary>
        /// After a browse that finds anything, holds the FullPath of the root's first child node.
        /// </summary>
        private string c9be2abcd46e92c8982dd1e9b51dcf749 = string.Empty;
        /// <summary>
        /// Becomes true once a browse finds at least one child node; nothing in this file sets it
        /// back to false.
        /// </summary>
        private bool ceff6aeb4c514127a924f5e9ff11e5bdf = false;
        /// <summary>
        /// Passed unchanged as the argument string to the external program started by
        /// btnExportToXml_Click.
        /// </summary>
        private string ca2cd587b1739ed9e129e2ae04dbf0b99 = string.Empty;
        /// <summary>
        /// Starts true, and LicenseControl overwrites it when the form loads.
        /// </summary>
        private bool c1f21f127eafd9bcff0ad1144169d90a8 = true;              // demo
        private bool c7ba0cec971c209078aa2204a12f74aba = false;             // professional edition
        #endregion

        /// <summary>
        /// Stores true in ca56fff1b0d253988fec0f3168e1574a8 when Yes is chosen and false when No is
        /// chosen.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // The worker thread is not paused while the question is open: a thread suspended
            // while it holds a lock could block this thread. It reads the flag before each message.
            string message = "MESSAGE_PLACEHOLDER";
            DialogResult result = MessageBox.Show(message, this.cdda492368cc7598108a7615a075b1650, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
                ca56fff1b0d253988fec0f3168e1574a8 = true;
            else
                ca56fff1b0d253988fec0f3168e1574a8 = false;
        }

        /// <summary>
        /// The tree gets a fresh root only when the dialog returns OK; a cancel leaves the previous
        /// tree as it was. Any exception is ignored, so a failure partway keeps the nodes that were
        /// already added.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                c52c67ec132509b14621b874fb5577128.Clear();
                if (c142824f808cc1c27c1bbb45ec4312c3b.ShowDialog() == DialogResult.OK)
                {                    
                    cebafbfdc072bbbbffcbbb3ff3bbf244c.Clear();            
                    
                    c7bb9314eed5f3f95f4a900956aadb39c = false;
                    // Normalising to backslashes lets the LastIndexOf('\\') splits in
                    // getTreeViewNodes and btnMigrate_Click work with a single separator.
                    c0efbf2f885be5645535a7f54ec6cbf97 = c142824f808cc1c27c1bbb45ec4312c3b.SelectedPath.Replace('/', '\\');
                    cacad5e983dc8f5ef8a3c7c937c78ee53.Visible = false;

                    //Setting up of tree and initial values
                    cb6c0979f1221d17573b7f9f4eec42fa3.Nodes.Clear();
                    // The root is keyed and labelled with the full folder path, so a child's
                    // FullPath, joined with the default backslash separator, is a real disk path.
                    // For example, root "C:\Mail" with child "a.pst" gives "C:\Mail\a.pst".
                    TreeNode treeNodeMainDirectory = cb6c0979f1221d17573b7f9f4eec42fa3.Nodes.Add(c0efbf2f885be5645535a7f54ec6cbf97, c0efbf2f885be5645535a7f54ec6cbf97, 0, 0);

                    
                    getTreeViewNodes(c0efbf2f885be5645535a7f54ec6cbf97, treeNodeMainDirectory);

                    // With no qualifying content, the root is left alone and nothing is selected.
                    if (treeNodeMainDirectory.Nodes.Count > 0)
                    {
                        this.c9be2abcd46e92c8982dd1e9b51dcf749 = treeNodeMainDirectory.Nodes[0].FullPath;
                        this.cb6c0979f1221d17573b7f9f4eec42fa3.ExpandAll();
                        this.cb6c0979f1221d17573b7f9f4eec42fa3.SelectedNode = treeNodeMainDirectory.Nodes[0];
                        this.cb6c0979f1221d17573b7f9f4eec42fa3.Focus();
                        this.ceff6aeb4c514127a924f5e9ff11e5bdf = true;
                    }
                }
            }
            catch { }
        }

        private void btnMigrate_Click(object sender, EventArgs e)
        {
            // A root is added on every accepted browse, even one that finds nothing, so an empty
            // tree means no folder has been accepted yet.
            if (this.cb6c0979f1221d17573b7f9f4eec42fa3.Nodes.Count == 0)
            {
                string message = StringManagement.returnSpecificString(this.ce6e8d3c0e4cff88f1d220431a2281a25, 257);


                DialogResult result = MessageBox.Show(message, this.cdda492368cc7598108a7615a075b1650, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            

            // Guards run in order: empty tree, then a live worker thread, then no ticked nodes.
            // Each one shows a message and returns before the dialog is built.
            if (c6183613ee0605fc12301cbe81bfefc02 != null
                &&
                c6183613ee0605fc12301cbe81bfefc02.IsAlive)
            {
                // The running worker goes on while the warning is shown (it is not suspended, as
                // it may hold a lock). A second conversion cannot start until it ends.
                string message = StringManagement.returnSpecificString(this.ce6e8d3c0e4cff88f1d220431a2281a25, 314);
                DialogResult resultOP = MessageBox.Show(message, this.cdda492368cc7598108a7615a075b1650, MessageBoxButtons.OK, MessageBoxIcon.Stop);


                return;
            }



            List<string> ListSelectedPath = returnSelectedFilePaths(this.cb6c0979f1221d17573b7f9f4eec42fa3.Nodes);


            if (ListSelectedPath.Count == 0)
            {
                string message = StringManagement.returnSpecificString(this.ce6e8d3c0e4cff88f1d220431a2281a25, 452);

                
                
                DialogResult resultOP = MessageBox.Show(message, this.cdda492368cc7598108a7615a075b1650, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }








            // The dialog receives the source folder, the raw ticked paths, the edition flags and
            // the two strings before srcMboxFiles is filled.
            frmMainControl frmOBJControl = new frmMainControl();

            frmOBJControl.strSourceDirectory = c0efbf2f885be5645535a7f54ec6cbf97;
            frmOBJControl.ListSelectedPath = ListSelectedPath;

            frmOBJControl.blProfessionalEd = this.c7ba0cec971c209078aa2204a12f74aba;
            frmOBJControl.blDemo = this.c1f21f127eafd9bcff0ad1144169d90a8;

            frmOBJControl.strApplicationTitle = this.ce6e8d3c0e4cff88f1d220431a2281a25;
            frmOBJControl.strMessageBoxCaption = this.cdda492368cc7598108a7615a075b1650;



            //converting file/folder paths to specific collection
            for (int counter = 0; counter < frmOBJControl.ListSelectedPath.Count; counter++)
            {
                string strFileFolderName = frmOBJControl.ListSelectedPath[counter];

                bool blLoop = true;
                bool blFound = false;

                while (blLoop)
                {
                    if (System.IO.File.Exists(strFileFolderName))
                    {
                        blFound = true;
                        break;
                    }


                    int xCounter = strFileFolderName.LastIndexOf('\\');

                    if (xCounter == -1)
                    {
                        blLoop = false;
                        break;
                    }

                    else
                    {
                        strFileFolderName = strFileFolderName.Substring(0, xCounter);
                    }
                }


                // Several ticked nodes under the same file collapse into one entry. The check is
                // an exact, case-sensitive string comparison against the entries already added.
                if (blFound)
                {
                    bool blAdd = false;
                    for (int i = 0; i < frmOBJControl.srcMboxFiles.Count; i++)
                    {
                        if (strFileFolderName == frmOBJControl.srcMboxFiles[i].ToString())
                        {
                            blAdd = true;
                            break;
                        }
                    }

                    if (blAdd == false)
                    {
                        Int32 intRecCount = frmOBJControl.srcMboxFiles.Add(strFileFolderName);
                    }
                }
            }


            // Shown modally, so this handler returns only after the dialog closes.
            DialogResult resultOBJControl = frmOBJControl.ShowDialog();


            
            
            
        }

        

        

        /// <summary>
        /// Starts the program only if it exists at the fixed path. Any failure in starting it or
        /// waiting for it is swallowed without a message.
        /// </summary>
        private void btnExportToXml_Click(object sender, EventArgs e)
        {
            try
            {
                if (System.IO.File.Exists(@"C:\Thunderbird Pro\SoftwareReports\SoftwareReports.exe"))
                {
                    System.Diagnostics.Process processObject =
                        System.Diagnostics.Process.Start(@"C:\Thunderbird Pro\SoftwareReports\SoftwareReports.exe",
                        this.ca2cd587b1739ed9e129e2ae04dbf0b99);


                    // Blocks the UI thread, so the wizard does not respond until the external
                    // program exits.
                    processObject.WaitForExit();


                    bool blDetectForLicense = CheckValidCode();
                }
            }
            catch { }
        }

        



        /// <summary>
        /// Reads at most the first 5000 bytes, decodes them as UTF-8, and returns true if the text
        /// contains "windows-1251" or "windows-1255". A 12000-byte file is sampled to 5000 bytes,
        /// and a 300-byte file is read whole. An empty file yields an empty string and false, and
        /// any I/O error also yields false. The markers are plain ASCII, so they are found even
        /// when the surrounding bytes are not valid UTF-8.
        /// </summary>
        private bool fileContaintWindowsSpecificEncoding(string strFilePathName)
        {
            bool returnVlaue = false;


            try
            {
                byte[] sampleLargeByte = null;


                FileStream fStream = new FileStream(strFilePathName, FileMode.Open, FileAccess.Read);
                BinaryReader bReader = new BinaryReader(fStream);

                FileInfo fInfoObj = new FileInfo(strFilePathName);

                // The length is taken once from FileInfo, so bytes appended after this point are
                // not read.
                long lnFileLength = fInfoObj.Length;

                if (lnFileLength > 5000)
                {
                    
                    sampleLargeByte = bReader.ReadBytes(5000);
                    string Encoded_FirstResult = Encoding.UTF8.GetString(sampleLargeByte);
                    returnVlaue = Encoded_FirstResult.Contains("windows-1251");

                    if (returnVlaue == false)
                        returnVlaue = Encoded_FirstResult.Contains("windows-1255");
                }
                else
                {
                    
                    sampleLargeByte = bReader.ReadBytes((int)lnFileLength);
                    string Encoded_FirstResult = Encoding.UTF8.GetString(sampleLargeByte);
                    returnVlaue = Encoded_FirstResult.Contains("windows-1251");

                    if (returnVlaue == false)
                        returnVlaue = Encoded_FirstResult.Contains("windows-1255");
                }

                bReader.Close();
            }
            catch { }

            return returnVlaue;
        }



        delegate void AddNodesToTreeViewDelegate(TreeNode treeNodes, string strFolderName);
        /// <summary>
        /// When called off the UI thread, re-enters itself through Invoke, which blocks the caller
        /// until the node is added. On the UI thread, it splits strFileName at '/' and creates or
        /// reuses one child per leading segment, then adds the last segment as a leaf. For example,
        /// "Inbox/Work/mail1" yields Inbox, then Work, then the leaf mail1.
        /// </summary>
        private void AddNodesToTreeView(TreeNode treeNodesInserted, string strFileName)
        {
            if (cc0363fec5030c1d336b923222e4c3efa.InvokeRequired)
            {
                AddNodesToTreeViewDelegate 
                    _AddNodesToTreeView = 
                    new AddNodesToTreeViewDelegate(AddNodesToTreeView);

                object[] arguments = new object[2] { treeNodesInserted, strFileName };
                this.Invoke(_AddNodesToTreeView, arguments);
            }
            else
            {
                try
                {
                    // Each pass either breaks or recurses and returns, so one call consumes a
                    // single segment and the recursion handles the rest.
                    while (true)
                    {
                        int intPos = strFileName.IndexOf('/', 0);


                        if (intPos == -1)
                            break;


                        string virtualFolderName = strFileName.Substring(0, intPos);

                        strFileName = strFileName.Remove(0, intPos + 1);

                        // TreeNodeCollection key lookups ignore case, so "Inbox" and "inbox" share
                        // one node.
                        if (!treeNodesInserted.Nodes.ContainsKey(virtualFolderName))
                        {
                            TreeNode newTreeNodesInserted = treeNodesInserted.Nodes.Add(virtualFolderName, virtualFolderName, 19, 20);
                            AddNodesToTreeView(newTreeNodesInserted, strFileName);
                            return;
                        }

                        int iFoundIndex = treeNodesInserted.Nodes.IndexOfKey(virtualFolderName);


                        if (iFoundIndex != -1)
                        {
                            AddNodesToTreeView(treeNodesInserted.Nodes[iFoundIndex],
                            strFileName);
                            return;
                        }

                        
                    }


                    // A leaf is added only once per key, so repeated names under the same parent
                    // are merged.
                    if (!treeNodesInserted.Nodes.ContainsKey(strFileName))
                    {
                        TreeNode newTreeNodesInserted = treeNodesInserted.Nodes.Add(strFileName, strFileName, 19, 20);
                    }
                }
                catch { }                
            }
        }

        private void getTreeViewNodes(string strPath, TreeNode treeLocalNodes)
        {

            // The first exception abandons this level, for example when the folder itself cannot
            // be listed. Nodes added before it remain.
            try
            {
                string strFile = string.Empty;
                string[] strFiles1 = Directory.GetFiles(strPath, "*.*", System.IO.SearchOption.TopDirectoryOnly);

                foreach (string fileName in strFiles1)
                {
                    strFile = fileName.Replace('/', '\\');


                    // Lower-casing first makes "A.PST" match too; these files become leaves
                    // without the encoding probe.
                    if (strFile.ToLower().EndsWith(".pst") ||
                        strFile.ToLower().EndsWith(".ost"))
                    {
                        string strLastFileName = string.Empty;
                        int intIndex = strFile.ToString().LastIndexOf('\\');

                        if (intIndex != -1)
                            strLastFileName = strFile.ToString().Substring(intIndex + 1);

                        TreeNode treeNode = treeLocalNodes.Nodes.Add(strLastFileName, strLastFileName, 19, 20);

                        continue;
                    }


                    bool blContaintWindowsSpecificEncoding = false;
                    try
                    {
                        blContaintWindowsSpecificEncoding =
                            fileContaintWindowsSpecificEncoding(strFile);
                    }
                    catch { }

                    // A file with any other extension is listed only if its first bytes carry one
                    // of the encoding markers.
                    if (blContaintWindowsSpecificEncoding == true)
                    {
                        string strLastFileName = string.Empty;
                        int intIndex = strFile.ToString().LastIndexOf('\\');


                        if (intIndex != -1)
                            strLastFileName = strFile.ToString().Substring(intIndex + 1);


                        if (strLastFileName.Length > 4)
                        {
                            string strExtension = strLastFileName.Substring(
                            strLastFileName.Length - 4, 4);


                            if (string.Compare(strExtension, ".pst", true) == 0)
                                strLastFileName = strLastFileName.Replace(".pst", "");
                        }



                        TreeNode treeNode = treeLocalNodes.Nodes.Add(strLastFileName, strLastFileName, 19, 20);
                    }
                }

                strFile = string.Empty;
                string[] strFiles2 = Directory.GetDirectories(strPath, "*.*", System.IO.SearchOption.TopDirectoryOnly);

                // Each pass runs its own recursive listing of the subfolder, so in a deep tree
                // each file is listed once for every ancestor level above it.
                foreach (string fileName in strFiles2)
                {
                    strFile = fileName.Replace('/', '\\');

                    string strLastFileName = string.Empty;
                    int intIndex = strFile.ToString().LastIndexOf('\\');


                    if (intIndex != -1)
                        strLastFileName = strFile.ToString().Substring(intIndex + 1);

                    // A subfolder is listed only if something anywhere beneath it is a .pst, .ost
                    // or .sbd file or carries an encoding marker. Otherwise it is left out with
                    // its whole subtree. Probing can read up to 5000 bytes from every file until
                    // one matches.
                    // A subfolder that cannot be listed is left out alone; its siblings are still
                    // listed.
                    string[] strFiles;
                    try
                    {
                        strFiles = Directory.GetFiles
                            (strFile, "*.*", System.IO.SearchOption.AllDirectories);
                    }
                    catch
                    {
                        continue;
                    }


                    if (strFiles.Length > 0)
                    {
                        bool blValidFolder = false;
                        for (int i = 0; i < strFiles.Length; i++)
                        {
                            string strFileName = strFiles[i];

                            // The extension test ignores case, and the first matching file ends
                            // the scan of that subfolder.
                            if (strFileName.ToLower().EndsWith(".pst") ||
                                strFileName.ToLower().EndsWith(".ost") ||
                                strFileName.ToLower().EndsWith(".sbd"))                                
                            {
                                blValidFolder = true;
                                break;
                            }
                            else
                            {
                                bool blOutlookMboxContentFile = false;

                                try
                                {
                                    blOutlookMboxContentFile = 
                                        fileContaintWindowsSpecificEncoding(strFileName);
                                }
                                catch { }


                                if (blOutlookMboxContentFile)
                                {
                                    blValidFolder = true;
                                    break;
                                }
                            }
                        }

                        if (blValidFolder)
                        {
                            // These three folder names become plain leaves. Their contents are not
                            // expanded and their names are not altered.
                            if (strLastFileName == "Archived Sent Mail" ||
                                strLastFileName == "Archived Received Mail" ||
                                strLastFileName == "Archived Contacts")
                            {
                                TreeNode treeNode = treeLocalNodes.Nodes.Add(strLastFileName, strLastFileName, 19, 20);
                            }
                            else
                            {
                                // The suffix test ignores case, but Replace is case-sensitive and
                                // removes every ".pst". So a folder "Data.pst" is shown as "Data",
                                // while "Data.PST" stays unchanged.
                                if (strLastFileName.Length > 4)
                                {
                                    string strExtension = strLastFileName.Substring(
                                        strLastFileName.Length - 4, 4);


                                    if (string.Compare(strExtension, ".pst", true) == 0)
                                        strLastFileName = strLastFileName.Replace(".pst", "");
                                }


                                // Image index 6 is used for ordinary folders, and 3 for a folder
                                // named "Mbox Files" in any case.
                                int intTargetIndex = 6;

                                if (string.Compare(strLastFileName, "Mbox Files", true) == 0)
                                    intTargetIndex = 3;

                                TreeNode treeNode = treeLocalNodes.Nodes.Add(strLastFileName,
                                    strLastFileName, intTargetIndex, intTargetIndex);


                                // The folder's own children are filtered again one level down, so
                                // a folder qualifies by a deep file but may show no direct
                                // children.
                                getTreeViewNodes(strFile, treeNode);
                            }

                            
                        }
                    }
                }
            }
            catch { }
        }



        delegate void LoadDelegate();
        private void TrimSoftware_Load()
        {
            LicenseControl();
            
        }

        /// <summary>
        /// The licence flags are set here, before the user can reach btnMigrate_Click, which copies
        /// them to the dialog.
        /// </summary>
        private void Wizard_Load(object sender, EventArgs e)
        {
            OnSize(sender, e);
            TrimSoftware_Load();
        }

        #region Licence
        // No registration can be made on this copy, so no valid code is found.
        private bool CheckValidCode()
        {
            return false;
        }

        // Without a valid code the program runs as the demo.
        private void LicenseControl()
        {
            bool blValidCode = CheckValidCode();
            // The two edition flags are always set as opposites of each other.
            this.c1f21f127eafd9bcff0ad1144169d90a8 = !blValidCode;
            this.c7ba0cec971c209078aa2204a12f74aba = blValidCode;
        }
        #endregion

        /// <summary>
        /// The full paths of the ticked nodes, at any depth.
        /// </summary>
        private List<string> returnSelectedFilePaths(TreeNodeCollection treeNodes)
        {
            // Walks depth first, adding a ticked parent before its descendants. A ticked parent
            // and a ticked child both appear in the list, and btnMigrate_Click merges them only if
            // they trim to the same file.
            List<string> ListSelectedPath = new List<string>();
            foreach (TreeNode treeNode in treeNodes)
            {
                if (treeNode.Checked)
                    ListSelectedPath.Add(treeNode.FullPath);
                ListSelectedPath.AddRange(returnSelectedFilePaths(treeNode.Nodes));
            }
            return ListSelectedPath;
        }



        delegate void BackGroundMethodDelegate();

        private void picOpenFolder_Paint(object sender, PaintEventArgs e)
        {

        }

        


        

        delegate void LicenseControlDelegate();

        delegate void LicenseControlDelegate1();

        private void NoOfSelection_Click(object sender, EventArgs e)
        {

        }

        delegate void UpdateIndexDelegate(int Index);
        delegate void AddCalendarItemDelegate(CalendarClass obj, int counter);
        delegate void AddTaskItemDelegate(TasksClass obj, int counter);
        delegate void AddInBoxItemDelegate(InBoxClass obj, int counter);
        delegate void FileProgressDelegate(int counter, string strFileName);
        delegate void AddContactItemDelegate(ContactsClass obj, int counter);
        delegate void SetIndexDelegate(int Index);
        delegate void UpdateGridRowDelegate(int Index, int No, int iGridRow);
        delegate void InsertTreeNodesDelegate(TreeNode treeNodesInserted, string strFileName);
    }
}
