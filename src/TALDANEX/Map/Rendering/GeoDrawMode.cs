/*
 * Declares a serializable drawing-mode enum with normal, XOR and erase values, and a struct of
 * boolean switches for how an element is displayed.
 */
using System;

namespace TALDANEX.Map.Rendering
{
    /// <summary>
    /// 绘图模式
    /// </summary>
    [Serializable]
    public enum GeoDrawMode
    {
        /// <summary>
        /// The explicit numbers fix each mode's integer value, so modes stored as integers map back
        /// to the same member.
        /// </summary>
        gdmNormal=0,  //正常绘制
        gdmXor=1,     //异或方式绘制
        gdmErase=2    //擦除方式绘制
    }

    /// <summary>
    /// 绘制属性记录图元的显示情况
    /// </summary>
    [Serializable]
    public struct GeoViewAttribues
    {
        /// <summary>
        /// These are plain fields, so a default GeoViewAttribues has every switch set to false.
        /// </summary>
        public bool IsFill;
        public bool IsLineStyles;
        public bool IsLineWeights;
        public bool IsPatterns;
        public bool IsText;
        public bool IsRaster;
        public bool IsSymbol;
        public bool IsTextSizeConstant;
        public bool IsSymbolSizeConstant;
        public bool IsScaleVisiable;
        public bool IsCatererVisiable;
    }
}
