/*
 * Lists the map's current selection as a tree grouped by layer and sheet entry, and shows the
 * attributes of the element picked in that tree. TreeviewLoad subscribes to
 * SelectedObjects.MouseClick and builds the tree. For each selected GeometryElement,
 * IsBelongSheetEntry walks the layers of every open GMap and calls a Recursion overload; the first
 * leaf layer whose SheetEntry accepts the feature hands a node to AddToTreeView. The polygon and
 * circle buttons install a plotting tool whose OnAfterDrawEvent selects the elements inside the
 * drawn shape and raises OnMouseClick, and selected_MouseClick then rebuilds the tree. The fields
 * m_GeometryElement, LayerName and ParentNode carry state between these calls and must be set in
 * that order before Recursion runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TALDANEX.Frame;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.Geometries;
using TALDANEX.Controls.ElementInfo;
using System.Drawing;
using System.Threading;
using TALDANEX.Map.Elements;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Types;
using TALDANEX.Map.Layers;

namespace TALDANEX.Map.MapTool
{
    public partial class AttributeInformation : Form
    {
        /// <summary>
        /// With this constructor m_Application stays null, so TreeviewLoad must supply the
        /// application before any button or tree event reaches the map.
        /// </summary>
        public AttributeInformation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the application; the tree stays empty until TreeviewLoad or a selection
        /// click fills it.
        /// </summary>
        public AttributeInformation(Frame.Application _Application)
        {
            InitializeComponent();
            this.m_Application = _Application;
        }

        /// <summary>
        /// Builds the first tree from the map's current selection and subscribes
        /// selected_MouseClick so later selection clicks rebuild it. Each call subscribes again and
        /// appends another root node to treeView1.
        /// </summary>
        public void TreeviewLoad(Frame.Application _Application)
        {
            m_Application = _Application;

            // The root node's text is the name of the first entry in AllOpenMap's ObjectList, read
            // as a GMap; an empty list throws here.
            this.Mapname = ((m_Application.Map.AllOpenMap.ObjectList as List<object>)[0] as GMap).Name;

            // A new root is assigned to the field because AddToTreeView reads ParentNode rather
            // than taking the root as a parameter.
            ParentNode = new TreeNode(this.Mapname);

            //选择集中加载的事件要提前绑定
            _Application.Map.SelectedObjects.MouseClick += new SelectedEventHandler(selected_MouseClick);

            // m_GeometryElement is set before each IsBelongSheetEntry call because the Recursion
            // overloads tag the new tree node with this field, not with an argument. A selected
            // object that is not a GeometryElement gives null, and element.Feature then throws.
            for (int j = 0; j < m_Application.Map.SelectedObjects.Count; j++)
            {
                GeometryElement element = m_Application.Map.SelectedObjects[j] as GeometryElement;
                m_GeometryElement = element;
                IsBelongSheetEntry(element.Feature);
            }
            // The root is attached only after all of its children have been grouped under it.
            treeView1.Nodes.Add(ParentNode);

            //展开第一个子节点
            ParentNode.Expand();
            // Selecting the first leaf raises AfterSelect, so the first element's attributes load
            // into elementInfoControl1 and the element flashes without any user click.
            ExpandFirstNode(ParentNode);
        }

        /// <summary>
        /// Runs when SelectedObjects raises MouseClick. It repeats TreeviewLoad's rebuild but first
        /// empties the old tree. Any exception is swallowed by the empty catch, which can leave the
        /// tree partly built or empty.
        /// </summary>
        private void selected_MouseClick()
        {
            try
            {
                this.Mapname = ((m_Application.Map.AllOpenMap.ObjectList as List<object>)[0] as GMap).Name;

                ParentNode = new TreeNode(this.Mapname);

                // Count is read before IsDisposed is checked, and nodes are cleared only when
                // there is something to clear.
                if (treeView1.Nodes.Count > 0 && !treeView1.IsDisposed)
                {
                    treeView1.Nodes.Clear();
                }
                for (int j = 0; j < m_Application.Map.SelectedObjects.Count; j++)
                {
                    GeometryElement element = m_Application.Map.SelectedObjects[j] as GeometryElement;
                    m_GeometryElement = element;
                    IsBelongSheetEntry(element.Feature);
                }
                treeView1.Nodes.Add(ParentNode);

                //展开第一个子节点
                ParentNode.Expand();
                ExpandFirstNode(ParentNode);
            }
            catch { };

        }


        /// <summary>
        /// 定位到第一个叶节点
        /// </summary>
        /// <param name="node"></param>
        private void ExpandFirstNode(TreeNode node)
        {
            // A node with no children is a leaf and becomes the selected node; otherwise the first
            // child is expanded and followed. For root → layer → entry → element, three levels are
            // expanded and the element node is selected.
            if (node.Nodes.Count == 0)
            {
                treeView1.SelectedNode = node;
            }
            else
            {
                node.Expand();
                ExpandFirstNode(node.Nodes[0]);
            }
        }
        /// <summary>
        /// 判断Feature是否属于图元条目
        /// </summary>
        /// <param name="_Feature"></param>
        private void IsBelongSheetEntry(Feature _Feature)
        {
            // Checks open maps in order and stops at the first layer that places the feature, so
            // each feature appears at most once in the tree. A feature that no layer accepts is
            // left out without any error.
            bool IsSame = false;
            for (int i = 0; i < m_Application.Map.AllOpenMap.Count; i++)
            {
                if (m_Application.Map.AllOpenMap[i] is GMap)
                {
                    for (int j = 0; j < (m_Application.Map.AllOpenMap[i] as GMap).LayerList.Count; j++)
                    {
                        if ((m_Application.Map.AllOpenMap[i] as GMap).LayerList[j] is FeatureLayer)
                        {
                            // LayerName is written to the field here because a leaf reached
                            // several levels down reads this.LayerName, so nested layers are
                            // grouped under the top-level layer's name.
                            LayerName = ((m_Application.Map.AllOpenMap[i] as GMap).LayerList[j] as GLayer).Name;
                            IsSame = Recursion(((m_Application.Map.AllOpenMap[i] as GMap).LayerList[j] as FeatureLayer), _Feature);
                            if (IsSame)
                            {
                                return;
                            }
                        }
                        if ((m_Application.Map.AllOpenMap[i] as GMap).LayerList[j] is VectorLayer)
                        {
                            LayerName = ((m_Application.Map.AllOpenMap[i] as GMap).LayerList[j] as GLayer).Name;
                            IsSame = Recursion(((m_Application.Map.AllOpenMap[i] as GMap).LayerList[j] as VectorLayer), _Feature);
                            if (IsSame)
                            {
                                return;
                            }
                        }

                    }
                }
            }

        }
        /// <summary>
        /// Places a feature under a feature layer. A layer named "绘制层" is searched directly by
        /// class name and object ID. For any other layer, a leaf layer (one with an empty
        /// FeatureLayerList) is tested against its sheet entry, and a grouping layer hands the test
        /// to its children. Any exception makes the result false.
        /// </summary>
        private bool Recursion(FeatureLayer FeatureLayer, Feature m_Feature)
        {
            FeatureLayer TempFeatureLayer = FeatureLayer;
            try
            {
                // For this layer the node shows the class name instead of a display attribute. The
                // empty LayerName makes AddToTreeView put the group directly under the root. If no
                // element matches, the code goes on to the leaf test below.
                if (((GLayer)FeatureLayer).Name == "绘制层")
                {
                    if (FeatureLayer.GeometryElements.Count > 0)
                    {
                        for (int k = 0; k < FeatureLayer.GeometryElements.Count; k++)
                        {
                            if ((FeatureLayer.GeometryElements[k] as GeometryElement).Feature.MetaClassName == m_Feature.MetaClassName && (FeatureLayer.GeometryElements[k] as GeometryElement).Feature.ObjectID == m_Feature.ObjectID)
                            {
                                var LayerName = "";
                                var SheetEntryName = "绘制层";
                                TreeNode node = new TreeNode(m_Feature.MetaClassName);
                                node.Tag = m_GeometryElement;
                                this.AddToTreeView(node, LayerName, SheetEntryName);
                                return true;
                            }
                        }

                    }
                }


                // Only leaf layers are matched against sheet entries; a layer with sublayers only
                // delegates to them.
                if (TempFeatureLayer.FeatureLayerList.Count == 0)
                {
                    // The class is looked up by system ID and the feature's class name. The entry
                    // is stored on the layer under the key "SheetEntry", and a layer without one
                    // never matches.
                    MetaClass metaclass = m_Application.MetaClassMGR.GetMetaClass(m_Application.Connection.SystemID, m_Feature.MetaClassName);//获取feature的class
                    SheetEntry sheetentry = (TempFeatureLayer as GLayer).GetObject("SheetEntry") as SheetEntry;//获取图层的entry
                    if (sheetentry != null)
                    {
                        // An entry with no condition accepts every feature of its class; one with
                        // a condition also needs Validate to return true.
                        if (sheetentry.FeatureClassID == metaclass.ObjectID && sheetentry.Condition == null)
                        {
                            var LayerName = this.LayerName;
                            var SheetEntryName = sheetentry.Name;
                            // The label defaults to "元素". Every default-display attribute with a
                            // non-null value overwrites it, so the last one wins: with attributes
                            // A="x" and B=null the label is "x"; if both are non-null it is B's
                            // value.
                            string Name = "元素";
                            for (int i = 0; i < metaclass.classDefs.Count; i++)
                            {
                                if (metaclass.classDefs[i].IsDefaultDisplay)
                                {
                                    var x = metaclass.classDefs[i].AttrName;
                                    var obj = m_Feature.GetAttrByName(x);
                                    if (obj != null)
                                    {
                                        Name = obj.ToString();
                                    }
                                }
                            }
                            TreeNode node = new TreeNode(Name);

                            node.Tag = m_GeometryElement;
                            this.AddToTreeView(node, LayerName, SheetEntryName);
                            return true;
                        }
                        else if (sheetentry.Condition != null)
                        {
                            // Validate runs before the class check. If it throws, the outer catch
                            // returns false and the caller moves on to the next layer.
                            if (sheetentry.Condition.Validate(m_Feature) && sheetentry.FeatureClassID == metaclass.ObjectID)
                            {
                                var LayerName = this.LayerName;
                                var SheetEntryName = sheetentry.Name;

                                string Name = "元素";
                                for (int i = 0; i < metaclass.classDefs.Count; i++)
                                {
                                    if (metaclass.classDefs[i].IsDefaultDisplay)
                                    {
                                        var x = metaclass.classDefs[i].AttrName;
                                        var obj = m_Feature.GetAttrByName(x);
                                        if (obj != null)
                                        {
                                            Name = obj.ToString();
                                        }
                                    }
                                }

                                TreeNode node = new TreeNode(Name);
                                node.Tag = m_GeometryElement;
                                this.AddToTreeView(node, LayerName, SheetEntryName);
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // Depth-first search: the first child that places the feature ends the loop
                    // with true, so later siblings are never tried.
                    for (int i = 0; i < TempFeatureLayer.FeatureLayerList.Count; i++)
                    {
                        bool i1 = Recursion(TempFeatureLayer.FeatureLayerList[i], m_Feature);
                        if (i1)
                        {
                            return true;
                        }
                    }
                }

            }
            catch
            {

            }
            // False means that no leaf under this layer accepted the feature, or that an exception
            // stopped the search.
            return false;


        }

        /// <summary>
        /// Same matching for vector layers, but without the "绘制层" case, with children taken from
        /// VectorLayerList, and with the condition test in its own try block.
        /// </summary>
        private bool Recursion(VectorLayer VectorLayer, Feature m_Feature)
        {
            VectorLayer TempVectorLayer = VectorLayer;
            try
            {
                if (TempVectorLayer.VectorLayerList.Count == 0)
                {

                    MetaClass metaclass = m_Application.MetaClassMGR.GetMetaClass(m_Application.Connection.SystemID, m_Feature.MetaClassName);//获取feature的class
                    SheetEntry sheetentry = (TempVectorLayer as GLayer).GetObject("SheetEntry") as SheetEntry;//获取图层的entry
                    if (sheetentry != null)
                    {
                        if (sheetentry.FeatureClassID == metaclass.ObjectID && sheetentry.Condition == null)
                        {
                            var LayerName = this.LayerName;
                            var SheetEntryName = sheetentry.Name;
                            string Name = "元素";
                            for (int i = 0; i < metaclass.classDefs.Count; i++)
                            {
                                if (metaclass.classDefs[i].IsDefaultDisplay)
                                {
                                    var x = metaclass.classDefs[i].AttrName;
                                    var obj = m_Feature.GetAttrByName(x);
                                    if (obj != null)
                                    {
                                        Name = obj.ToString();
                                    }
                                }
                            }
                            TreeNode node = new TreeNode(Name);

                            node.Tag = m_GeometryElement;
                            this.AddToTreeView(node, LayerName, SheetEntryName);
                            return true;
                        }
                        else if (sheetentry.Condition != null)
                        {
                            // If Validate or label building throws, this leaf is simply unmatched
                            // and the method falls through to return false.
                            try
                            {
                                if (sheetentry.Condition.Validate(m_Feature) && sheetentry.FeatureClassID == metaclass.ObjectID)
                                {
                                    var LayerName = this.LayerName;
                                    var SheetEntryName = sheetentry.Name;

                                    string Name = "元素";
                                    for (int i = 0; i < metaclass.classDefs.Count; i++)
                                    {
                                        if (metaclass.classDefs[i].IsDefaultDisplay)
                                        {
                                            var x = metaclass.classDefs[i].AttrName;
                                            var obj = m_Feature.GetAttrByName(x);
                                            if (obj != null)
                                            {
                                                Name = obj.ToString();
                                            }
                                        }
                                    }

                                    TreeNode node = new TreeNode(Name);
                                    node.Tag = m_GeometryElement;
                                    this.AddToTreeView(node, LayerName, SheetEntryName);
                                    return true;
                                }
                            }
                            catch
                            {
                            }

                        }
                    }
                }
                else
                {
                    for (int i = 0; i < TempVectorLayer.VectorLayerList.Count; i++)
                    {
                        bool i1 = Recursion(TempVectorLayer.VectorLayerList[i], m_Feature);
                        if (i1)
                        {
                            return true;
                        }
                    }
                }

            }
            catch
            {

            }
            return false;


        }
        /// <summary>
        /// Places an element node in one of two layouts. With an empty LayerName it goes under root
        /// → entry, where the entry is matched by its exact text and gets no count. Otherwise it
        /// goes under root → layer → "Entry(count)", where entries are matched on the text before
        /// '('. For example, the first element for layer L and entry E creates L → "E(1)"; the next
        /// one finds "E(1)", splits off "E", appends, and renames the entry "E(2)".
        /// </summary>
        private void AddToTreeView(TreeNode ElementNode, string LayerName, string SheetEntryName)
        {
            bool IsSame1 = false;
            bool IsSame2 = false;
            // The empty string is the marker set by the "绘制层" branch of Recursion.
            if (LayerName == "")
            {
                for (int k = 0; k < ParentNode.Nodes.Count; k++)
                {
                    // This path never writes a count suffix, so exact text comparison finds the
                    // existing group.
                    if (ParentNode.Nodes[k].Text == SheetEntryName)
                    {
                        ParentNode.Nodes[k].Nodes.Add(ElementNode);
                        IsSame2 = true;
                    }
                }
                if (!IsSame2)
                {
                    V_SheetEntryNode = new TreeNode(SheetEntryName);
                    V_SheetEntryNode.Nodes.Add(ElementNode);

                    ParentNode.Nodes.Add(V_SheetEntryNode);
                }
            }
            else
            {
                for (int j = 0; j < ParentNode.Nodes.Count; j++)
                {
                    if (ParentNode.Nodes[j].Text == LayerName)
                    {
                        for (int k = 0; k < ParentNode.Nodes[j].Nodes.Count; k++)
                        {
                            // Splitting at '(' removes the "(n)" suffix so the bare entry name can
                            // be compared.
                            string[] s = ParentNode.Nodes[j].Nodes[k].Text.Split('(');

                            if (s[0] == SheetEntryName)
                            {
                                ParentNode.Nodes[j].Nodes[k].Nodes.Add(ElementNode);
                                IsSame2 = true;
                                // The suffix is recomputed from the child count after each append,
                                // so it always matches the number of element nodes under that
                                // entry.
                                ParentNode.Nodes[j].Nodes[k].Text = SheetEntryName + "(" + ParentNode.Nodes[j].Nodes[k].Nodes.Count + ")";
                            }
                        }
                        // An entry created under an existing layer starts with no suffix; when a
                        // second element arrives, the split still matches and the text becomes
                        // "E(2)".
                        if (!IsSame2)
                        {
                            V_SheetEntryNode = new TreeNode(SheetEntryName);
                            V_SheetEntryNode.Nodes.Add(ElementNode);

                            ParentNode.Nodes[j].Nodes.Add(V_SheetEntryNode);
                        }
                        IsSame1 = true;
                    }

                }
                // The layer was not seen yet, so a layer node and an entry node labelled with
                // "(1)" are created together. VectorLayerNode and V_SheetEntryNode are only used
                // as temporary holders.
                if (!IsSame1)
                {
                    VectorLayerNode = new TreeNode(LayerName);
                    V_SheetEntryNode = new TreeNode();
                    V_SheetEntryNode.Nodes.Add(ElementNode);
                    V_SheetEntryNode.Text = SheetEntryName + "(" + V_SheetEntryNode.Nodes.Count + ")";
                    VectorLayerNode.Nodes.Add(V_SheetEntryNode);
                    ParentNode.Nodes.Add(VectorLayerNode);
                }
            }
        }


        /// <summary>
        /// Wired to AfterSelect, so it runs on every change of selection, including one made by
        /// ExpandFirstNode. For an element node it loads the feature's attributes and then, on a
        /// new thread, sets the map fill to red, sets flash frequency 2 and time 3, adds the
        /// element to FlashObjects, calls stopFlash, and adds the element to the selection. Root,
        /// layer and entry nodes have no GeometryElement tag and only clear the panel.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeViewEventArgs e)
        {
            if (treeView1.SelectedNode != null && treeView1.SelectedNode.Tag != null && treeView1.SelectedNode.Tag is GeometryElement)
            {
                {
                    this.elementInfoControl1.ElementInfoControlLoad((treeView1.SelectedNode.Tag as GeometryElement).Feature, this.m_Application);
                    GeometryElement Element = treeView1.SelectedNode.Tag as GeometryElement;
                    GeometryElement m_FlashGeometryElement = Element;
                    System.Threading.Thread thread = new System.Threading.Thread(() =>
                        {
                            m_Application.Map.FillColor = Color.Red;
                            m_Application.Map.FlashObjects.FlashFreq = 2;
                            m_Application.Map.FlashObjects.FlashTime = 3;
                            m_Application.Map.FlashObjects.Add(m_FlashGeometryElement);

                            m_Application.Map.FlashObjects.stopFlash();
                            this.m_Application.Map.SelectedObjects.Add(m_FlashGeometryElement);
                        });
                    thread.Start();
                }

            }
            else
            {
                this.elementInfoControl1.ElementInfoClear();
            }
        }

        /// <summary>
        /// Only an element node is located: its single feature is wrapped in a Features collection
        /// and passed to the localizer. Group nodes do nothing.
        /// </summary>
        private void LoCATEButton_Click(object sender, EventArgs e)
        {
            TALDANEX.Controls.localizer fauScreenlocation = new TALDANEX.Controls.localizer(m_Application);
            if (treeView1.SelectedNode != null && treeView1.SelectedNode.Tag != null && treeView1.SelectedNode.Tag is GeometryElement)
            {
                Features features = new Features();
                features.Append(((treeView1.SelectedNode.Tag as GeometryElement).Feature));

                fauScreenlocation.Locate(features);
            }
        }

        /// <summary>
        /// Sets the flag when any key is pressed with the Control modifier held.
        /// </summary>
        private void ActivedMapview_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                m_IsControlPress = true;
            }
        }

        /// <summary>
        /// Clears the flag only when the Control key itself is released, not when another key is
        /// released.
        /// </summary>
        private void ActivedMapview_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                m_IsControlPress = false;
            }
        }

        /// <summary>
        /// Puts a circle drawing tool in place and routes its finished shape to
        /// AttributeInformation_OnAfterDrawEvent. ElementCtrl is cleared first.
        /// </summary>
        public void CircleButton_Click(object sender, EventArgs e)
        {
            m_Application.Map.MapToolCtrl.ElementCtrl = null;
            // Because && binds tighter than ||, the first branch is taken when DigitizeTool is a
            // PlotCircle and MapTool is not, or when MapTool already is a PlotCircle. That branch
            // reuses the digitize tool; otherwise the form's own plotCircle is used.
            if (!(m_Application.Map.MapToolCtrl.MapTool is PlotCircle) && m_Application.Map.MapToolCtrl.DigitizeTool is PlotCircle || m_Application.Map.MapToolCtrl.MapTool is PlotCircle)
            {

                m_Application.Map.MapToolCtrl.MapTool = m_Application.Map.MapToolCtrl.DigitizeTool;
                (m_Application.Map.MapToolCtrl.DigitizeTool as PlotCircle).MPlotCircle = true;
            }
            else
            {

                m_Application.Map.MapToolCtrl.MapTool = plotCircle;
                plotCircle.MPlotCircle = true;
            }
            (m_Application.Map.MapToolCtrl.MapTool as MapTool).OnAfterDrawEvent -= new OnAfterDrawEventHandler(AttributeInformation_OnAfterDrawEvent);
            (m_Application.Map.MapToolCtrl.MapTool as MapTool).OnAfterDrawEvent += new OnAfterDrawEventHandler(AttributeInformation_OnAfterDrawEvent);
        }

        /// <summary>
        /// Same switch as CircleButton_Click, for polygon drawing with PlotPlygon.
        /// </summary>
        private void PolygonButton_Click(object sender, EventArgs e)
        {
            m_Application.Map.MapToolCtrl.ElementCtrl = null;
            // Same precedence as in the circle case: reuse DigitizeTool when it is a PlotPlygon
            // and MapTool is not, or when MapTool already is one.
            if (!(m_Application.Map.MapToolCtrl.MapTool is PlotPlygon) && m_Application.Map.MapToolCtrl.DigitizeTool is PlotPlygon || m_Application.Map.MapToolCtrl.MapTool is PlotPlygon)
            {
                m_Application.Map.MapToolCtrl.MapTool = m_Application.Map.MapToolCtrl.DigitizeTool;
                (m_Application.Map.MapToolCtrl.DigitizeTool as PlotPlygon).MPlotPlygon = true;
            }
            else
            {
                m_Application.Map.MapToolCtrl.MapTool = plotPolygon;
                plotPolygon.MPlotPlygon = true;
            }
            (m_Application.Map.MapToolCtrl.MapTool as MapTool).OnAfterDrawEvent -= new OnAfterDrawEventHandler(AttributeInformation_OnAfterDrawEvent);
            (m_Application.Map.MapToolCtrl.MapTool as MapTool).OnAfterDrawEvent += new OnAfterDrawEventHandler(AttributeInformation_OnAfterDrawEvent);
        }

        /// <summary>
        /// Handles a finished circle or polygon. ClearAll runs first, the drawn points become one
        /// PolygonGeometry, and the map view's Locate returns the objects inside it. For example,
        /// three points give a 3×3 Vectors array holding one X, Y, Z row per vertex.
        /// </summary>
        public void AttributeInformation_OnAfterDrawEvent(PointD[] PointFs)
        {
            ClearAll();
            polygonGeometry = new PolygonGeometry();
            polygonGeometry.Vectors = new double[PointFs.Length, 3];

            for (int i = 0; i < PointFs.Length; i++)
            {
                polygonGeometry.Vectors[i, 0] = PointFs[i].X;
                polygonGeometry.Vectors[i, 1] = PointFs[i].Y;
                polygonGeometry.Vectors[i, 2] = PointFs[i].Z;
            }

            // Each hit that is a BaseExtension is added to the selection; other results are
            // skipped.
            object[] objResult = m_Application.Map.ActivedMapview.Locate(polygonGeometry);

            for (int i = 0; i < objResult.Length; i++)
            {
                BaseExtension geometryElement = objResult[i] as BaseExtension;
                if (geometryElement != null)
                {
                    m_Application.Map.SelectedObjects.Add(geometryElement);
                }
            }
            // OnMouseClick makes selected_MouseClick rebuild the tree from the new selection.
            if (m_Application.Map.SelectedObjects != null && m_Application.Map.SelectedObjects.Count > 0)
            {
                m_Application.Map.SelectedObjects.OnMouseClick();
            }

        }

        /// <summary>
        /// Clears the tree, selection, highlights and attribute panel through ClearAll.
        /// </summary>
        private void ClearButton_Click(object sender, EventArgs e)
        {
            ClearAll();
        }

        private void ClearAll()
        {
            // Everything here depends on the tree having nodes; with an empty tree the map
            // selection and highlights are left untouched. The status bar item keyed
            // "m_ToolStripStatusLabel1" is reset to a count of zero.
            if (treeView1.Nodes.Count > 0)
            {
                m_Application.UI.StatusBar.Items["m_ToolStripStatusLabel1"].Text = "共选中" + "0" + "个元素";
                this.m_Application.Map.HighlightObjects.ClearHighlightObject();
                this.m_Application.Map.SelectedObjects.Clear();
                // Exceptions while clearing the panel or the tree are ignored; the map selection
                // has already been cleared by then.
                try
                {
                    elementInfoControl1.ElementInfoClear();
                    if (treeView1.Nodes != null)
                    {
                        treeView1.Nodes.Clear();
                    }
                }
                catch { };
            }
        }

        /// <summary>
        /// Removes the selected node from the tree and its tagged element from the selection. For a
        /// group node the tag is not a GeometryElement, so null is passed to Remove.
        /// </summary>
        private void DelectButton_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                GeometryElement Element = treeView1.SelectedNode.Tag as GeometryElement;
                this.m_Application.Map.SelectedObjects.Remove(Element);
                treeView1.Nodes.Remove(treeView1.SelectedNode);
            }
        }

        /// <summary>
        /// Removes this form's handlers from the active map tool and from SelectedObjects; this
        /// step is skipped when no application was set. It then turns off the form's own plotting
        /// tools.
        /// </summary>
        private void AttributeInformation_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_Application != null)
            {
                if (m_Application.Map.MapToolCtrl.MapTool is MapTool)
                    (m_Application.Map.MapToolCtrl.MapTool as MapTool).OnAfterDrawEvent -= new OnAfterDrawEventHandler(AttributeInformation_OnAfterDrawEvent);
                this.m_Application.Map.SelectedObjects.MouseClick -= new SelectedEventHandler(selected_MouseClick);
            }
            // If clearing or turning off the tools throws, the catch still drops both tool
            // references.
            try
            {
                treeView1.Nodes.Clear();
                if (this.plotPolygon != null)
                {
                    // Drawing modes are switched off and the handler taken off before the tools
                    // are dropped, so the tools stop drawing for this dialog.
                    plotPolygon.MPlotPlygon = false;
                    plotPolygon.OnAfterDrawEvent -= new OnAfterDrawEventHandler(AttributeInformation_OnAfterDrawEvent);
                    plotPolygon = null;
                }

                if (this.plotCircle != null)
                {
                    this.plotCircle.MPlotCircle = false;
                    this.plotCircle.OnAfterDrawEvent -= new OnAfterDrawEventHandler(AttributeInformation_OnAfterDrawEvent);
                    plotCircle = null;
                }
            }
            catch
            {
                plotPolygon = null;
                plotCircle = null;

            }

        }

        /// <summary>
        /// Focusing the form when the pointer enters the tool strip activates this dialog before a
        /// tool button is clicked.
        /// </summary>
        private void toolStrip1_MouseEnter(object sender, EventArgs mouseEnterArgs)
        {
            this.Focus();
        }
    }
}
