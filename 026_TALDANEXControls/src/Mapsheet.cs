using System.Collections;
using System.Windows.Forms;

namespace TALDANEX.Controls
{
    /// <summary>
    /// 树节点所附对象的事件:节点文字改变、节点删除
    /// </summary>
    public interface ITreeNodeEvents
    {
        void OnNodeTextChanged();
        void OnNodeDeleted();
    }

    /// <summary>
    /// 地图目录树:每个节点的 Tag 是地图中的对象(图层、图元)
    /// </summary>
    public class Mapsheet : TreeView
    {
        /// <summary>
        /// 选中节点所附的对象
        /// </summary>
        public ArrayList Selection
        {
            get
            {
                ArrayList ret = new ArrayList();
                if (SelectedNode != null && SelectedNode.Tag != null)
                    ret.Add(SelectedNode.Tag);
                return ret;
            }
        }

        /// <summary>
        /// 删除附有该对象的节点
        /// </summary>
        public void RemoveObject(object obj)
        {
            TreeNode node = Find(Nodes, obj);
            if (node != null)
                node.Remove();
        }

        private static TreeNode Find(TreeNodeCollection nodes, object obj)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == obj)
                    return node;
                TreeNode ret = Find(node.Nodes, obj);
                if (ret != null)
                    return ret;
            }
            return null;
        }
    }
}
