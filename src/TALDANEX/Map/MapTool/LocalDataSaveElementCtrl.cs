/*
 * Receives elements drawn by the map tools, asks for attribute values when the element's feature
 * class is known, and adds the result to a graph layer. It persists the result through
 * LocalDataSerialize when the arguments ask to save. Execute picks the map tool from style XML and
 * registers this object as the element controller. The tool then calls AddElement, which queues
 * the arguments and either adds them at once or opens an AddAttributes form whose add button
 * copies the grid into m_Attributes and flushes the queue through IAddElement. RemoveElement
 * detaches an element from the layer tree, the layer and the local store, and EditElement removes
 * a target and adds a source.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using TALDANEX.Entities.DataClass;
using TALDANEX.Frame;
using TALDANEX.Frame.Utility;
using TALDANEX.SystemMessage;
using TALDANEX.Map;
using TALDANEX.Types;
using TALDANEX.Serialize.SpatialDataBase;
using TALDANEX.Server.Sockets.Client;
using TALDANEX.Server.Agent;
using TALDANEX.Serialize.LocalDataSerialize;

using TALDANEX.Map.Layers;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Rendering;
using TALDANEX.Controls;
using TALDANEX.Frame.Extension;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Map.MapTool
{
	public class LocalDataSaveElementCtrl:IElementCtrl 
	{
		private TALDANEX.Frame.Application m_Application = null;//框架类
		private string m_AppID=null;//当前图窗ID
		private string m_Style = null;
		private GraphLayer m_GraphLayer;//当前绘制图层
		public GraphLayer GraphLayer
		{
			get
			{
				return m_GraphLayer;
			}
			set
			{
				m_GraphLayer = value;
			}
		}
		public string AppID
		{
			get
			{
				return m_AppID;
			}
			set
			{
				m_AppID = value;
			}
		}
		private FeatureLayer m_FeatureLayer;
		public FeatureLayer FeatureLayer
		{
			get
			{
				return m_FeatureLayer;
			}
			set
			{
				m_FeatureLayer = value;
			}
		}
		/// <summary>
		/// Root folder for the LocalDataSerialize that IAddElement or RemoveElement creates on
		/// first use.
		/// </summary>
		private string m_BaseDirectory = "C:\\Program Files\\Common Files\\TALDANEX Shared\\BuffData";
		private TALDANEX.Serialize.LocalDataSerialize.LocalDataSerialize m_LocalDataSerialize = null;//本地序列化	
		private string FeatureClassName = "";//特征类名字
		/// <summary>
		/// Attribute values for the next added feature. ParseXml and btnAdd_Click fill it, each
		/// AddElement call clears it, and SetAttributes writes it.
		/// </summary>
		private Hashtable m_Attributes=new Hashtable ();//模板输入的属性值
		/// <summary>
		/// Arguments waiting for the attribute form; AddElement appends to it, and btnAdd_Click
		/// flushes and empties it.
		/// </summary>
		private MapToolAddElementArgs[] m_mapToolAddElementArgs = new MapToolAddElementArgs[0];
		/// <summary>
		/// Attribute names in grid row order, so row i of the form's grid holds the value for name
		/// i.
		/// </summary>
		private string[] m_AddAttributesName = new string[0];
		private MapToolAddElementArgs _mapToolAddElementArgs;

		private MetaClasses m_MetaClasses=null;

		/// <summary>
		/// Sender of the latest AddElement call, reused for every queued element when the form is
		/// confirmed.
		/// </summary>
		private object m_Sender;
		public LocalDataSaveElementCtrl( object TaldanexApplication )
		{
			m_Application= (TALDANEX.Frame.Application)TaldanexApplication;			
		}
		/// <summary>
		/// When Func is "ExecuteMapTool" (case-insensitive), Params is style XML; for any other
		/// Func, Params is "appId:style". In both cases this object becomes the map's element
		/// controller.
		/// </summary>
		public void Execute(IAppFunctionCtrl AppFunCtrl, string Func, string Params)
		{
            // Binds to the first drawing layer when no layer or ID has been set yet.
            if (AppID == null || GraphLayer == null)
            {
                IsLocalDataSaveElementCtrl(m_Application);
            }
			//加载要素类名
			if (m_MetaClasses == null)
			{
				// Loaded once. A failure is swallowed and leaves m_MetaClasses null, so the next
				// call tries again.
				try
				{
					TALDANEX.Server.Agent.ServerCallAgent server=new ServerCallAgent (m_Application.Connection );
					m_MetaClasses  =m_Application.MetaClassMGR.GetMetaClasses(server.Connection.SystemID );
				}
				catch
				{

				}
			}

			if( string.Compare( Func, "ExecuteMapTool", true ) == 0 )
			{
				m_Style = Params;
				m_Application.Map.MapToolCtrl.StyleProvider.StyleXml = Params;
				//设置地图工具
                m_Application.Map.MapToolCtrl.MapTool = GetStyleType(Params);
				m_Application.Map.MapToolCtrl.ElementCtrl =this;
				// 只能由应用程序建立的编辑工具编辑所选的图元,如右键“编辑”菜单交给节点编辑工具
				EditTool editTool = m_Application.Map.MapToolCtrl.DigitizeTool as EditTool;
				// An EditTool receives the first selected GeometryElement only when the tool's
				// type has no parameterless constructor. The element then gets that tool as its
				// editor, and the map selection is cleared.
				GeometryElement selected = m_Application.Map.SelectedObjects.Count > 0 ? m_Application.Map.SelectedObjects[0] as GeometryElement : null;
				if (editTool != null && selected != null && editTool.GetType().GetConstructor(Type.EmptyTypes) == null)
				{
					m_Application.Map.ActivedMapview.IsEdit = true;
					editTool.AddPoints(selected);
					selected.MapEdit = editTool;
					m_Application.Map.ActivedMapview.UseEdit();
					m_Application.Map.SelectedObjects.Clear();
				}
			}
			else
			{
				// Splits at the first colon only, so the style part may itself contain colons.
				// "L1:<Style>…</Style>" gives AppID L1 with that XML as the style; text without a
				// colon gives an empty style.
				string[] str = Params.Split(new char[] { ':' }, 2);
				if( str.Length > 0 )
				{
					m_AppID = str[0];
					m_Style = "";
					if (str.Length >= 2)
					    m_Style = str[1];
				
					m_Application.Map.MapToolCtrl.ElementCtrl = this;
					string MapToolParam= GetStyleType ( m_Style );
					// An empty result leaves the current tool unchanged, as happens when the style
					// is empty and cannot be parsed.
					if(MapToolParam!=string.Empty&&MapToolParam!="")
					{
						m_Application.Map.MapToolCtrl.MapTool = MapToolParam;
					}
				}
			}
		}

		/// <summary>
		/// Returns the trimmed text of the first child element named Function under the XML root,
		/// turning 0, 1 and 2 into DigitizePoint, PlotPolyline and PlotPlygon. Other numbers and
		/// non-numeric text come back as they are, so " 7 " gives "7". Unparsable XML, or no
		/// Function child, gives an empty string, never null.
		/// </summary>
		private string GetStyleType ( string XMLParams )
		{
			try
			{
				XmlDocument xmlTemp = new XmlDocument();
				// With a null resolver, the parser does not fetch external DTDs or entities.
				xmlTemp.XmlResolver = null;
				xmlTemp.LoadXml(XMLParams);
				foreach  (XmlNode xmlnode in xmlTemp.DocumentElement.ChildNodes  )
				{
					if (xmlnode.Name =="Function")
					{
						string MapToolParam = xmlnode.InnerText.Trim();
						try
						{
							switch ( Convert.ToInt32(MapToolParam) )
							{
								case 0:
									MapToolParam = "DigitizePoint";
									break;
								case 1:
									MapToolParam = "PlotPolyline";
									break;
								case 2:
									MapToolParam = "PlotPlygon";
									break;
							}
						}
						catch
						{
						}
						return MapToolParam;

					}
				}
				return string.Empty;
			}
			catch
			{
				return string.Empty;
			}
			

		}
		/// <summary>
		/// 分析XML字符串
		/// </summary>
		/// <param name="XmlValue"></param>
		private void ParseXml ( string XmlValue )
		{
			// Sets FeatureClassName from the first XML attribute of the FeatureClassName element.
			// Each child of its Attributes element is added to m_Attributes under the child's
			// element name.
			try
			{

				XmlDocument xmlTemp = new XmlDocument();
				xmlTemp.XmlResolver = null;
				xmlTemp.LoadXml(XmlValue);
				foreach  (XmlNode xmlnode in xmlTemp.DocumentElement.ChildNodes  )
				{
					if (xmlnode.Name =="Function")
					{

					}
					if (xmlnode.Name =="FeatureClassName")
					{
						 FeatureClassName =xmlnode.Attributes[0].Value ;
						 foreach  (XmlNode xmlclass in xmlnode  )
						 {
							 if (xmlclass.Name=="Attributes")
							 {
								 foreach  (XmlNode xmlattributes in xmlclass  )
								 {
									// Hashtable.Add throws on a repeated name; the outer catch
									// then ends parsing and keeps the entries read so far.
									m_Attributes .Add(xmlattributes.Name ,xmlattributes.InnerText);
								 }
							 }
						 }
					}

				}
			}
			catch
			{
			}

		}
		AddAttributes addatt;/////属性窗体
		/// <summary>
		/// 确定按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			//解决敏感字符问题
			int attributeCount = m_AddAttributesName.Length ;
			// Row order here matches m_AddAttributesName because AddElement filled both with the
			// same counter. A failure closes the form and restores the style's tool, and the
			// queued elements are still added below.
			try
			{
				for(int i=0;i<attributeCount;i++)
				{
					// The grid's value replaces a value of the same name supplied by ParseXml.
					m_Attributes [m_AddAttributesName[i]]=addatt.Column .DataGridView [1,i].Value ;
				}
			}
			catch
			{
				addatt.Close();
				m_Application.Map.MapToolCtrl.MapTool = GetStyleType(m_Style);
			}

			// Puts the style's drawing tool back so drawing can continue after the form.
			if (m_Style!=null&&GetStyleType(m_Style)!=null&&GetStyleType(m_Style)!="")
			{
			    m_Application.Map.MapToolCtrl.MapTool = GetStyleType(m_Style);
			}
			// Adds every queued element with the same m_Attributes and sender. An element that
			// throws is skipped, and the queue is emptied afterwards.
			for (int i=0;i<m_mapToolAddElementArgs.Length ;i++)
			{
				try
				{
					addatt.Close();
					_mapToolAddElementArgs=m_mapToolAddElementArgs[i];
					IAddElement(m_Sender ,_mapToolAddElementArgs);
					
				}
				catch{}
			}
			m_mapToolAddElementArgs = new MapToolAddElementArgs[0];
		}
		/// <summary>
		/// 退出按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			// Closes the form without adding anything and restores the style's drawing tool.
			addatt.Close();
			if (GetStyleType(m_Style)!=null&&GetStyleType(m_Style)!="")
			{
			    m_Application.Map.MapToolCtrl.MapTool = GetStyleType(m_Style);
			}
		}
		/// <summary>
		/// Builds a Feature from the element and appends it to a graph layer, saving it locally
		/// when IsSave is set. Any exception returns false, for example when GetGraphLayer finds no
		/// layer and returns null.
		/// </summary>
		private bool IAddElement ( object sender, MapToolAddElementArgs mapToolAddElementArgs)
		{
			Feature feature =new Feature ();
			string guidid = Guid.NewGuid().ToString();//要素的ID

			try
			{
				if (m_LocalDataSerialize == null)
				{
					m_LocalDataSerialize = new TALDANEX.Serialize.LocalDataSerialize.LocalDataSerialize ( m_BaseDirectory, m_Application );
				}


				// A bare Geometry becomes a new feature with a fresh GUID as its ObjectID and the
				// property data from the arguments' Attribute.
				if (mapToolAddElementArgs.Element is Geometry)
				{
					feature.CustomProperties.PropertyData = mapToolAddElementArgs.Attribute.PropertyData;
					feature.Geometry = mapToolAddElementArgs.Element as Geometry;
					feature.ObjectID = guidid;

				}
				if(mapToolAddElementArgs.Element is Feature )
				{
					// With Caption "false", the given Feature object is kept as is. Otherwise a
					// new feature copies its ObjectID (or takes the fresh GUID when that is null
					// or empty), its geometry and its property data.
					if ( mapToolAddElementArgs.Caption == "false")
					{
						feature = (Feature)mapToolAddElementArgs.Element;
					}
					else
					{
						if (((Feature)mapToolAddElementArgs.Element).ObjectID != null&&((Feature)mapToolAddElementArgs.Element).ObjectID != "")
						{
							feature.ObjectID  = ((Feature)mapToolAddElementArgs.Element).ObjectID ;
						}
						else
							feature.ObjectID  = guidid ;
						feature.Geometry = ((Feature)mapToolAddElementArgs.Element).Geometry;
						feature.CustomProperties.PropertyData = ((Feature)mapToolAddElementArgs.Element).CustomProperties.PropertyData;
					}
				
				}

				// MeasureLength is tested before GeometryElement, so an element matching both is
				// stored as a measurement, without SetAttributes.
				if (mapToolAddElementArgs.Element is TALDANEX.Map.Elements.MeasureLength)
				{
					TALDANEX.Map.Elements.MeasureLength _MeasureLength =(TALDANEX.Map.Elements.MeasureLength)mapToolAddElementArgs.Element;
					
					GraphLayer _graphLayer = GetGraphLayer();

					_graphLayer.Append(_MeasureLength, null);
					if (mapToolAddElementArgs.IsSave)
						m_LocalDataSerialize.Append (_graphLayer.Path, (TALDANEX.Map.Elements.MeasureLength)mapToolAddElementArgs.Element );

					if (!_graphLayer.Visible)
					{
						// 图层可见性已经改变了  刷新地图
						_graphLayer.Visible = true;
					}
					return true;
				}

				if (mapToolAddElementArgs.Element is GeometryElement )
				{
					GeometryElement _GeometryElement = (GeometryElement)mapToolAddElementArgs.Element;
					if (_GeometryElement.MetaClassName == null || _GeometryElement.MetaClassName == "")
						_GeometryElement.MetaClassName = "绘制的默认样式特征";
					_GeometryElement.CustomProperties = _GeometryElement.Feature.CustomProperties;
					GraphLayer _graphLayer = GetGraphLayer();

					feature = _GeometryElement.Feature ;
					// Attributes are written onto the element's own Feature object; the element is
					// then appended and, with IsSave, persisted.
					SetAttributes(feature,m_Attributes);

					_graphLayer.Append(_GeometryElement, null);
					if (mapToolAddElementArgs.IsSave)
						m_LocalDataSerialize.Append (_graphLayer.Path, _GeometryElement );

					if (!_graphLayer.Visible)
					{
						// 图层可见性已经改变了  刷新地图
						_graphLayer.Visible = true;
					}
					return true;
				}
			

				// FeatureClassName is consumed here and reset to empty, so the next element does
				// not inherit it.
				if (FeatureClassName == "")
				{
					feature.MetaClassName = "绘制的默认样式特征";
				}
				else
				{
					feature.MetaClassName = FeatureClassName;
					FeatureClassName = "";
				}
				m_GraphLayer = GetGraphLayer();
				SetAttributes(feature,m_Attributes);
				// In this branch the feature is persisted before it is appended to the layer, and
				// the style from the arguments goes to both calls.
				if (mapToolAddElementArgs.IsSave)
					m_LocalDataSerialize.Append (m_GraphLayer.Path, feature , mapToolAddElementArgs.Style );

				m_GraphLayer.Append(feature,mapToolAddElementArgs.Style );

				if (!m_GraphLayer.Visible)
				{
					// 图层可见性已经改变了  刷新地图
					m_GraphLayer.Visible = true;
				}
				return true;
			}
			catch( Exception )
			{
				return false;
			}
		}
		/// <summary>
		/// 保存特征的属性
		/// </summary>
		/// <param name="feature"></param>
		/// <param name="m_Attributes"></param>
		private void SetAttributes(Feature feature,Hashtable m_Attributes)
		{
			// Writes every table entry as text, with null as an empty string. The fixed attributes
			// after the loop are written last, so they replace table entries of the same name.
			foreach (string item in m_Attributes.Keys )
			{
				if (m_Attributes[item]!=null)
					feature.SetAttrByName(item ,m_Attributes[item].ToString());
				else
					feature.SetAttrByName(item ,"");
			}
			feature.SetAttrByName("SystemID",m_Application.Connection.SystemID ); 
			feature.SetAttrByName("是否可以删除","是"); 
			XmlDocument xmlDocument=new XmlDocument ();
			xmlDocument.XmlResolver = null;
			// Takes the last top-level node of the active view's display coordinate-system XML and
			// stores its markup as ChangeCoordSystem.
			xmlDocument.LoadXml ( m_Application.Map.ActivedMapview.DisplayCoordSystem.Data );
			XmlNode xmlnode = xmlDocument.LastChild ;
			string xmlstring = xmlnode.OuterXml ;
			feature.SetAttrByName("ChangeCoordSystem",xmlstring); 
		}
		/// <summary>
		/// 取当前活开图层
		/// </summary>
		/// <returns></returns>
		private GraphLayer GetGraphLayer ()
		{
			// Prefers a layer chosen in the MapSheet control: either a selected GraphLayer or the
			// GraphLayer parent of a selected GeometryElement. Anything else, including an empty
			// selection, falls back to the first drawing layer. Without a MapSheet control the
			// result is null.
			Control mapsheet = m_Application.UI.Controls["MapSheet"];
			if (mapsheet != null)
			{
				ArrayList _selection=((TALDANEX.Controls.Mapsheet)mapsheet).Selection;
				if (_selection!=null&&_selection.Count >0)
				{
					if (_selection[0] is GraphLayer)
						return (GraphLayer)_selection[0];
					else if (_selection[0] is GeometryElement)
					{
						if (((GeometryElement)_selection[0]).Parent!=null&&((GeometryElement)_selection[0]).Parent is GraphLayer)
							return ((GeometryElement)_selection[0]).Parent as GraphLayer ;
						else
							return VisitAllMap();
					}
						
					else 
					{
						return VisitAllMap();
					}
				}
				else
					return VisitAllMap();
			}
			else
				return null;
		}
		private GraphLayer VisitAllMap ()
		{
			// Returns null when there are no drawing layers or the first one is not a GraphLayer.
			if (m_Application.Map.DrawingLayer !=null && m_Application.Map.DrawingLayer .Count >0)
			{
				return m_Application.Map.DrawingLayer[0] as GraphLayer;
			}
			return null;
		}
		#region IElementCtrl 成员
		/// <summary>
		/// Queues the arguments and decides whether to add the element now or after the attribute
		/// form. The element is added at once for Caption "false", IsSave false, an empty class
		/// name or a class the metaclass manager does not know. Each of these cases empties the
		/// queue first and returns IAddElement's result; otherwise the method returns true with the
		/// element still queued.
		/// </summary>
		public bool AddElement(object sender,  MapToolAddElementArgs mapToolAddElementArgs)
		{
			try
			{
				m_Sender =sender ;
				Array.Resize ( ref m_mapToolAddElementArgs ,m_mapToolAddElementArgs.Length +1);
				m_mapToolAddElementArgs[m_mapToolAddElementArgs.Length-1]=mapToolAddElementArgs;

				m_Attributes.Clear();
				if ( mapToolAddElementArgs.Caption=="false")
				{
					m_mapToolAddElementArgs = new MapToolAddElementArgs[0];
					return IAddElement (sender,mapToolAddElementArgs );
				}
				if (mapToolAddElementArgs.IsSave == false )
				{
					m_mapToolAddElementArgs = new MapToolAddElementArgs[0];
					return IAddElement (sender,mapToolAddElementArgs );
				}
				// When style XML is active, the class name and attribute values are read from
				// m_Style. For a bare Geometry, this parsed class name decides which form is
				// shown.
				if (m_Application.Map.MapToolCtrl.StyleProvider!=null && m_Application.Map.MapToolCtrl.StyleProvider.StyleXml !=null && m_Application.Map.MapToolCtrl.StyleProvider.StyleXml.ToString () !="")
				{
					ParseXml(m_Style);
				}

				bool flag =false ;
				// A Feature or GeometryElement supplies its own class name in place of the parsed
				// one, and flag marks that its current values can prefill the grid.
				if (mapToolAddElementArgs.Element  is Feature )
				{
					flag =true ;
					FeatureClassName =((Feature )mapToolAddElementArgs.Element ).MetaClassName ;
				}
				if (mapToolAddElementArgs.Element  is GeometryElement )
				{
					flag =true ;
					FeatureClassName =((GeometryElement)mapToolAddElementArgs.Element ).MetaClassName ;
				}
			
				if ( FeatureClassName=="")
				{
					m_mapToolAddElementArgs = new MapToolAddElementArgs[0];
					return IAddElement (sender,mapToolAddElementArgs );
				}
			
				MetaClass metaClass = m_Application.MetaClassMGR.GetMetaClass ( m_Application.Connection.SystemID , FeatureClassName );
				
				if (metaClass==null)
				{
					m_mapToolAddElementArgs = new MapToolAddElementArgs[0];
					return IAddElement (sender,mapToolAddElementArgs );
				}
			
				
				// An open form is reused. Handlers are attached only when a new form is created,
				// so one click does not run them twice.
				if (addatt == null || addatt.IsDisposed)
				{
					addatt = new AddAttributes();
					addatt.BtnAdd.Click += new EventHandler(btnAdd_Click);
					addatt.BtnExit.Click += new EventHandler(btnExit_Click);
					addatt.Show();
				}
				// Only CommonClass gets grid rows; for other class types the form opens, but the
				// grid is not rebuilt.
				if (metaClass.ClassType ==ClassTypeEnum.CommonClass  )
				{
					GeneralClass gerarmetaClass = (GeneralClass)metaClass;
					int attributeCount=0;
					// Counts the visible definitions to size the grid. With 5 definitions, 3 of
					// them visible, the grid gets rows 0 to 2 and m_AddAttributesName holds 3
					// names.
					for (int i=0;i<gerarmetaClass.classDefs .Count ;i++)
					{
						if (gerarmetaClass.classDefs [i].IsVisible )
						{

							attributeCount++;
						}
					}
					addatt.Column .DataGridView .RowCount =attributeCount ;
					m_AddAttributesName  =new string [attributeCount];
					attributeCount=0;
					if (flag)
					{
						Feature tmpFeature = new Feature ();
						if (mapToolAddElementArgs.Element is Feature)
						{
							tmpFeature = (Feature)mapToolAddElementArgs.Element;
						}
						else if (mapToolAddElementArgs.Element is GeometryElement)
						{
							tmpFeature = (mapToolAddElementArgs.Element as GeometryElement).Feature;
						}

						string geoSystemAttributes = "";
						for (int i=0;i<gerarmetaClass.classDefs .Count ;i++)
						{
							if (gerarmetaClass.classDefs [i].IsVisible )
							{
								addatt.Column .DataGridView [0,attributeCount].Value =gerarmetaClass.classDefs [i].ColumnTitle;
								m_AddAttributesName[attributeCount] = gerarmetaClass.classDefs[i].AttrName;


								// An attribute the feature lacks throws here, and this call leaves
								// that value cell unset.
								try
								{
									geoSystemAttributes = tmpFeature.GetAttrByName(gerarmetaClass.classDefs[i].AttrName).ToString();
									addatt.Column .DataGridView [1,attributeCount].Value = geoSystemAttributes;
								}
								catch
								{
								}
								attributeCount++;
							}
						}
					}
					else
					{
						for (int i=0;i<gerarmetaClass.classDefs .Count ;i++)
						{
							if (gerarmetaClass.classDefs [i].IsVisible)
							{
								addatt.Column .DataGridView [0,attributeCount].Value =gerarmetaClass.classDefs [i].ColumnTitle;
								m_AddAttributesName[attributeCount] = gerarmetaClass.classDefs[i].AttrName;
								attributeCount++;
							}
						}
					}
										
				}
			}
			catch
			{
				// Any exception reports false, though the arguments may already have been queued.
				return false;
			}
			return true;
		}
        /// <summary>
        /// Drops the element from the MapSheet control and tells the layer's tree node that its
        /// text changed. Any failure, such as a missing MapSheet control, is ignored.
        /// </summary>
        private void RemoveObjFromMapSheet(GLayer GLayer, GeometryElement tmpGeometryElement)
        {
            try
            {
                Mapsheet mapsheet = m_Application.UI.Controls["MapSheet"] as Mapsheet;
                mapsheet.RemoveObject(tmpGeometryElement);

                object extension = GLayer.GetExtension(typeof(ITreeNodeEvents));
                if (extension != null)
                {
                    ((ITreeNodeEvents)extension).OnNodeTextChanged();
                }
            }
            catch { }
        }
		/// <summary>
		/// Detaches a GeometryElement or MeasureLength in a fixed order. It removes the element
		/// from the parent's IList extension, raises OnNodeDeleted on the element and
		/// OnNodeTextChanged on the parent, and then, for a GraphLayer parent, removes it from the
		/// local store and the layer. A missing extension returns false at that step, after the
		/// earlier steps have already taken effect.
		/// </summary>
		public bool RemoveElement ( object sender, MapToolRemoveArgs mapToolRemoveArgs)
		{
			if (mapToolRemoveArgs.Element != null&&mapToolRemoveArgs.Element is GeometryElement )
			{
				BaseExtension baseExtension = (mapToolRemoveArgs.Element as BaseExtension);
				if (baseExtension == null)return false;
				GeometryElement tmpGeometryElement = (mapToolRemoveArgs.Element as GeometryElement);
				object findParent = tmpGeometryElement.Parent;
				if (findParent == null) return false;
					
				BaseExtension mapSheetNodeValue = findParent as BaseExtension;
				if (mapSheetNodeValue == null) return false;
				object list = mapSheetNodeValue.GetExtension(typeof(System.Collections.IList));
				if (list == null) return false;
				((System.Collections.IList)list).Remove(mapToolRemoveArgs.Element);

				// 获取子节点下的TreeNodeEvents接口
				object childe = baseExtension.GetExtension(typeof(ITreeNodeEvents));
				if (childe == null) return false;
				((ITreeNodeEvents)childe).OnNodeDeleted();

				// 获取子节点附件的TreeNodeEvents接口
				object mapSheet = mapSheetNodeValue.GetExtension(typeof(ITreeNodeEvents));
				if (mapSheet == null) return false;
				((ITreeNodeEvents)mapSheet).OnNodeTextChanged();
	
				if (m_LocalDataSerialize == null)
				{
					m_LocalDataSerialize = new TALDANEX.Serialize.LocalDataSerialize.LocalDataSerialize ( m_BaseDirectory, m_Application );
				}

				if (findParent is GraphLayer)
				{
					GraphLayer _graphLayer = findParent as GraphLayer;

					// The local store is matched by a Feature that carries the element's ObjectID,
					// geometry and property data.
					Feature feature = new Feature();
					feature.CustomProperties.PropertyData = (mapToolRemoveArgs.Element as GeometryElement).CustomProperties.PropertyData;
					feature.Geometry = (mapToolRemoveArgs.Element as GeometryElement).Geometry;
					feature.ObjectID = (mapToolRemoveArgs.Element as GeometryElement).ObjectID;
					m_LocalDataSerialize.ReMove(_graphLayer.Path,feature);
					_graphLayer.GeoElements.Remove( (GeoElement)tmpGeometryElement );
                    RemoveObjFromMapSheet(_graphLayer, tmpGeometryElement);
				}
			}

			if (mapToolRemoveArgs.Element != null&&mapToolRemoveArgs.Element is TALDANEX.Map.Elements.MeasureLength )
			{
				BaseExtension baseExtension = (mapToolRemoveArgs.Element as BaseExtension);
				if (baseExtension == null)return false;
				TALDANEX.Map.Elements.MeasureLength tmpGeometryElement = (mapToolRemoveArgs.Element as TALDANEX.Map.Elements.MeasureLength);
				object findParent = tmpGeometryElement.Parent;
				if (findParent == null) return false;
					
				BaseExtension mapSheetNodeValue = findParent as BaseExtension;
				if (mapSheetNodeValue == null) return false;
				object list = mapSheetNodeValue.GetExtension(typeof(System.Collections.IList));
				if (list == null) return false;
				((System.Collections.IList)list).Remove(mapToolRemoveArgs.Element);

				// 获取子节点下的TreeNodeEvents接口
				object childe = baseExtension.GetExtension(typeof(ITreeNodeEvents));
				if (childe == null) return false;
				((ITreeNodeEvents)childe).OnNodeDeleted();

				// 获取子节点附件的TreeNodeEvents接口
				object mapSheet = mapSheetNodeValue.GetExtension(typeof(ITreeNodeEvents));
				if (mapSheet == null) return false;
				((ITreeNodeEvents)mapSheet).OnNodeTextChanged();
	
				if (m_LocalDataSerialize == null)
				{
					m_LocalDataSerialize = new TALDANEX.Serialize.LocalDataSerialize.LocalDataSerialize ( m_BaseDirectory, m_Application );
				}

				if (findParent is GraphLayer)
				{
					GraphLayer _graphLayer = findParent as GraphLayer;
					// A measurement is removed from the store as the element itself, and it is not
					// removed from the MapSheet control.
					m_LocalDataSerialize.ReMove(_graphLayer.Path,tmpGeometryElement);
					_graphLayer.GeoElements.Remove( (GeoElement)tmpGeometryElement );
				}
			}

			return false;
		}
		/// <summary>
		/// Replaces Target with Source by removing one and adding the other through this class's
		/// own methods. Both results are ignored, so true only means no exception was thrown.
		/// Adding may open the attribute form, which leaves the source queued until the form is
		/// confirmed.
		/// </summary>
		public bool EditElement( object sender, EditType edittype, MapToolEditElementArgs mapToolEditElementArgs)
		{
			try
			{
				MapToolAddElementArgs mapToolAddElementArgs =new MapToolAddElementArgs ();
				MapToolRemoveArgs mapToolRemoveArgs=new MapToolRemoveArgs ();
				mapToolRemoveArgs.Element  =mapToolEditElementArgs.Target;
				mapToolAddElementArgs.Element  =mapToolEditElementArgs.Source ;
				RemoveElement(sender,mapToolRemoveArgs );
				AddElement(sender,mapToolAddElementArgs );
			}
			catch
			{
				return false;
			}
			return true;
		}
		#endregion
		/// <summary>
		/// Binds to the first drawing layer and its ID and returns this object; with no drawing
		/// layers, both fields stay as they were.
		/// </summary>
		public LocalDataSaveElementCtrl IsLocalDataSaveElementCtrl ( TALDANEX.Frame.Application m_Application )
		{
			if (m_Application.Map.DrawingLayer !=null && m_Application.Map.DrawingLayer .Count >0)
			{
				GraphLayer = m_Application.Map.DrawingLayer[0] as GraphLayer;
				AppID = GraphLayer.ID;
			}
			return this;
		}
	}

}
