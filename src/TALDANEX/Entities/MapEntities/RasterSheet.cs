/*
 * Extends the base sheet with a raster data type, a coordinate-system ID and a RasterEntries
 * collection, and adds these to the sheet's stream layout and its name-based attribute access.
 * SaveToStream and LoadFromStream go to the base class, which calls the virtual DoSaveToStream and
 * DoLoadFromStream. The overrides here first let the base handle the common sheet fields, then
 * write or read DataType, the entries and the coordinate-system ID in that order. Attribute names
 * not handled here fall through to Sheet.
 */
using System;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.StyleEntities;

namespace TALDANEX.Entities.MapEntities
{
	/// <summary>
	/// Map sheet that holds a collection of raster entries.
	/// </summary>
	[Serializable]
	public class RasterSheet : Sheet
    {
        #region 字段定义部分
        private RasterEntryTypeEnum   m_DataType;
        private String   m_CoordinateSysID;
        /// <summary>
        /// Only assigned in the constructor, so the RasterEntries property, the stream methods and
        /// attribute access all work on this one instance.
        /// </summary>
        private RasterEntries m_RasterEntries;
        /// <summary>
        /// The field has the same name as its type. Calls through it use this instance to convert
        /// the entries to and from a byte array.
        /// </summary>
        private MapEntityPublicUnit MapEntityPublicUnit;
        #endregion

        #region 方法定义部分

        public RasterSheet()
        {
            m_RasterEntries = new RasterEntries();
            this.MapEntityPublicUnit = new MapEntityPublicUnit();

        }

        /// <summary>
        /// The base class writes this value as the leading sheet type, and SheetType returns it.
        /// </summary>
        public override SheetTypeEnum DoGet_SheetType()
        {
            return SheetTypeEnum.stRasterSheet;
        }
        #endregion

        #region 实现Iobject接口
        /// <summary>
        /// Sheet.SaveToStream dispatches back to the DoSaveToStream override below.
        /// </summary>
        public override void SaveToStream(System.IO.Stream AStream)
        {
            base.SaveToStream(AStream);
        }

        public override void LoadFromStream(System.IO.Stream AStream)
        {
            base.LoadFromStream(AStream);
        }

        /// <summary>
        /// Order matters: base fields, then DataType as Int32, then the entries block, then the
        /// coordinate-system ID. DoLoadFromStream reads in the same order, so any change has to be
        /// made in both.
        /// </summary>
        public override void DoSaveToStream(System.IO.Stream stream)
        {
            base.DoSaveToStream(stream);
            BinaryWriter sWriter = new AnsiEncodingWriter(stream);
            sWriter.Write((int)m_DataType);
            m_RasterEntries.SaveToStream(stream);
            sWriter.Write(m_CoordinateSysID);


        }

        public override void  DoLoadFromStream(System.IO.Stream stream)
        {
            base.DoLoadFromStream(stream);
            BinaryReader   sReader = new AnsiEncodingReader(stream);
            // The Int32 is cast to the enum without checking that it names a defined member.
            m_DataType  =   (RasterEntryTypeEnum  )(sReader.ReadInt32 ());
            m_RasterEntries.LoadFromStream(stream);
            m_CoordinateSysID = sReader.ReadString();
        }


        /// <summary>
        /// Keys are compared after ToUpper, so "DataType" and "DATATYPE" reach the same case.
        /// DATATYPE unboxes the value, so it needs a boxed RasterEntryTypeEnum. RASTERENTRIES
        /// expects a byte array, which VarToObject loads into the existing collection.
        /// </summary>
        public override  void  SetAttrByName(string AttrName, Object  AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                case "DATATYPE":
                    DataType = (RasterEntryTypeEnum  )(AttrValue);
                    break;
                case "RASTERENTRIES":
                    MapEntityPublicUnit.VarToObject((Byte[])AttrValue, m_RasterEntries, Factory.faNotFactory);
                    break;
                case "COORDINATESYSID":
                    this.CoordinateSysID = (String  )(AttrValue);
                    break;
                default:
                    base.SetAttrByName(AttrName, AttrValue);
                    break;
            }
        }

        /// <summary>
        /// For RASTERENTRIES, the array starts as null and is filled by ObjectToVar through ref
        /// from the current entries, so each call returns a fresh serialised copy.
        /// </summary>
        public override Object GetAttrByName(string AttrName)
        {
            Byte[] temByte;
            switch (AttrName.ToUpper())
            {
                case "DATATYPE":
                    return DataType;
                case "RASTERENTRIES":
                    temByte = null;
                    MapEntityPublicUnit.ObjectToVar(ref  temByte, m_RasterEntries, null, Factory.faNotFactory);
                    return temByte;
                case "COORDINATESYSID":
                    return this.CoordinateSysID;
                default:
                    return base.GetAttrByName(AttrName);
            }
        }
        #endregion

        #region 属性访问方法

        public String CoordinateSysID
        {
            get { return m_CoordinateSysID; }
            set { m_CoordinateSysID = value; }
        }

        public RasterEntryTypeEnum  DataType
        {
            get { return m_DataType; }
            set { m_DataType = value; }
        }

        /// <summary>
        /// This override and the ones below it only forward to Sheet and add no behaviour.
        /// </summary>
        public override EntiretyTypeEnum IsEntirety
        {
            get { return base.IsEntirety; }
            set { base.IsEntirety = value; }
        }

       
        public override bool IsTemplate
        {
            get { return base.IsTemplate; }
            set { base.IsTemplate = value; }
        }
        
        public override bool Locatable
        {
            get { return base.Locatable; }
            set { base.Locatable = value; }
        }
        public override String MetaClassName
        {
            get { return base.MetaClassName; }
            set { base.MetaClassName = value; }
        }
        public override string ObjectID
        {
            get { return base.ObjectID; }
            set { base.ObjectID = value; }
        }
        /// <summary>
        /// Forwarding to Sheet means a raster sheet reports otUnknown; the sheet kind comes from
        /// SheetType instead.
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get { return base.ObjectType; }

        }
        public RasterEntries RasterEntries
        {
            get { return m_RasterEntries; }

        }
        public override SheetTypeEnum SheetType
        {
            get { return base.SheetType; }

        }

        public override bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }
        public override void GetValues(GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
        }

        public override void SetValues(GetValuesModeEnum aMode, object[] Names, object[] Values)
        {

        }
        #endregion

	}
}
