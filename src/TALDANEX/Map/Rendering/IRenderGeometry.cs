using System.Collections.Generic;

using TALDANEX.Entities.Styles;
using System.Drawing;
using TALDANEX.Entities.Geometries;
using TALDANEX.Map.Elements;

namespace TALDANEX.Map.Rendering
{
    //图元渲染图形的接口，通过flat模式绘制
    public interface IRenderGeometry
    {
        /// <summary>
        /// Must be called before any drawing call to prepare the renderer.
        /// </summary>
        void Init();

        /// <summary>
        /// 绘制文本。
        /// </summary>
        void DrawText();

        /// <summary>
        /// 抛出需要绘制的文本列表，等待后续统一调用DrwaText方法进行绘制。
        /// </summary>
        /// <param name="Text">文本。</param>
        /// <param name="Position">绘制位置。</param>
        /// <param name="TextStyle">绘制文本采用的样式。</param>
        /// <param name="TextAlign">绘制文本的位置对齐方式。</param>
        /// <param name="Angle">弧度。</param>
        void AddText(string Text, PointF Position, TextStyle TextStyle, TextJustType TextAlign, float Angle, GetTextSelectRange GetTextSelectRange);

        /// <summary>
        /// 抛出需要绘制的图片列表，等待后续统一调用DrawImage方法进行绘制。
        /// </summary>
        /// <param name="Icon">图片。</param>
        /// <param name="Position">绘制位置。</param>
        /// <param name="Width">图片的宽。</param>
        /// <param name="Height">图片的高。</param>
        /// <param name="XOffect">外部设置的图片偏移量X。</param>
        /// <param name="YOffect">外部设置的图片偏移量Y。</param>
        /// <param name="Angle">弧度。</param>
        void DrawImage(Image Icon, PointF Position, float Width, float Height, float XOffect, float YOffect, float Angle);
        /// <summary>
        /// Same as the single-position overload, drawing the image at each point in Position.
        /// </summary>
        void DrawImage(Image Icon, PointF[] Position, float Width, float Height, float XOffect, float YOffect, float Angle);

        /// <summary>
        /// 绘制简单线
        /// </summary>
        /// <param name="Vector">线中心点坐标列表</param>
        /// <param name="LineColor">线颜色</param>
        /// <param name="LineWidth">线宽</param>
        /// <param name="LineWidthScale">线宽缩放因子</param>
        /// <param name="LineStyle">线型索引值</param>
        void DrawPolyLine(PointF[] Vector, Color LineColor, float LineWidth, float LineWidthScale, int LineStyle);

        /// <summary>
        /// 绘制简单线
        /// </summary>
        /// <param name="Vector">线中心点坐标列表</param>
        /// <param name="LineColor">线颜色</param>
        /// <param name="LineWidth">线宽</param>
        /// <param name="LineWidthScale">线宽缩放因子</param>
        /// <param name="LineStyle">线型索引值</param>
        void DrawPolyLine(PointF[] Vector, Color LineColor, float LineWidth, float LineWidthScale, int LineStyle, bool IsRound);

        /// <summary>
        /// 绘制简单多边形
        /// </summary>
        /// <param name="Vector">中心点x,y坐标数组</param>
        /// <param name="PointFs">洞的集合</param>
        /// <param name="Color">线颜色</param>
        /// <param name="FillColor">填充颜色</param>
        /// <param name="LineWidth">线宽</param>
        /// <param name="LineStyle">线型</param>
        /// <param name="LineWidthScale">线宽缩放因子</param>
        void DrawPolygon(PointF[] Vector,  List<PointF[]> PointFs,
            Color Color, Color FillColor, float LineWidth, int LineStyle, float LineWidthScale);

        /// <summary>
        /// 绘制节点简单多边形。
        /// </summary>
        /// <param name="Vector">中心点X坐标数组</param>
        /// <param name="PointFs">洞的集合。</param>
        /// <param name="Color">线颜色</param>
        /// <param name="FillColor">填充颜色</param>
        /// <param name="LineWidth">线宽</param>
        /// <param name="LineStyle">线型</param>
        /// <param name="LineWidthScale">线宽缩放因子</param>
        /// <param name="IsRound">是否为节点缓冲区。</param>
        void DrawPolygon(PointF[] Vector,  List<PointF[]> PointFs,
            Color Color, Color FillColor, float LineWidth, int LineStyle, float LineWidthScale, bool IsRound);

        

        /// <summary>
        /// 绘制节点。
        /// </summary>
        /// <param name="pointF">坐标位置。</param>
        /// <param name="color">节点颜色。</param>
        /// <param name="fillColor">节点填充色。</param>
        /// <param name="Radius">节点半径。</param>
        void DrawPoint(PointF pointF,Color color,Color fillColor,float Radius);

        /// <summary>
        /// 绘制线上节点。
        /// </summary>
        /// <param name="pfs">线上节点坐标列表。</param>
        /// <param name="color">节点颜色。</param>
        /// <param name="fillColor">节点填充色。</param>
        /// <param name="Radius">节点半径。</param>
        void DrawPoints(PointF[] pfs, Color color, Color fillColor, float Radius);
        
    }
}
