/*
 * Gives indexed access to one field of every parameter record a projection holds, by position or
 * by ProjectionParameterItem. Each instance is bound to an owner and a ParamItemType. Reads go
 * straight to the owner's record array, so they see current values. Only the value field accepts
 * writes, and each write is followed by the owner's change notification.
 */
using System;

namespace TALDANEX.CoordSystem
{
    [Serializable]
    public class ParamsDatas<T>
    {
        private IProjectionParameters m_Parameters;
        private ParamItemType m_ParamItemType;
        /// <summary>
        /// Finds the first record whose ParamItem equals Item by linear search, then defers to the
        /// int indexer; an item the projection has no record for throws. The owner must really be a
        /// ProjectionArithmetic, or the cast throws InvalidCastException.
        /// </summary>
        public T this[ProjectionParameterItem Item]
        {
            get
            {
                var p = -1;
                for (int i = 0; i < ((ProjectionArithmetic)m_Parameters).Count; i++)
                {
                    if (Item == ((ProjectionArithmetic)m_Parameters).m_ParamDatas[i].ParamItem)
                    {
                        p = i;
                        break;
                    }
                }
                if (p == -1)
                    throw new Exception("Invalid ProjectionParameterItem of ParamDatas.");

                return this[p];
            }
            set
            {
                var p = -1;
                for (int i = 0; i < ((ProjectionArithmetic)m_Parameters).Count; i++)
                {
                    if (Item == ((ProjectionArithmetic)m_Parameters).m_ParamDatas[i].ParamItem)
                    {
                        p = i;
                        break;
                    }
                }
                if (p == -1)
                    throw new Exception("Invalid ProjectionParameterItem of ParamDatas.");

                // Writing by item still goes through the int setter, so it too is limited to the
                // value view.
                this[p] = value;
            }
        }
        public T this[int index]
        {
            get
            {
                switch (m_ParamItemType)
                {
                    case ParamItemType.ParamType:
                        return (T)(object)((ProjectionArithmetic)m_Parameters).m_ParamDatas[index].ParamType;
                    case ParamItemType.ParamName:
                        return (T)(object)((ProjectionArithmetic)m_Parameters).m_ParamDatas[index].Name;
                    case ParamItemType.ParamValue:
                        // Value is unboxed directly, so T must match the boxed type exactly: a
                        // stored double read with T as float throws InvalidCastException.
                        return (T)((ProjectionArithmetic)m_Parameters).m_ParamDatas[index].Value;
                    case ParamItemType.Descriptions:
                        return (T)(object)((ProjectionArithmetic)m_Parameters).m_ParamDatas[index].Descriptions;
                    case ParamItemType.ParamAccess:
                        return (T)(object)((ProjectionArithmetic)m_Parameters).m_ParamDatas[index].ParamAccess;
                    default:
                        throw new Exception("Invalid ParamItemType of ParamDatas.");
                }
            }
            set
            {
                switch (m_ParamItemType)
                {
                    // Indexing the array assigns the struct element itself rather than a copy.
                    // OnParamChanged then lets the projection refresh whatever it derives from the
                    // values.
                    case ParamItemType.ParamValue:
                        ((ProjectionArithmetic)m_Parameters).m_ParamDatas[index].Value = value;
                        ((ProjectionArithmetic)m_Parameters).OnParamChanged();
                        break;
                    default:
                        throw new Exception("Invalid ParamItemType of ParamDatas.");
                }
            }
        }

        internal ParamsDatas(IProjectionParameters parameters, ParamItemType ParamItemType)
        {
            m_Parameters = parameters;
            m_ParamItemType = ParamItemType;
        }
    }
}
