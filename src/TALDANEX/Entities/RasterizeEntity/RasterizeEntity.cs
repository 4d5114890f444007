/*
 * Plain data model for raster tiling tasks and their logs. RasterizeTask holds one task's
 * location, process ID, model and map identifiers, state, current tile position, progress, timing
 * text and memory figures. RasterizeTaskMgr keeps a list of tasks and finds a process ID by task
 * ID. RasterizeLogs wraps a list of RasterizeLog entries with guarded add and remove. None of the
 * setters validate anything, so callers must keep the fields consistent themselves.
 */
using System;
using System.Collections.Generic;
using TALDANEX.Types;

namespace TALDANEX.Entities.RasterizeEntity
{
    /// <summary>
    /// 栅格切片任务类
    /// </summary>
    [Serializable]
    public class RasterizeTask
    {
        //任务资源位置
        private string m_Uri;

        public string URI
        {
            get { return m_Uri; }
            set { m_Uri = value; }
        }

        //任务执行位置
        private string m_SystemID;

        public string SystemID
        {
            get { return m_SystemID; }
            set { m_SystemID = value; }
        }

        //切片任务的进程ID
        private int m_ProcessID;

        /// <summary>
        /// Defaults to 0 until set. GetProcessIdByTaskID also returns 0 when nothing matches, so an
        /// unset ID and a missing task look the same.
        /// </summary>
        public int ProcessID
        {
            get { return m_ProcessID; }
            set { m_ProcessID = value; }
        }

        //模型服务id
        private string m_ModelID;
        public string ModelID
        {
            get { return m_ModelID; }
            set { m_ModelID = value; }
        }

        //模型服务名称
        private string m_ModelName;
        public string ModelName
        {
            get { return m_ModelName; }
            set { m_ModelName = value; }
        }

        //瓦片地图名称
        private string m_MapName;
        public string MapName
        {
            get { return m_MapName; }
            set { m_MapName = value; }
        }

        //瓦片的目录ID
        private string m_MapCatalogID;
        public string MapCatalogID
        {
            get { return m_MapCatalogID; }
            set { m_MapCatalogID = value; }
        }

        //任务状态
        private TaskState m_TaskState;

        /// <summary>
        /// An unset task reads as Complete, because Complete is the enum's first member and so its
        /// default value 0.
        /// </summary>
        public TaskState taskState
        {
            get { return m_TaskState; }
            set { m_TaskState = value; }
        }

        //任务位置
        private RasterizePosition m_Position;

        /// <summary>
        /// Stores the reference as given, so later edits to that RasterizePosition object show
        /// through this task. It is null until assigned.
        /// </summary>
        public RasterizePosition Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        //任务完成的进度
        private double m_Progress;

        /// <summary>
        /// No range is enforced; whatever scale the caller uses is stored unchanged.
        /// </summary>
        public double Progress
        {
            get { return m_Progress; }
            set { m_Progress = value; }
        }

        private Range m_range;
        /// <summary>
        /// 在线范围
        /// </summary>
        public Range range
        {
            get
            {
                return m_range;
            }
            set
            {
                m_range = value;
            }
        }

        private string m_TaskID;

        public string TaskID
        {
            get { return m_TaskID; }
            set { m_TaskID = value; }
        }

        private DateTime m_StartTime;

        public DateTime StartTime
        {
            get { return m_StartTime; }
            set { m_StartTime = value; }
        }

        /// <summary>
        /// Held as free text, like SpareTime; no parsing or format is applied here.
        /// </summary>
        private string m_RunTime;
        public string RunTime
        {
            get { return m_RunTime; }
            set { m_RunTime = value; }
        }

        private string m_sparetime;
        public string SpareTime
        {
            get { return m_sparetime; }
            set { m_sparetime = value; }
        }

        //任务使用虚拟内存
        private long m_VirtualMemory;

        public long VirtualMemory
        {
            get { return m_VirtualMemory; }
            set { m_VirtualMemory = value; }
        }

        //任务使用物理内存
        private long m_PhysicsMemory;
        public long PhysicsMemory
        {
            get { return m_PhysicsMemory; }
            set { m_PhysicsMemory = value; }
        }
    }

    /// <summary>
    /// Holds tasks in a replaceable list. Setting Tasks to null makes the next GetProcessIdByTaskID
    /// call throw when it reads Count.
    /// </summary>
    public class RasterizeTaskMgr
    {
        private List<RasterizeTask> m_Tasks = new List<RasterizeTask>();

        public List<RasterizeTask> Tasks
        {
            get { return m_Tasks; }
            set { m_Tasks = value; }
        }

        /// <summary>
        /// Scans in list order and returns the first task whose TaskID matches by ordinal string
        /// equality, so duplicates resolve to the earliest one. For example, with tasks A→1201 and
        /// B→884, "B" gives 884 and "C" gives 0.
        /// </summary>
        public int GetProcessIdByTaskID(string taskID)
        {
            int processId = 0;
            for (int i = 0; i < Tasks.Count; i++)
            {
                if (Tasks[i].TaskID == taskID)
                {
                    processId = Tasks[i].ProcessID;
                    break;
                }
            }
            return processId;
        }
    }

    /// <summary>
    /// 切片任务日志
    /// </summary>
    public class RasterizeLogs
    {
        private List<RasterizeLog> m_Logs = new List<RasterizeLog>();

        /// <summary>
        /// Replacing the list redirects Count, the indexer, Append, Remove and clear to the new
        /// list.
        /// </summary>
        public List<RasterizeLog> Logs
        {
            set { m_Logs = value; }
            get { return m_Logs; }
        }

        public int Count
        {
            get { return m_Logs.Count; }
        }

        /// <summary>
        /// Read-only. An out-of-range index throws from the underlying List, unlike Remove.
        /// </summary>
        public RasterizeLog this[int i]
        {
            get { return m_Logs[i]; }
        }

        /// <summary>
        /// Null entries are silently skipped; the same log object can still be added more than
        /// once.
        /// </summary>
        public void Append(RasterizeLog log)
        {
            if (log != null)
                m_Logs.Add(log);
        }

        /// <summary>
        /// Out-of-range indexes are ignored instead of throwing. With 3 logs, Remove(3) does
        /// nothing, while Remove(0) shifts the old entry 1 down to index 0.
        /// </summary>
        public void Remove(int i)
        {
            if (0 > i || i >= m_Logs.Count)
                return;
            m_Logs.RemoveAt(i);
        }

        public void clear()
        {
            m_Logs.Clear();
        }
    }

    [Serializable]
    public class RasterizeLog
    {
        //日志的日期
        private DateTime m_Day;

        public DateTime Day
        {
            get { return m_Day; }
            set { m_Day = value; }
        }

        //日志的时间
        private DateTime m_Time;

        public DateTime Time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        //日志的来源信息
        private string m_Source;

        public string Source
        {
            get { return m_Source; }
            set { m_Source = value; }
        }

        private string m_modelID;
        public string ModelID
        {
            get { return m_modelID; }
            set { m_modelID = value; }
        }

        //日志类型
        private MessageType m_MessageType;

        public MessageType MessageType
        {
            get { return m_MessageType; }
            set { m_MessageType = value; }
        }

        //操作类型
        private Sort m_Sort;

        public Sort Sort
        {
            get { return m_Sort; }
            set { m_Sort = value; }
        }
    }

    [Serializable]
    public class RasterizePosition
    {
        private int m_level;

        /// <summary>
        /// This is the only constructor, so a RasterizePosition can't be created without a level,
        /// row and column.
        /// </summary>
        public RasterizePosition(int level, int row, int col)
        {
            m_level = level;
            m_row = row;
            m_col = col;
        }
        public int Level
        {
            get { return m_level; }
            set { m_level = value; }
        }

        private int m_row;

        public int Row
        {
            set { m_row = value; }
            get { return m_row; }
        }

        private int m_col;

        public int Col
        {
            set { m_col = value; }
            get { return m_col; }
        }
    }

    /// <summary>
    /// 切片任务状态
    /// </summary>
    public enum TaskState
    {
        Complete,
        Run,
        Pause
    }

    public enum MessageType
    {
        /// <summary>
        /// The values are explicit, so reordering the members leaves the stored numbers unchanged;
        /// the same holds for Sort.
        /// </summary>
        Information = 0,
        Error = 1
    }

    public enum Sort
    {
        /// <summary>
        /// Records which operation a log entry describes, paired with MessageType to say whether it
        /// succeeded or failed.
        /// </summary>
        CreateTask = 0,
        CompleteTask = 1,
        PauseTask = 2,
        StartUpTask = 3,
        RenewTask = 4,
        RunError = 5
    }
}
