/*
 * Shows map objects in a tree view, where each node's Tag is a map object and its text comes from
 * one attribute of that object. AddObject builds a whole subtree at once. For a DOMModel that
 * means its sub-models. For a map catalog it means its maps and, in Category mode, its
 * sub-catalogs, both fetched from the server through the application's connection. Selection and
 * RemoveObject find nodes by searching all levels for the same object reference.
 */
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

    public enum MapSheetCategoryMode
    {
        Map,
        Category
    }

    public enum SelectMode
    {
        ExtendHotKeyAndMouse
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
                // Returns a new list on each read, holding at most one object; changing it does
                // not change the tree.
                ArrayList ret = new ArrayList();
                if (SelectedNode != null && SelectedNode.Tag != null)
                    ret.Add(SelectedNode.Tag);
                return ret;
            }
            // Only the first element is used; null, an empty list or an object not in the tree
            // clears the selection.
            set { SelectedNode = value == null || value.Count == 0 ? null : Find(Nodes, value[0]); }
        }

        private MapSheetCategoryMode m_ViewCategoryMode = MapSheetCategoryMode.Map;
        private SelectMode m_SelectMode;
        private TALDANEX.Frame.Application m_Application;
        private string m_Field = "Name";

        /// <summary>
        /// Map:图册下列出它的图;Category:还列出它的下级图册
        /// </summary>
        public MapSheetCategoryMode ViewCategoryMode
        {
            get { return m_ViewCategoryMode; }
            set { m_ViewCategoryMode = value; }
        }

        public SelectMode SelectMode
        {
            get { return m_SelectMode; }
            set { m_SelectMode = value; }
        }

        public TALDANEX.Frame.Application Application
        {
            get { return m_Application; }
            set { m_Application = value; }
        }

        /// <summary>
        /// 节点显示对象的哪个属性
        /// </summary>
        public void AddColumns(string field, string caption, int width, bool editable, bool sortable)
        {
            // Only nodes made after this call use the new field; the text of existing nodes stays
            // as it is.
            m_Field = field;
        }

        /// <summary>
        /// 加入附有该对象的节点;图册的图(Category 时还有下级图册)、影像模型的下级模型成为它的子节点
        /// </summary>
        public void AddObject(object obj)
        {
            // Any server calls for catalogs happen while the subtree is built, before the node
            // joins the tree.
            Nodes.Add(MakeNode(obj));
        }

        private TreeNode MakeNode(object obj)
        {
            TALDANEX.Entities.BaseEntityClass.GeneralObject entity = obj as TALDANEX.Entities.BaseEntityClass.GeneralObject;
            // A non-GeneralObject, or a null attribute, falls back to obj.ToString().
            object text = entity == null ? null : entity.GetAttrByName(m_Field);
            // A DOMModel always shows its Alias, whatever field is set.
            if (obj is TALDANEX.Entities.DataModel.DOMModel)
                text = ((TALDANEX.Entities.DataModel.DOMModel)obj).Alias;
            TreeNode node = new TreeNode(text == null ? obj.ToString() : text.ToString());
            node.Tag = obj;
            // 影像模型的下级模型成为它的子节点
            if (obj is TALDANEX.Entities.DataModel.DOMModel)
                foreach (TALDANEX.Entities.DataModel.DOMModel model in ((TALDANEX.Entities.DataModel.DOMModel)obj).DommodelList)
                    node.Nodes.Add(MakeNode(model));
            TALDANEX.Entities.MapEntities.MapCatalog catalog = obj as TALDANEX.Entities.MapEntities.MapCatalog;
            // Without an Application set before AddObject, a catalog becomes a leaf.
            if (catalog != null && m_Application != null)
            {
                // 图册的下级图册和图从服务器取得
                TALDANEX.Server.Agent.ServerCallAgent agent = new TALDANEX.Server.Agent.ServerCallAgent(m_Application.Connection);
                string systemID = m_Application.Connection.SystemID;
                // Sub-catalogs are fetched only in Category mode and are added ahead of the maps.
                TALDANEX.Entities.MapEntities.MapCatalogs catalogs = m_ViewCategoryMode == MapSheetCategoryMode.Category ? agent.GetMapCataLogsByOwnerID(catalog.ObjectID, systemID) : null;
                for (int i = 0; catalogs != null && i < catalogs.Count; i++)
                    node.Nodes.Add(MakeNode(catalogs[i]));
                TALDANEX.Entities.MapEntities.Maps maps = agent.GetMapsByMapCatalogID(catalog.ObjectID, systemID);
                for (int i = 0; maps != null && i < maps.Count; i++)
                    node.Nodes.Add(MakeNode(maps[i]));
            }
            return node;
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
                // Both sides are typed object, so this compares references, not values.
                if (node.Tag == obj)
                    return node;
                // The search is depth-first, so the first match in tree order is returned, and
                // RemoveObject removes only that one.
                TreeNode ret = Find(node.Nodes, obj);
                if (ret != null)
                    return ret;
            }
            return null;
        }
    }
}
