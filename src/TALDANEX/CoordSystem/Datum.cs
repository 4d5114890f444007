/*
 * Holds one geodetic reference frame, a table of 193 named datums and a table of 49 named
 * ellipsoids, and keeps the current ellipsoid's axes with its eccentricities and flattening. The
 * constructor fills both tables, then picks a default datum through the DatumType setter. That
 * setter looks up the datum's reference ellipsoid and hands it to ChangeSpheroid, which copies the
 * axes, recomputes the derived values, records the ellipsoid type and raises DatumChanged. Custom
 * axes need a fixed call order: DatumType set to UserDefine, then SpheroidType set to UserDefine,
 * then Equatorial or Polar, each of which recomputes and notifies again.
 */
using System;

using TALDANEX.Types;

namespace TALDANEX.CoordSystem
{
    using Math = System.Math;
    /// <summary>
    /// 大地参考系类
    /// 
    /// 存储了大量常用的大地参考系对象,并提供基础的大地参考系浏览查找编辑访问等功能;
    /// </summary>
    [Serializable]
    public class Datum
    {
        #region 属性字段

        //依据的标准椭圆
        private double a;
        /// <summary>
        /// a and b hold the semimajor and semiminor axes of the current ellipsoid. Every derived
        /// field (e1, e2, e3, f, f1) is computed from these two alone, so whenever either axis
        /// changes the derived fields must be recomputed, as ChangeSpheroid, Equatorial and Polar
        /// do. Both start at 0 and are first filled by the constructor's DatumType assignment.
        /// </summary>
        private double b;

        //第一偏心率
        private double e1;

        //第二偏心率
        private double e2;

        //第三扁率
        private double e3;

        //扁率
        private double f;

        //扁率倒数
        private double f1;

        //定义的大地参考类型的Enum
        private DatumType m_DatumType = DatumType.Beijing1954;

        //定义的椭圆参考类型的Enum
        private SpheroidType m_SpheroidType = SpheroidType.Krassovsky;

        //大地参考系更改事件
        public DatumChangedHandle DatumChanged;

        //大地参考系数据队列，定义了所有类型的大地参考基本信息(名称,参考椭球体)
        private RDatum[] m_Datums = new RDatum[193];

        //椭球体信息队列，定义了所有类型的椭球体基本信息（名称，长半轴，短半轴）
        private RSpheroid[] m_SpheroidTypes = new RSpheroid[49];

        #endregion 属性字段

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// 
        /// 1:初始化大地参考系信息集
        /// 2:初始化椭球体信息集
        /// 3:默认大地参考系为：北京1954
        /// </summary>
        public Datum()
        {
            // Both tables must be filled before DatumType is assigned below, because that setter
            // reads m_Datums and ChangeSpheroid then reads m_SpheroidTypes.
            Initm_Datums();
            Initm_SpheroidTypes();

            // The field initializer already names Beijing1954, but only this pass through the
            // setter copies that datum's ellipsoid axes into a and b and computes the derived
            // values. DatumChanged is still null inside the constructor, so no notification
            // reaches anyone here.
            this.DatumType = DatumType.Beijing1954;
        }

        #endregion 构造函数

        #region  初始化方法

        /// <summary>
        /// 初始化已知的大地参考系信息集
        /// </summary>
        private void Initm_Datums()
        {
            // Each slot number must equal the integer value of the matching DatumType member,
            // because the DatumType setter reads m_Datums[(int)value]. The Name strings are never
            // used for lookup in this class; only the slot position matters. Slot 0 takes WGS84 as
            // its reference ellipsoid.
            m_Datums[0].Name = "userdefinednonstandard";
            m_Datums[0].RefSpheroid = SpheroidType.WGS84;
            m_Datums[1].Name = "AFGAfgooye";
            m_Datums[1].RefSpheroid = SpheroidType.Krassovsky;
            m_Datums[2].Name = "AustralianGeodetic1966";
            m_Datums[2].RefSpheroid = SpheroidType.AustralianNationalSouthAmerican1969;
            m_Datums[3].Name = "AustralianGeodetic1984";
            m_Datums[3].RefSpheroid = SpheroidType.AustralianNationalSouthAmerican1969;
            m_Datums[4].Name = "European1950";
            m_Datums[4].RefSpheroid = SpheroidType.International;
            m_Datums[5].Name = "European1979";
            m_Datums[5].RefSpheroid = SpheroidType.International;
            m_Datums[6].Name = "GeodeticDatum1949";
            m_Datums[6].RefSpheroid = SpheroidType.International;
            m_Datums[7].Name = "Indian";
            m_Datums[7].RefSpheroid = SpheroidType.EverestIndia1830;
            m_Datums[8].Name = "Ireland1965";
            m_Datums[8].RefSpheroid = SpheroidType.ModifiedAiry;
            m_Datums[9].Name = "NorthAmerican1927";
            m_Datums[9].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[10].Name = "NorthAmerican1983";
            m_Datums[10].RefSpheroid = SpheroidType.GRS80;
            m_Datums[11].Name = "OrdnanceSurveyofGreatBritain1936";
            m_Datums[11].RefSpheroid = SpheroidType.Airy1830;
            m_Datums[12].Name = "Pulkovo1942";
            m_Datums[12].RefSpheroid = SpheroidType.Krassovsky;
            m_Datums[13].Name = "Qornoq";
            m_Datums[13].RefSpheroid = SpheroidType.International;
            m_Datums[14].Name = "Tokyo";
            m_Datums[14].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[15].Name = "WGS66";
            m_Datums[15].RefSpheroid = SpheroidType.WGS66;
            m_Datums[16].Name = "WGS72";
            m_Datums[16].RefSpheroid = SpheroidType.WGS72;
            m_Datums[17].Name = "WGS84";
            m_Datums[17].RefSpheroid = SpheroidType.WGS84;
            m_Datums[18].Name = "SouthAmerican1956";
            m_Datums[18].RefSpheroid = SpheroidType.International;
            m_Datums[19].Name = "SouthAmerican1969";
            m_Datums[19].RefSpheroid = SpheroidType.AustralianNationalSouthAmerican1969;
            m_Datums[20].Name = "Indonesian1974";
            m_Datums[20].RefSpheroid = SpheroidType.IndonesianNational1974;
            m_Datums[21].Name = "WGS60";
            m_Datums[21].RefSpheroid = SpheroidType.WGS60;
            m_Datums[22].Name = "TananariveObservatory1925";
            m_Datums[22].RefSpheroid = SpheroidType.International;
            m_Datums[23].Name = "Kertau1948";
            m_Datums[23].RefSpheroid = SpheroidType.ModifiedEverest1948;
            m_Datums[24].Name = "Potsdam";
            m_Datums[24].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[25].Name = "UnitedStatesStandard";
            m_Datums[25].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[26].Name = "MGICS";
            m_Datums[26].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[27].Name = "GeocentricDatumofAustraliaGDA94";
            m_Datums[27].RefSpheroid = SpheroidType.GRS80;
            m_Datums[28].Name = "Agadez";
            m_Datums[28].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[29].Name = "Amersfoort";
            m_Datums[29].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[30].Name = "AncienneTriangulationFrancaise";
            m_Datums[30].RefSpheroid = SpheroidType.Plessis1817;
            m_Datums[31].Name = "Aratu";
            m_Datums[31].RefSpheroid = SpheroidType.International;
            m_Datums[32].Name = "AverageTerrestrialSystem1977";
            m_Datums[32].RefSpheroid = SpheroidType.AverageTerrestrialSystem1977;
            m_Datums[33].Name = "Barbados";
            m_Datums[33].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[34].Name = "Batavia";
            m_Datums[34].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[35].Name = "Beduaram";
            m_Datums[35].RefSpheroid = SpheroidType.Clarke1880IGN;
            // The constructor's default selects this slot when DatumType.Beijing1954 has the
            // integer value 36. It maps to Krassovsky, so a freshly built Datum carries the
            // Krassovsky axes from the ellipsoid table.
            m_Datums[36].Name = "Beijing1954";
            m_Datums[36].RefSpheroid = SpheroidType.Krassovsky;
            m_Datums[37].Name = "Bern1898";
            m_Datums[37].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[38].Name = "Bern1938";
            m_Datums[38].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[39].Name = "Camacupa";
            m_Datums[39].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[40].Name = "Conakry1905";
            m_Datums[40].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[41].Name = "Cotedlvoire";
            m_Datums[41].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[42].Name = "Datum73";
            m_Datums[42].RefSpheroid = SpheroidType.International;
            m_Datums[43].Name = "DealulPiscului1933";
            m_Datums[43].RefSpheroid = SpheroidType.International;
            m_Datums[44].Name = "DealulPiscului1970";
            m_Datums[44].RefSpheroid = SpheroidType.Krassovsky;
            m_Datums[45].Name = "DeirezZor";
            m_Datums[45].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[46].Name = "DeutscheHauptdreiecksnetz";
            m_Datums[46].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[47].Name = "Douala";
            m_Datums[47].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[48].Name = "European1987";
            m_Datums[48].RefSpheroid = SpheroidType.International;
            m_Datums[49].Name = "EUREF89ETRS89";
            m_Datums[49].RefSpheroid = SpheroidType.GRS80;
            m_Datums[50].Name = "Fahud";
            m_Datums[50].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[51].Name = "Garoua";
            m_Datums[51].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[52].Name = "Greek";
            m_Datums[52].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[53].Name = "GreekGRS1987";
            m_Datums[53].RefSpheroid = SpheroidType.GRS80;
            m_Datums[54].Name = "GuyaneFrancaise";
            m_Datums[54].RefSpheroid = SpheroidType.International;
            m_Datums[55].Name = "HitoXVIII1963";
            m_Datums[55].RefSpheroid = SpheroidType.International;
            m_Datums[56].Name = "HungarianDatum1972";
            m_Datums[56].RefSpheroid = SpheroidType.GRS1967;
            m_Datums[57].Name = "Jamaica1875";
            m_Datums[57].RefSpheroid = SpheroidType.Clarke1880EPSGDefinition;
            m_Datums[58].Name = "Jamaica1969";
            m_Datums[58].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[59].Name = "Kalianpur";
            m_Datums[59].RefSpheroid = SpheroidType.Everest18301975Definition;
            m_Datums[60].Name = "Kartastokoordinaattijarjestelma";
            m_Datums[60].RefSpheroid = SpheroidType.International;
            m_Datums[61].Name = "KuwaitOilCompany";
            m_Datums[61].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[62].Name = "KuwaitUtility";
            // This entry points at SpheroidType.GRS80, so selecting it goes through
            // ChangeSpheroid with that fixed ellipsoid.
            m_Datums[62].RefSpheroid = SpheroidType.GRS80;
            m_Datums[63].Name = "LaCanoa";
            m_Datums[63].RefSpheroid = SpheroidType.International;
            m_Datums[64].Name = "Lake";
            m_Datums[64].RefSpheroid = SpheroidType.International;
            m_Datums[65].Name = "Lisbon";
            m_Datums[65].RefSpheroid = SpheroidType.International;
            m_Datums[66].Name = "LomaQuintana";
            m_Datums[66].RefSpheroid = SpheroidType.International;
            m_Datums[67].Name = "Lome";
            m_Datums[67].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[68].Name = "Makassar";
            m_Datums[68].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[69].Name = "Malongo1987";
            m_Datums[69].RefSpheroid = SpheroidType.International;
            m_Datums[70].Name = "Manoca";
            m_Datums[70].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[71].Name = "Mhast";
            m_Datums[71].RefSpheroid = SpheroidType.International;
            m_Datums[72].Name = "MilitarGeographischeInstitut";
            m_Datums[72].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[73].Name = "MonteMario";
            m_Datums[73].RefSpheroid = SpheroidType.International;
            m_Datums[74].Name = "NationalGeodeticNetwork";
            m_Datums[74].RefSpheroid = SpheroidType.WGS84;
            m_Datums[75].Name = "NGO1948";
            m_Datums[75].RefSpheroid = SpheroidType.ModifiedBessel;
            m_Datums[76].Name = "NorddeGuerre";
            m_Datums[76].RefSpheroid = SpheroidType.Plessis1817;
            m_Datums[77].Name = "NouvelleTriangulationFrancaise";
            m_Datums[77].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[78].Name = "NSWC9Z2";
            m_Datums[78].RefSpheroid = SpheroidType.NWL9D;
            m_Datums[79].Name = "OSSN1980";
            m_Datums[79].RefSpheroid = SpheroidType.Airy1830;
            m_Datums[80].Name = "OSGB1970SN";
            m_Datums[80].RefSpheroid = SpheroidType.Airy1830;
            m_Datums[81].Name = "Padang1884";
            m_Datums[81].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[82].Name = "Palestine1923";
            m_Datums[82].RefSpheroid = SpheroidType.Clarke1880Benoit;
            m_Datums[83].Name = "Pulkovo1995";
            m_Datums[83].RefSpheroid = SpheroidType.Krassovsky;
            m_Datums[84].Name = "Qatar1948";
            m_Datums[84].RefSpheroid = SpheroidType.Helmert1906;
            m_Datums[85].Name = "ReseauNationalBelge1950";
            m_Datums[85].RefSpheroid = SpheroidType.International;
            m_Datums[86].Name = "ReseauNationalBelge1972";
            m_Datums[86].RefSpheroid = SpheroidType.International;
            m_Datums[87].Name = "Segora";
            m_Datums[87].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[88].Name = "Serindung";
            m_Datums[88].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[89].Name = "Stockholm1938";
            m_Datums[89].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[90].Name = "Sudan";
            m_Datums[90].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[91].Name = "TM65";
            m_Datums[91].RefSpheroid = SpheroidType.ModifiedAiry;
            m_Datums[92].Name = "TM75";
            m_Datums[92].RefSpheroid = SpheroidType.ModifiedAiry;
            m_Datums[93].Name = "Trinidad1903";
            m_Datums[93].RefSpheroid = SpheroidType.Clarke1858EPSGDefinition;
            m_Datums[94].Name = "TrucialCoast1948";
            m_Datums[94].RefSpheroid = SpheroidType.Helmert1906;
            m_Datums[95].Name = "Voirol1875EPSGDefinition";
            m_Datums[95].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[96].Name = "WGS72TransitBroadcastEphemeris";
            m_Datums[96].RefSpheroid = SpheroidType.NWL10D;
            m_Datums[97].Name = "Yoff";
            m_Datums[97].RefSpheroid = SpheroidType.Clarke1880IGN;
            m_Datums[98].Name = "Adindan";
            m_Datums[98].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[99].Name = "AinelAbd1970";
            m_Datums[99].RefSpheroid = SpheroidType.International;
            m_Datums[100].Name = "AmericanSamoaDatum1962";
            m_Datums[100].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[101].Name = "Anna1Astro1965";
            m_Datums[101].RefSpheroid = SpheroidType.AustralianNationalSouthAmerican1969;
            m_Datums[102].Name = "AntiguaIslandAstro1943";
            m_Datums[102].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[103].Name = "Arc1950NIMADefinition";
            m_Datums[103].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[104].Name = "Arc1960";
            m_Datums[104].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[105].Name = "AscensionIsland1958";
            m_Datums[105].RefSpheroid = SpheroidType.International;
            m_Datums[106].Name = "AstroBeaconE1945";
            m_Datums[106].RefSpheroid = SpheroidType.International;
            m_Datums[107].Name = "AstroDOS714";
            m_Datums[107].RefSpheroid = SpheroidType.International;
            m_Datums[108].Name = "AstroTernIslandFRIG1961";
            m_Datums[108].RefSpheroid = SpheroidType.International;
            m_Datums[109].Name = "AstronomicalStation1952";
            m_Datums[109].RefSpheroid = SpheroidType.International;
            m_Datums[110].Name = "AyabelleLighthouse";
            m_Datums[110].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[111].Name = "BellevueIGN";
            m_Datums[111].RefSpheroid = SpheroidType.International;
            m_Datums[112].Name = "Bermuda1957";
            m_Datums[112].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[113].Name = "Bissau";
            m_Datums[113].RefSpheroid = SpheroidType.International;
            m_Datums[114].Name = "BogotaObservatory";
            m_Datums[114].RefSpheroid = SpheroidType.International;
            m_Datums[115].Name = "BukitRimpah";
            m_Datums[115].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[116].Name = "CampAreaAstro";
            m_Datums[116].RefSpheroid = SpheroidType.International;
            m_Datums[117].Name = "CampoInchauspe";
            m_Datums[117].RefSpheroid = SpheroidType.International;
            m_Datums[118].Name = "CantonAstro1966";
            m_Datums[118].RefSpheroid = SpheroidType.International;
            m_Datums[119].Name = "CapeNIMADefinition";
            m_Datums[119].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[120].Name = "CapeCanaveral";
            m_Datums[120].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[121].Name = "CarthageNIMADefinition";
            m_Datums[121].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[122].Name = "ChathamIslandAstro1971";
            m_Datums[122].RefSpheroid = SpheroidType.International;
            m_Datums[123].Name = "ChuaAstro";
            m_Datums[123].RefSpheroid = SpheroidType.International;
            m_Datums[124].Name = "CorregoAlegre";
            m_Datums[124].RefSpheroid = SpheroidType.International;
            m_Datums[125].Name = "Dabola";
            m_Datums[125].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[126].Name = "DeceptionIslandAntarctica";
            m_Datums[126].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[127].Name = "DjakartaBatavia";
            m_Datums[127].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[128].Name = "DOS1968";
            m_Datums[128].RefSpheroid = SpheroidType.International;
            m_Datums[129].Name = "EasterIsland1967";
            m_Datums[129].RefSpheroid = SpheroidType.International;
            m_Datums[130].Name = "FortThomas1955";
            m_Datums[130].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[131].Name = "Gan1970";
            m_Datums[131].RefSpheroid = SpheroidType.International;
            m_Datums[132].Name = "GraciosaBaseSW1948";
            m_Datums[132].RefSpheroid = SpheroidType.International;
            m_Datums[133].Name = "Guam1963";
            m_Datums[133].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[134].Name = "GunungSegara";
            m_Datums[134].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[135].Name = "GUX1Astro";
            m_Datums[135].RefSpheroid = SpheroidType.International;
            m_Datums[136].Name = "HeratNorth";
            m_Datums[136].RefSpheroid = SpheroidType.International;
            m_Datums[137].Name = "Hjorsey1955";
            m_Datums[137].RefSpheroid = SpheroidType.International;
            m_Datums[138].Name = "HongKong1963";
            m_Datums[138].RefSpheroid = SpheroidType.International;
            m_Datums[139].Name = "HuTzuShan";
            m_Datums[139].RefSpheroid = SpheroidType.International;
            m_Datums[140].Name = "Indian1954";
            m_Datums[140].RefSpheroid = SpheroidType.EverestIndia1830;
            m_Datums[141].Name = "Indian1960";
            m_Datums[141].RefSpheroid = SpheroidType.EverestIndia1830;
            m_Datums[142].Name = "Indian1975";
            m_Datums[142].RefSpheroid = SpheroidType.EverestIndia1830;
            m_Datums[143].Name = "ISTS061Astro1968";
            m_Datums[143].RefSpheroid = SpheroidType.International;
            m_Datums[144].Name = "ISTS073Astro1969";
            m_Datums[144].RefSpheroid = SpheroidType.International;
            m_Datums[145].Name = "JohnstonIsland1961";
            m_Datums[145].RefSpheroid = SpheroidType.International;
            m_Datums[146].Name = "Kandawala";
            m_Datums[146].RefSpheroid = SpheroidType.EverestIndia1830;
            m_Datums[147].Name = "KerguelenIsland1949";
            m_Datums[147].RefSpheroid = SpheroidType.International;
            m_Datums[148].Name = "KusaieAstro1951";
            m_Datums[148].RefSpheroid = SpheroidType.International;
            m_Datums[149].Name = "LC5Astro1961";
            m_Datums[149].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[150].Name = "Leigon";
            m_Datums[150].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[151].Name = "Liberia1964";
            m_Datums[151].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[152].Name = "Luzon";
            m_Datums[152].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[153].Name = "MPoralokoNIMADefinition";
            m_Datums[153].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[154].Name = "Mahe1971";
            m_Datums[154].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[155].Name = "Massawa";
            m_Datums[155].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[156].Name = "MerchichNIMADefinition";
            m_Datums[156].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[157].Name = "MidwayAstro1961";
            m_Datums[157].RefSpheroid = SpheroidType.International;
            m_Datums[158].Name = "Minna";
            m_Datums[158].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[159].Name = "MontserratIslandAstro1958";
            m_Datums[159].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[160].Name = "Nahrwan";
            m_Datums[160].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[161].Name = "NaparimaBWI";
            m_Datums[161].RefSpheroid = SpheroidType.International;
            m_Datums[162].Name = "NorthSahara1959NIMADefinition";
            m_Datums[162].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[163].Name = "ObservatorioMeteorologico1939";
            m_Datums[163].RefSpheroid = SpheroidType.International;
            m_Datums[164].Name = "OldEgyptian1907";
            m_Datums[164].RefSpheroid = SpheroidType.Helmert1906;
            m_Datums[165].Name = "OldHawaiian";
            m_Datums[165].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[166].Name = "Oman";
            m_Datums[166].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[167].Name = "PicodelasNieves";
            m_Datums[167].RefSpheroid = SpheroidType.International;
            m_Datums[168].Name = "PitcairnAstro1967";
            m_Datums[168].RefSpheroid = SpheroidType.International;
            m_Datums[169].Name = "Point58";
            m_Datums[169].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[170].Name = "PointeNoire1948NIMADefinition";
            m_Datums[170].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[171].Name = "PortoSanto1936";
            m_Datums[171].RefSpheroid = SpheroidType.International;
            m_Datums[172].Name = "ProvisionalSouthChilean1963";
            m_Datums[172].RefSpheroid = SpheroidType.International;
            m_Datums[173].Name = "PuertoRico";
            m_Datums[173].RefSpheroid = SpheroidType.Clarke1866;
            m_Datums[174].Name = "QatarNational";
            m_Datums[174].RefSpheroid = SpheroidType.International;
            m_Datums[175].Name = "Reunion";
            m_Datums[175].RefSpheroid = SpheroidType.International;
            m_Datums[176].Name = "Rome1940";
            m_Datums[176].RefSpheroid = SpheroidType.International;
            // Several datums share one reference ellipsoid; this one uses Krassovsky, like slots
            // 1, 12, 36, 44 and 83. Selecting any of them produces the same a and b, so only
            // DatumType tells such instances apart in Equals.
            m_Datums[177].Name = "S42Pulkovo1942";
            m_Datums[177].RefSpheroid = SpheroidType.Krassovsky;
            m_Datums[178].Name = "SJTSK";
            m_Datums[178].RefSpheroid = SpheroidType.Bessel1841;
            m_Datums[179].Name = "SantoDOS1965";
            m_Datums[179].RefSpheroid = SpheroidType.International;
            m_Datums[180].Name = "SaoBraz";
            m_Datums[180].RefSpheroid = SpheroidType.International;
            m_Datums[181].Name = "SapperHill1943";
            m_Datums[181].RefSpheroid = SpheroidType.International;
            m_Datums[182].Name = "Schwarzeck";
            m_Datums[182].RefSpheroid = SpheroidType.Bessel1841Namibia;
            m_Datums[183].Name = "SelvagemGrande1938";
            m_Datums[183].RefSpheroid = SpheroidType.International;
            m_Datums[184].Name = "SouthAsia";
            m_Datums[184].RefSpheroid = SpheroidType.ModifiedFischer1960SouthAsia;
            m_Datums[185].Name = "Timbalai1948";
            m_Datums[185].RefSpheroid = SpheroidType.EverestBruneiandEMalaysia;
            m_Datums[186].Name = "TristanAstro1968";
            m_Datums[186].RefSpheroid = SpheroidType.International;
            m_Datums[187].Name = "VitiLevu1916";
            m_Datums[187].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[188].Name = "Voirol1960NIMADefinition";
            m_Datums[188].RefSpheroid = SpheroidType.Clarke1880NIMADefinition;
            m_Datums[189].Name = "WakeIslandAstro1952";
            m_Datums[189].RefSpheroid = SpheroidType.International;
            m_Datums[190].Name = "WakeEniwetok1960";
            m_Datums[190].RefSpheroid = SpheroidType.Hough;
            m_Datums[191].Name = "XiAn80";
            // XiAn80 references SpheroidType.国际椭球1975 rather than the XiAn1980 entry at slot 47.
            // The axes it receives therefore come from whichever m_SpheroidTypes slot that
            // member's integer value selects.
            m_Datums[191].RefSpheroid = SpheroidType.国际椭球1975;
            // Slot 192 fills the 193-element array exactly. A DatumType value of 193 or more would
            // make the setter throw IndexOutOfRangeException.
            m_Datums[192].Name = "KeLaMaYi95";
            m_Datums[192].RefSpheroid = SpheroidType.KeLaMaYi1995;
        }

        /// <summary>
        /// 初始化已知的椭圆参考系信息集
        /// </summary>
        private void Initm_SpheroidTypes()
        {
            //UserDefine 自定义椭圆体 半径为 1
            m_SpheroidTypes[0].Name = "Undefined";
            // ChangeSpheroid never copies these axes of 1. It skips the axis copy for any entry
            // whose Name is "Undefined", so selecting this entry keeps whatever a and b held
            // before.
            m_SpheroidTypes[0].Semimajor = 1;
            m_SpheroidTypes[0].Semiminor = 1;

            //GRS80 椭圆体参数
            m_SpheroidTypes[1].Name = "GRS80";
            // Each entry stores the semiminor axis directly, and the derived values come from a
            // and b. For example, GRS80 here and WGS84 at slot 21 share a = 6378137 but differ in
            // b by about 0.0001, which gives slightly different f and f1.
            m_SpheroidTypes[1].Semimajor = 6378137;
            m_SpheroidTypes[1].Semiminor = 6356752.314140356;

            //WGS72 椭圆体参数
            m_SpheroidTypes[2].Name = "WGS72";
            m_SpheroidTypes[2].Semimajor = 6378135;
            m_SpheroidTypes[2].Semiminor = 6356750.520016093;

            //AustralianNationalSouthAmerican1969 椭圆体参数
            m_SpheroidTypes[3].Name = "AustralianNationalSouthAmerican1969";
            m_SpheroidTypes[3].Semimajor = 6378160;
            m_SpheroidTypes[3].Semiminor = 6356774.719195305;

            //Krassovsky 椭圆体参数
            m_SpheroidTypes[4].Name = "Krassovsky";
            m_SpheroidTypes[4].Semimajor = 6378245;
            // Traced through Flattening: a − b = 6378245 − 6356863.018773047 = 21381.981226953, so
            // f ≈ 0.0033523 and f1 ≈ 298.3. Eccentric1 gives about 0.08181 and Eccentric2 about
            // 0.08209.
            m_SpheroidTypes[4].Semiminor = 6356863.018773047;

            //International 椭圆体参数
            m_SpheroidTypes[5].Name = "International";
            m_SpheroidTypes[5].Semimajor = 6378388;
            m_SpheroidTypes[5].Semiminor = 6356911.9461279465;

            //WGS66 椭圆体参数
            m_SpheroidTypes[6].Name = "WGS66";
            m_SpheroidTypes[6].Semimajor = 6378145;
            m_SpheroidTypes[6].Semiminor = 6356759.769488684;

            //Clarke1880NIMADefinition 椭圆体参数
            m_SpheroidTypes[7].Name = "Clarke1880NIMADefinition";
            m_SpheroidTypes[7].Semimajor = 6378249.145;
            m_SpheroidTypes[7].Semiminor = 6356514.8695497755;

            //Clarke1866 椭圆体参数
            m_SpheroidTypes[8].Name = "Clarke1866";
            m_SpheroidTypes[8].Semimajor = 6378206.4;
            m_SpheroidTypes[8].Semiminor = 6356583.800000001;

            //Helmert1906 椭圆体参数
            m_SpheroidTypes[9].Name = "Helmert1906";
            m_SpheroidTypes[9].Semimajor = 6378200;
            m_SpheroidTypes[9].Semiminor = 6356818.169627891;

            //Bessel1841 椭圆体参数
            m_SpheroidTypes[10].Name = "Bessel1841";
            m_SpheroidTypes[10].Semimajor = 6377397.155;
            m_SpheroidTypes[10].Semiminor = 6356078.962818189;

            //Danish 椭圆体参数
            m_SpheroidTypes[11].Name = "Danish";
            m_SpheroidTypes[11].Semimajor = 6377104.43;
            m_SpheroidTypes[11].Semiminor = 6355847.415233334;

            //Struve 椭圆体参数
            m_SpheroidTypes[12].Name = "Struve";
            m_SpheroidTypes[12].Semimajor = 6378298.3;
            m_SpheroidTypes[12].Semiminor = 6356657.142669561;

            //Hough 椭圆体参数
            m_SpheroidTypes[13].Name = "Hough";
            m_SpheroidTypes[13].Semimajor = 6378270;
            m_SpheroidTypes[13].Semiminor = 6356794.343434343;

            //Airy1830 椭圆体参数
            m_SpheroidTypes[14].Name = "Airy1830";
            m_SpheroidTypes[14].Semimajor = 6377563.396;
            m_SpheroidTypes[14].Semiminor = 6356256.909237285;

            //EverestIndia1830 椭圆体参数
            m_SpheroidTypes[15].Name = "EverestIndia1830";
            m_SpheroidTypes[15].Semimajor = 6377276.345;
            m_SpheroidTypes[15].Semiminor = 6356075.41314024;

            //ModifiedAiry 椭圆体参数
            m_SpheroidTypes[16].Name = "ModifiedAiry";
            m_SpheroidTypes[16].Semimajor = 6377340.189;
            m_SpheroidTypes[16].Semiminor = 6356034.447938534;

            //ModifiedEverest1948 椭圆体参数
            m_SpheroidTypes[17].Name = "ModifiedEverest1948";
            m_SpheroidTypes[17].Semimajor = 6377304.063;
            m_SpheroidTypes[17].Semiminor = 6356103.038993155;

            //Fischer1960Mercury 椭圆体参数
            m_SpheroidTypes[18].Name = "Fischer1960Mercury";
            m_SpheroidTypes[18].Semimajor = 6378166;
            m_SpheroidTypes[18].Semiminor = 6356784.283607107;

            //ModifiedFischer1960SouthAsia 椭圆体参数
            m_SpheroidTypes[19].Name = "ModifiedFischer1960SouthAsia";
            m_SpheroidTypes[19].Semimajor = 6378155;
            m_SpheroidTypes[19].Semiminor = 6356773.3204827355;

            //Fischer1968 椭圆体参数
            m_SpheroidTypes[20].Name = "Fischer1968";
            m_SpheroidTypes[20].Semimajor = 6378150;
            m_SpheroidTypes[20].Semiminor = 6356768.337244385;

            //WGS84 椭圆体参数
            m_SpheroidTypes[21].Name = "WGS84";
            m_SpheroidTypes[21].Semimajor = 6378137;
            m_SpheroidTypes[21].Semiminor = 6356752.314245179;

            //IndonesianNational1974 椭圆体参数
            m_SpheroidTypes[22].Name = "IndonesianNational1974";
            m_SpheroidTypes[22].Semimajor = 6378160;
            m_SpheroidTypes[22].Semiminor = 6356774.50408554;

            //WGS60 椭圆体参数
            m_SpheroidTypes[23].Name = "WGS60";
            m_SpheroidTypes[23].Semimajor = 6378165;
            m_SpheroidTypes[23].Semiminor = 6356783.286959437;

            //EverestBruneiandEMalaysia 椭圆体参数
            m_SpheroidTypes[24].Name = "EverestBruneiandEMalaysia";
            m_SpheroidTypes[24].Semimajor = 6377298.556;
            m_SpheroidTypes[24].Semiminor = 6356097.550300896;

            //EverestIndia1956 椭圆体参数
            m_SpheroidTypes[25].Name = "EverestIndia1956";
            m_SpheroidTypes[25].Semimajor = 6377301.243;
            m_SpheroidTypes[25].Semiminor = 6356100.228368102;

            //EverestWMalaysia1969 椭圆体参数
            m_SpheroidTypes[26].Name = "EverestWMalaysia1969";
            m_SpheroidTypes[26].Semimajor = 6377295.664;
            m_SpheroidTypes[26].Semiminor = 6356094.667915204;

            //Bessel1841Namibia 椭圆体参数
            m_SpheroidTypes[27].Name = "Bessel1841Namibia";
            m_SpheroidTypes[27].Semimajor = 6377483.865;
            m_SpheroidTypes[27].Semiminor = 6356165.382966326;

            //EverestPakistan 椭圆体参数
            m_SpheroidTypes[28].Name = "EverestPakistan";
            m_SpheroidTypes[28].Semimajor = 6377309.613;
            m_SpheroidTypes[28].Semiminor = 6356108.57054246;

            //Clarke1880IGN 椭圆体参数
            m_SpheroidTypes[29].Name = "Clarke1880IGN";
            m_SpheroidTypes[29].Semimajor = 6378249.2;
            m_SpheroidTypes[29].Semiminor = 6356515;

            //Clarke1880Arc 椭圆体参数
            m_SpheroidTypes[30].Name = "Clarke1880Arc";
            m_SpheroidTypes[30].Semimajor = 6378249.145;
            m_SpheroidTypes[30].Semiminor = 6356514.966398753;

            //Clarke1880Benoit 椭圆体参数
            m_SpheroidTypes[31].Name = "Clarke1880Benoit";
            m_SpheroidTypes[31].Semimajor = 6378300.79;
            m_SpheroidTypes[31].Semiminor = 6356566.430000001;

            //Clarke1880SGA1922 椭圆体参数
            m_SpheroidTypes[32].Name = "Clarke1880SGA1922";
            m_SpheroidTypes[32].Semimajor = 6378249.2;
            m_SpheroidTypes[32].Semiminor = 6356514.996941778;

            //AverageTerrestrialSystem1977 椭圆体参数
            m_SpheroidTypes[33].Name = "AverageTerrestrialSystem1977";
            m_SpheroidTypes[33].Semimajor = 6378135;
            m_SpheroidTypes[33].Semiminor = 6356750.304921594;

            //ModifiedBessel 椭圆体参数
            m_SpheroidTypes[34].Name = "ModifiedBessel";
            m_SpheroidTypes[34].Semimajor = 6377492.018;
            m_SpheroidTypes[34].Semiminor = 6356173.508712696;

            //Clarke1858EPSGDefinition 椭圆体参数
            m_SpheroidTypes[35].Name = "Clarke1858EPSGDefinition";
            m_SpheroidTypes[35].Semimajor = 6378293.63924683;
            m_SpheroidTypes[35].Semiminor = 6356617.981738169;

            //GEM10C 椭圆体参数
            m_SpheroidTypes[36].Name = "GEM10C";
            m_SpheroidTypes[36].Semimajor = 6378137;
            m_SpheroidTypes[36].Semiminor = 6356752.314247833;

            //GRS1967 椭圆体参数
            m_SpheroidTypes[37].Name = "GRS1967";
            m_SpheroidTypes[37].Semimajor = 6378160;
            m_SpheroidTypes[37].Semiminor = 6356774.516090714;

            //NWL10D 椭圆体参数
            m_SpheroidTypes[38].Name = "NWL10D";
            // NWL10D carries the same axes as WGS72 at slot 2, and NWL9D below matches WGS66 at
            // slot 6. Instances built on such a pair have identical a, b and derived values, yet
            // Equals treats them as unequal because their SpheroidType differs.
            m_SpheroidTypes[38].Semimajor = 6378135;
            m_SpheroidTypes[38].Semiminor = 6356750.520016093;

            //NWL9D 椭圆体参数
            m_SpheroidTypes[39].Name = "NWL9D";
            m_SpheroidTypes[39].Semimajor = 6378145;
            m_SpheroidTypes[39].Semiminor = 6356759.769488684;

            //OSU86F 椭圆体参数
            m_SpheroidTypes[40].Name = "OSU86F";
            m_SpheroidTypes[40].Semimajor = 6378136.2;
            m_SpheroidTypes[40].Semiminor = 6356751.516930081;

            //OSU91A 椭圆体参数
            m_SpheroidTypes[41].Name = "OSU91A";
            m_SpheroidTypes[41].Semimajor = 6378136.3;
            m_SpheroidTypes[41].Semiminor = 6356751.6165948;

            //Plessis1817 椭圆体参数
            m_SpheroidTypes[42].Name = "Plessis1817";
            m_SpheroidTypes[42].Semimajor = 6376523;
            m_SpheroidTypes[42].Semiminor = 6355862.933255573;

            //Struve1860 椭圆体参数
            m_SpheroidTypes[43].Name = "Struve1860";
            m_SpheroidTypes[43].Semimajor = 6378297;
            m_SpheroidTypes[43].Semiminor = 6356655.847080379;

            //WarOffice 椭圆体参数
            m_SpheroidTypes[44].Name = "WarOffice";
            m_SpheroidTypes[44].Semimajor = 6378300.583;
            m_SpheroidTypes[44].Semiminor = 6356752.270219594;

            //Clarke1880EPSGDefinition 椭圆体参数
            m_SpheroidTypes[45].Name = "Clarke1880EPSGDefinition";
            m_SpheroidTypes[45].Semimajor = 6378249.13884613;
            m_SpheroidTypes[45].Semiminor = 6356514.960262568;

            //Everest18301975Definition 椭圆体参数
            m_SpheroidTypes[46].Name = "Everest18301975Definition";
            m_SpheroidTypes[46].Semimajor = 6377301.243;
            m_SpheroidTypes[46].Semiminor = 6356100.231;

            //XiAn1980 椭圆体参数
            m_SpheroidTypes[47].Name = "XiAn1980";
            m_SpheroidTypes[47].Semimajor = 6378140;
            m_SpheroidTypes[47].Semiminor = 6356755.288157528;

            //KeLaMaYi1995 椭圆体参数
            m_SpheroidTypes[48].Name = "KeLaMaYi1995";
            m_SpheroidTypes[48].Semimajor = 6378495;
            // Slot 48 is the last of the 49-element table. Every SpheroidType value that reaches
            // ChangeSpheroid must lie in 0..48, or the lookup throws IndexOutOfRangeException.
            m_SpheroidTypes[48].Semiminor = 6357112.18069058;
        }

        #endregion  初始化方法

        #region 公共属性

        /// <summary>
        /// 大地参考系类型
        /// 当你更改大地参考系类型时，椭圆体将自动改变
        /// 
        /// 如果是用户自定义类型，你可以指定所需要的椭圆体类型和椭圆体两轴赤道半径和两级半径
        /// 
        /// 大地参考系类型为用户自定义时才能改变椭圆体类型，否则抛出异常
        /// </summary>
        public DatumType DatumType
        {
            get
            {
                return m_DatumType;
            }

            set
            {
                // The new type is stored before the UserDefine check. Switching to UserDefine
                // therefore records the type but leaves a, b, the derived values and
                // m_SpheroidType from the previous datum in place, and DatumChanged is not raised
                // on that path.
                m_DatumType = value;

                if (value == DatumType.UserDefine)
                {
                    //自定义不需要改变椭圆体
                    return;
                }
                // The enum value indexes the datum table directly. For example, a value of 36
                // reaches the Beijing1954 slot and yields Krassovsky, and ChangeSpheroid then
                // reads m_SpheroidTypes[(int)SpheroidType.Krassovsky].
                SpheroidType refspheroidtype = m_Datums[(int)value].RefSpheroid;
                // Passing through ChangeSpheroid is what refreshes the axes and derived values and
                // fires DatumChanged; assigning the datum type alone would do none of that.
                ChangeSpheroid(refspheroidtype);
            }
        }

        /// <summary>
        /// Makes one ellipsoid the current one. The DatumType setter calls it for every
        /// non-UserDefine datum, and the SpheroidType setter calls it for UserDefine datums. It is
        /// the only place after construction where m_SpheroidType is assigned.
        /// </summary>
        private void ChangeSpheroid(SpheroidType _SpheroidType)
        {
            // The ellipsoid type's integer value is its slot in m_SpheroidTypes, the same
            // positional rule the datum table follows.
            RSpheroid rspheroid = m_SpheroidTypes[(int)_SpheroidType];

            //如果不是自定义的，那么 轴设置进本类对象
            //自定义的情况下，轴特性可单独进行设置
            if (rspheroid.Name != "Undefined")
            {
                // Only named entries overwrite the axes. When the Undefined entry is chosen, a and
                // b keep their previous values, so a user-defined frame starts from the last
                // ellipsoid and can then be edited through Equatorial and Polar.
                a = rspheroid.Semimajor;
                b = rspheroid.Semiminor;
            }

            // The derived values are recomputed on both paths, so after this call they always
            // match a and b. e3 is not part of this set; it changes only when Eccentric3 is
            // called.
            e1 = Eccentric1();
            e2 = Eccentric2();
            f = Flattening();
            f1 = InverseFlattening();

            // The type is recorded before the notification, so handlers invoked next read the new
            // type together with the new axes.
            m_SpheroidType = _SpheroidType;

            // DatumChanged is a public delegate field, not an event. It is invoked directly with
            // this instance after a null check, and with no handler attached nothing happens.
            if (DatumChanged != null) DatumChanged(this);
        }

        /// <summary>
        /// 椭圆体类型
        /// 
        /// 当你更改大地参考系类型时，椭圆体将自动改变
        /// 
        /// 如果是用户自定义类型，你可以指定所需要的椭圆体类型和椭圆体两轴赤道半径和两级半径
        /// 
        /// 大地参考系类型为用户自定义时才能改变椭圆体类型，否则抛出异常
        /// </summary>
        public SpheroidType SpheroidType
        {
            get
            {
                return m_SpheroidType;
            }
            set
            {
                // This setter is guarded by the datum type, not the ellipsoid type. A
                // non-UserDefine datum throws System.Exception, while a UserDefine datum passes
                // any SpheroidType on to ChangeSpheroid.
                if (m_DatumType == DatumType.UserDefine)
                {
                    // Equatorial and Polar accept assignments only after SpheroidType.UserDefine
                    // has been passed through here, because they check m_SpheroidType rather than
                    // the datum type.
                    ChangeSpheroid(value);
                }
                else
                    throw new Exception("大地参考不是用户自定义状态,你无权改变椭球体类型!");
            }
        }

        /// <summary>
        /// 椭圆体赤道半径(长半轴)
        /// 仅自定义椭圆体可设置，否则抛出异常
        /// 
        /// 设置的同时修改扁率数据，并触发椭圆体更改事件
        /// </summary>
        public double Equatorial
        {
            get
            {
                return a;
            }
            set
            {
                // This setter checks m_SpheroidType, not m_DatumType. m_SpheroidType becomes
                // UserDefine through the SpheroidType setter, which in turn needs a UserDefine
                // datum, so the working order is DatumType, then SpheroidType, then Equatorial.
                if (m_SpheroidType != SpheroidType.UserDefine)
                    throw new Exception("不能设置非自定义椭球体的赤道半径!");

                // Setting a alone recomputes with the old b. For example, with b = 6356863 and a
                // new a of 6356000, b/a exceeds 1, so Eccentric1 and Eccentric2 return NaN and f
                // turns negative until Polar is set as well.
                a = value;

                e1 = Eccentric1();
                e2 = Eccentric2();
                f = Flattening();
                f1 = InverseFlattening();

                // The notification fires once per axis assignment. Setting both axes therefore
                // notifies handlers twice, and the first time they see the new a paired with the
                // old b.
                if (DatumChanged != null) DatumChanged(this);
            }
        }

        /// <summary>
        /// 椭圆体两级半径(短半轴)
        /// 仅自定义椭圆体可设置，否则抛出异常
        /// 
        /// 设置的同时修改扁率数据，并触发椭圆体更改事件
        /// </summary>
        public double Polar
        {
            get
            {
                return b;
            }
            set
            {
                // Same guard as Equatorial: the ellipsoid type, not the datum type, must be
                // UserDefine.
                if (m_SpheroidType != SpheroidType.UserDefine)
                    throw new Exception("不能设置非自定义椭球体的两极半径!");

                // Setting b equal to a makes the ellipsoid a sphere: f and e1 become 0, and
                // InverseFlattening divides by zero. In double arithmetic that gives positive
                // infinity rather than an exception.
                b = value;

                e1 = Eccentric1();
                e2 = Eccentric2();
                f = Flattening();
                f1 = InverseFlattening();

                if (DatumChanged != null) DatumChanged(this);
            }
        }

        #endregion 公共属性

        #region 公共方法

        /// <summary>
        /// 第一偏心率
        /// </summary>
        /// <returns>第一偏心率</returns>
        public double Eccentric1()
        {
            // Besides returning its value, each of these public methods overwrites its cached
            // field, so calling one directly refreshes that field even outside ChangeSpheroid.
            // When b equals a the result is 0; when b exceeds a the square-root argument is
            // negative and the result is NaN.
            e1 = Math.Sqrt(1 - Math.Pow(b / a, 2));
            return e1;
        }

        /// <summary>
        /// 第二偏心率
        /// </summary>
        /// <returns>第二偏心率</returns>
        public double Eccentric2()
        {
            // Uses a/b, so the result grows as b shrinks, and b = 0 gives infinity. For Krassovsky
            // it is about 0.08209, slightly above e1, because e2² = e1² / (1 − e1²).
            e2 = Math.Sqrt(Math.Pow(a / b, 2) - 1);
            return e2;
        }

        /// <summary>
        /// 第三扁率
        /// </summary>
        /// <returns>第三扁率</returns>
        public double Eccentric3()
        {
            // (1 − b/a)/(1 + b/a) equals f/(2 − f); for Krassovsky that is about 0.0016790. The e3
            // field is written only here.
            e3 = (1 - b / a) / (1 + b / a);
            return e3;
        }

        /// <summary>
        /// 扁率
        /// </summary>
        /// <returns>扁率</returns>
        public double Flattening()
        {
            // (a − b)/a is 0 for a sphere and negative when b exceeds a.
            f = (a - b) / a;
            return f;
        }

        /// <summary>
        /// 扁率倒数
        /// </summary>
        /// <returns>扁率倒数</returns>
        public double InverseFlattening()
        {
            // The reciprocal of Flattening. For Krassovsky it is 6378245 / 21381.981226953 ≈
            // 298.3, and for a sphere the zero denominator yields positive infinity.
            f1 = a / (a - b);
            return f1;
        }

        /// <summary>
        /// 判断两个大地参考是同一个
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            //首先进行空值及类型检查
            if (obj == null || !(obj is Datum)) return false;

            // The cast cannot fail: the line above has already returned false for null and for
            // anything that is not a Datum, while subclasses pass the is check.
            Datum tmpDatum = (Datum)obj;

            //比较 大地参考唯一性特征属性
            if (this.DatumType != tmpDatum.DatumType) return false;
            // Both type checks read through the public properties. Two UserDefine frames that
            // chose different ellipsoid types are unequal even when their axes agree.
            if (this.SpheroidType != tmpDatum.SpheroidType) return false;

            // Axes are compared with exact double equality, so values that differ only by rounding
            // make instances unequal. The derived e1, e2, f and f1 are not compared, because they
            // follow from a and b.
            if (Equatorial != tmpDatum.Equatorial || Polar != tmpDatum.Polar) return false;

            return true;
        }

        #endregion 公共方法
    }
}
