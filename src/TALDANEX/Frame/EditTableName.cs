/*
 * Exposes one Hashtable that callers fill and read to find the table name for a feature class
 * name.
 */
using System.Collections;

namespace TALDANEX.Frame
{
    /// <summary>
    /// 编辑提交时特征类名到服务器表名的对照;没有对照的类名即表名
    /// </summary>
    public class EditTableName
    {
        private Hashtable m_FCName_TableName = new Hashtable();

        public Hashtable FCName_TableName
        {
            get { return m_FCName_TableName; }
        }
    }
}
