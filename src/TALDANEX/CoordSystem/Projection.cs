/*
 * Holds a datum and a geographic setting, and fronts one interchangeable projection algorithm,
 * which starts as UTM. Changing ProjectionType builds a fresh algorithm from the stored datum and
 * passes the geographic setting on to it. Callers reach the current algorithm's parameters through
 * Parameters and its name through ProjectName.
 */
using System;

namespace TALDANEX.CoordSystem
{
    [Serializable]
    public class Projection
    {
        private Datum m_Datum;
        private GeographicSetting m_GeodeticSetting;
        public ProjectionArithmetic Arithmetic;
        public Projection(Datum Datum, GeographicSetting GeodeticSetting)
        {
            m_Datum =Datum;
            m_GeodeticSetting = GeodeticSetting;
            Arithmetic = new UTM(m_Datum);
            Arithmetic.m_GeodeticSetting = GeodeticSetting;
        }

       

        public ProjectionType ProjectionType
        {
            get { return Arithmetic.ProjectionType; }
            // Each assignment creates a new instance, even when the type is the one already in
            // use, so parameter values set on the previous algorithm are dropped. A reference
            // taken earlier from Parameters keeps pointing at the old object. Values not listed
            // here throw.
            set
            {
                switch (value)
                {
                    case ProjectionType.Gauss_Kruger:
                        Arithmetic = new Gauss_Kruger(m_Datum);
                        break;
                    case ProjectionType.Mercator:
                        Arithmetic = new Mercator(m_Datum);
                        break;
                    case ProjectionType.Lambert_Conformal_Conic:
                        Arithmetic = new Lambert_Conformal_Conic(m_Datum);
                        break;
                    case ProjectionType.UTM:
                        Arithmetic = new UTM(m_Datum);
                        break;
                    case ProjectionType.TransverseMercator:
                        Arithmetic = new TransverseMercator(m_Datum);
                        break;
                    default:
                        throw new Exception("Invalide Project Type");
                }
                Arithmetic.m_GeodeticSetting = m_GeodeticSetting;
            }
        }

        public string ProjectName
        {
            get { return Arithmetic.ProjectionName; }
        }

      
        public IProjectionParameters Parameters
        {
            get { return Arithmetic; }
        }

        internal void OnDatumChanged(Datum datum)
        {
            // The new datum is forwarded to the current algorithm only when a datum was supplied
            // at construction.
            if (m_Datum != null)
            {
                Arithmetic.OnDatumChanged(datum);
            }
        }

        /// <summary>
        /// Two projections are equal when both wrap the same projection type and the algorithms'
        /// own Equals agrees.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ret = obj != null && obj is Projection;
            if (!ret) return false;
            Projection project = obj as Projection;
            ret = this.ProjectionType == project.ProjectionType;
            if (!ret) return false;
            return this.Arithmetic.Equals(project.Arithmetic);
        }
    }
}
