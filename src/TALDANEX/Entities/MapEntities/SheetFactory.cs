/*
 * Maps SheetTypeEnum values to concrete sheet classes, either creating an empty sheet or reading
 * one from a stream. Only spatial and raster sheets are handled, and any other type yields null.
 */
using System;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.MapEntities
{
	/// <summary>
	/// Creates sheets by type and saves and loads them from a stream.
	/// </summary>
	[Serializable]
	public class SheetFactory
	{
		#region 方法定义部分
        public Sheet CreateSheet(SheetTypeEnum SheetType)
        {
            switch (SheetType)
            {
                case SheetTypeEnum.stSpatialSheet:
                    var spatialSheet = new SpatialSheet();
                    return spatialSheet;
                case SheetTypeEnum.stRasterSheet:
                    var rasterSheet = new RasterSheet();
                    return rasterSheet;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Delegates entirely to the sheet's own SaveToStream, which writes the sheet type first.
        /// </summary>
        public void SaveToStream(System.IO.Stream AStream, Sheet ASheet)
        {
            ASheet.SaveToStream(AStream);
        }

        /// <summary>
        /// Reads an Int32 type tag with a plain BinaryReader, creates the matching sheet and lets
        /// it read the bytes that follow. An unknown tag returns null after those four bytes have
        /// been consumed.
        /// </summary>
        public Sheet LoadFromStream(System.IO.Stream AStream)
        {
            System.IO.BinaryReader Sreader = new System.IO.BinaryReader(AStream);
            int val = Sreader.ReadInt32();
            SheetTypeEnum ASheetType = (SheetTypeEnum)(val);
            switch (ASheetType)
            {
                case SheetTypeEnum.stSpatialSheet:
                    SpatialSheet mySpatialSheet = new SpatialSheet();
                    mySpatialSheet.LoadFromStream(AStream);
                    return (Sheet)(mySpatialSheet);
                case SheetTypeEnum.stRasterSheet:
                    RasterSheet myRasterSheet = new RasterSheet();
                    myRasterSheet.LoadFromStream(AStream);
                    return (Sheet)(myRasterSheet);
                default:
                    return null;
            }
        }

		#endregion
	}
}
