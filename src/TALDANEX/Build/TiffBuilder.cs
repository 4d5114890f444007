using System;
using TALDANEX.Types;
using TALDANEX.Server.Agent;
using TALDANEX.Entities.DataModel;
using TALDANEX.Entities.Geometries;

namespace TALDANEX.Build
{
    /// <summary>
    /// Tiff构建类
    /// </summary>
    public class TiffBuilder
    {
        #region 成员变量

        /// <summary>
        /// Path of the raster file that the reader opens.
        /// </summary>
        private string m_tifFileName;

        private Connection m_Connection;

        private DGModel m_DGModel;

        /// <summary>
        /// 构建局部范围
        /// </summary>
        private TALDANEX.Types.Range m_Range;

        private IProgress m_IProgress;

        /// <summary>
        /// Optional outline; when set, each tile is clipped to it.
        /// </summary>
        private Geometry m_Geometry;

        #endregion

        #region 构造函数

        public TiffBuilder(string tifFileName, Connection connection, DGModel model, Range range, IProgress progress)
        {
            m_tifFileName = tifFileName;
            m_Connection = connection;
            m_DGModel = model;
            m_Range = range;
            m_IProgress = progress;
        }

        public TiffBuilder(string tifFileName, Connection Connection, DGModel model, Range range, IProgress progress, Geometry geometry)
        {
            m_tifFileName = tifFileName;
            m_Connection = Connection;
            m_DGModel = model;
            m_Range = range;
            m_IProgress = progress;
            m_Geometry = geometry;
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// Pairs the raster reader with its batching server writer (which takes each cell's offsets
        /// from the reader) and hands the tile loop to ModelBuilder; the model must be a DOMModel
        /// because the reader casts it.
        /// </summary>
        public void Excute()
        {
            TiffBlockReader reader = new TiffBlockReader(m_DGModel, this.m_tifFileName, m_Connection, m_Geometry);
            IBlockWriter writer = reader.Writer;

            ModelBuilder builder = new ModelBuilder(m_DGModel, reader, writer, m_Range, m_IProgress);

            builder.Excute();
        }
        #endregion
    }
}
