/*
 * Appends each log entry as one text line to an in-memory list and echoes it to the trace
 * listeners.
 */
using System;
using System.Collections.Generic;

namespace TALDANEX.Frame.Log
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogTypes
    {
        Operate,
        共享工具
    }

    /// <summary>
    /// 应用程序的操作日志
    /// </summary>
    public class AppLog
    {
        private List<string> m_Logs = new List<string>();

        public List<string> Logs
        {
            get { return m_Logs; }
        }

        /// <summary>
        /// 记一条日志
        /// </summary>
        public void AddLog(LogTypes type, string message, bool isError, string user)
        {
            // The line holds the local time to the second, the LogTypes name, the user and the
            // message, separated by single spaces.
            string log = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + type + " " + user + " " + message;
            m_Logs.Add(log);
            System.Diagnostics.Trace.WriteLine(log);
        }
    }
}
