/*
 * Converts entity objects to and from byte arrays through an in-memory stream, picking the loader
 * or saver from a Factory value. It also declares the shared enums and the raster reader delegate
 * used by the map entities. VarToObject and ObjectToVar mirror each other case by case, so bytes
 * that ObjectToVar produces for a given Factory value are read back by VarToObject with the same
 * value.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.ConditionEntity;

namespace TALDANEX.Entities.MapEntities
{
    /// <summary>
    /// Each member has an explicit number, so a stored integer cast back to this enum keeps naming
    /// the same member even if the list is reordered.
    /// </summary>
    public enum CSPointConstants
    {
        cspENU = 0,
        cspENO = 1,
        cspENG = 2,
        cspLLU = 3,
        cspLLO = 4,
        cspLLG = 5,
        cspPAPU = 6,
        cspPAPO = 7,
        cspPAPG = 8,
        cspXYZU = 9,
        cspXYZO = 10,
        cspXYZG = 11,
        cspUOR = 12
    }

    /// <summary>
    /// faDSKey has no branch in either conversion method below, so it behaves like an unknown
    /// value.
    /// </summary>
    public enum Factory { faGeometry, faStyle, faCondition, faDSKey, faNotFactory };

    #region === Public types & classes ===

    [Serializable]
    public class MapEntityPublicUnit
    {
        /// <summary>
        /// For faNotFactory the bytes are loaded into the existing vObject, which must be an
        /// EntityObject, and null is returned. For faGeometry, vObject must be a GeometryFactory
        /// whose instance loader builds the result. For faStyle and faCondition the static factory
        /// loaders are used and vObject is not read. faDSKey and any other value return null.
        /// </summary>
        public static object VarToObject(byte[] Value, object vObject, Factory vFactory)
        {
            MemoryStream aStream = new MemoryStream(Value);
            switch (vFactory)
            {
                case Factory.faNotFactory:
                    ((EntityObject)vObject).LoadFromStream(aStream);
                    return null;
                case Factory.faGeometry:
                    return ((GeometryFactory)vObject).LoadGeometry(aStream);
                case Factory.faStyle:
                    return StyleFactory.LoadStyle(aStream);
                case Factory.faCondition:
                    return ConditionFactory.LoadCondition(aStream);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A null vObject sets Value to null before any stream is made. faDSKey matches no case, so
        /// nothing is written and Value becomes a zero-length array, not null. FactoryObject is
        /// read only for faGeometry.
        /// </summary>
        public static void ObjectToVar(ref byte[] Value, object vObject, object FactoryObject, Factory vFactory)
        {
            if (vObject == null)
            {
                Value = null;
                return;
            }
            MemoryStream aStream = new MemoryStream();
            switch (vFactory)
            {
                case Factory.faNotFactory:
                    ((EntityObject)vObject).SaveToStream(aStream);
                    break;
                case Factory.faGeometry:
                    ((GeometryFactory)FactoryObject).SaveGeometry(aStream, (Geometry)vObject);
                    break;
                case Factory.faStyle:
                    StyleFactory.SaveStyle(aStream, (Style)vObject);
                    break;
                case Factory.faCondition:
                    ConditionFactory.SaveCondition(aStream, (Condition)vObject);
                    break;
            }
            Value = aStream.ToArray();
        }
    }
    #endregion

    #region === enums ===

    public enum SheetTypeEnum { stSpatialSheet, stRasterSheet };

    public enum RasterEntryTypeEnum { retBitMap, retJPG, retGif };

    /// <summary>
    /// Call back used to read raster data
    /// </summary>
    /// <param name="count">number of bytes to be read</param>
    /// <param name="byteReaded">return number of bytes read</param>
    /// <param name="data">buffer storing the data</param>
    /// <returns>pointer to the read data</returns>
    [Serializable]
    public delegate IntPtr DataReaderAdapter(Int32 count, ref Int32 byteReaded, byte[] data);
    #endregion
}
