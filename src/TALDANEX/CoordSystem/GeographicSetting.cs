/*
 * Holds how angles are presented in a geographic coordinate system, as a single AngleType value,
 * and counts two settings as equal exactly when that value matches.
 */
using AngleType = TALDANEX.Types.Angle.AngleType;
using System;

namespace TALDANEX.CoordSystem
{
    /// <summary>
    /// 地理坐标系设置
    /// </summary>
    [Serializable]
    public class GeographicSetting
    {
        /// <summary>
        /// Starts at default(AngleType), the enum member whose value is zero.
        /// </summary>
        private AngleType m_AngleType = default(AngleType);
        /// <summary>
        /// 表示地理坐标系下角度的表现形式
        /// </summary>
        public AngleType AngleType { get { return m_AngleType; } set { m_AngleType = value; } }

        public GeographicSetting() { }
        /// <summary>
        /// 此方法用于比较两个地理坐标系设置是否相同。
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>如果<see cref="AngleType"/>属性的值相同，则返回<see langword="true"/>，否则返回<see langword="false"/>。</returns>
        public override bool Equals(object obj)
        {
            // A null argument or an object of another type makes as yield null, so Equals returns
            // false instead of throwing.
            var setting = obj as GeographicSetting;
            return setting != null && setting.AngleType == this.AngleType;
        }
    }
}
