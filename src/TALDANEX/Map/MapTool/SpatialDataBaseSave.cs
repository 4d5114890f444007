using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using TALDANEX.Frame;
using TALDANEX.Frame.Log;
using TALDANEX.Server.Agent;
using TALDANEX.Entities.DataClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.Styles;
using TALDANEX.CoordSystem;
using TALDANEX.Controls;
using TALDANEX.Map.Elements;
using TALDANEX.Map.EnvironmentPath;
using TALDANEX.Map.Layers;
using TALDANEX.Types;

using Geo = TALDANEX.Entities.Geometries;

namespace TALDANEX.Map.MapTool
{
    #region XML说明
    /*本工具是基于XML的定义来构成的，XML文本是在应用配置文件（config.xml）中的SpatialDataBaseSave中的
     *
     * <SpatialDataBaseSave>
     * <EntryID>将进行数据录入的录入组件的ID号</EntryID>
     * <EntryLable>录入组件中要标注的字段，主要用在海图上显示登记信息的设置（用表达式来设置要标注的内容）</EntryLable>
     * <FeatureName>所要添加到的特征类的名字（如果是自动创建，则表示新创建的特征类的名字）</FeatureName>
     * </SpatialDataBaseSave>
     * 
     */ 

    #endregion

    /// <summary>
    /// 空间数据库录入工具
    /// </summary>
    public class SpatialDataBaseSave : IElementCtrl
    {
        private TALDANEX.Frame.Application m_Application;

        /// <summary>
        /// 数据录入时存储 XML信息的地址
        /// </summary>
        /// 
        private string EntryID;
        private string ElementCtrl;
        private string tmpDocument;

        private string FilePath;
        private string ParamStr;

        /// <summary>
        /// 图形的附加属性实体类
        /// </summary>
        private Feature feature;
        public Feature Feature
        {
            get { return feature; }
            set { feature = value; }
        }

        /// <summary>
        /// 图形的要素类实体
        /// </summary>
        private Features tmpFeatures;

        /// <summary>
        /// 登记时自动创建时的图层
        /// </summary>
        private FeatureLayer m_FeatureLayer;
        private VectorLayer m_VectorLayer;

        /// <summary>
        /// 文字样式
        /// </summary>
        private TextStyle m_TextStyle = new TextStyle();

        /// <summary>
        /// 图元要素上的文字标注
        /// </summary>
        private EntryLabel EntryLabel = new EntryLabel();

        /// <summary>
        /// 样式提供器
        /// </summary>
        private StyleProvider tmpStyleProvider = new StyleProvider();

        /// <summary>
        /// 提交服务代理
        /// </summary>
        private ServerCallAgent serverAgent;

        // 地图的添加参数
        private MapToolAddElementArgs m_MapToolAddElementArgs;
        /// <summary>
        /// 是否需要提示
        /// </summary>
        protected bool IsAffirmRefer = true;

        /// <summary>
        /// 空间数据库录入工具的构造函数
        /// </summary>
        /// <param name="SApplication"></param>
        public SpatialDataBaseSave(Object SApplication)
        {
            m_Application = (TALDANEX.Frame.Application)SApplication;
            serverAgent = new ServerCallAgent(m_Application.Connection);
            SettingValue setting = m_Application.Environment.Setting[CatchSettingPathes.AffirmReferPath];
            IsAffirmRefer = bool.Parse(setting.Value.ToString());
         }

        /// <summary>
        /// 场景类对应的xml
        /// </summary>
        public string Document
        {
            get
            {
                return tmpDocument;
            }
            set
            {
                tmpDocument = value;
                ParamStr = "";
                FilePath = "";
                EntryID = "";
                ElementCtrl = "";
                EntryLabel = new EntryLabel();
                tmpStyleProvider = new StyleProvider();
                m_TextStyle = new TextStyle();
            }
        }

        /// <summary>
        /// 在场景类的路径下直接生成登记表
        /// </summary>
        public bool AddElement(object sender, MapToolAddElementArgs mapToolAddElementArgs)
        {
            try
            {
                string ObjectID = Guid.NewGuid().ToString();
                string metacalssname = feature.MetaClassName;

                feature = new Feature();
                feature.MetaClassName = metacalssname;
              
                m_MapToolAddElementArgs = mapToolAddElementArgs;
                if (mapToolAddElementArgs != null && mapToolAddElementArgs.Element != null && mapToolAddElementArgs.Element is Geometry)
                {
                    if (tmpDocument != null)
                    {
                        feature = new Feature();
                        //   从myXML中取得属性
                        ReadXMLString(tmpDocument);
                    }
                    if (feature == null|| feature.MetaClassName == null || feature.MetaClassName == string.Empty)
                        return false;
                  
                    feature.Geometry = mapToolAddElementArgs.Element as Geometry;

                    if (ParamStr != null && ParamStr != string.Empty && FilePath != null && FilePath != string.Empty)
                    {                        
                        string parmStrNew = ParamStr.Replace("[OBJECTID]", ObjectID);
                        ParamStr = parmStrNew.Replace("[LOGINUSER]", m_Application.Connection.UserName);
                        feature.CustomProperties.SetValueByName("Path", FilePath);
                        feature.CustomProperties.SetValueByName("FunctionID", ParamStr);
                        try
                        {
                            MyDataInPut m_Input = new MyDataInPut();
                            m_Input.MyDataInPutActive.FilePath = FilePath;
                            m_Input.MyDataInPutActive.ParamStr = ParamStr;
                            m_Input.MyDataInPutActive.RunFlag = 1;
                            m_Input.ShowDialog();
                            if (!m_Input.CommitFlag)
                            {
                                m_Input.Dispose();
                                return false;
                            }
                            string info = m_Input.Info; 
                            GetFeatureValue(info);
                            m_Input.Dispose();
                        }
                        catch { }
                    }
                    else
                    {
                        GeneralClass generalClass = (GeneralClass)m_Application.MetaClassMGR.GetMetaClass(m_Application.Connection.SystemID, feature.MetaClassName);

                        if (generalClass == null)
                        {
                            feature.ObjectID = ObjectID;

                            string[,] fieldInfo = serverAgent.QueryTemTableFields(feature.MetaClassName);
                            m_Application.UI.ShowMessage("填写属性值，确定提交");
                            Attributes Attributes_Dlg = new Attributes(feature, fieldInfo);

                            Attributes_Dlg.Text = "添加" + feature.MetaClassName + "属性值";
                            if (Attributes_Dlg.ShowDialog() == DialogResult.Cancel)
                                return false;
                            Attributes_Dlg.Close();
                        }
                        else
                        {
                            feature.ObjectID = ObjectID;                            
                            Attributes Attributes_Dlg = new Attributes(feature,generalClass);
                            if (Attributes_Dlg.ShowDialog() == DialogResult.Cancel)
                            {
                                m_Application.Map.ActivedMapview.Renderable.IsRender = true;
                                m_Application.Map.ActivedMapview.Focus(); 
                                return false;
                            }
                            Attributes_Dlg.Close();
                        }
                    }
                    return AddElement();
                }
            }
            catch (Exception e)
            {
            }          
            return false;
        }

        /// <summary>
        /// 向数据库中添加图形数据
        /// </summary>
        /// <returns></returns>
        private bool AddElement()
        {
            try
            {
                feature.SetAttrByName("SystemID", m_Application.Connection.SystemID);

                GeometryElement tmpGeometryElement = new GeometryElement();
                tmpGeometryElement.SystemID = m_Application.Connection.SystemID;
                tmpGeometryElement.Geometry = feature.Geometry.Clone();
                tmpGeometryElement.Parent = this;
                tmpGeometryElement.CustomProperties = feature.CustomProperties;
                tmpGeometryElement.ObjectID = feature.ObjectID;
                GeometrytoGraphVisitor grapher = new GeometrytoGraphVisitor();
                tmpGeometryElement.NormalGraphs = grapher.VisitGeometry(feature.Geometry);
                tmpGeometryElement.MetaClassName = feature.MetaClassName;
                tmpGeometryElement.EntryLabel = EntryLabel;
                tmpGeometryElement.CalcRange();
                tmpGeometryElement.Feature = feature;
                tmpGeometryElement.Style = m_MapToolAddElementArgs.Style.Clone();
                tmpGeometryElement.UserCustomStyle = true;
                string sysid = m_Application.Connection.SystemID;
                string coodsyID = serverAgent.QueryCoordSystemIdByFeatureClassName(feature.MetaClassName, sysid);
                string coodsyData = serverAgent.QueryCoordSysData(coodsyID);
                CoordSystem.CoordSystem coordSystem1 = new CoordSystem.CoordSystem();
                coordSystem1.ID = coodsyID;
                coordSystem1.Data = coodsyData;
                Geometry geometryStore = feature.Geometry.Clone();      
                if (!m_Application.Map.ActivedMapview.DisplayCoordSystem.Equals(coordSystem1))            
                    m_Application.Map.ActivedMapview.DisplayCoordSystem.Transform(geometryStore, coordSystem1);
                

                Feature fStore = new Feature();
                fStore.MetaClassName = feature.MetaClassName;
                fStore.Geometry = geometryStore;
                fStore.CustomProperties.PropertyData = feature.CustomProperties.PropertyData;
                fStore.ObjectID = feature.ObjectID;

                tmpFeatures = new Features();
                tmpFeatures.MetaClassName = feature.MetaClassName;

                tmpFeatures.Append(fStore);

                bool result = false;
                bool isTrue = false;
                if (IsAffirmRefer)
                {
                    string str = "是否提交数据到" + feature.MetaClassName.ToString() + "?";
                    DialogResult dlre = MessageBox.Show(str, "提交", MessageBoxButtons.OKCancel);
                    if (dlre == DialogResult.OK)
                    {
                        isTrue = true;
                    }
                }
                else
                {
                    isTrue = true;
                }

                if (isTrue)
                {
                    result = serverAgent.AddFeatures(tmpFeatures, feature.MetaClassName, sysid);

                    if (result)
                    {
                        tmpGeometryElement.IsEdit = true;   // 设置新增加的图元的编辑模式

                        GLayer gLayer = GetInsertLayer(feature.MetaClassName);

                        if (gLayer is FeatureLayer)
                        {
                            FeatureLayer tmpFeatureLayer = gLayer as FeatureLayer;
                            tmpFeatureLayer.Visible = true;

                            // 判断图层样式，如果为空，则使用默认的样式
                            if (tmpFeatureLayer.Style == null)
                            {
                                tmpFeatureLayer.Style = m_MapToolAddElementArgs.Style;
                            }

                            tmpGeometryElement.Parent = tmpFeatureLayer;
                            tmpFeatureLayer.Append(tmpGeometryElement, m_MapToolAddElementArgs.Style);
                        }
                        else if (gLayer is GraphLayer)
                        {
                            (gLayer as GraphLayer).Visible = true;
                            tmpGeometryElement.Parent = gLayer;
                            (gLayer as GraphLayer).Append(tmpGeometryElement, m_MapToolAddElementArgs.Style);
                        }

                        m_Application.UI.ShowMessage("插入数据成功!");
                        WriteChangeHint(feature.MetaClassName);
                        string LogInfo = "编辑:向特征类名为" + feature.MetaClassName + "的表中插入ObjectID为" + feature.ObjectID + "的记录。";
                        m_Application.Log.AddLog(LogTypes.Operate, LogInfo, false, "");
                    }
                    else
                    {
                        m_Application.UI.ShowMessage("插入数据失败!");
                        MessageBox.Show("插入数据失败!");
                    }
                }
                m_Application.Map.ActivedMapview.Renderable.IsRender = true;
                return result;
            }
            catch
            {
                MessageBox.Show("插入数据失败!");
                return false;
            }
        }

        /// <summary>
        /// 当自动创建特征类数据图层时，保存图形对象数据
        /// </summary>
        private void save()
        {
            try
            {
                // 如果是登记之后图形，则自动创建特征数据

                GeometryElement tmpGeometryElement = new GeometryElement();
                tmpGeometryElement.Geometry = feature.Geometry;
                tmpGeometryElement.CustomProperties = feature.CustomProperties;
                tmpGeometryElement.ObjectID = feature.ObjectID;
                GeometrytoGraphVisitor grapher = new GeometrytoGraphVisitor();
                tmpGeometryElement.NormalGraphs = grapher.VisitGeometry(tmpGeometryElement.Geometry);
                tmpGeometryElement.MetaClassName = feature.MetaClassName;
                tmpGeometryElement.EntryLabel = EntryLabel;
                tmpGeometryElement.CalcRange();
                tmpGeometryElement.Feature = feature;

                tmpGeometryElement.Style = m_MapToolAddElementArgs.Style;
                tmpGeometryElement.UserCustomStyle = true;
                //使用新创建的FeatureClass对应的坐标系
                string sysid = m_Application.Connection.SystemID;

                string CoodsysData = serverAgent.QueryTemDBGeometryPropertiesCoordSystem(feature.MetaClassName);

                string infoStore=CoodsysData;
                CoordSystem.CoordSystem desCoordSystem = new CoordSystem.CoordSystem();
                desCoordSystem.Data = infoStore;
                Geometry desSaveGeometry = feature.Geometry.Clone();
         
                if (!m_Application.Map.ActivedMapview.DisplayCoordSystem.Equals(desCoordSystem))            
                    m_Application.Map.ActivedMapview.DisplayCoordSystem.Transform(desSaveGeometry, desCoordSystem);

                Feature desSaveFeature = new Feature();
                desSaveFeature.Geometry = desSaveGeometry;
                desSaveFeature.CustomProperties.PropertyData = feature.CustomProperties.PropertyData;
                desSaveFeature.ObjectID = feature.ObjectID;
                desSaveFeature.SetAttrByName("表名", feature.MetaClassName);


                tmpFeatures = new Features();

                tmpFeatures.Append(desSaveFeature);


                bool isTrue = false;
                if (IsAffirmRefer)
                {
                    string str = "是否提交数据到" + feature.MetaClassName.ToString() + "?";
                    DialogResult dlre = MessageBox.Show(str, "提交", MessageBoxButtons.OKCancel);
                    if (dlre == DialogResult.OK)
                    {
                        isTrue = true;
                    }
                }
                else
                {
                    isTrue = true;
                }
                if (isTrue)
                {
                    try
                    {
                       serverAgent.AddFeatures(tmpFeatures, feature.MetaClassName);
                      
                        MessageBox.Show("成功提交到：" + feature.MetaClassName);
                        tmpGeometryElement.Feature.SetAttrByName("表名", feature.MetaClassName);  
                        
                        m_FeatureLayer.GeometryElements.Add(tmpGeometryElement);
                    }
                    catch
                    {
                        MessageBox.Show("提交失败!");
                    }
                }
                m_Application.Map.ActivedMapview.Focus();
                m_Application.Map.ActivedMapview.Renderable.IsRender = true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 修改图形数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="edittype"></param>
        /// <param name="mapToolEditElementArgs"></param>
        /// <returns></returns>
        public bool EditElement(object sender, EditType edittype, MapToolEditElementArgs mapToolEditElementArgs)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 获取当前的活动图层
        /// </summary>
        /// <returns></returns>
        private GraphLayer GetGraphLayer()
        {
            Control c = m_Application.UI.Controls["MapSheet"];
            if (c != null)
            {
                ArrayList array = (c as Mapsheet).Selection;
                if (array != null && array.Count > 0)
                {
                    if (array[0] is GraphLayer)// 图形层
                        return (GraphLayer)array[0];
                    else if (array[0] is GeometryElement) // 图元
                    {
                        if ((array[0] as GeometryElement).Parent != null && (array[0] as GeometryElement).Parent is GraphLayer)
                            //是当前激活的图层中的图形
                            return (array[0] as GeometryElement).Parent as GraphLayer;
                        else
                            return m_Application.Map.DrawingLayer[0] as GraphLayer;
                    }
                    else
                    {
                        return m_Application.Map.DrawingLayer[0] as GraphLayer; // 普通状态下，直接在图层上进行添加
                    }
                }
                else
                    return m_Application.Map.DrawingLayer[0] as GraphLayer;
            }
            else
                return null;
        }

        /// <summary>
        /// 保存编辑痕迹
        /// </summary>
        /// <param name="metaclassname"></param>
        private void WriteChangeHint(string metaclassname)
        {
            try
            {
                ChangeHintControl c = ChangeHintControl.GetChangeHintControl();
                c.TALDANEXApplication = this.m_Application;
                c.WriteHint(metaclassname);
            }
            catch { }
        }

        /// <summary>
        /// 根据要素类名获取要插入的图层
        /// </summary>
        /// <param name="MetaClassName"></param>
        /// <returns></returns>
        private GLayer GetInsertLayer(string MetaClassName)
        {
            for (int i = 0, count = m_Application.Map.AllOpenMap.Count; i < count; i++)
            {
                if (m_Application.Map.AllOpenMap[i] is FeatureLayer)
                {
                    FeatureLayer tmpFeatureLayer = m_Application.Map.AllOpenMap[i] as FeatureLayer;
                    if (tmpFeatureLayer.Name == MetaClassName)
                    {
                        return tmpFeatureLayer;
                    }
                }
            }
            return GetGraphLayer();
        }

        /// <summary>
        /// 从页面上的除名删除
        /// </summary>
        /// <param name="GLayer"></param>
        /// <param name="tmpGeometryElement"></param>
        private void RemoveObjFromMapSheet(GLayer GLayer, GeometryElement tmpGeometryElement)
        {
            try
            {
                Mapsheet tmpMapSheet = m_Application.UI.Controls["MapSheet"] as Mapsheet;
                tmpMapSheet.RemoveObject(tmpGeometryElement);
                object Extesion = GLayer.GetExtension(typeof(ITreeNodeEvents));
                if (Extesion != null)
                {
                    (Extesion as ITreeNodeEvents).OnNodeTextChanged();
                }

            }
            catch
            { }
        }

        /// <summary>
        /// 在图形层列表中查找
        /// </summary>
        /// <param name="GLayer">图形层</param>
        /// <param name="feature">要素</param>
        /// <returns></returns>
        private bool FindFromGraphLayer(GraphLayer GLayer, Feature feature)
        {
            try
            {
                //找到要删除的对象
                string objectID = feature.ObjectID;
                string MetaClassName = feature.MetaClassName;
                string SystemID = m_Application.Connection.SystemID;
                // 先在当前的GraphLayer中查找
                List<GeoElement> elements = GLayer.GeoElements;
                for (int i = 0, count = elements.Count; i < count; i++)
                {
                    if (elements[i] is GeometryElement)
                    {
                        GeometryElement tmpGeometryElement = elements[i] as GeometryElement;
                        if (objectID == tmpGeometryElement.ObjectID)
                        {
                            bool retbool = false;

                            string[] objects = new string[1];
                            objects[0] = feature.ObjectID;
                            retbool = serverAgent.DeleteFeatures(objects, MetaClassName, SystemID);

                            if (retbool)
                            {
                                // 移除数据现实的图元
                                GLayer.GeoElements.Remove(tmpGeometryElement);

                                // 移除界面数据列表控件上的图元
                                RemoveObjFromMapSheet(GLayer, tmpGeometryElement);

                                // 重绘
                                m_Application.Map.ActivedMapview.IsRenderStart = true;
                                m_Application.Map.ActivedMapview.ChangeRenderThreadState();
                                // 保存编辑痕迹
                                WriteChangeHint(feature.MetaClassName);
                            }
                            return retbool;
                        }
                    }
                }

                // 若在当前图形图层中没有找到该对象，就去下一级图形图层中找
                if (GLayer.GraphLayers.Count > 0)
                {
                    List<GraphLayer> gLayers = GLayer.GraphLayers;
                    for (int j = 0, count = gLayers.Count; j < count; j++)
                    {
                        bool isFind = FindFromGraphLayer(gLayers[j], feature);
                        if (isFind)
                            return true;
                    }
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// 从数据库和界面上同时删除数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mapToolRemoveArgs"></param>
        /// <returns></returns>
        public bool RemoveElement(object sender, MapToolRemoveArgs mapToolRemoveArgs)
        {
            try
            {
                if (mapToolRemoveArgs != null && mapToolRemoveArgs.Element != null && mapToolRemoveArgs.Element is Feature)
                {
                    Feature feature = mapToolRemoveArgs.Element as Feature;

                    string metaClassName = feature.MetaClassName;
                    string systemid = m_Application.Connection.SystemID;
                    // 查找FeatureLayer,在临时图层里进行查找
                    if (m_Application.Map.DrawingLayer != null && m_Application.Map.DrawingLayer.Count > 0)
                    {
                        GraphLayer tmpGraphLayer = m_Application.Map.DrawingLayer[0] as GraphLayer;

                        // 先在临时图层中查找相位图层，查询当前选择的相位图层对象
                        bool findBool = FindFromGraphLayer(tmpGraphLayer, feature);
                        if (findBool)
                        {
                            string log = "编辑:向特征类名为" + metaClassName + "的表中删除ObjectID为" + feature.ObjectID + "的记录。";
                            m_Application.Log.AddLog(LogTypes.Operate, log, false, "");
                            return findBool;
                        }
                    }

                    // 若没有在临时图层中查找到要素，就在FeatureLayer图层依次查找
                    for (int i = 0; i < m_Application.Map.AllOpenMap.Count; i++)
                    {
                        if (m_Application.Map.AllOpenMap.ObjectList[i] is FeatureLayer)
                        {
                            FeatureLayer tmpFeatureLayer = m_Application.Map.AllOpenMap.ObjectList[i] as FeatureLayer;

                            string objectid = (mapToolRemoveArgs.Element as Feature).ObjectID;
                            int oldCount = tmpFeatureLayer.GeometryElements.Count;
                            for (int j = 0; j < tmpFeatureLayer.GeometryElements.Count; j++)
                            {
                                if (tmpFeatureLayer.GeometryElements[j] is GeometryElement)
                                {
                                    if (objectid == (tmpFeatureLayer.GeometryElements[j] as GeometryElement).ObjectID)
                                    {
                                        bool hasDelBool = false;

                                        string[] objects = new string[1];
                                        objects[0] = feature.ObjectID;

                                        // from server      
                                        hasDelBool = serverAgent.DeleteFeatures(objects, metaClassName, systemid);

                                        if (hasDelBool)
                                        {
                                            // 移除数据现实的图元
                                            GeometryElement tmpGeometryElement = tmpFeatureLayer.GeometryElements[j] as GeometryElement;
                                            tmpFeatureLayer.Remove((tmpFeatureLayer.GeometryElements[j] as GeometryElement).Feature);
                                            RemoveObjFromMapSheet(tmpFeatureLayer, tmpGeometryElement);

                                            // 重绘
                                            m_Application.Map.ActivedMapview.IsRenderStart = true;
                                            m_Application.Map.ActivedMapview.ChangeRenderThreadState();
                                            WriteChangeHint(metaClassName);  // 保存编辑痕迹

                                            string log = "编辑:向特征类名为" + metaClassName + "的表中删除ObjectID为" + objects[0] + "的记录。";
                                            m_Application.Log.AddLog(LogTypes.Operate, log, false, "");
                                            return hasDelBool;
                                        }
                                    }
                                }
                            }
                            // 判断删除是否成功
                            if (tmpFeatureLayer.GeometryElements.Count < oldCount)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            GMap tmpmap = m_Application.Map.AllOpenMap.ObjectList[i] as GMap;

                            for (int j = 0; j < tmpmap.LayerList.Count; j++)
                            {
                                try
                                {
                                    // 当图层为VectorLayer时，遍历VectorLayer下每个Layer中geoElements节点进行查找
                                    if (tmpmap.LayerList[j] is VectorLayer)
                                    {
                                        VectorLayer tmpVectorLayer = tmpmap.LayerList[j] as VectorLayer;
                                        for (int k = 0; k < tmpVectorLayer.VectorLayerList.Count; k++)
                                        {
                                            m_VectorLayer = tmpVectorLayer.VectorLayerList[k];//获取DataSource下的所有图层节点

                                            string objectid = (mapToolRemoveArgs.Element as Feature).ObjectID;                                           
                                            string systemID = m_Application.Connection.SystemID;
                                            int oldCount = m_VectorLayer.GeometryElements.Count;
                                            for (int n = 0; n < m_VectorLayer.GeometryElements.Count; n++)
                                            {
                                                if (m_VectorLayer.GeometryElements[n] is GeometryElement)
                                                {
                                                    if (objectid == (m_VectorLayer.GeometryElements[n] as GeometryElement).ObjectID)
                                                    {
                                                        bool hasDelBool = false;
                                                        string[] objects = new string[1];
                                                        objects[0] = (mapToolRemoveArgs.Element as Feature).ObjectID;
                                                        // from server
                                                        hasDelBool = serverAgent.DeleteFeatures(objects, metaClassName, systemID);

                                                        if (hasDelBool)
                                                        {
                                                            // 移除数据现实的图元
                                                            GeometryElement tmpGeometryElement = m_VectorLayer.GeometryElements[n] as GeometryElement;
                                                            m_VectorLayer.Remove((m_VectorLayer.GeometryElements[n] as GeometryElement).Feature);
                                                            RemoveObjFromMapSheet(m_VectorLayer, tmpGeometryElement);

                                                            // 重绘
                                                            m_Application.Map.ActivedMapview.IsRenderStart = true;
                                                            m_Application.Map.ActivedMapview.ChangeRenderThreadState();

                                                            WriteChangeHint(metaClassName);  // 保存编辑痕迹

                                                            string log = "编辑:向特征类名为" + metaClassName + "的表中删除ObjectID为" + objects[0] + "的记录。";
                                                            m_Application.Log.AddLog(LogTypes.Operate, log, false, "");
                                                            return hasDelBool;
                                                        }
                                                    }
                                                }
                                            }
                                            // 判断删除是否成功
                                            if (m_VectorLayer.GeometryElements.Count < oldCount)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                    else if (tmpmap.LayerList[j] is FeatureLayer)
                                    {

                                        FeatureLayer tmpFeatureLayer1 = tmpmap.LayerList[j] as FeatureLayer;

                                        for (int k = 0; k < tmpFeatureLayer1.FeatureLayerList.Count; k++)
                                        {
                                            m_FeatureLayer = tmpFeatureLayer1.FeatureLayerList[k];//获取DataSource下的所有图层节点


                                            string objectid = (mapToolRemoveArgs.Element as Feature).ObjectID;
                                            string systemID = m_Application.Connection.SystemID;
                                            int oldCount = m_FeatureLayer.GeometryElements.Count;
                                            for (int n = 0; n < m_FeatureLayer.GeometryElements.Count; n++)
                                            {
                                                if (m_FeatureLayer.GeometryElements[n] is GeometryElement)
                                                {
                                                    if (objectid == (m_FeatureLayer.GeometryElements[n] as GeometryElement).ObjectID)
                                                    {
                                                        bool hasDelBool = false;

                                                        string[] objects = new string[1];
                                                        objects[0] = (mapToolRemoveArgs.Element as Feature).ObjectID;
                                                        // from server
                                                        hasDelBool = serverAgent.DeleteFeatures(objects, metaClassName, systemID);

                                                        if (hasDelBool)
                                                        {
                                                            // 移除数据现实的图元
                                                            GeometryElement tmpGeometryElement = m_FeatureLayer.GeometryElements[n] as GeometryElement;
                                                            m_FeatureLayer.Remove((m_FeatureLayer.GeometryElements[n] as GeometryElement).Feature);
                                                            RemoveObjFromMapSheet(m_FeatureLayer, tmpGeometryElement);

                                                            // 重绘
                                                            m_Application.Map.ActivedMapview.IsRenderStart = true;
                                                            m_Application.Map.ActivedMapview.ChangeRenderThreadState();

                                                            WriteChangeHint(metaClassName);  // 保存编辑痕迹

                                                            string log = "编辑:向特征类名为" + metaClassName + "的表中删除ObjectID为" + objects[0] + "的记录。";
                                                            m_Application.Log.AddLog(LogTypes.Operate, log, false, "");
                                                            return hasDelBool;
                                                        }
                                                    }
                                                }
                                            }
                                            // 判断删除是否成功
                                            if (m_FeatureLayer.GeometryElements.Count < oldCount)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch { }
            MessageBox.Show("删除失败!");
            return false;
        }

        /// <summary>
        /// 根据parameters中的字段读取xml，将记录值赋给feature
        /// </summary>
        /// <param name="DocumentXml"></param>
        public void ReadXMLString(string DocumentXml)
        {
            //读取数据录入的数据记录
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(DocumentXml);
            XmlNode root = xmldoc.DocumentElement;
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                XmlNode node = root.ChildNodes[i];
                switch (node.Name)
                {

                    case "FeatureName":
                        {
                            // 特征类名
                            feature.MetaClassName = node.InnerText;
                            break;
                        }
                    case "CustomProperties":
                        {
                            // 属性数据
                            for (int j = 0; j < node.ChildNodes.Count; j++)
                            {
                                XmlNode node2 = node.ChildNodes[j];

                                for (int k = 0; k < node2.ChildNodes.Count; k++)
                                {
                                    XmlNode node3 = node2.ChildNodes[k];

                                    switch (node3.Name)
                                    {
                                        case "BZMC":
                                            feature.CustomProperties.SetValueByName(node3.Name, node3.InnerText);
                                            break;
                                    }
                                }
                            }
                            break;
                        }
                    case "DataInPut":
                        {
                            for (int j = 0; j < node.ChildNodes.Count; j++)
                            {
                                XmlNode node2 = node.ChildNodes[j];
                                switch (node2.Name)
                                {
                                    case "ParamStr":
                                        {
                                            ParamStr = node2.InnerText;
                                            break;
                                        }
                                    case "FilePath":
                                        {
                                            FilePath = node2.InnerText;
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    case "EntryLable":
                        {
                            // 图元上的文字标注
                            for (int j = 0; j < node.ChildNodes.Count; j++)
                            {
                                XmlNode node2 = node.ChildNodes[j];
                                switch (node2.Name)
                                {
                                    case "ByScale":
                                        EntryLabel.ByScale = Convert.ToBoolean(node2.InnerText);
                                        break;
                                    case "Expression":
                                        EntryLabel.Expression = node2.InnerText;
                                        break;
                                    case "MaxScale":
                                        EntryLabel.MaxScale = Convert.ToDouble(node2.InnerText);
                                        break;
                                    case "MinScale":
                                        EntryLabel.MinScale = Convert.ToDouble(node2.InnerText);
                                        break;
                                    case "Visible":
                                        EntryLabel.SetAttrByName("Visible", Convert.ToBoolean(node2.InnerText));
                                        break;
                                    case "MetaClassName":
                                        EntryLabel.MetaClassName = node2.InnerText;
                                        break;
                                    case "Style":
                                        for (int k = 0; k < node2.ChildNodes.Count; k++)
                                        {
                                            XmlNode node3 = node2.ChildNodes[k];
                                            switch (node3.Name)
                                            {
                                                case "TextFont":
                                                    // 文本的名称
                                                    m_TextStyle.textStyleProperties.TextFont = node3.InnerText;
                                                    break;
                                                case "TextHeightg":
                                                    // 文本的高度
                                                    m_TextStyle.textStyleProperties.TextHeight = Convert.ToDouble(node3.InnerText);
                                                    break;
                                                case "TextWidth":
                                                    // 文本的宽度
                                                    m_TextStyle.textStyleProperties.TextWidth = Convert.ToDouble(node3.InnerText);
                                                    break;
                                                case "BKColor":
                                                    string[] BKColor = node3.InnerText.Split(',');
                                                    if (BKColor.Length == 3)
                                                        m_TextStyle.textStyleProperties.BKColor = Color.FromArgb(
                                                            Convert.ToInt32(BKColor[0]),
                                                            Convert.ToInt32(BKColor[1]),
                                                            Convert.ToInt32(BKColor[2]));
                                                    if (BKColor.Length == 4)
                                                        m_TextStyle.textStyleProperties.BKColor = Color.FromArgb(
                                                            Convert.ToInt32(BKColor[0]),
                                                            Convert.ToInt32(BKColor[1]),
                                                            Convert.ToInt32(BKColor[2]),
                                                            Convert.ToInt32(BKColor[3]));
                                                    break;
                                                case "Color":
                                                    string[] TextColor = node3.InnerText.Split(',');
                                                    if (TextColor.Length == 3)
                                                        m_TextStyle.GeneralStyleProperties.Color = Color.FromArgb(
                                                            Convert.ToInt32(TextColor[0]),
                                                            Convert.ToInt32(TextColor[1]),
                                                            Convert.ToInt32(TextColor[2]));
                                                    if (TextColor.Length == 4)
                                                        m_TextStyle.GeneralStyleProperties.Color = Color.FromArgb(
                                                            Convert.ToInt32(TextColor[0]),
                                                            Convert.ToInt32(TextColor[1]),
                                                            Convert.ToInt32(TextColor[2]),
                                                            Convert.ToInt32(TextColor[3]));
                                                    break;
                                                case "XOffset":
                                                    m_TextStyle.textStyleProperties.XOffset = Convert.ToDouble(node3.InnerText);
                                                    break;
                                                case "YOffset":
                                                    m_TextStyle.textStyleProperties.YOffset = Convert.ToDouble(node3.InnerText);
                                                    break;
                                                case "ViewDependable":
                                                    m_TextStyle.textStyleProperties.ViewDependable = Convert.ToBoolean(node3.InnerText);
                                                    break;

                                            }
                                        }
                                        EntryLabel.Style = m_TextStyle;
                                        break;
                                }
                            }
                            break;
                        }
                    case "ElementCtrl":
                        {
                            ElementCtrl = node.InnerText;
                            break;
                        }
                    case "EntryID":
                        {
                            // 录入组件的ID号
                            EntryID = node.InnerText;
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// 根据返回的代码信息，读取相关的表名及数据记录
        /// </summary>
        /// <param name="AttrXml"></param>
        private void GetFeatureValue(string AttrXml)
        {
            //读取数据录入的数据记录
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(AttrXml);
            XmlNode root = xmldoc.DocumentElement;
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                XmlNode node = root.ChildNodes[i];
                switch (node.Name)
                {
                    case "ROWDATA":
                        {
                            for (int j = 0; j < node.ChildNodes.Count; j++)
                            {
                                XmlNode node2 = node.ChildNodes[j];

                                switch (node2.Name)
                                {
                                    case "ROW":
                                        XmlAttributeCollection xmlAtt = node.ChildNodes[j].Attributes;
                                        for (int k = 0; k < xmlAtt.Count; k++)
                                        {
                                            switch (xmlAtt[k].Name)
                                            {
                                                case "OBJECTID":
                                                    feature.ObjectID = xmlAtt[k].InnerText;
                                                    break;
                                                case "XZDM":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "TYBH":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "DM":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "BZMC":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "TSMC":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "DL":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "ZL":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "TYLB":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "SSQ":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "SSJD":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "SSXQ":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "YT":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "SJYDW":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "GXRQ":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "BZ":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "LLRY":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "LLRQ":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "XXDZ":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "LXDH":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "SXBH":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                                case "XJZT":
                                                    feature.CustomProperties.SetValueByName(xmlAtt[k].Name, xmlAtt[k].InnerText);
                                                    break;
                                            }
                                        }
                                        break;
                                }
                            }
                            break;
                        }
                }
            }
        }
    }
}
