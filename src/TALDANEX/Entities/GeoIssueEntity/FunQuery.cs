/*
 * Describes one function query: a title, an enabled flag, a current feature, a rank order,
 * function and multi-function IDs, a parameter feature class ID, an optional FunQueryParams set,
 * two optional Conditions and an optional child FunQueries collection, which makes each query a
 * node in a tree. Each attribute can be reached through a typed property or by name through
 * GetAttrByName and SetAttrByName, which match case-insensitively and fall back to the custom
 * property bag. SaveToStream and LoadFromStream share one fixed field order, with a boolean flag
 * before each optional object. Child queries and parameters write their own bytes, while both
 * conditions go through ConditionFactory.
 */
using System;
using TALDANEX.Entities.ConditionEntity;
using System.IO;
using TALDANEX.Entities.BaseEntityClass;

namespace TALDANEX.Entities.GeoIssueEntity //功能查询参数对象
{
    [Serializable]
    public class FunQuery : BaseEntityClass.GeneralObject
    {
        /// <summary>
        /// Attribute names of a query; the first five repeat the base attribute names in
        /// AdvanceTableCatalog's list.
        /// </summary>
        private string[] FunQueryAttrNames = { "ObjectType",
                                                "ObjectID",
                                                "IsEntierty",
                                                "MetaClassName",
                                                "CustomProperties",
                                                "FunTitle",
                                                "CanUse",
                                                "CurFeature",
                                                "RankOrder",
                                                "FunQueries",
                                                "FunctionID",
                                                "ParamFeatureClassID",
                                                "MultiFunctionID",
                                                "Parameters",
                                                "ParaFilterCondition",
                                                "QueryMenuCondition",
                                                "OwnerID"};

        //定义类属性
        private string m_FOwnerID;
        private string m_FObjectID;
        private string m_FMetaClassName;
        private BaseEntityClass.EntiretyTypeEnum m_FIsEntirety;
        /// <summary>
        /// Null means the query has no parameters, and SaveToStream then writes only a true flag
        /// for it.
        /// </summary>
        private FunQueryParams m_FParams;
        /// <summary>
        /// Both conditions are saved and loaded through ConditionFactory, never by methods on
        /// Condition itself.
        /// </summary>
        private Condition m_FParaCondition;
        private Condition m_FQueryMenuCondition;
        private string m_FFunTitle;
        private bool m_FCanUse;
        private string m_FCurFeature;
        private int m_FRankOrder;
        /// <summary>
        /// Child queries of this query. Null is allowed and is written as a true flag; otherwise
        /// each child is saved inside this collection, so the tree is written depth first.
        /// </summary>
        private FunQueries m_FFunQueries;
        private int m_FFunctionID;
        private string m_ParamFeatureClassID;
        private int m_FMultiFunctionID;

        //公开方法重载
        public override object GetAttrByName(string AttrName)
        {
            // Upper-casing the name makes lookups case-insensitive, and a null name throws from
            // ToUpper. A name with no case here is read from the custom property bag.
            switch (AttrName.ToUpper())
            {
                case"OBJECTTYPE":
                    return this.ObjectType;
                case"OBJECTID":
                    return this.ObjectID;
                case"ISENTIRETY":
                    return this.IsEntirety;
                case"METACLASSNAME":
                    return this.MetaClassName;
                case"CUSTOMPROPERTIES":
                    return this.CustomProperties;
                case"FUNTITLE":
                    return this.FunTitle;
                case"CANUSE":
                    return this.CanUse;
                case"CURFEATURE":
                    return this.CurFeature;
                case"RANKORDER":
                    return this.RankOrder;
                case"FUNQUERIES":
                    return this.FunQueries;//FunQuery对象组成的集合
                case"FUNCTIONID":
                    return this.FunctionID;
                case"PARAMFEATURECLASSID":
                    return this.ParamFeatureClassID;
                case"MULTIFUNCTIONID":
                    return this.MultiFunctionID;
                case"PARAMETERS":
                    return this.Parameters;//FunQueryParam类
                case"PARAFILTERCONDITION":
                    return this.ParaFilterCondition;
                case"QUERYMENUCONDITION":
                    return this.QueryMenuCondition;
                case"OWNERID":
                    return this.OwnerID;
                default:
                    return this.m_Properties.GetValueByName(AttrName);
            }
        }
        /// <summary>
        /// Each case casts directly to the property's type, so a wrong type throws
        /// InvalidCastException. The int cases (RankOrder, FunctionID, MultiFunctionID) and CanUse
        /// also throw on null. The reference cases accept null, and a null FunQueries, Parameters
        /// or condition is later saved as a true absence flag.
        /// </summary>
        public override void SetAttrByName(string AttrName, object AttrValue)
        {
            switch (AttrName.ToUpper())
            {
                // ObjectType always reports soElement1 and has no setter, so a value for it is
                // ignored.
                case"OBJECTTYPE":
                    break;
                case"OBJECTID":
                    this.ObjectID = (string )AttrValue;
                    break;
                case"ISENTIRETY":
                    this.IsEntirety = (BaseEntityClass.EntiretyTypeEnum)AttrValue;
                    break;
                case"METACLASSNAME":
                    this.MetaClassName = (string )AttrValue;
                    break;
                case"CUSTOMPROPERTIES":
                    this.m_Properties.SetProperties(AttrValue);
                    break;
                case"FUNTITLE":
                    this.FunTitle = (string )AttrValue;
                    break;
                case"CANUSE":
                    this.CanUse = (bool )AttrValue;
                    break;
                case"CURFEATURE":
                    this.CurFeature =(string )AttrValue;
                    break;
                case"RANKORDER":
                    this.RankOrder = (int )AttrValue;
                    break;
                case"FUNQUERIES":
                    this.FunQueries = (FunQueries )AttrValue;//FunQuery对象组成的集合
                    break;
                case"FUNCTIONID":
                    this.FunctionID = (int)AttrValue;
                    break;
                case"PARAMFEATURECLASSID":
                    this.ParamFeatureClassID =(string )AttrValue;
                    break;
                case"MULTIFUNCTIONID":
                    this.MultiFunctionID = (int)AttrValue; 
                    break;
                case"PARAMETERS":
                    this.Parameters = (FunQueryParams )AttrValue;//FunQueryParam类
                    break;
                case"PARAFILTERCONDITION":
                    this.ParaFilterCondition = (Condition)AttrValue;
                    break;
                case"QUERYMENUCONDITION":
                    this.QueryMenuCondition = (Condition)AttrValue;
                    break;
                case"OWNERID":
                    this.OwnerID = (string )AttrValue;
                    break;
                // Unknown names go to the custom property bag instead of raising an error here, so
                // a misspelled built-in name ends up there.
                default:
                    this.m_Properties.SetValueByName(AttrName, AttrValue);
                    break;
            }
        }
        
        //获取属性
        public bool CanUse
        {
            get
            {
                return m_FCanUse;
            }
            set
            {
                m_FCanUse = value;
            }
        }
        public string CurFeature
        {
            get
            {
                return m_FCurFeature;
            }
            set
            {
                m_FCurFeature = value;
            }
        }
        public int FunctionID
        {
            get
            {
                return m_FFunctionID;
            }
            set
            {
                m_FFunctionID = value;
            }
        }
        public FunQueries FunQueries
        {
            get
            {
                return m_FFunQueries;
            }
            set
            {
                m_FFunQueries = value;
            }
        }
        public string FunTitle
        {
            get
            {
                return m_FFunTitle;
            }
            set
            {
                m_FFunTitle = value;
            }
        }
        public override BaseEntityClass.EntiretyTypeEnum IsEntirety
        {
            get
            {
                return m_FIsEntirety;
            }
            set
            {
                m_FIsEntirety = value;
            }
        }
        public override string MetaClassName
        {
            get
            {
                return m_FMetaClassName;
            }
            set
            {
                m_FMetaClassName = value;
            }
        }
        public int MultiFunctionID
        {
            get
            {
                return m_FMultiFunctionID;
            }
            set
            {
                m_FMultiFunctionID = value;
            }
        }
        public override string ObjectID
        {
            get
            {
                return m_FObjectID;
            }
            set
            {
                m_FObjectID = value;
            }
        }
        public override BaseEntityClass.ObjectTypeEnum ObjectType
        {
            get
            {
                return BaseEntityClass.ObjectTypeEnum.soElement1;
            }
        }
        public string OwnerID
        {
            get
            {
                return m_FOwnerID;
            }
            set
            {
                m_FOwnerID = value;
            }
        }
        public Condition ParaFilterCondition
        {
            get
            {
                return m_FParaCondition;
            }
            set
            {
                m_FParaCondition = value;
            }
        }
        public FunQueryParams Parameters
        {
            get
            {
                return m_FParams;
            }
            set
            {
                m_FParams = value;
            }
        }
        public string ParamFeatureClassID
        {
            get
            {
                return m_ParamFeatureClassID;
            }
            set
            {
                m_ParamFeatureClassID = value;
            }
        }
        public Condition QueryMenuCondition
        {
            get
            {
                return m_FQueryMenuCondition;
            }
            set
            {
                m_FQueryMenuCondition = value;
            }
        }
        public int RankOrder
        {
            get
            {
                return m_FRankOrder;
            }
            set
            {
                m_FRankOrder = value;
            }
        }

        /// <summary>
        /// Field order: entirety as Int32, ObjectID, MetaClassName, custom properties, FunTitle,
        /// CanUse, CurFeature, RankOrder, FunQueries, FunctionID, ParamFeatureClassID,
        /// MultiFunctionID, Parameters, ParaFilterCondition, then QueryMenuCondition, with each
        /// optional object placed after its flag. OwnerID is not part of this layout, so a loaded
        /// query keeps whatever OwnerID it had before LoadFromStream.
        /// </summary>
        public override void SaveToStream(Stream Value)
        {
            TALDANEXEncodingWriter FWrite = new TALDANEXEncodingWriter(Value);
            FWrite.Write((int)m_FIsEntirety);
            FWrite.WriteAnsiString(m_FObjectID);
            FWrite.WriteAnsiString(m_FMetaClassName);
            // The property bag writes its own bytes to the shared stream, between MetaClassName
            // and FunTitle.
            m_Properties.SaveToStream(Value);
            FWrite.WriteAnsiString(m_FFunTitle);
            FWrite.WriteAnsiBoolean(m_FCanUse);
            FWrite.WriteAnsiString(m_FCurFeature);
            FWrite.Write(m_FRankOrder);
            // True marks an absent child collection. False is followed by the collection, whose
            // items each call their own SaveToStream, so nested queries are written in full before
            // FunctionID.
            if (m_FFunQueries == null)
            {
                FWrite.WriteAnsiBoolean(true);
            }
            else
            {
                FWrite.WriteAnsiBoolean(false);
                m_FFunQueries.SaveToStream(Value);
            }
            FWrite.Write(m_FFunctionID);
            FWrite.WriteAnsiString(m_ParamFeatureClassID);
            FWrite.Write(m_FMultiFunctionID);
            if (m_FParams == null)
            {
                FWrite.WriteAnsiBoolean(true);
            }
            else
            {
                FWrite.WriteAnsiBoolean(false);
                m_FParams.SaveToStream(Value);
            }
            // A condition written by ConditionFactory.SaveCondition has to be read back with
            // ConditionFactory.LoadCondition, as LoadFromStream does, to keep the stream aligned.
            if (m_FParaCondition == null)
            {
                FWrite.WriteAnsiBoolean(true);
            }
            else {
                FWrite.WriteAnsiBoolean(false);
                ConditionFactory.SaveCondition(Value,m_FParaCondition);
            }
            if (m_FQueryMenuCondition == null)
            {
                FWrite.WriteAnsiBoolean(true);
            }
            else
            {
                FWrite.WriteAnsiBoolean(false);
                ConditionFactory.SaveCondition(Value, m_FQueryMenuCondition);
            }
        }
        /// <summary>
        /// Reads the SaveToStream layout in the same order and overwrites every stream field. Each
        /// true flag sets its object to null, and each false flag builds a new object from the
        /// bytes that follow. For example, a query saved with no children, parameters or conditions
        /// carries four true flags and loads with all four fields null.
        /// </summary>
        public override void LoadFromStream(Stream Value)
        {
            TALDANEXEncodingReader FRead = new TALDANEXEncodingReader(Value);
            m_FIsEntirety = (EntiretyTypeEnum)FRead.ReadInt32();
            m_FObjectID = FRead.ReadAnsiString();
            m_FMetaClassName = FRead.ReadAnsiString();
            m_Properties.LoadFromStream(Value);
            m_FFunTitle = FRead.ReadAnsiString();
            m_FCanUse = FRead.ReadAnsiBoolean();
            m_FCurFeature = FRead.ReadAnsiString();
            m_FRankOrder = FRead.ReadInt32();
            // Loading child queries recurses: FunQueries.LoadFromStream creates a FunQuery for
            // each entry, and each of those may load its own children.
            if (FRead.ReadAnsiBoolean() == true)
            {
                m_FFunQueries = null;
            }
            else
            {
                m_FFunQueries = new FunQueries();
                m_FFunQueries.LoadFromStream(Value);
            }
            m_FFunctionID = FRead.ReadInt32();
            m_ParamFeatureClassID = FRead.ReadAnsiString();
            m_FMultiFunctionID = FRead.ReadInt32();
            if (FRead.ReadAnsiBoolean() == true)
                m_FParams = null;
            else
            {
                // The parameters are built in a local variable and assigned only after their load
                // returns, so if that load throws, m_FParams is not replaced.
                FunQueryParams Params = new FunQueryParams();
                Params.LoadFromStream(Value);
                m_FParams = Params;
            }
            // LoadCondition reads the condition's bytes and returns the finished object, so no
            // Condition is created here first.
            if (FRead.ReadAnsiBoolean() == true)
                m_FParaCondition = null;
            else
                m_FParaCondition = ConditionFactory.LoadCondition(Value);
            if (FRead.ReadAnsiBoolean() == true)
                m_FQueryMenuCondition = null;
            else
                m_FQueryMenuCondition = ConditionFactory.LoadCondition(Value);
        }
        public override string GetTypeName()
        {
            return null;
        }
        public override void GetValues(BaseEntityClass.GetValuesModeEnum aMode, ref object[] Names, ref object[] Values)
        {
        }
        
        public override void SetValues(BaseEntityClass.GetValuesModeEnum aMode, object[] Names, object[] Values)
        {
        }
       
    }
}
