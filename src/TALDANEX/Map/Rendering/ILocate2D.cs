/*
 * Defines a result record (located object plus its minimum distance to the point), a
 * point/line/polygon method enum, and an interface whose Locate call returns such records, plus a
 * Locateable property.
 */
using System;
using System.Collections.Generic;

namespace TALDANEX.Map.Rendering
{
    [Serializable]
    public struct LocateInfo
    {
        public object Located;

        /// <summary>
        /// 点到定位对象的最小距离
        /// </summary>
        public double Distance;
    }

    [Serializable]
    public enum LocateMethod
    {
        Point = 0,
        Line = 1,
        Polygon = 2
    }

    public interface ILocate2D
    {
        List<LocateInfo> Locate(DrawArgs2D drawArgs, LocateArgs locateArgs);
        bool Locateable
        {
            get;
            set;
        }
    }
	
}
