/*
 * Lists the subfolders of a root directory that hold a LogProtocol.xml file in a tree grouped by
 * the folder's creation year, month and day, with each log folder as a leaf that stores its full
 * path in Tag. Double-clicking a leaf hands that path to the embedded viewer. The Delete key or
 * the delete menu item removes the selected node's log folders from disk and then the node from
 * the tree. Load, F5 and the refresh menu item rebuild the tree, so LogFolderRoot must be set
 * before Load for the tree to fill at startup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using Quaretix.ValleTra.Designer.GUI.Forms;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public partial class LogProtocolExplorer : UserControl
    {
        /// <summary>
        /// When null, empty or not an existing directory, DataRefresh leaves the tree empty.
        /// </summary>
        private string logFolderRoot;
        
        public LogProtocolExplorer()
        {
            InitializeComponent();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string LogFolderRoot
        {
            // Setting the root does not rebuild the tree; the new value is read on the next
            // refresh.
            set { logFolderRoot = value; }
        }
                
        #region Helper Classes

        private class ItemHelper
        {
            public string Display;
            public object Data;

            public ItemHelper(string display, object data)
            {
                Display = display;
                Data = data;
            }

            
        }

        #endregion

        #region Details

        /// <summary>
        /// Rebuilds the tree from scratch; the tree is cleared before the root is checked, so a
        /// missing root empties it. Nodes keep the order GetDirectories returns.
        /// </summary>
        private void DataRefresh()
        {

            trvDateFolder.Nodes.Clear();
            
            if (string.IsNullOrEmpty(logFolderRoot) || !Directory.Exists(logFolderRoot))
                return;


            // hledani slozek se logy
            DirectoryInfo[] folderList = new DirectoryInfo(logFolderRoot).GetDirectories();
            // budou se navzajem seskupovat
            
            for(int i=0; i<folderList.Length; i++)
            {

                DirectoryInfo di = folderList[i];

                // Only a file named exactly LogProtocol.xml directly inside the folder counts;
                // subfolders are not searched.
                if (di.GetFiles("LogProtocol.xml").Length == 0)
                    // adresar neobsahuje soubor protokolu
                    continue;

                //roky
                if (trvDateFolder.Nodes[di.CreationTime.Year.ToString()] == null)
                    trvDateFolder.Nodes.Add(di.CreationTime.Year.ToString(), di.CreationTime.Year.ToString());

                // Date parts are keys without padding, so month 3 is found under key "3", not
                // "03".
                TreeNode yearNode = trvDateFolder.Nodes[di.CreationTime.Year.ToString()];
                //mesice
                if (yearNode.Nodes[di.CreationTime.Month.ToString()] == null)
                    yearNode.Nodes.Add(di.CreationTime.Month.ToString(), di.CreationTime.Month.ToString());

                TreeNode monthNode = yearNode.Nodes[di.CreationTime.Month.ToString()];
                //dny
                if (monthNode.Nodes[di.CreationTime.Day.ToString()] == null)
                    monthNode.Nodes.Add(di.CreationTime.Day.ToString(), di.CreationTime.Day.ToString());

                TreeNode dayNode = monthNode.Nodes[di.CreationTime.Day.ToString()];
                //slozka s logem

                TreeNode childNode = new TreeNode(di.Name);
                // Only leaf nodes get a Tag; year, month and day nodes keep a null Tag, which the
                // double-click check relies on.
                childNode.Tag = di.FullName;

                dayNode.Nodes.Add(childNode);

            }            

        }

        /// <summary>
        /// Walks down to nodes without children and deletes the folder in their Tag with all its
        /// contents; a childless date node has no Tag and is skipped.
        /// </summary>
        private void DeleteFolderInTree(TreeNode rootNode)
        {
            
            if (rootNode.Nodes.Count == 0)
            {
                // jedna se o adresar z logem, rovnou se smaze
                string curPath = rootNode.Tag as string;

                if(!String.IsNullOrEmpty(curPath) && Directory.Exists(curPath))
                    Directory.Delete(curPath, true);
                
            }
            else
            {
                foreach (TreeNode tn in rootNode.Nodes)
                    DeleteFolderInTree(tn);
            }

            
        }

        ///<summary>
        ///smaze ve stromecku i v adresari 
        ///</summary>
        private void DeleteFolderInTree()
        {
            if (this.trvDateFolder.SelectedNode == null)
                return;

            try
            {
                DeleteFolderInTree(this.trvDateFolder.SelectedNode);
                // A top-level year node has no Parent, so the whole tree is cleared instead. If a
                // deletion throws, the node stays in the tree, though folders deleted before the
                // failure are already gone.
                if(this.trvDateFolder.SelectedNode.Parent != null)
                    this.trvDateFolder.SelectedNode.Parent.Nodes.Remove(this.trvDateFolder.SelectedNode);
                else
                    this.trvDateFolder.Nodes.Clear();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }


        #endregion

        #region Event Handlers

        private void LogProtocolExplorer_Load(object sender, EventArgs e)
        {
            DataRefresh();
        }

        #endregion

        private void trvDateFolder_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only log folder leaves carry a string Tag, so double-clicking a date node does
            // nothing.
            if (trvDateFolder.SelectedNode != null && trvDateFolder.SelectedNode.Tag  is string)
                logProtocolViewer1.ShowSelectedLogFolder(trvDateFolder.SelectedNode.Tag as string);


        }

        private void aktualizovatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataRefresh();
        }

        private void cmsFolder_Opening(object sender, CancelEventArgs e)
        {
            
            // Refresh stays available without a selection; delete needs a selected node.
            tmiDelete.Enabled = trvDateFolder.SelectedNode != null;

        }

        private void trvDateFolder_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            { 
                case Keys.Delete:
                    DeleteFolderInTree();
                    break;

                case Keys.F5:
                    DataRefresh();
                    break;
                
            }
        }

        private void tmiDelete_Click(object sender, EventArgs e)
        {
            DeleteFolderInTree();
        }

    }
}
