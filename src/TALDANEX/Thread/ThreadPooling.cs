/*
 * Holds one download queue shared by the whole process, created once by the static initializer,
 * together with a list of download requests.
 */
using System.Collections;

namespace TALDANEX.Thread
{
    /// <summary>
    /// 共用的下载队列
    /// </summary>
    public static class ThreadPooling
    {
        public static readonly DownLoadQueue Queue = new DownLoadQueue();
    }

    /// <summary>
    /// 下载队列及其下载请求
    /// </summary>
    public class DownLoadQueue : Queue
    {
        /// <summary>
        /// ArrayList.Synchronized locks single calls only; enumerating the list still needs a lock
        /// on SyncRoot.
        /// </summary>
        private ArrayList m_DownLoadRequestCollection = ArrayList.Synchronized(new ArrayList());

        public ArrayList DownLoadRequestCollection
        {
            get { return m_DownLoadRequestCollection; }
        }
    }
}
