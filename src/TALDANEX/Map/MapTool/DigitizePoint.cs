/*
 * Places a single point on the map with each left click. The click's world location becomes a
 * point geometry. Its style comes from the map tool controller's style provider, or from a
 * built-in default when there is none. A temporary marker is drawn straight onto the clicked map
 * view, and the geometry, style and a name attribute are then handed to the controller's element
 * control. Initialize must run before any handler, because every handler reads the application it
 * stores.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using TALDANEX.Types;
using TALDANEX.Frame;
using TALDANEX.Map.MapTool;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Map.Elements;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.View;
using Application = TALDANEX.Frame.Application;
namespace TALDANEX.Map.MapTool
{
	/// <summary>
	/// DigitizePoint 绘制点
	/// </summary>
	public class DigitizePoint : DigitizeTool, IMapEvents
	{
		#region 成员变量定义

		/// <summary>
		/// Set by Initialize and read by every handler, so no handler can run before Initialize.
		/// </summary>
		private Application m_Application;//应用程序接口
		/// <summary>
		/// Style of the latest click. It is rebuilt on every click from the style provider or the
		/// default below, and it is used both for the on-screen marker and for the new element.
		/// </summary>
		private PointStyle m_PointStyle;				//点符号
		#endregion
		#region 实现ITool 接口

		public override void Initialize(Object TALDANEXApplication)
		{
			this.m_Application=(Application)TALDANEXApplication;
            // Shows the mark cursor as soon as the tool becomes active; MouseMove sets it again on
            // every move.
            this.m_Application.Map.ActivedMapview.Cursor=MapViewCursors.Mark;
		}

		#endregion

		#region IMapEvent 成员

		/// <summary>
		/// 单击绘制绘制点
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="mapEventArgs"></param>
		public void MouseClick(object sender, MapEventArgs mapEventArgs)
		{
            try
            {
                // Only the left button adds a point; other buttons fall through with nothing drawn
                // or stored.
                if (mapEventArgs.Button == MouseButtons.Left)
                {
                    PointD tmpPoint = mapEventArgs.WorldLocation;

						// Relatived stays false and the click's X, Y and Z go straight into
						// Origin. The curve tool, by contrast, stores offsets from its first
						// vertex.
						PointGeometry point=new PointGeometry ();
						point.Relatived=false;
						point.Origin=new TALDANEX.Entities.Geometries.Point(tmpPoint.X ,tmpPoint.Y,tmpPoint .Z );



                    // Everything after this, including the on-screen marker, happens only when an
                    // element control is present to receive the point.
                    if (this.m_Application.Map.MapToolCtrl.ElementCtrl != null)
                    {
                        if (this.m_Application.Map.MapToolCtrl.MapTool.GetType() != typeof(string))
                        {
                            // A provider of type LocalDataSaveElementCtrl is cleared here, so it
                            // is treated like having no provider and the default style below is
                            // used.
                            if (m_Application.Map.MapToolCtrl.StyleProvider == null || this.m_Application.Map.MapToolCtrl.StyleProvider.GetType() == typeof(LocalDataSaveElementCtrl) == true)
                            {
                                m_Application.Map.MapToolCtrl.StyleProvider = null;
                            }
                        }

                        
						if(m_Application.Map.MapToolCtrl.StyleProvider ==null )
						{
							this.m_PointStyle=null;
                           
						}
						else
						{

							// The explicit cast throws if the provider returns a style of another
							// type, and the outer catch then ends the click with no point added. A
							// null result falls through to the default below.
							this.m_PointStyle = (PointStyle)m_Application.Map.MapToolCtrl.StyleProvider.GetStyle(StyleType.StylePoint) as PointStyle;
						}


					if(m_PointStyle==null)
					{
						// Default style: red outline, green fill, line style 2, weight 2 and an
						// empty symbol name, so the marker is drawn as the small circle below.
						this.m_PointStyle = new PointStyle();
						this.m_PointStyle.GeneralStyleProperties.Color=Color.Red; 
						this.m_PointStyle.GeneralStyleProperties.FillColor=Color.Green; 

						this.m_PointStyle.GeneralStyleProperties.LineStyle=2; 
						this.m_PointStyle.GeneralStyleProperties.LineWeight=2;
						this.m_PointStyle.pointStyleProperties.SymbolName="";
						this.m_PointStyle.pointStyleProperties.ViewDependable=false;
					}

						MapView tmpMapview = sender as MapView;
                        if (tmpMapview != null)
                        {
                            // The marker is drawn directly on the control surface, not through the
                            // view's renderer. It is only screen feedback; the stored element
                            // comes from the args built below.
                            Graphics mGraphics = tmpMapview.CreateGraphics();
                            Pen mPen = new Pen(Color.Red, 1F);
                            try
                            {
                                mGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                mPen.Color = m_PointStyle.GeneralStyleProperties.FillColor;
								// The line symbol manager is looked up by the connection's system
								// ID, and its symbol library supplies the bitmap for named point
								// symbols.
								TALDANEX.Map.Legend.IExpress express = this.m_Application.LineSymbolMGR.GetLineSymbol(this.m_Application.Connection.SystemID);
                                Image image = null;
                                float xOffset = 0f, yOffset = 0f;
                                if (this.m_PointStyle.pointStyleProperties.SymbolName != string.Empty)
                                {
                                    express.Symbollibrary.BuildGrid(this.m_PointStyle);
                                    // The grid list is read as image, x offset and y offset in
                                    // slots 0 to 2. A null list leaves image null, so the circle
                                    // is drawn instead.
                                    ArrayList al = express.Symbollibrary.GetGrid(this.m_PointStyle) as ArrayList;
                                    if (al == null) image = null;
                                    else
                                    {
                                        image = (Image)al[0];
                                        xOffset = (float)al[1];
                                        yOffset = (float)al[2];
                                    }
                                }
                                if (image == null)
                                {
                                    // Fallback marker: a 4-pixel circle centred on the click,
                                    // outlined and filled in the fill colour. A click at window
                                    // (100, 50) gives the box from (98, 48) to (102, 52).
                                    mGraphics.DrawEllipse(mPen, mapEventArgs.WindowX - 2, mapEventArgs.WindowY - 2, 4, 4);
                                    mGraphics.FillEllipse(new SolidBrush(m_PointStyle.GeneralStyleProperties.FillColor), mapEventArgs.WindowX - 2, mapEventArgs.WindowY - 2, 4, 4);
                                }
                                else
                                {
                                    try
                                    {
                                        // Places the symbol's anchor on the click. With a click at
                                        // (100, 50), xOffset 8, yOffset 2 and an image 16 pixels
                                        // high, the image's top-left corner lands at (92, 36).
                                        mGraphics.DrawImage(image, mapEventArgs.WindowX - xOffset, mapEventArgs.WindowY + yOffset - image.Height);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        System.Windows.Forms.MessageBox.Show(ex.Message);
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                System.Windows.Forms.MessageBox.Show(ex.Message);
                            }
                            finally
                            {
                                // Pen and Graphics are released whether or not drawing succeeded.
                                mPen.Dispose();
                                mGraphics.Dispose();
                            }
                        }

						// The args carry what the element control needs: the point geometry, its
						// style, and a name attribute set to 点 (point).
						MapToolAddElementArgs tmpMapToolAddElementArgs=new MapToolAddElementArgs ();
						tmpMapToolAddElementArgs.Element=point; 
						tmpMapToolAddElementArgs.Style=m_PointStyle;
						
						CustomProperties tmpCustomProperties= new CustomProperties();
						
						tmpCustomProperties.SetValueByName("name","点"); 
						
						tmpMapToolAddElementArgs.Attribute=tmpCustomProperties; 
						
						GeometryElement element =new GeometryElement ();
						
						element.Geometry=point;
						element.Style=(Style)m_PointStyle;

                        // The sender is passed as null; the element control gets everything it
                        // needs through the args.
                        m_Application.Map.MapToolCtrl.ElementCtrl.AddElement(null,tmpMapToolAddElementArgs); 

                    }
                }
            }
            catch
            {}
            finally
            {

            }
		}

		public void MouseDoubleClick(object sender, MapEventArgs mapEventArgs)
		{
			
		}

		public void MouseDown(object sender, MapEventArgs mapEventArgs)
		{
			
		}

		public void MouseEnter(object sender, MapEventArgs mapEventArgs)
		{
			
		}

		public void MouseHover(object sender, MapEventArgs mapEventArgs)
		{
			
		}

		public void MouseLeave(object sender, MapEventArgs mapEventArgs)
		{
			
		}

		public void MouseMove(object sender, MapEventArgs mapEventArgs)
		{
			this.m_Application.UI.ShowMessage("单击绘制点");
            this.m_Application.Map.ActivedMapview.Cursor=MapViewCursors.Mark; 
		}

		public void MouseUp(object sender, MapEventArgs mapEventArgs)
		{
			
		}

		#endregion

        protected override void OnDispose()
        {
        }

	}
}
