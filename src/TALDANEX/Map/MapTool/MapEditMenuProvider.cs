/*
 * Adds an edit item to a map element's context menu; clicking it puts the active map view into
 * vertex edit mode for that element. GetMenus remembers the element, and the click handler later
 * builds a MapEdit tool from it and installs that tool as the current map tool.
 */
using System;
using System.Windows.Forms;

using TALDANEX.Entities.Geometries;
using TALDANEX.Types;

using TALDANEX.Map.Elements;

namespace TALDANEX.Map.MapTool
{
    /// <summary>
    /// Context-menu provider that switches a map element into vertex edit mode.
    /// </summary>
    public class MapEditMenuProvider : IContextMenuProvider
    {
        private GeometryElement m_GeometryElement;
        private TALDANEX.Frame.Application m_Application;
        private MapEdit NewMapEdit;

        public MapEditMenuProvider(TALDANEX.Frame.Application Application)
        {
            this.m_Application = Application;
        }

        public ToolStripItem[] GetMenus(object obj)
        {
            // The element is kept in a field, so the click handler acts on the element from the
            // most recent GetMenus call; anything that is not a GeometryElement gets null, so no
            // item is offered.
            m_GeometryElement = obj as GeometryElement;
            if (m_GeometryElement == null)
                return null;
            return new ToolStripItem[] { new ToolStripMenuItem("编辑", null, MapEditMenuProvider_Click) };
        }

        public void CheckMenus(ContextMenuStrip ContextMenu)
        {

        }

        public void MapEditMenuProvider_Click(object sender, EventArgs e)
        {
            try
            {
                // IsEdit is set first, so the catch block has a flag to undo if any later step
                // throws.
                m_Application.Map.ActivedMapview.IsEdit = true;
                NewMapEdit = new MapEdit(m_Application);
                NewMapEdit.AddPoints(this.m_GeometryElement);//获取坐标所在的图元

                // Links both ways: the element holds its editor, and the editor becomes the tool
                // that receives map input.
                m_GeometryElement.MapEdit = NewMapEdit;
                m_Application.Map.MapToolCtrl.MapTool = NewMapEdit;

                m_Application.Map.ActivedMapview.UseEdit();
                m_Application.Map.SelectedObjects.Clear();
                m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            }
            catch
            {
                // 未能进入编辑:视图不再处于编辑状态
                m_Application.Map.ActivedMapview.IsEdit = false;
                m_Application.UI.ShowMessage("编辑失败");
            }
        }
    }
   
}
