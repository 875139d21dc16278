/*
 * Opens the document behind a tree node. A window the node already has is reused; nodes without an
 * object are ignored. Otherwise the object's data and file type are looked up in the explorer's
 * current volume. Text files go to TxtWindow; any other type, missing data or a refusal by
 * TxtWindow ends in an information message.
 */
using System.Windows.Forms;
using Informant.Viewer.SideWindows;
using Informant.Viewer.SideWindows.Controls;
using Informant.Viewer.Volume;
using Informant.Viewer.Volume.Dict;

namespace Informant.Viewer.DocWindows
{
    /// <summary>
    /// Opens a tree node's document in the window its file type takes.
    /// </summary>
    public static class DocumentOpenAgent
    {
        public static void Open(AbstractNode node)
        {
            // A node keeps the window showing its document, so a second open activates that window
            // instead of making another.
            if (node.DocWindow != null)
            {
                node.DocWindow.Activate();
                return;
            }
            // ObjectID 0 means the node has no document, so nothing opens and no message is shown.
            if (node.TreeNodeInfo.ObjectID == 0)
            {
                return;
            }
            DataBase project = ProjectExplorer.Instance.CurrentProject;
            ObjectDataInfo data = project.ObjectProvider.GetObjectDataInfoByID(node.TreeNodeInfo.ObjectID);
            // When the object is not found, the file type is left null and the method falls
            // through to the message.
            FileTypeDictInfo fileType = data == null ? null : project.FileTypeDictProvider.GetFileType(data.FileTypeID);
            // The extension is compared in lower case, so "TXT" also matches. TxtWindow is asked
            // only for text files; if it returns false, the message still follows.
            if (fileType != null && fileType.Extension.ToLower() == "txt" && TxtWindow.OpenDocument(node, data.Data))
            {
                return;
            }
            MessageBox.Show("无法在浏览器中打开文档“" + node.Text + "”！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
