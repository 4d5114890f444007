/*
 * Enumerates the named reference spheroids as a plain enum with no explicit values, so each
 * member's integer value is its position in declaration order, counting from zero.
 */
using TALDANEX;

namespace TALDANEX.CoordSystem
{
    public enum SpheroidType
    {
        /// <summary>
        /// UserDefine has value 0, so it is what default(SpheroidType) and any unassigned
        /// SpheroidType field hold.
        /// </summary>
        UserDefine,
        GRS80,
        WGS72,
        AustralianNationalSouthAmerican1969,
        Krassovsky,
        International,
        WGS66,
        Clarke1880NIMADefinition,
        Clarke1866,
        Helmert1906,
        Bessel1841,
        Danish,
        Struve,
        Hough,
        Airy1830,
        EverestIndia1830,
        ModifiedAiry,
        ModifiedEverest1948,
        Fischer1960Mercury,
        ModifiedFischer1960SouthAsia,
        Fischer1968,
        /// <summary>
        /// WGS84 is at position 21, counting from UserDefine at 0, so its integer value is 21;
        /// adding a member above it shifts that.
        /// </summary>
        WGS84,
        IndonesianNational1974,
        WGS60,
        EverestBruneiandEMalaysia,
        EverestIndia1956,
        EverestWMalaysia1969,
        Bessel1841Namibia,
        EverestPakistan,
        Clarke1880IGN,
        Clarke1880Arc,
        Clarke1880Benoit,
        Clarke1880SGA1922,
        AverageTerrestrialSystem1977,
        ModifiedBessel,
        Clarke1858EPSGDefinition,
        GEM10C,
        GRS1967,
        NWL10D,
        NWL9D,
        OSU86F,
        OSU91A,
        Plessis1817,
        Struve1860,
        WarOffice,
        Clarke1880EPSGDefinition,
        Everest18301975Definition,
        国际椭球1975,
        KeLaMaYi1995
    }
}
