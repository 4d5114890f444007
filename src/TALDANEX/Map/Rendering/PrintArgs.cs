/*
 * Holds the settings one print or render pass reads: page and frame sizes, resolution, drawing
 * surface, print and clip ranges, page angle, display coordinate system, margins, scale data,
 * priority and a progress sink. It does no work of its own. Every value is a plain field or a
 * property over a field. The constructor fixes the display coordinate system and creates
 * DisplayInfo and Margin so they are never null at start. Everything else keeps its field default
 * until a caller assigns it.
 */
using System;
using TALDANEX.Map.Elements;
using TALDANEX.CoordSystem;
using TALDANEX.Types;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Map.Legend;
using System.Drawing;
using System.Drawing.Drawing2D;
using TALDANEX.Entities.Styles;
namespace TALDANEX.Map.Rendering
{
    /// <summary>
    /// 打印参数
    /// </summary>
    [Serializable]
    public class PrintArgs
    {
        private double m_PageHeight                = 0;  
        private double m_PageWidth                 = 0;
        /// <summary>
        /// These two public fields also back PageScaleHeight and PageScaleWidth, so a write through
        /// the field or through the property is seen by the other.
        /// </summary>
        public  double m_PageScaleHeigh            = 0;  
        public  double m_PageScaleWidth            = 0;                
        /// <summary>
        /// Resolution starts at 1 while the page sizes start at 0, so a caller that never sets it
        /// still reads 1.
        /// </summary>
        private double m_Resolution                = 1;
        private Graphics m_Graphics                = null;
        private Range m_Range                      = null;
        /// <summary>
        /// The page angle starts at Angle.Zero until a caller assigns Angle.
        /// </summary>
        private TALDANEX.Types.Angle m_Angle            = TALDANEX.Types.Angle.Zero;

        private GeoViewAttribues m_GeoViewAttribues;

        /// <summary>
        /// 点线面拉伸级图型
        /// </summary>
        private IRenderGeometry m_RenderGeometry;
        public IRenderGeometry RenderGeometry
        {
            get { return m_RenderGeometry; }
            set { m_RenderGeometry = value; }
        }


        /// <summary>
        /// Reads and writes m_GeoViewAttribues directly; the constructor never sets it, so it keeps
        /// its field default until assigned.
        /// </summary>
        public GeoViewAttribues TmpGeoViewAttribues
        {
            get { return m_GeoViewAttribues; }
            set { m_GeoViewAttribues = value; }
        }


        // 符号表
        private IExpress m_Express;
        public IExpress Express
        {
            get { return m_Express; }
            set { m_Express = value; }
        }

        /// <summary>
        /// 每毫米像素数
        /// </summary>
        public double pixelPermm;

        /// <summary>
        /// 裁切范围
        /// </summary>
        private Range m_ClipRange;
        public Range ClipRange
        {
            get { return m_ClipRange; }
            set { m_ClipRange = value; }
        }

        /// <summary>
        ///  该要素类的比例尺级别
        /// </summary>
        private double m_DataScale;
        public double DataScale
        {
            get { return m_DataScale; }
            set { m_DataScale = value; }
        }

        /// <summary>
        /// 显示数学模型
        /// </summary>
        private CoordSystem.CoordSystem m_DisplayCoordSystem;

        /// <summary>
        /// 显示数学模型
        /// </summary>
        public CoordSystem.CoordSystem DisplayCoordSystem
        {
            // There is no setter: the value comes only from the constructor argument and cannot be
            // swapped afterwards.
            get { return m_DisplayCoordSystem; }
        }

        /// <summary>
        /// 显示设备在Y方向上的长度
        /// </summary>
        public double PageHeight
        {
            get { return m_PageHeight; }
            set { m_PageHeight = value; }
        }

        /// <summary>
        /// 显示设备在X方向上的长度
        /// </summary>
        public double PageWidth
        {
            get { return m_PageWidth; }
            set { m_PageWidth = value; }
        }

        /// <summary>
        /// 显示区的图框高度 
        /// </summary>
        public double PageScaleHeight
        {
            get { return m_PageScaleHeigh; }
            set { m_PageScaleHeigh = value; }
        }

        /// <summary>
        /// 显示区的图框宽度 
        /// </summary>
        public double PageScaleWidth
        {
            get { return m_PageScaleWidth; }
            set { m_PageScaleWidth = value; }
        }

        /// <summary>
        /// 点线面渲染DC
        /// </summary>
        public System.Drawing.Graphics Graphics
        {
            get { return m_Graphics; }
            set { m_Graphics = value; }
        }

        /// <summary>
        /// 打印范围
        /// </summary>
        public Range Range
        {
            get { return m_Range; }
            set { m_Range = value; }
        }

        /// <summary>
        /// 打印信息
        /// </summary>
        private PrintDisplayInfo m_DisplayInfo;
        public PrintDisplayInfo DisplayInfo
        {
            get { return m_DisplayInfo; }
            set { m_DisplayInfo = value; }
        }
        /// <summary>
        /// A class, so DisplayInfo returns a shared reference: changing LineWidthScale,
        /// TextWidthScale, Scale or Zoom on it changes this PrintArgs. All four start at 0.
        /// </summary>
        public class PrintDisplayInfo
        {
            /// <summary>
            /// The constructor creates the instance but leaves these values at 0 until a caller
            /// fills them.
            /// </summary>
            public double LineWidthScale;
            public double TextWidthScale;
            public double Scale;
            public double Zoom;
        };
        
        /// <summary>
        /// 显示比例尺
        /// </summary>
        public double DisplayScale;

        private RenderPriority m_RenderPriority;
        public RenderPriority RenderPriority
        {
            get { return m_RenderPriority; }
            set { m_RenderPriority = value; }
        }


        private PrintMargin m_Margin;
        public PrintMargin Margin
        {
            get { return m_Margin; }
            set { m_Margin = value; }
        }
        /// <summary>
        /// A class like PrintDisplayInfo; the constructor creates one, so Margin is non-null at
        /// start and its four sides read 0.
        /// </summary>
        public class PrintMargin
        {
            public double Left;
            public double Right;
            public double Top;
            public double Bottom;
        }
        private FrameInfos m_FrameInfo;
        public FrameInfos FrameInfo
        {
            get { return m_FrameInfo; }
            set { m_FrameInfo = value; }
        }
        /// <summary>
        /// A struct, so the FrameInfo getter returns a copy. Setting FrameInfo.LeftMargin directly
        /// does not compile; build a FrameInfos value and assign the whole property.
        /// </summary>
        public struct FrameInfos
        {
            public double LeftMargin;
            public double RightMargin;
            public double TopMargin;
            public double BottomMargin;
        }


        /// <summary>
        /// 打印方向
        /// </summary>
        public TALDANEX.Types.Angle Angle
        {
            get { return m_Angle; }
            set { m_Angle = value; }
        }


        /// <summary>
        /// 打印分辨率
        /// </summary>
        public double Resolution
        {
            get { return m_Resolution; }
            set { m_Resolution = value; }
        }

        /// <summary>
        /// 进度条
        /// </summary>
        private IProgress m_Progress;
        /// <summary>
        /// Stays null unless a caller assigns a progress object.
        /// </summary>
        public IProgress PrintProgress
        {
            get { return m_Progress; }
            set { m_Progress = value; }
        }

        /// <summary>
        /// Creates DisplayInfo and Margin and stores the coordinate system, which the
        /// DisplayCoordSystem property can only read back. It leaves Graphics, Range, ClipRange,
        /// Express and RenderGeometry unset.
        /// </summary>
        public PrintArgs(TALDANEX.CoordSystem.CoordSystem coordSystem)
        {
            this.m_DisplayInfo = new PrintDisplayInfo();
            this.m_Margin      = new PrintMargin();
            this.m_DisplayCoordSystem = coordSystem;
        }

        /// <summary>
        /// A public field, separate from the RenderPriority property, that starts at Spatial (0).
        /// </summary>
        public PrintPriority printPriority = PrintPriority.Spatial;

        public enum PrintPriority
        {
            /// <summary>
            /// 空间点线面
            /// </summary>
            Spatial = 0,
            /// <summary>
            /// 注记
            /// </summary>
            Label = 1
        }
    }
}
