using System;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;

namespace QuadeRio
{
    /// <summary>
    /// Opens the file behind a clicked tree node on the searching thread: a .pst/.ost gets its
    /// folders as nodes "Name (count)" under the node, a mailbox gets its label search.
    /// </summary>
    public class ReOpenPSTFile
    {
        public OpenFileParameterModel OpenFileParameterModel;
        public Wizard MyOutlook;
        public TreeNode SelectedNode;

        public void OpenPST()
        {
            try
            {
                string strFilePath = OpenFileParameterModel.FilePath;

                if (strFilePath.ToLower().EndsWith(".pst") || strFilePath.ToLower().EndsWith(".ost"))
                {
                    // The folders are built under a detached node, where MakeTreeViewMenu always
                    // finds its parent as the last node, and then moved under the clicked node.
                    TreeNode tnHolder = new TreeNode();
                    TreeNode tnStore = tnHolder.Nodes.Add(SelectedNode.Name, SelectedNode.Text);

                    using (PersonalStorage pst = PersonalStorage.FromFile(strFilePath))
                    {
                        foreach (FolderInfo folderInfo in pst.RootFolder.GetSubFolders())
                        {
                            MyOutlook.DisplayFolderName = SelectedNode.Name;
                            MyOutlook.MakeTreeViewMenu(folderInfo, pst, tnHolder.Nodes, 0);
                        }
                    }

                    MyOutlook.Invoke(new MethodInvoker(delegate
                    {
                        TreeNode[] arrFolderNodes = new TreeNode[tnStore.Nodes.Count];
                        tnStore.Nodes.CopyTo(arrFolderNodes, 0);
                        tnStore.Nodes.Clear();
                        SelectedNode.Nodes.AddRange(arrFolderNodes);
                        SelectedNode.Expand();
                    }));
                }
                else
                {
                    // A mailbox: the full label search, one sub-node per label. The next click
                    // on the node lists its messages.
                    MyOutlook.SearchingForPSTFileIfNotOpen(SelectedNode, strFilePath, false);
                }
            }
            catch
            {
            }

            MyOutlook.EnableUI();
        }
    }
}
