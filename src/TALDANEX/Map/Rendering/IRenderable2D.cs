/*
 * Declares render-priority and render-mode enums, and the interface for 2D objects drawn with
 * DrawArgs2D: Initialize, Update and Render each take the draw arguments, alongside RenderStyle
 * and IsInitialized properties.
 */
using System;
using System.Drawing;
using TALDANEX.Map.Elements;
using TALDANEX.Types;

namespace TALDANEX.Map.Rendering
{
    [Serializable]
    public enum RenderPriority
    {
        /// <summary>
        /// Members have no explicit values, so Label is 0 and each following member is one higher;
        /// reordering them changes the stored numbers.
        /// </summary>
        Label,              //文字标注
        Point,              //点
        Linear,             //线
        Area,               //面
        Image,              //图片
        Raster,             //栅格影像
        Spatial,            //空间对象集合
        MapObjects          //视图中的临时对象
    }

    [Serializable]
    public enum RenderableFlag
    {
        Synchronization, //同步绘制
        Asynchronism,    //异步绘制
        RenderableRenderAlways //总是绘制
    }

    public interface IRenderable2D
    {
        RenderStyle RenderStyle { get; set; }
        bool IsInitialized { get; set; }
        void Update(DrawArgs2D drawArgs);
        void Render(DrawArgs2D drawArgs);
        void Initialize(DrawArgs2D drawArgs);
    }
}
