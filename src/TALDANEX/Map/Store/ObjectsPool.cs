/*
 * Keeps one shared instance holding a synchronized hashtable of map objects. SaveObj empties the
 * table and writes nothing anywhere else.
 */
using System.Collections;

namespace TALDANEX.Map.Store
{
    /// <summary>
    /// 地图对象池:视图关闭时保存池中的对象
    /// </summary>
    public class ObjectsPool
    {
        public static readonly ObjectsPool Pool = new ObjectsPool();

        private Hashtable m_Objects = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// 保存池中的对象并清空对象池。本程序中没有放入池中的对象
        /// </summary>
        public void SaveObj()
        {
            m_Objects.Clear();
        }
    }
}
