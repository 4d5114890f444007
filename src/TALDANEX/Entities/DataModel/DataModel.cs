/*
 * Plain serializable records describe a tiled raster store: model descriptors carrying an
 * identity, an owner and a tile edge in pixels; image models with a global-range reference and
 * nested child models; tiles addressed by level, row and column with a ground range and raw bytes;
 * and storage-space and global-range records. The only behaviour is DOMModel.GetExtension, which
 * returns either the child-model list or the model itself, depending on the requested type.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Types;

namespace TALDANEX.Entities.DataModel
{
    /// <summary>
    /// 栅格数据模型：按级、行、列分块存储的数据。CellSize 为一块的像素边长
    /// </summary>
    [Serializable]
    public class DGModel
    {
        public string ID;
        public string Alias;
        public string OwnerID;
        /// <summary>
        /// Defaults to 256 until a caller assigns another value.
        /// </summary>
        public int CellSize = 256;
    }

    /// <summary>
    /// 影像（DOM）模型。GlobalRangeID 指向全局范围（DGGlobalRange），TopLevelSize 为顶级一块的地面边长，
    /// DommodelList 为下级模型
    /// </summary>
    [Serializable]
    public class DOMModel : DGModel
    {
        public string GlobalRangeID;
        public double TopLevelSize;
        public int Height;
        public Range ModelRange;
        public double Scale;
        /// <summary>
        /// Created empty with each model, so GetExtension can test it without a null check.
        /// </summary>
        public List<DOMModel> DommodelList = new List<DOMModel>();

        /// <summary>
        /// 按类型取本模型的扩展：列表类型取下级模型列表，否则本模型能转为该类型时取本模型，不能为 null
        /// </summary>
        public object GetExtension(Type aType)
        {
            // The list is tested first, so a broad type such as typeof(object) matches the list
            // and returns it rather than the model.
            if (aType.IsInstanceOfType(DommodelList))
                return DommodelList;
            // When neither the list nor the model is an instance of the requested type, the result
            // is null.
            return aType.IsInstanceOfType(this) ? this : null;
        }
    }

    /// <summary>
    /// 高程（DEM）模型
    /// </summary>
    [Serializable]
    public class DEMModel : DGModel
    {
    }

    /// <summary>
    /// 影像模型的一块：所在级、行、列，地面范围，行列偏移与图像数据
    /// </summary>
    [Serializable]
    public class DOMCell
    {
        public int Level;
        public int Row;
        public int Col;
        public string ModelID;
        public Range Range;
        public float RowOffset;
        public float ColOffset;
        public byte[] Data;
        public int DataHeight;
        public int DataWidth;
    }

    /// <summary>
    /// 高程模型的一块，数据为高程值的字节
    /// </summary>
    [Serializable]
    public class DEMCell : DOMCell
    {
    }

    /// <summary>
    /// 存储空间
    /// </summary>
    [Serializable]
    public class DGStorageSpace
    {
        public string ID;
        public string Name;
    }

    /// <summary>
    /// 全局范围：模型分块所依据的地面范围
    /// </summary>
    [Serializable]
    public class DGGlobalRange
    {
        public string ID;
        public string Name;
        public Range Range;
    }
}
