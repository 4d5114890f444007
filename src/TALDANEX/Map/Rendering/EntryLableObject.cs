/*
 * Keeps label entries in four parallel lists. Each Add call appends a geometry element, its point
 * array, its string array and an ID at the same index. The Ref...ByIdexof accessors read entries
 * back by that shared index, and Count reports how many entries were added.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Map.Elements;
using System.Drawing;
using TALDANEX.Types;

namespace TALDANEX.Map.Rendering
{
    /// <summary> 存储Label检入的集合对象
    /// </summary>
    public class EntryLableObject
    {
        /// <summary>
        /// Index i in this list and in the three lists below always belongs to the same Add call,
        /// because Add is the only method that appends to them.
        /// </summary>
        private List<GeometryElement> DrawElements;
        private List<PointF[]> EneryLbealsPoints;
        private List<string[]> Strs;
        private List<string> IDs;
        public EntryLableObject()
        {
            DrawElements = new List<GeometryElement>();
            EneryLbealsPoints = new List<PointF[]>();
            Strs = new List<string[]>();
            IDs = new List<string>();
        }

        public void Add(GeometryElement mGeometryElement, PointF[] points,string[] Str,string ID)
        {
            DrawElements.Add( mGeometryElement);
            EneryLbealsPoints.Add( points);
            Strs.Add(Str);
            IDs.Add(ID);
        }

        /// <summary>
        /// Index must lie in 0..Count()-1, or the List indexer throws ArgumentOutOfRangeException;
        /// the two accessors below follow the same rule.
        /// </summary>
        public GeometryElement RefGeometryElementByIdexof(int Index)
        {
            GeometryElement Texxx = DrawElements[Index];
            return Texxx;
        }

        public string[] RefStrByIdexof(int Index)
        {
            string[] Texxx = Strs[Index];
            return Texxx;
        }

        public PointF[] RefPointFByIdexof(int Index)
        {
            PointF[] Texxx = EneryLbealsPoints[Index];
            return Texxx;
        }

        /// <summary>
        /// Read from the point list, which always has the same length as the other three lists.
        /// </summary>
        public int Count()
        {
            return EneryLbealsPoints.Count;
        }

        public void RemovePoint(int n, int m)
        {

        }
    }
}
