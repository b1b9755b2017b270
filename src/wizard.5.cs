/*
 * A partial Windows Forms class that loads mail-archive folders into a tree view and refreshes the
 * data grid when a node is clicked. MakeTreeViewMenu adds one node per archive folder, recursing
 * through subfolders, and passes the parent's name down through DisplayFolderName. A click
 * rebuilds a disk path from the node names of the selected node and its ancestors and looks for an
 * existing file along that path. Depending on what it finds, the click either starts
 * ReOpenPSTFile.OpenPST on SearchingThread or starts a grid reload through ShowInboxData. The
 * reload runs on a separate worker thread, and a second thread waits on it before EnableUI runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;

namespace QuadeRio
{
    public partial class Wizard : Form
    {
        // The tree and the grid, under the names this part reads them by.
        private TreeView SelectedTreeView { get { return cb6c0979f1221d17573b7f9f4eec42fa3; } }
        private DataGridView SelectedDataGridView { get { return c83c17540ddb1b95956466b935e93fffb; } }
        private Button ESC_btn { get { return cbb7eac695cd70b49b473650ebd03c781; } }
        // Nodes whose label search has not run to its end; a click on one searches again.
        private List<TreeNode> BackTrackSearchResults { get { return cebafbfdc072bbbbffcbbb3ff3bbf244c; } }

        /// <summary>
        /// Path of the file or folder whose contents the grid shows, set on each click from the
        /// rebuilt path.
        /// </summary>
        private string RootFolder;
        /// <summary>
        /// Part of the selected path below the archive file, joined with backslashes, such as
        /// "Inbox".
        /// </summary>
        private string backSearchFolder = string.Empty;
        /// <summary>
        /// Name handed from a parent folder to a subfolder call of MakeTreeViewMenu; empty for the
        /// top folder.
        /// </summary>
        internal string DisplayFolderName = string.Empty;
        /// <summary>
        /// Names of the selected node and its ancestors, selected node first and tree root last.
        /// </summary>
        private List<string> BackTrackPathsList = new List<string>();
        /// <summary>
        /// Thread running ReOpenPSTFile.OpenPST; a later qualifying click aborts it first.
        /// </summary>
        private Thread SearchingThread;
        /// <summary>
        /// Node last handed to a ReOpenPSTFile run.
        /// </summary>
        private TreeNode oldNode;

        /// <summary>
        /// This method adds other columns to dataview for contacts
        /// </summary>

        public void MakeContactDatatable()
        {
            // Any exception during column setup is swallowed, leaving the grid as it stands.
            try
            {
                #region Adding Columns

                // Each column is added only when missing, so repeated calls add no duplicates.
                if (!SelectedDataGridView.Columns.Contains("DisplayName"))
                {
                    SelectedDataGridView.Columns.Add("DisplayName", "DisplayName");
                    
                }
                if (!SelectedDataGridView.Columns.Contains("Email"))
                {
                    SelectedDataGridView.Columns.Add("Email", "Email");
                    
                }
                if (!SelectedDataGridView.Columns.Contains("JobTitle"))
                {
                    SelectedDataGridView.Columns.Add("JobTitle", "JobTitle");
                    
                }
                if (!SelectedDataGridView.Columns.Contains("Company"))
                {
                    SelectedDataGridView.Columns.Add("Company", "Company");
                    
                }
                if (!SelectedDataGridView.Columns.Contains("Phone"))
                {
                    SelectedDataGridView.Columns.Add("Phone", "Phone");
                    
                }
                if (!SelectedDataGridView.Columns.Contains("Modified"))
                {
                    SelectedDataGridView.Columns.Add("Modified", "Modified");
                    
                }
                if (!SelectedDataGridView.Columns.Contains("Received"))
                {
                    SelectedDataGridView.Columns.Add("Received", "Received");
                    
                }
                if (!SelectedDataGridView.Columns.Contains("Size"))
                {
                    SelectedDataGridView.Columns.Add("Size", "Size");
                    
                }
                if (!SelectedDataGridView.Columns.Contains("Created"))
                {
                    SelectedDataGridView.Columns.Add("Created", "Created");
                    
                }


                if (!SelectedDataGridView.Columns.Contains("Work Phone 2"))
                {
                    SelectedDataGridView.Columns.Add("Work Phone 2", "Work Phone 2");
                    
                }

                if (!SelectedDataGridView.Columns.Contains("Web Page 1"))
                {
                    SelectedDataGridView.Columns.Add("Web Page 1", "Web Page 1");
                    
                }
                if (!SelectedDataGridView.Columns.Contains("Address"))
                {
                    SelectedDataGridView.Columns.Add("Address", "Address");
                }

                #endregion

                #region Set Column Width

                // Widths are set by index, so they fit the contact columns only when the grid was
                // empty before this call, as it is after the click handler clears it. Then index 0
                // is DisplayName and index 4 is Phone.
                SelectedDataGridView.Columns[0].Width = 50;
                SelectedDataGridView.Columns[1].Width = 260;
                SelectedDataGridView.Columns[2].Width = 200;
                SelectedDataGridView.Columns[3].Width = 260;
                SelectedDataGridView.Columns[4].Width = 260;
               
                #endregion
            }
            catch
            {
            }
        }
        
        //to show data in form 
        public void MakeTreeViewMenu(FolderInfo folderInfo, PersonalStorage pst, TreeNodeCollection node, int nodepos)
        {
            int i = 0;
            // Counts the existing child nodes. The first missing index throws, and nodepos
            // becomes the last existing index. With three nodes, node[3] throws and nodepos
            // becomes 2.
            while (i <= node.Count)
            {
                try
                {
                    String Control = node[i].Text;
                    i++;
                }
                catch
                {
                    // The loop only ends here, because node[node.Count] always throws, so the
                    // nodepos passed in is always replaced.
                    nodepos = i - 1;
                    i = node.Count + 1; // end loop
                }

            }

            string mtvm_LastFolder = DisplayFolderName;

            // For a folder named "Inbox" holding 12 items, the text is "Inbox (12)".
            string folder_display_single_name = $@"{folderInfo.DisplayName + " (" + folderInfo.ContentCount  + ")" }";

            if (folderInfo.DisplayName.Length == 0)
            {
                // A nameless folder is labelled with the name handed down by the parent call.
                folder_display_single_name = $@"{DisplayFolderName + " (" + folderInfo.ContentCount + ")"}";
            }
            // The node is added under the last existing node. The recursive call passes that
            // node's children, whose last entry is the node just added, so subfolders nest under
            // it.
            AddNode(mtvm_LastFolder, node[nodepos].Nodes, folder_display_single_name, folderInfo); // Add Single Folder
            if (folderInfo.HasSubFolders)
            {
                foreach (FolderInfo folderInfo2 in folderInfo.GetSubFolders())
                {
                    // Set again for each subfolder, since the recursion changes it.
                    DisplayFolderName = folderInfo.DisplayName;
                    // The folder named "ROOT" hands down an empty name instead.
                    if (DisplayFolderName == "ROOT") DisplayFolderName = "";
                    MakeTreeViewMenu(folderInfo2, pst, node[nodepos].Nodes, nodepos); //get item PST folders
                }
            }
            else
            {
                // A folder with no subfolders clears the name; its parent sets it again for the
                // next sibling.
                DisplayFolderName = string.Empty;
            }
        }
       
        // it sets the license for search function
        private void SetLicense()
        {
            // The constant is decoded from base64 into UTF-8 text, and that text's bytes are
            // streamed into the Aspose.Email license.
            string LBase64 = "ASPOSE_EMAIL_LICENSE_BASE64";

            byte[] DecBase64 = Convert.FromBase64String(LBase64);  //two step decoding
            string dec = Encoding.UTF8.GetString(DecBase64);       //second step of decoding
            byte[] LicueseBytes = Encoding.UTF8.GetBytes(dec);     //to convert dec string to byte array
            MemoryStream licStreem = new MemoryStream(LicueseBytes);
            Aspose.Email.License LicenseForSearch = new Aspose.Email.License();
            LicenseForSearch.SetLicense(licStreem); // set license
            
        }

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The other overload reads SelectedNode, so the clicked node is selected first.
            SelectedTreeView.SelectedNode = e.Node;
            treeView_NodeMouseClick();
        }

        private void treeView_NodeMouseClick()
        {
            try
            {
                if (RootFolder == "")
                    return;

                backSearchFolder = "";
                BackTrackPathsList.Clear();
                // For a tree C: > mail > a.pst > Inbox with Inbox selected, the list becomes
                // Inbox, a.pst, mail, C:.
                TreeNode l1_tn = SelectedTreeView.SelectedNode.Parent;
                BackTrackPathsList.Add(SelectedTreeView.SelectedNode.Name);

                while (l1_tn != null)
                {
                    BackTrackPathsList.Add(l1_tn.Name);
                    l1_tn = l1_tn.Parent;
                }
                string l1_filecheckPath = "";

                OpenFileParameterModel l1_OpenFileParameterModel = new OpenFileParameterModel();
                l1_OpenFileParameterModel.FilePath = "";

                bool l1_isFileFind = false;
                int l1_filecheckcounter = 0;

                // Prefixes are built from the root down and tested in turn. In the example, "C:"
                // and "C:\mail" fail and "C:\mail\a.pst" exists, at i = 1. If nothing exists, the
                // path ends as every name joined, with no trailing backslash.
                for (int i = BackTrackPathsList.Count - 1; i >= 0; i--)
                {
                    string l1_tmpInfo = BackTrackPathsList[i];
                    l1_filecheckPath = l1_filecheckPath + l1_tmpInfo;
                    if (System.IO.File.Exists(l1_filecheckPath))
                    {
                        // This is the index of the first name below the file, 0 in the example. It
                        // is -1 when the selected node itself is the file.
                        l1_filecheckcounter = i - 1;
                        l1_isFileFind = true;

                        l1_OpenFileParameterModel.FilePath = l1_filecheckPath;

                        break;
                    }
                    if (i != 0)
                        l1_filecheckPath = l1_filecheckPath + @"\";
                }

                // Counts all descendants, not only direct children.
                int l1_searchNodeCount = SelectedTreeView.SelectedNode.GetNodeCount(true);

                bool _finded = false;

                // A selected node that is listed as not fully searched always qualifies for the
                // reopen below.
                for (int i = 0; i < BackTrackSearchResults.Count; i++)
                    if (SelectedTreeView.SelectedNode == BackTrackSearchResults[i])
                    {
                        _finded = true;
                        break;
                    }

                
                // && binds tighter than ||, so this means: the selected node is itself a file with
                // no child nodes, or it is a listed node.
                if (l1_filecheckcounter == -1 && l1_isFileFind != false && l1_searchNodeCount <= 0 || _finded)
                {
                    if (SearchingThread != null)
                        if (SearchingThread.IsAlive)
                            SearchingThread.Abort();

                    // Only archives that still need work on the searching thread are reopened;
                    // other files fall through to the grid reload.
                    if (SearchingForPSTFileIfNotOpen(SelectedTreeView.SelectedNode, l1_OpenFileParameterModel.FilePath, true))
                    {
                        ReOpenPSTFile F = new ReOpenPSTFile();
                        F.OpenFileParameterModel = l1_OpenFileParameterModel;
                        F.MyOutlook = this;
                        ESC_btn.Visible = true;
                        F.SelectedNode = SelectedTreeView.SelectedNode;
                        oldNode = F.SelectedNode;
                        SearchingThread = new System.Threading.Thread(F.OpenPST);
                        SearchingThread.Start();

                        // The reopen thread takes over, so the grid reload below is skipped.
                        return;
                    }
                }

                backSearchFolder = "";
                // Joins the names below the file in tree order; in the example it gives "Inbox".
                if (l1_isFileFind && l1_filecheckcounter >= 0)
                {
                    int i = l1_filecheckcounter;
                    for (; i >= 0; i--)
                    {
                        string tmpInfo = BackTrackPathsList[i];

                        backSearchFolder = backSearchFolder + tmpInfo;

                        if (i != 0)
                            backSearchFolder = backSearchFolder + @"\";
                    }
                    
                    
                }

                if (l1_OpenFileParameterModel.FilePath.Length > 0)
                    RootFolder = l1_OpenFileParameterModel.FilePath;

                // RootFolder ends up as the path built in the loop: the file path when one was
                // found, otherwise every name joined.
                RootFolder = l1_filecheckPath;

                // Columns are cleared so each selection rebuilds the grid's layout from scratch.
                SelectedDataGridView.Columns.Clear();

                #region Added file & Folder model to temp Object

                DataGridViewRowCollection l1_rows = SelectedDataGridView.Rows;

                foreach (DataGridViewRow data in l1_rows)
                {
                    SelectedDataGridView.Rows.RemoveAt(0);
                }
                

                bool _IsContact = false;

                // A node counts as Contacts only when no file was found along its path and its own
                // name matches "Contacts", ignoring case.
                if (l1_OpenFileParameterModel.FilePath.Length <= 0)
                {
                    if (BackTrackPathsList.Count > 0)
                    {
                        if (string.Compare(BackTrackPathsList[0], "Contacts", true) == 0)
                            _IsContact = true;
                    }
                }


                // A .vcf file also gets the contact columns.
                if (_IsContact || RootFolder.ToLower().EndsWith(".vcf"))
                    MakeContactDatatable();
                ShowInboxData();

                #endregion

                ESC_btn.Visible = true;
                // The thread that hides the ESC button is kept apart from SearchingThread, which
                // still holds a running reopen for the abort above.
                Thread thRemoveESCButton = new System.Threading.Thread(new ThreadStart(RemoveESCButtonAndChangeCursorIcon));
                thRemoveESCButton.Start();
                return;

            }
            catch
            {
            }
        }

        // Adds one archive folder node: key the folder's name, text "Name (count)".
        private void AddNode(string strParentName, TreeNodeCollection node, string strText, FolderInfo folderInfo)
        {
            // The node key is the folder's own name, or the parent's name for a nameless folder;
            // the text carries the count.
            string strName = folderInfo.DisplayName.Length > 0 ? folderInfo.DisplayName : strParentName;
            node.Add(strName, strText);
        }

        /// <summary>
        /// True when the file still has to be opened on the searching thread: a .pst/.ost, or a
        /// mailbox whose messages carry labels (BuscarEnMBOX; fast only looks for the first one).
        /// </summary>
        internal bool SearchingForPSTFileIfNotOpen(TreeNode treeNode, string fileName, bool fast)
        {
            // The extension check ignores case, so "A.PST" also matches.
            if (fileName.ToLower().EndsWith(".pst") || fileName.ToLower().EndsWith(".ost"))
                return true;

            return BuscarEnMBOX(treeNode, fileName, fast);
        }

        // Reads RootFolder into the grid on the worker thread.
        private void ShowInboxData()
        {
            // An earlier read still running is aborted before the new one starts.
            if (c6183613ee0605fc12301cbe81bfefc02 != null && c6183613ee0605fc12301cbe81bfefc02.IsAlive)
                c6183613ee0605fc12301cbe81bfefc02.Abort();

            CurrFile = RootFolder;
            lstFiles.Clear();
            lstIndexesOfFiles.Clear();
            ShowStopButton();
            this.Cursor = Cursors.AppStarting;
            c6183613ee0605fc12301cbe81bfefc02 = new Thread(new ThreadStart(Interpret_File));
            // As a background thread it does not keep the process alive on exit.
            c6183613ee0605fc12301cbe81bfefc02.IsBackground = true;
            c6183613ee0605fc12301cbe81bfefc02.Start();
        }

        // Waits for the reading to end, then hides the stop button and resets the cursor.
        private void RemoveESCButtonAndChangeCursorIcon()
        {
            // The field is copied once, so Join waits on the thread current at this moment even if
            // a later reload replaces the field.
            Thread workerThread = c6183613ee0605fc12301cbe81bfefc02;
            if (workerThread != null)
                workerThread.Join();
            EnableUI();
        }
    }
}
