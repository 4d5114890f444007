// Stand-in for the missing remote RasterizeServer (rasterize tasks and their logs, endpoint "RasterizeServer",
// interface IRasterizeClassServer): only the members that ServerCallAgent calls. Tasks and logs are kept in the
// server's database (StandInStore); the stand-in runs no rasterizing itself, it keeps the state its callers set.
using System;
using System.Collections.Generic;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.DataModel;
using TALDANEX.Entities.RasterizeEntity;
using TALDANEX.Types;

namespace TALDANEX.Server.SubServers
{
    public class RasterizeServer : SubServer, IRasterizeClassServer
    {
        private const string KIND_TASK = "RasterizeTask";
        private const string KIND_LOG = "RasterizeLog";

        public void RemoveRasterizeTask(string taskID)
        {
            StandInStore.Remove(KIND_TASK, "ID", taskID);
        }

        public void ClearRasterizeAllLogs()
        {
            StandInStore.Remove(KIND_LOG, "KIND", KIND_LOG);
        }

        public void ClearRasterizeLog(string modelID)
        {
            StandInStore.Remove(KIND_LOG, "OWNERID", modelID);
        }

        public void CreateRasterizeLog(RasterizeLog log)
        {
            StandInStore.Put(KIND_LOG, Guid.NewGuid().ToString("B"), log.ModelID, log.Source, log);
        }

        /// <summary>
        /// 新任务为暂停状态，由 StartUpRasterizeTask 开始
        /// </summary>
        public void CreateRasterizeTask(EntityObject entityobj, DOMModel dommodel, Range range, string sysID)
        {
            RasterizeTask task = new RasterizeTask();
            task.TaskID = Guid.NewGuid().ToString("B");
            task.ModelID = dommodel.ID;
            task.ModelName = dommodel.Alias;
            task.MapName = entityobj == null ? null : entityobj.MetaClassName;
            task.range = range;
            task.SystemID = sysID;
            task.taskState = TaskState.Pause;
            StandInStore.Put(KIND_TASK, task.TaskID, task.ModelID, task.ModelName, task);
        }

        public void PauseRasterizeTask(string TaskID)
        {
            SetState(TaskID, TaskState.Pause);
        }

        public void StartUpRasterizeTask(string taskID)
        {
            SetState(taskID, TaskState.Run);
        }

        private void SetState(string TaskID, TaskState State)
        {
            RasterizeTask task = QueryRasterizeTask(TaskID);
            if (task == null)
                return;
            task.taskState = State;
            StandInStore.Put(KIND_TASK, task.TaskID, task.ModelID, task.ModelName, task);
        }

        public RasterizeLog[] QueryRasterizeAllLogs()
        {
            return StandInStore.List<RasterizeLog>(KIND_LOG, null, null).ToArray();
        }

        public RasterizeTask[] QueryRasterizeAllTasks()
        {
            return StandInStore.List<RasterizeTask>(KIND_TASK, null, null).ToArray();
        }

        /// <summary>
        /// 该模型在 NewTime 之后的日志，至多 Count 条
        /// </summary>
        public RasterizeLog[] QueryRasterizeLog(string NewTime, string ModelID, int Count)
        {
            DateTime after = string.IsNullOrEmpty(NewTime) ? DateTime.MinValue : DateTime.Parse(NewTime);
            List<RasterizeLog> logs = StandInStore.List<RasterizeLog>(KIND_LOG, "OWNERID", ModelID).FindAll(delegate(RasterizeLog log) { return log.Time > after; });
            return logs.GetRange(0, System.Math.Min(Count, logs.Count)).ToArray();
        }

        public RasterizeTask QueryRasterizeTask(string taskID)
        {
            return StandInStore.Get<RasterizeTask>(KIND_TASK, taskID);
        }

        public void UpdateRasterizeTaskPara(string TaskID, int Level, int Row, int Col, double Percent, DateTime StartTime, string Runtime, string SpareTime)
        {
            RasterizeTask task = QueryRasterizeTask(TaskID);
            if (task == null)
                return;
            task.Position = new RasterizePosition(Level, Row, Col);
            task.Progress = Percent;
            task.StartTime = StartTime;
            task.RunTime = Runtime;
            task.SpareTime = SpareTime;
            StandInStore.Put(KIND_TASK, task.TaskID, task.ModelID, task.ModelName, task);
        }
    }
}
